using System;
using UnityEngine;

/// <summary>
/// The scripted first spawns of a new player on each machine: the prizes that come first, in order,
/// and the special coins with their places. Each machine's list is loaded when the machine is set
/// (load_ftue_spawn_lists); how far the player is in it is saved, so each spawn happens once.
/// </summary>
public class FTUESpawnManager : MonoBehaviourSingleton<FTUESpawnManager>
{
	[Serializable]
	private class SpawnList
	{
		public string MachineID = string.Empty;
		public ItemTypePrize[] Prizes = new ItemTypePrize[0];
		public FTUECoinSpawn[] Coins = new FTUECoinSpawn[0];
	}

	[SerializeField]
	private SpawnList[] m_spawn_lists = new SpawnList[0];

	private SpawnList m_current_list;
	private string m_machine_id;

	public int CurrentPrizeIndex { get; private set; }

	public int CurrentCoinIndex { get; private set; }

	/// <summary>
	/// The next scripted prize's name; empty once they have all come.
	/// </summary>
	public string NextPrizeName
	{
		get { return m_current_list != null && m_current_list.Prizes.is_index_valid(CurrentPrizeIndex) ? m_current_list.Prizes[CurrentPrizeIndex].name : string.Empty; }
	}

	/// <summary>
	/// The next scripted special coin's group; empty once they have all come.
	/// </summary>
	public string NextCoinName
	{
		get { return m_current_list != null && m_current_list.Coins.is_index_valid(CurrentCoinIndex) ? m_current_list.Coins[CurrentCoinIndex].Coin.GroupId : string.Empty; }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		m_current_list = null;
		CurrentPrizeIndex = 0;
		CurrentCoinIndex = 0;
	}

	public void load_ftue_spawn_lists()
	{
		m_machine_id = MachineProxy.CurrentMachineIdentifier;
		m_current_list = Array.Find(m_spawn_lists, x => x.MachineID == m_machine_id);
		CurrentPrizeIndex = SaveSystemHelper.get_int(get_save_key("PrizeIndex"), 0);
		CurrentCoinIndex = SaveSystemHelper.get_int(get_save_key("CoinIndex"), 0);
	}

	/// <summary>
	/// The next scripted prize, or null once they have all come.
	/// </summary>
	public ItemTypePrize get_next_prize()
	{
		if (m_current_list == null || !m_current_list.Prizes.is_index_valid(CurrentPrizeIndex))
		{
			return null;
		}
		ItemTypePrize prize = m_current_list.Prizes[CurrentPrizeIndex++];
		SaveSystemHelper.set_int(get_save_key("PrizeIndex"), CurrentPrizeIndex);
		return prize;
	}

	/// <summary>
	/// The next scripted special coin, or null once they have all come.
	/// </summary>
	public FTUECoinSpawn get_next_coin()
	{
		if (m_current_list == null || !m_current_list.Coins.is_index_valid(CurrentCoinIndex))
		{
			return null;
		}
		FTUECoinSpawn coin = m_current_list.Coins[CurrentCoinIndex++];
		SaveSystemHelper.set_int(get_save_key("CoinIndex"), CurrentCoinIndex);
		return coin;
	}

	private string get_save_key(string suffix)
	{
		return string.Format("FTUESpawnManager.{0}.{1}", m_machine_id, suffix);
	}
}
