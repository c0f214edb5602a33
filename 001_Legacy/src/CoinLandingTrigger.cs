using System;
using UnityEngine;

/// <summary>
/// The board's surface where dropped coins land: a coin that touches it for the first time has
/// landed (HasLanded) and is announced; the machine may turn a landed basic coin into a special one.
/// </summary>
public class CoinLandingTrigger : MonoBehaviour
{
	public static event Action<Coin> on_coin_landed_event;

	private void OnTriggerEnter(Collider other)
	{
		Coin coin = other.GetComponentInParent<Coin>();
		if (coin == null || coin.HasLanded)
		{
			return;
		}
		coin.HasLanded = true;
		if (coin.IsCategoryBasicCoin && MachineProxy.HasCurrentMachine)
		{
			coin = MachineProxy.CurrentMachine.handle_basic_coin_landing_conversion(coin);
		}
		on_coin_landed_event?.Invoke(coin);
	}
}
