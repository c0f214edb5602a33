using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A reward that drops coins of a kind onto the board, at the machine's random spawn places, or at
/// the places set for the next payment (add_force_spawn_transform).
/// </summary>
public class RewardCoinSpawn : RewardBase
{
	[SerializeField]
	private Coin m_coin_prefab = null;

	private readonly Queue<Transform> m_forced_spawn_transforms = new Queue<Transform>();

	public void add_force_spawn_transform(Transform spawn_transform)
	{
		m_forced_spawn_transforms.Enqueue(spawn_transform);
	}

	protected override void give_reward_internal(int reward_level = 0)
	{
		if (m_coin_prefab == null || !MachineProxy.HasCurrentMachine)
		{
			return;
		}
		int amount = get_reward_amount(reward_level);
		for (int i = 0; i < amount; i++)
		{
			Transform spawn = m_forced_spawn_transforms.Count > 0 ? m_forced_spawn_transforms.Dequeue() : MachineProxy.CurrentMachine.get_random_transform();
			Coin.spawn(m_coin_prefab.gameObject, spawn.position, spawn.rotation, Coin.CoinSpawnType.Normal);
		}
		m_forced_spawn_transforms.Clear();
	}
}
