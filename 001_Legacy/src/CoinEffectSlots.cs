using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slot machine's coin payout: the coins won fall onto the board from the machine's spawn
/// places one after another, each one of the pool's coins picked at random.
/// </summary>
public class CoinEffectSlots : Singleton<CoinEffectSlots>
{
	private const float SECONDS_BETWEEN_COINS = 0.1f;

	public IEnumerator apply(int count, List<Coin> coin_pool)
	{
		for (int i = 0; i < count && MachineProxy.HasCurrentMachine; i++)
		{
			Transform spawn = MachineProxy.CurrentMachine.get_random_transform();
			Coin coin = coin_pool[Random.Range(0, coin_pool.Count)];
			Coin.spawn(coin.gameObject, spawn.position, spawn.rotation, Coin.CoinSpawnType.Normal);
			yield return new WaitForSeconds(SECONDS_BETWEEN_COINS);
		}
	}
}
