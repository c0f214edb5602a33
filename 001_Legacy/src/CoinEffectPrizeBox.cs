using System.Collections;
using UnityEngine;

/// <summary>
/// The prize box: several prizes drop onto the board one after another. While they drop another
/// box can't be started (IsInProgress).
/// </summary>
public class CoinEffectPrizeBox : Singleton<CoinEffectPrizeBox>
{
	private const int PRIZE_COUNT = 3;
	private const float SECONDS_BETWEEN_PRIZES = 0.5f;

	public bool IsInProgress { get; private set; }

	public void init()
	{
		IsInProgress = false;
	}

	public void apply_effects()
	{
		if (IsInProgress || !MachineProxy.HasCurrentMachine)
		{
			return;
		}
		IsInProgress = true;
		CoroutineManager.Instance.start_coroutine(this, "CoinEffectPrizeBox.apply_effects", drop_prizes());
	}

	private IEnumerator drop_prizes()
	{
		for (int i = 0; i < PRIZE_COUNT && MachineProxy.HasCurrentMachine; i++)
		{
			MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_random_prize(MachineProxy.CurrentMachineIdentifier, CollectionsManager.PrizeSpawnType.BonusItemPrizeBox);
			yield return new WaitForSeconds(SECONDS_BETWEEN_PRIZES);
		}
		IsInProgress = false;
	}
}
