/*
 * Passes only while the board holds no more than m_max_specials_on_board special coins, three by
 * default.
 */
using UnityEngine;

public class BonusTestGiftCoin : BonusTest
{
	[SerializeField] private int m_max_specials_on_board = 3;
	
	public override bool conditions_are_met()
	{
		return MonoBehaviourSingleton<ItemStorage>.Instance.count_special_coins() <= m_max_specials_on_board;
	}
}
