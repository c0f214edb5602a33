/*
 * Meets its conditions when prizes, puzzle pieces and coins on the board add up to more than the
 * A/B minimum. With a minimum of 10, 10 items fail and 11 pass. There is no cooldown.
 */
using UnityEngine;

public class BonusTestGiantCoin : BonusTest
{
  public override bool conditions_are_met()
  {
    int numPrizesOnBoard = MonoBehaviourSingleton<ItemStorage>.Instance.count_items("Prize");
    int numPuzzlePiecesOnBoard = MonoBehaviourSingleton<ItemStorage>.Instance.count_items("Puzzle");
    int numCoinsOnBoard = MonoBehaviourSingleton<ItemStorage>.Instance.NumCoinsOnBoard;
    return numPrizesOnBoard + numPuzzlePiecesOnBoard + numCoinsOnBoard > ABVariables.TOAST_GIANT_COIN_MIN_ITEMS.Value;
  }
}
