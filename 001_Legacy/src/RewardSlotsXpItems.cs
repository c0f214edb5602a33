using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reward of xp using the slot machine with rules: all or nothing.
/// </summary>
public class RewardSlotsXpItems : RewardBase
{
	[SerializeField]
	private List<Coin> m_xp_coin_pool = new List<Coin>();
	
	protected override void give_reward_internal(int reward_level = 0)
	{
		int chosen_coin_count = get_reward_amount(reward_level);
		// Defaults to the first coin, so the pool must not be empty.
		Coin chosen_coin = m_xp_coin_pool[0];

		// Pick a coin
		for (int i = 0; i < m_xp_coin_pool.Count; ++i)
		{
			// The last coin whose prerequisites are met wins, so list the coins from lowest to
			// highest unlock.
			if (FeaturePrerequisite.are_feature_prerequisites_met(m_xp_coin_pool[i].gameObject))
			{
				chosen_coin = m_xp_coin_pool[i];
			}
		}

		StartCoroutine(Singleton<CoinEffectSlots>.Instance.apply(chosen_coin_count, new List<Coin>() {chosen_coin}));
	}
}
