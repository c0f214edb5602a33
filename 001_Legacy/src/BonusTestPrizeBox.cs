/*
 * Meets its conditions when fewer prizes are on the board than the serialized minimum. With the
 * default of 2, 1 passes and 2 fails.
 */
using UnityEngine;

public class BonusTestPrizeBox : BonusTest
{
  [SerializeField]
  private int m_min_num_prizes_in_play = 2;

  public override bool conditions_are_met()
  {
    return MonoBehaviourSingleton<ItemStorage>.Instance.count_items("Prize") < this.m_min_num_prizes_in_play;
  }
}
