/*
 * Turns random coins on the current machine into silver coins, one every 0.2 seconds, until the
 * bonus system's SilverBurst count is reached. Each apply starts a coroutine with its own name and
 * queues that name; a finished coroutine dequeues the oldest name. Closing the machine stops every
 * queued name, which needs init to have subscribed the close listener first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinEffectSilverBurst : Singleton<CoinEffectSilverBurst>
{
	private const int NUM_OF_SPARKLE_SILVER_COINS_FROM_LEVEL_BONUS = 3;
	private const float TIME_BETWEEN_SILVER_COIN_SPAWNS_FROM_SILVER_BURST = 0.2f;

	private int m_coroutine_counter = 0;
	private Queue<string> m_coroutine_queue = new Queue<string>();

	public void init()
	{
		MachineProxy.on_machine_close_event += on_machine_close_listener;
	}

	public void apply()
	{
		if (!MachineProxy.HasCurrentMachine)
		{
			return;
		}

		m_coroutine_counter++;
		// The counter makes each name distinct, so several bursts can run at once and still be
		// stopped one by one by name.
		string coroutine_name = "silver_burst_spawn_coroutine" + m_coroutine_counter.ToString();
		m_coroutine_queue.Enqueue(coroutine_name);
		CoroutineManager.Instance.start_coroutine(this, coroutine_name, silver_burst_spawn_coroutine());
	}

	private IEnumerator silver_burst_spawn_coroutine()
	{
		int count = 0;
		
		while (count < MonoBehaviourSingleton<BonusSystem>.Instance.SilverBurst.Value)
		{
			GameObject silver_coin_prefab = MachineProxy.CurrentMachine.get_coin_prefab_from_type("Silver");
			// Only the first three conversions of a burst get the sparkle flag.
			CoinConverter.convert_random_coin_to_specific_special(silver_coin_prefab, count < NUM_OF_SPARKLE_SILVER_COINS_FROM_LEVEL_BONUS, Coin.CoinSpawnType.BurstEffect);
			yield return new WaitForSeconds(TIME_BETWEEN_SILVER_COIN_SPAWNS_FROM_SILVER_BURST);
			count++;
		}

		m_coroutine_queue.Dequeue();
	}

	private void on_machine_close_listener()
	{
		while (m_coroutine_queue.Count > 0)
		{
			string coroutine = m_coroutine_queue.Dequeue();
			CoroutineManager.Instance.stop_coroutine(this, coroutine);
		}

	}
}
