using System;
using UnityEngine;

/// <summary>
/// The coin system's part of the board: a coin pushed off the front pays its value in coins and
/// is announced (on_coin_collected_event); a coin lost in the gutter may be saved by the
/// save-from-gutter bonus and then pays as if collected. Coins are made by the current machine.
/// The player's coins are published as "CoinManager.PlayerCoins".
/// </summary>
public class CoinManager : MonoBehaviourSingleton<CoinManager>
{
	/// <summary>The coin, what it paid, and whether it was saved from the gutter.</summary>
	public static event Action<Coin, int, bool> on_coin_collected_event;
	/// <summary>The player's coins now, the coins added, and why.</summary>
	public static event Action<int, int, PlayerResourceChangeSource> on_coins_added_event;

	private NamedValueInt m_player_coins;

	public int PlayerCoins
	{
		get { return MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency); }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		m_player_coins = NamedValueRegistry.Root.set_int("CoinManager.PlayerCoins", PlayerCoins);
		PlayerResource.on_player_resource_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
	}

	public ItemCollectable create_item(string group_id, string item_id, bool display_only = false)
	{
		return MachineProxy.HasCurrentMachine ? MachineProxy.CurrentMachine.create_item(group_id, item_id, display_only) : null;
	}

	public void collect_item(ItemCollectable item)
	{
		pay(item as Coin, false);
	}

	public void gutter_item(ItemCollectable item)
	{
		Coin coin = item as Coin;
		if (coin != null && MonoBehaviourSingleton<BonusSystem>.Instance.SaveFromGutter.get_random_chance(1.0f))
		{
			pay(coin, true);
			return;
		}
		remove(item);
	}

	public void discard_item(ItemCollectable item)
	{
		if (item != null)
		{
			Destroy(item.gameObject);
		}
	}

	public void delist_item(ItemCollectable item)
	{
		MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(item);
	}

	public void add_coin_to_player(int amount, PlayerResourceChangeSource source)
	{
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, amount, source);
		on_coins_added_event?.Invoke(PlayerCoins, amount, source);
	}

	public void add_gift_coin_to_player(int amount)
	{
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, amount, PlayerResourceChangeType.Reward, "GiftCoin");
	}

	private void pay(Coin coin, bool rescued_from_gutter)
	{
		if (coin == null)
		{
			return;
		}
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, coin.Value, PlayerResourceChangeType.ItemCoin, coin.GroupId);
		on_coin_collected_event?.Invoke(coin, coin.Value, rescued_from_gutter);
		remove(coin);
	}

	private void remove(ItemCollectable item)
	{
		if (item == null)
		{
			return;
		}
		MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(item);
		Destroy(item.gameObject);
	}

	private void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
	{
		if (resource_type == PlayerResourceType.PrimaryCurrency)
		{
			m_player_coins.Value = amount;
		}
	}
}
