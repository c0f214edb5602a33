using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns coins already on the board into special coins: the coin is replaced, in place and moving
/// as it was, by a new coin of the special prefab. Every special coin that appears is reported
/// with why it appeared.
/// </summary>
public static class CoinConverter
{
	private const string SPARKLE_RESOURCE_PATH = "FX/CoinSparkle";

	/// <summary>The coin type, its group and why it appeared.</summary>
	public static event Action<string, string, Coin.CoinSpawnType> on_special_coin_spawned_event;

	/// <summary>The coin about to be replaced and the coin replacing it.</summary>
	public static event Action<Coin, Coin> on_before_coin_converted_event;

	/// <summary>
	/// Replaces the coin with a new one of the special prefab; with sparkle the new coin sparkles.
	/// Returns the new coin, or the old one when the prefab is not a coin.
	/// </summary>
	public static Coin convert_coin_to_special(Coin coin, GameObject special_prefab, bool sparkle = false, Coin.CoinSpawnType CoinSpawnType = Coin.CoinSpawnType.Normal, int ftue_index = -1)
	{
		if (coin == null)
		{
			return null;
		}
		Coin new_coin = Coin.instantiate_coin(special_prefab, coin.transform.position, coin.transform.rotation);
		if (new_coin == null)
		{
			return coin;
		}
		new_coin.HasLanded = coin.HasLanded;
		new_coin.FTUEIndex = ftue_index;
		Rigidbody old_body = coin.GetComponent<Rigidbody>();
		Rigidbody new_body = new_coin.GetComponent<Rigidbody>();
		if (old_body != null && new_body != null)
		{
			new_body.velocity = old_body.velocity;
		}
		if (on_before_coin_converted_event != null)
		{
			on_before_coin_converted_event(coin, new_coin);
		}
		MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(coin);
		coin.prepare_for_deletion();
		UnityEngine.Object.Destroy(coin.gameObject);
		MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(new_coin);
		if (sparkle)
		{
			Utility.instantiate_child_to_parent(Resources.Load(SPARKLE_RESOURCE_PATH) as GameObject, new_coin.gameObject);
		}
		report_special_coin_spawned(new_coin, CoinSpawnType);
		return new_coin;
	}

	/// <summary>
	/// Converts a random basic coin that has landed; nothing happens when there is none.
	/// </summary>
	public static Coin convert_random_coin_to_specific_special(GameObject special_prefab, bool sparkle = false, Coin.CoinSpawnType spawn_type = Coin.CoinSpawnType.Normal)
	{
		List<Coin> candidates = get_landed_basic_coins();
		if (candidates.Count == 0)
		{
			return null;
		}
		return convert_coin_to_special(candidates[UnityEngine.Random.Range(0, candidates.Count)], special_prefab, sparkle, spawn_type);
	}

	/// <summary>
	/// Converts the landed basic coin nearest the point into the given coin, as a scripted
	/// first-time spawn does.
	/// </summary>
	public static Coin convert_closest_coin_to_specific_special(Transform point, Coin special_coin, bool sparkle, Coin.CoinSpawnType spawn_type, int ftue_index)
	{
		Coin closest = null;
		float closest_distance = float.MaxValue;
		foreach (Coin coin in get_landed_basic_coins())
		{
			float distance = (coin.transform.position - point.position).sqrMagnitude;
			if (distance < closest_distance)
			{
				closest_distance = distance;
				closest = coin;
			}
		}
		return closest == null ? null : convert_coin_to_special(closest, special_coin.gameObject, sparkle, spawn_type, ftue_index);
	}

	internal static void report_special_coin_spawned(Coin coin, Coin.CoinSpawnType spawn_type)
	{
		if (on_special_coin_spawned_event != null)
		{
			on_special_coin_spawned_event(coin.CoinType, coin.GroupId, spawn_type);
		}
	}

	private static List<Coin> get_landed_basic_coins()
	{
		List<Coin> coins = new List<Coin>();
		foreach (ItemCollectable item in MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField)
		{
			Coin coin = item as Coin;
			if (coin != null && coin.IsCategoryBasicCoin && coin.HasLanded)
			{
				coins.Add(coin);
			}
		}
		return coins;
	}
}
