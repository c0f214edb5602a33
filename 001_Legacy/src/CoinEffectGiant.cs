using UnityEngine;

/// <summary>
/// What the giant coin gives when it is won: extra coins (the giant coin bonus) and, with the
/// giant coin reward bonus, a prize dropped onto the board.
/// </summary>
public class CoinEffectGiant : MonoBehaviourSingleton<CoinEffectGiant>
{
	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		CoinManager.on_coin_collected_event -= on_coin_collected_listener;
		CoinManager.on_coin_collected_event += on_coin_collected_listener;
	}

	private void on_coin_collected_listener(Coin coin, int value, bool rescued)
	{
		if (coin == null || coin.GroupId != CoinEffectDropGiant.GIANT_GROUP_ID)
		{
			return;
		}
		BonusSystem bonuses = MonoBehaviourSingleton<BonusSystem>.Instance;
		if (bonuses.ExtraCoinsAfterGiantBonus.Value > 0)
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, bonuses.ExtraCoinsAfterGiantBonus.Value, PlayerResourceChangeType.ItemCoin, CoinEffectDropGiant.GIANT_GROUP_ID);
		}
		if (bonuses.GiantCoinReward.Value > 0 && MachineProxy.HasCurrentMachine)
		{
			MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_random_prize(MachineProxy.CurrentMachineIdentifier, CollectionsManager.PrizeSpawnType.GiantCoinPrizeLineBonus);
		}
	}
}
