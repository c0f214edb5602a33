using System.Collections;
using UnityEngine;

/// <summary>
/// A shower of coins: basic coins fall onto the board from the machine's spawn places one after
/// another, more with the coin shower bonus.
/// </summary>
public class CoinEffectShower : Singleton<CoinEffectShower>
{
	private const int BASE_COIN_COUNT = 20;
	private const float SECONDS_BETWEEN_COINS = 0.1f;

	private int m_running;

	public void init()
	{
		m_running = 0;
	}

	public void apply()
	{
		if (MachineProxy.HasCurrentMachine)
		{
			CoroutineManager.Instance.start_coroutine(this, "CoinEffectShower.apply." + (++m_running), shower());
		}
	}

	private IEnumerator shower()
	{
		int count = BASE_COIN_COUNT + MonoBehaviourSingleton<BonusSystem>.Instance.CoinShower.Value;
		for (int i = 0; i < count && MachineProxy.HasCurrentMachine; i++)
		{
			Transform spawn = MachineProxy.CurrentMachine.get_random_transform();
			Coin.spawn(MachineProxy.CurrentMachine.get_default_coin_prefab(), spawn.position, spawn.rotation, Coin.CoinSpawnType.Normal);
			yield return new WaitForSeconds(SECONDS_BETWEEN_COINS);
		}
	}
}
