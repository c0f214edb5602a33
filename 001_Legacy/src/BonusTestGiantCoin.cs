using UnityEngine;

public class BonusTestGiantCoin : BonusTest
{
  public override bool conditions_are_met()
  {
    int length = MonoBehaviourSingleton<ItemStorage>.Instance.count_items("Prize");
    int num = MonoBehaviourSingleton<ItemStorage>.Instance.count_items("Puzzle");
    int numCoinsOnBoard = MonoBehaviourSingleton<ItemStorage>.Instance.NumCoinsOnBoard;
    // Strictly greater than the minimum, so reaching it exactly is not enough. There is no
    // cooldown check.
    return length + num + numCoinsOnBoard > ABVariables.TOAST_GIANT_COIN_MIN_ITEMS.Value;
  }
}
