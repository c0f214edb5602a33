using UnityEngine;

/// <summary>
/// A coin on the board. Its group is its kind ("Basic" gold coins, "Silver", "Seasonal", chip
/// stacks...) and CoinType the kind the game's rules test, such as "Gold". A coin made by the
/// game is placed with instantiate_coin, or with spawn, which also puts it on the board.
/// </summary>
public class Coin : ItemCollectable
{
	/// <summary>
	/// Why a coin appeared on the board, reported with a special coin.
	/// </summary>
	public enum CoinSpawnType
	{
		Normal,
		FTUE,
		SilverBonus,
		BurstEffect,
		Seasonal,
		RewardedChest,
		DailyQuestReward,
		DEBUG
	}

	public const string BASIC_GROUP_ID = "Basic";
	public const string XP_GROUP_ID = "XP";
	private const float INCREASED_DRAG = 5.0f;
	private const float INCREASED_DRAG_SECONDS = 1.0f;

	[SerializeField]
	private string m_coin_type = "Gold";
	[SerializeField]
	private int m_value = 1;
	[SerializeField]
	private BoxCollider m_box_collider = null;

	/// <summary>
	/// Set once the coin has come to rest on the board, so landing rules run once.
	/// </summary>
	public bool HasLanded { get; set; }

	public string CoinType
	{
		get { return m_coin_type; }
	}

	/// <summary>
	/// The coins the player gets for it.
	/// </summary>
	public int Value
	{
		get { return m_value; }
	}

	public bool IsCategoryBasicCoin
	{
		get { return GroupId == BASIC_GROUP_ID; }
	}

	public bool IsCategoryXpCoin
	{
		get { return GroupId == XP_GROUP_ID; }
	}

	/// <summary>
	/// Raises the drag of the coin's body for a moment, so a coin laid on the board settles there.
	/// </summary>
	public void temporarily_increase_drag()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null)
		{
			StartCoroutine(increase_drag_coroutine(body));
		}
	}

	private System.Collections.IEnumerator increase_drag_coroutine(Rigidbody body)
	{
		float drag = body.drag;
		body.drag = drag + INCREASED_DRAG;
		yield return new WaitForSeconds(INCREASED_DRAG_SECONDS);
		body.drag = drag;
	}

	/// <summary>
	/// A coin laid as a "Box" stacks on its square box collider instead of its round one.
	/// </summary>
	public void enable_box_collider(bool enable)
	{
		if (m_box_collider != null)
		{
			m_box_collider.enabled = enable;
		}
	}

	/// <summary>
	/// A new coin from the prefab at the pose; null when the prefab is not a coin.
	/// </summary>
	public static Coin instantiate_coin(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		if (prefab == null || prefab.GetComponent<Coin>() == null)
		{
			return null;
		}
		Coin coin = Instantiate(prefab, position, rotation).GetComponent<Coin>();
		coin.init();
		return coin;
	}

	/// <summary>
	/// A new coin put on the board; a special coin (not a basic one) is reported as spawned for the
	/// reason given.
	/// </summary>
	public static Coin spawn(GameObject prefab, Vector3 position, Quaternion rotation, CoinSpawnType spawn_type)
	{
		Coin coin = instantiate_coin(prefab, position, rotation);
		if (coin == null)
		{
			return null;
		}
		MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(coin);
		if (!coin.IsCategoryBasicCoin)
		{
			CoinConverter.report_special_coin_spawned(coin, spawn_type);
		}
		return coin;
	}
}
