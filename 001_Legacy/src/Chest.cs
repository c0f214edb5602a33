using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A rewarded chest of a machine, named by where it is won (its source) and its type: how many
/// rewards it holds (drawn from the ChestReward children), the coins that come with them, and the
/// fixed rewards of the first chests a new player opens. How many times it was collected is saved.
/// </summary>
public class Chest : MonoBehaviour
{
	/// <summary>
	/// A reward of the first-time chests, with its fixed count.
	/// </summary>
	[Serializable]
	public class FTUEReward
	{
		public ChestReward Reward;
		public int NumToSpawn = 1;
	}

	private const string TIMES_COLLECTED_SAVE_KEY_FORMAT = "Chest.{0}.TimesCollected";

	[SerializeField]
	private string m_identifier = string.Empty;
	[SerializeField]
	private RewardedChestSource m_source = RewardedChestSource.ScratchOff;
	[SerializeField]
	private string m_chest_type = string.Empty;
	[SerializeField]
	private int m_num_rewards = 3;
	[SerializeField]
	private int m_min_coins = 0;
	[SerializeField]
	private int m_max_coins = 0;
	[SerializeField]
	private int m_min_seasonal_coins = 0;
	[SerializeField]
	private int m_max_seasonal_coins = 0;
	[SerializeField]
	private bool m_allow_back_button = true;
	[SerializeField]
	private bool m_reward_immediately = true;
	[SerializeField]
	private GameObject m_chest_object = null;
	[SerializeField]
	private Texture m_reward_background = null;
	[SerializeField]
	private int m_num_ftue_chests = 0;
	[SerializeField]
	private int m_ftue_coins = 0;
	[SerializeField]
	private int m_ftue_seasonal_coins = 0;
	[SerializeField]
	private List<FTUEReward> m_ftue_rewards = new List<FTUEReward>();

	private ChestReward[] m_rewards = new ChestReward[0];

	public string Identifier
	{
		get { return m_identifier; }
	}

	public RewardedChestSource Source
	{
		get { return m_source; }
	}

	public string ChestType
	{
		get { return m_chest_type; }
	}

	public int NumRewards
	{
		get { return m_num_rewards; }
	}

	public bool AllowBackButton
	{
		get { return m_allow_back_button; }
	}

	/// <summary>
	/// Whether the rewards spawn as soon as they are claimed, or wait until the pending claims are
	/// awarded.
	/// </summary>
	public bool RewardImmediately
	{
		get { return m_reward_immediately; }
	}

	public GameObject ChestObject
	{
		get { return m_chest_object; }
	}

	public Texture RewardBackground
	{
		get { return m_reward_background; }
	}

	public ChestReward[] Rewards
	{
		get { return m_rewards; }
	}

	public int FTUECoins
	{
		get { return m_ftue_coins; }
	}

	public int FTUESeasonalCoins
	{
		get { return m_ftue_seasonal_coins; }
	}

	public List<FTUEReward> FTUERewards
	{
		get { return m_ftue_rewards; }
	}

	public int TimesCollected
	{
		get { return SaveSystemHelper.get_int(string.Format(TIMES_COLLECTED_SAVE_KEY_FORMAT, m_identifier), 0); }
		set { SaveSystemHelper.set_int(string.Format(TIMES_COLLECTED_SAVE_KEY_FORMAT, m_identifier), value); }
	}

	/// <summary>
	/// The first chests of this kind give the fixed first-time rewards until they are collected.
	/// </summary>
	public bool HasUnclaimedFTUEChests
	{
		get { return m_ftue_rewards.Count > 0 && TimesCollected < m_num_ftue_chests; }
	}

	public void init()
	{
		m_rewards = GetComponentsInChildren<ChestReward>();
	}

	public int get_random_coin_amount()
	{
		return UnityEngine.Random.Range(m_min_coins, m_max_coins + 1);
	}

	public int get_random_seasonal_coin_amount()
	{
		return UnityEngine.Random.Range(m_min_seasonal_coins, m_max_seasonal_coins + 1);
	}
}
