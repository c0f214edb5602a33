using System.Collections;
using UnityEngine;

/// <summary>
/// The ghost coin box: a box of ghost coins falls onto the board, one coin after another. While
/// they fall another box can't be started (IsInProgress).
/// </summary>
public class CoinEffectGhostCoinBox : Singleton<CoinEffectGhostCoinBox>
{
	private const string GHOST_GROUP_ID = "Ghost";
	private const int GHOST_COIN_COUNT = 10;
	private const float SECONDS_BETWEEN_COINS = 0.1f;

	public bool IsInProgress { get; private set; }

	public void apply_effects()
	{
		if (IsInProgress || !MachineProxy.HasCurrentMachine)
		{
			return;
		}
		IsInProgress = true;
		CoroutineManager.Instance.start_coroutine(this, "CoinEffectGhostCoinBox.apply_effects", drop_ghost_coins());
	}

	private IEnumerator drop_ghost_coins()
	{
		for (int i = 0; i < GHOST_COIN_COUNT && MachineProxy.HasCurrentMachine; i++)
		{
			Transform spawn = MachineProxy.CurrentMachine.get_random_transform();
			Coin.spawn(MachineProxy.CurrentMachine.get_coin_prefab_from_type(GHOST_GROUP_ID), spawn.position, spawn.rotation, Coin.CoinSpawnType.Normal);
			yield return new WaitForSeconds(SECONDS_BETWEEN_COINS);
		}
		IsInProgress = false;
	}
}
