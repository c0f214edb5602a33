/*
 * Gives a coin reward through the CoinEffectSlots coroutine, passing the reward amount for the
 * level and either the whole serialized pool or only those coins whose feature prerequisites are
 * met.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reward of a collection of coins using the slot machine rules: All or Nothing.
/// </summary>
public class RewardSlotsItems : RewardBase
{
	[SerializeField]
	protected List<Coin> m_coin_pool = new List<Coin>();

	[SerializeField]
	protected bool m_ignore_prerequisites = true;
	
	protected override void give_reward_internal(int reward_level = 0)
	{
		int chosen_coin_count = get_reward_amount(reward_level);
	 	List<Coin> coin_pool_conditions_met = new List<Coin>();
		if (m_ignore_prerequisites)
		{
			// This refers to the serialized list itself, not a copy.
			coin_pool_conditions_met = m_coin_pool;
		}
		else
		{
			foreach (Coin coin_pre in m_coin_pool)
			{
				if (FeaturePrerequisite.are_feature_prerequisites_met(coin_pre.gameObject))
				{
					coin_pool_conditions_met.Add(coin_pre);
				}
			}	
		}
		// If no coin qualifies, nothing is started and the reward is skipped.
		if (coin_pool_conditions_met.Count > 0)
		{
			StartCoroutine(Singleton<CoinEffectSlots>.Instance.apply(chosen_coin_count, coin_pool_conditions_met));	
		}
	}
}
