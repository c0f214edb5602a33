using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The coin system's part of the board: a coin pushed off the front pays its value in coins, or a
/// special coin what it is for, and is announced (on_coin_collected_event); a coin lost in the
/// gutter may be saved by the save-from-gutter bonus and then pays as if collected, else it earns
/// its value in shake points. Coins are made by the current machine. The player's coins are
/// published as "CoinManager.PlayerCoins", and each rise of them is announced (on_coins_added_event).
/// </summary>
public class CoinManager : MonoBehaviourSingleton<CoinManager>
{
	/// <summary>The coin, what it paid, and whether it was saved from the gutter.</summary>
	public static event Action<Coin, int, bool> on_coin_collected_event;
	/// <summary>The player's coins now, the coins added, and why.</summary>
	public static event Action<int, int, PlayerResourceChangeSource> on_coins_added_event;

	/// <summary>The coins whose Value is paid in another resource than coins.</summary>
	private static readonly Dictionary<string, PlayerResourceType> RESOURCE_COINS = new Dictionary<string, PlayerResourceType>
	{
		{ "Dollar", PlayerResourceType.PremiumCurrency },
		{ "SpinWheel", PlayerResourceType.SpinWheelSpins },
		{ "Seasonal", PlayerResourceType.SeasonalPoints },
	};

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
		if (coin != null)
		{
			MonoBehaviourSingleton<ShakeSystem>.Instance.add_shake_points(coin.Value, ShakeSystem.ShakePointsTransactionType.GutterCoin);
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
		int coins = award_special(coin) ? 0 : coin.Value;
		if (coins > 0)
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, coins, PlayerResourceChangeType.ItemCoin, coin.GroupId);
		}
		on_coin_collected_event?.Invoke(coin, coins, rescued_from_gutter);
		remove(coin);
	}

	/// <summary>
	/// Gives what a special coin is for, in place of its coins: an XP coin its XP (its item id), the
	/// Dollar, spin-wheel and seasonal coins their Value in their resource, the slots chip a slot spin,
	/// the scratch-off coin scratch-off points, a boost coin its boost (the boost's save key prefix is
	/// its group). False for a coin that pays coins.
	/// </summary>
	private bool award_special(Coin coin)
	{
		PlayerResourceType resource_type;
		if (RESOURCE_COINS.TryGetValue(coin.GroupId, out resource_type))
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(resource_type, coin.Value, PlayerResourceChangeType.ItemCoin, coin.GroupId);
			return true;
		}
		switch (coin.GroupId)
		{
			case Coin.XP_GROUP_ID:
				MonoBehaviourSingleton<Progression>.Instance.add_xp(int.Parse(coin.ItemId), false);
				return true;
			case "Slots":
				MonoBehaviourSingleton<MiniGameManager>.Instance.award_mini_game_consumable(MachineCasino.SLOT_GAME_NAME, coin.Value);
				MonoBehaviourSingleton<MiniGameManager>.Instance.activate_mini_game(MachineCasino.SLOT_GAME_NAME);
				return true;
			case "ScratchOff":
				MonoBehaviourSingleton<ScratchOffManager>.Instance.add_points(coin.Value);
				return true;
		}
		BoostBase boost = BoostManager.get_boost(coin.GroupId);
		if (boost != null)
		{
			boost.trigger();
		}
		return boost != null;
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
			if (delta > 0)
			{
				on_coins_added_event?.Invoke(amount, delta, change_type);
			}
		}
	}
}
