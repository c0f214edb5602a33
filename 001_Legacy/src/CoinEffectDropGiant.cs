using UnityEngine;

/// <summary>
/// Drops the giant coin (the machine's "Giant" coin) onto the middle of the board: apply waits
/// until no giant coin is on the board, apply_immediately drops one now.
/// </summary>
public class CoinEffectDropGiant : Singleton<CoinEffectDropGiant>
{
	public const string GIANT_GROUP_ID = "Giant";

	private int m_pending;

	public void init()
	{
		m_pending = 0;
		CoinManager.on_coin_collected_event -= on_coin_collected_listener;
		CoinManager.on_coin_collected_event += on_coin_collected_listener;
	}

	public void apply()
	{
		if (MonoBehaviourSingleton<ItemStorage>.Instance.count_items("Coin", GIANT_GROUP_ID) > 0)
		{
			m_pending++;
			return;
		}
		apply_immediately();
	}

	public void apply_immediately()
	{
		if (!MachineProxy.HasCurrentMachine)
		{
			return;
		}
		Transform spawn = MachineProxy.CurrentMachine.get_named_transform("ItemSpawnTransformCenter");
		Coin.spawn(MachineProxy.CurrentMachine.get_coin_prefab_from_type(GIANT_GROUP_ID), spawn.position, spawn.rotation, Coin.CoinSpawnType.Normal);
	}

	private void on_coin_collected_listener(Coin coin, int value, bool rescued)
	{
		if (coin.GroupId == GIANT_GROUP_ID && m_pending > 0)
		{
			m_pending--;
			apply_immediately();
		}
	}
}
