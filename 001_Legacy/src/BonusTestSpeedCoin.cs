/*
 * Passes only when speed coins are enabled and the player has more than m_min_coins coins, so 100
 * or more by default.
 */
using UnityEngine;

public class BonusTestSpeedCoin : BonusTest
{
	[SerializeField] private int m_min_coins = 99;
	
	public override bool conditions_are_met()
	{
		if (!MultivariativeTestManager.SpeedCoinsEnabled)
		{
			return false;
		}
		return MonoBehaviourSingleton<CoinManager>.Instance.PlayerCoins > m_min_coins;
	}
}
