using System;
using UnityEngine;

/// <summary>
/// Drops a coin where the player taps the drop area (the machine's drop button event): it costs one
/// coin of the player's, the machine's default coin falls from above the point, and
/// coin_drop_event tells the game a coin was dropped. With no coins left nothing falls.
/// </summary>
public class CoinDropSystem : MonoBehaviourSingleton<CoinDropSystem>
{
	public static event Action<Coin> coin_drop_event;

	[SerializeField]
	private float m_drop_height = 1.0f;

	private void Awake()
	{
		Instance = this;
	}

	public void drop_coin(Vector3 point)
	{
		if (!MachineProxy.HasCurrentMachine || MachineProxy.CurrentMachine.IsPaused)
		{
			return;
		}
		if (!MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.PrimaryCurrency, 1, PlayerResourceChangeType.CoinDrop))
		{
			return;
		}
		Coin coin = Coin.instantiate_coin(MachineProxy.CurrentMachine.get_default_coin_prefab(), point + Vector3.up * m_drop_height, Quaternion.identity);
		if (coin == null)
		{
			return;
		}
		MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(coin);
		if (coin_drop_event != null)
		{
			coin_drop_event(coin);
		}
	}
}
