/*
 * Generates, saves, shows and spawns chest rewards for the current machine. Each chest's set is
 * generated once per identifier built from machine identifier, source and chest type. The set is
 * kept in m_current_rewards and mirrored to save data. Opening a chest moves its set into a
 * pending pool of basic coins, seasonal coins and items, which spawn_reward_coroutine later
 * empties into the machine. Show requests that arrive during a show are queued and run one after
 * another as each chest is claimed or fails to show. init and load_rewarded_chests must run before
 * any show, since the wait objects, dialog listeners and m_rewarded_chests are set up there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Responsible for managing rewarded chests gameplay.
public class RewardedChestManager : MonoBehaviourSingleton<RewardedChestManager>
{
	/// <summary>
	/// Struct for persistently tracking rewards given to a player. Saves the coin amounts and the rewarded items
	/// </summary>
	private struct RewardInfo
	{
		/// <summary>
		/// Basic coins spawned one at a time when the set is spawned.
		/// </summary>
		public int NumCoins;
		public int NumSeasonalCoins;
		/// <summary>
		/// Sets from the random path of generate_rewards are sorted ascending by
		/// DisplayOrderPriority; first-time sets keep the order of the chest's FTUERewards.
		/// </summary>
		public List<SaveableRewardInfo> Rewards;

		/// <summary>
		/// Sets the initial reward values based on the number and type of rewards.
		/// </summary>
		/// <param name="num_coins">the number of basic coins awarded.</param>
		/// <param name="num_seasonal_coins">the number of seasonal coins awarded.</param>
		/// <param name="rewards">can be either items or coins.</param>
		public RewardInfo(int num_coins, int num_seasonal_coins, List<SaveableRewardInfo> rewards)
		{
			NumCoins = num_coins;
			NumSeasonalCoins = num_seasonal_coins;
			Rewards = rewards;
		}
	}

	/// <summary>
	/// A deferred show request, replayed through internal_show_rewarded_chest once the current
	/// chest is done.
	/// </summary>
	private struct ChestIdentifierInfo
	{
		public RewardedChestSource Source;
		public string ChestType;

		public ChestIdentifierInfo(RewardedChestSource source, string chest_type)
		{
			Source = source;
			ChestType = chest_type;
		}
	}

	// Save data prefix keys. Appended by machine-specific key when putting into saveable data
	private const string SAVE_KEY_PREFIX 						= "RewardedChestManager";
	/// <summary>
	/// Per-chest suffixes follow build_base_save_key(), then "::" and the chest identifier, e.g.
	/// RewardedChestManager::&lt;machine&gt;::&lt;identifier&gt;::CoinReward; the index and pending
	/// keys follow the base key directly.
	/// </summary>
	private const string TIMES_AWARDED_SAVE_KEY					= "::TimesAwarded";
	private const string SAVED_REWARD_SETS_KEY					= "::CurrentlySavedChests";
	private const string GENERATED_COIN_REWARD_SAVE_KEY			= "::CoinReward";
	private const string GENERATED_SEASONAL_COIN_REWARD_SAVE_KEY = "::SeasonalCoinReward";
	private const string GENERATED_REWARDS_AMOUNT_SAVE_KEY		= "::RewardsAmount";
	private const string PENDING_COIN_REWARD_SAVE_KEY			= "::PendingCoinReward";
	private const string PENDING_SEASONAL_COIN_REWARD_SAVE_KEY	= "::PendingSeasonalCoinReward";
	private const string PENDING_REWARDS_AMOUNT_SAVE_KEY		= "::PendingRewardsAmount";
	/// <summary>
	/// Every pending item is built with this one prefix, so pending items are saved by index under
	/// a shared key instead of per chest.
	/// </summary>
	private const string PENDING_REWARD_SAVE_IDENTIFIER_PREFIX	= "::PendingReward";

	/// <summary>
	/// Raised by the matching dialog listeners below only after this manager has updated its own
	/// state.
	/// </summary>
	public static event System.Action<RewardedChestSource, string> on_claim_reward_back_button_clicked_event;
	public static event System.Action<RewardedChestSource, string> on_open_chest_clicked_event;
	public static event System.Action<RewardedChestSource, string> on_claim_rewards_clicked_event;
	/// <summary>
	/// The third argument is the comma-separated metrics string built while spawning.
	/// </summary>
	public static event System.Action<RewardedChestSource, string, string> on_spawn_rewards_finished_event;

	public const int MAX_NUM_POSSIBLE_REWARDS 						= 5;
	/// <summary>
	/// Passed as the chest type when all pending rewards are spawned without a specific chest, so
	/// listeners of on_spawn_rewards_finished_event receive this value.
	/// </summary>
	public const string SPAWN_ALL_PENDING_REWARDS_TYPE 	= "PendingRewards";

	/// <summary>
	/// Seconds waited before each basic or seasonal coin; 20 coins at 0.05 take about one second.
	/// </summary>
	[SerializeField] private float m_time_between_coin_spawn 		= 0.05f;
	/// <summary>
	/// Seconds waited before each reward entry, not before each unit of that entry.
	/// </summary>
	[SerializeField] private float m_time_between_item_spawn 		= 0.25f;
	/// <summary>
	/// Seconds waited after spawning ends before the flush surface is switched off.
	/// </summary>
	[SerializeField] private float m_lower_walls_delay 				= 0.5f;
	/// <summary>
	/// Force added to the Rigidbody of each spawned coin or item; the zero default adds no push.
	/// </summary>
	[SerializeField] private Vector3 m_item_spawn_force 			= new Vector3(0f, 0f, 0f);

	[SerializeField] private ResourceID m_reward_screen_id;
	/// <summary>
	/// Maps a machine name enum to a GameObject whose child Chest components make up that machine's
	/// chests.
	/// </summary>
	[SerializeField] private DictionaryMachineRewards m_machine_reward_sets;

	/// <summary>
	/// Generated but not yet opened sets, keyed by "&lt;machine
	/// identifier&gt;_&lt;source&gt;_&lt;chest type&gt;"; every change is followed by
	/// save_reward_data.
	/// </summary>
	private Dictionary<string, RewardInfo> m_current_rewards 		= new Dictionary<string, RewardInfo>();
	/// <summary>
	/// Items from opened chests waiting to be spawned; with the two pending coin counters it forms
	/// the pending pool.
	/// </summary>
	private List<SaveableRewardInfo> m_pending_rewards 				= new List<SaveableRewardInfo>();
	/// <summary>
	/// Built once in init from the serialized times, so each yield reuses the same object.
	/// </summary>
	private YieldInstruction m_yield_between_coin_spawns;
	private YieldInstruction m_yield_between_item_spawns;
	private YieldInstruction m_yield_before_wall_lower;

	private List<Chest> m_rewarded_chests;

	/// <summary>
	/// Cache for debug_get_all_rewards; once it holds entries it is returned unchanged, even if a
	/// later load_rewarded_chests swaps the chest set.
	/// </summary>
	private Dictionary<RewardedChestSource, Dictionary<string, List<ChestReward>>> m_all_available_reward_types = new Dictionary<RewardedChestSource, Dictionary<string, List<ChestReward>>>();
	/// <summary>
	/// Show requests received while m_reward_in_progress is true, in arrival order.
	/// </summary>
	private Queue<ChestIdentifierInfo> m_queued_chests = new Queue<ChestIdentifierInfo>();
	private RewardedChestDialogUI m_reward_dialog;
	private int m_pending_basic_coin_reward_amount;
	private int m_pending_seasonal_coin_reward_amount;
	/// <summary>
	/// Set when a show starts; cleared by the back button, a failed show, a claim without immediate
	/// spawn, or the end of spawning. While it is set, new requests are queued.
	/// </summary>
	private bool m_reward_in_progress;
	/// <summary>
	/// Records that show_rewarded_chest hid the HUD, so only one path restores it and clears this
	/// flag.
	/// </summary>
	private bool m_turned_off_hud;

	/// <summary>
	/// Called on app start. For immediate assignment of values
	/// </summary>
	void Awake()
	{
		// register instance for global accessibility
		MonoBehaviourSingleton<RewardedChestManager>.Instance = this;
	}

	/// <summary>
	/// Call once; each extra call subscribes the listeners again, and each click would then be
	/// handled more than once.
	/// </summary>
	public void init()
	{
		StopwatchHelper.Start(string.Empty);
		m_yield_between_coin_spawns = new WaitForSeconds(m_time_between_coin_spawn);
		m_yield_between_item_spawns = new WaitForSeconds(m_time_between_item_spawn);
		m_yield_before_wall_lower = new WaitForSeconds(m_lower_walls_delay);
		RewardedChestDialogUI.on_claim_reward_back_button_clicked_event += on_claim_reward_back_button_clicked_listener;
		RewardedChestDialogUI.on_open_chest_clicked_event += on_open_chest_clicked_listener;
		RewardedChestDialogUI.on_claim_rewards_clicked_event += on_claim_rewards_clicked_listener;
		Menus.on_after_screen_change_event += on_after_screen_change_listener;
		StopwatchHelper.Stop(string.Empty);
	}

	/// <summary>
	/// Called when a machine is loaded, to get rewards for the new machine
	/// </summary>
	/// <param name="machine"></param>
	public void load_rewarded_chests(Machine machine)
	{
		GameObject rewarded_chests;

		// Machines without an entry leave m_rewarded_chests as it was.
		if (!m_machine_reward_sets.TryGetValue(machine.MachineNameEnum, out rewarded_chests))
		{
			return;
		}
		// No includeInactive argument is passed, so only Chest components on active objects are
		// found.
		m_rewarded_chests = rewarded_chests.GetComponentsInChildren<Chest>().ToList();
		for (int i = 0; i < m_rewarded_chests.Count; i++)
		{
			m_rewarded_chests[i].init();
		}
	}

	// perform validity checks on the array and identifiers
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		// Compiled only into editor builds, because of the Conditional attribute.
		if (m_rewarded_chests == null || m_rewarded_chests.Count == 0)
		{
			Debug.LogError("RewardedChestManager: validity_checks: manager has no chests in place!", this);
		}

		// Grouping by Identifier gives one group per distinct value, so fewer groups than chests
		// means at least two chests share an identifier.
		if (m_rewarded_chests.GroupBy(x=>x.Identifier).Select(Enumerable.First).Count() != m_rewarded_chests.Count())
		{
			Debug.LogError("RewardedChestManager: validity_checks: chests has duplicated identifier entries!", this);
		}
	}

	/// <summary>
	/// Gets tracked data of chests and their rewards that have been generated and maybe spawned.
	/// </summary>
	public void load_data()
	{
		// Does nothing until load_rewarded_chests has found chests for the machine.
		if (m_rewarded_chests.is_null_or_empty())
		{
			return;
		}

		// Pending data is appended to m_pending_rewards without clearing it first, so loading adds
		// to whatever is already pending in memory.
		load_current_reward_data();
		load_pending_reward_data();
	}

	/// <summary>
	/// Grabs saved data for the current machine and saves it onto the struct array.
	/// </summary>
	private void load_current_reward_data()
	{
		// Cleared so that sets of a previously loaded machine do not linger.
		m_current_rewards.Clear();
		// The saved identifier list is the index; only the sets it names are read back.
		List<object> saved_chest_identifiers = SaveSystemHelper.get_string(build_base_save_key() + SAVED_REWARD_SETS_KEY, string.Empty).list_from_json();
		if (saved_chest_identifiers == null || saved_chest_identifiers.Count == 0)
		{
			return;
		}

		for (int i = 0; i < saved_chest_identifiers.Count; i++)
		{
			string identifier = saved_chest_identifiers[i].ToString();
			string save_key = build_base_save_key() + "::" + identifier;
			int num_rewards = SaveSystemHelper.get_int(save_key + GENERATED_REWARDS_AMOUNT_SAVE_KEY, 0);
			int num_coins = SaveSystemHelper.get_int(save_key + GENERATED_COIN_REWARD_SAVE_KEY, 0);
			int num_seasonal_coins = SaveSystemHelper.get_int(save_key + GENERATED_SEASONAL_COIN_REWARD_SAVE_KEY, 0);

			List<SaveableRewardInfo> reward_info = new List<SaveableRewardInfo>();
			for (int j = 0; j < num_rewards; j++)
			{
				// Entries that fail to load come back null and are skipped, so a set may end up
				// with fewer items than its saved count.
				SaveableRewardInfo info = SaveableRewardInfo.load_from_save_data(j, save_key);
				if (info == null)
				{
					continue;
				}
				reward_info.Add(info);
			}

			// An identifier listed twice ends with the last read values.
			m_current_rewards[identifier] = new RewardInfo(num_coins, num_seasonal_coins, reward_info);
		}
	}

	/// <summary>
	/// Loads pending rewards data for the current machine.
	/// </summary>
	private void load_pending_reward_data()
	{
		m_pending_basic_coin_reward_amount = SaveSystemHelper.get_int(build_base_save_key() + PENDING_COIN_REWARD_SAVE_KEY, 0);
		// Outside a seasonal phase the seasonal counter is not read and keeps its current value.
		if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsPhaseActive)
		{
			m_pending_seasonal_coin_reward_amount = SaveSystemHelper.get_int(build_base_save_key() + PENDING_SEASONAL_COIN_REWARD_SAVE_KEY, 0);
		}
		int num_pending_rewards = SaveSystemHelper.get_int(build_base_save_key() + PENDING_REWARDS_AMOUNT_SAVE_KEY, 0);
		// Same prefix that add_rewards_to_pending gives each pending item, so the indices line up
		// with how they were saved.
		string pending_reward_prefix = build_base_save_key() + PENDING_REWARD_SAVE_IDENTIFIER_PREFIX;
		for (int i = 0; i < num_pending_rewards; i++)
		{
			SaveableRewardInfo info = SaveableRewardInfo.load_from_save_data(i, pending_reward_prefix);
			if (info == null)
			{
				continue;
			}
			m_pending_rewards.Add(info);
		}
	}

	/// <summary>
	/// Builds the key for saving to and loading from the save manager.
	/// Puts together the prefix along with the current machine identifier
	/// </summary>
	/// <returns>The base save key with prefix and machine identifier.</returns>
	private string build_base_save_key()
	{
		// The key depends on CurrentMachine at call time, so saving after a machine switch writes
		// under the new machine's name.
		return string.Format("{0}::{1}", SAVE_KEY_PREFIX, MachineProxy.CurrentMachine.MachineNameEnum);
	}

	/// <summary>
	/// Saves data for the current machine.
	/// </summary>
	private void save_reward_data()
	{
		// Writes the index first, then each set. Identifiers removed from m_current_rewards drop
		// out of the index; their old per-set keys stay in storage but are no longer read.
		string[] keys = m_current_rewards.Keys.ToArray();
		SaveSystemHelper.set_string(build_base_save_key() + SAVED_REWARD_SETS_KEY, keys.to_json());
		for (int i = 0; i < keys.Length; i++)
		{
			string identifier = keys[i];
			string save_key = build_base_save_key() + "::" + identifier;

			RewardInfo info = m_current_rewards[identifier];
			// Load reads items at indices 0 to this count minus one.
			SaveSystemHelper.set_int(save_key + GENERATED_REWARDS_AMOUNT_SAVE_KEY, info.Rewards.Count);
			SaveSystemHelper.set_int(save_key + GENERATED_COIN_REWARD_SAVE_KEY, info.NumCoins);
			SaveSystemHelper.set_int(save_key + GENERATED_SEASONAL_COIN_REWARD_SAVE_KEY, info.NumSeasonalCoins);
			List<SaveableRewardInfo> reward_set = info.Rewards;

			for (int j = 0; j < reward_set.Count; j++)
			{
				// Only the index is passed, so each item writes under the key prefix it was
				// constructed with.
				reward_set[j].save_reward_data(j);
			}
		}
	}

	/// <summary>
	/// Saves pending rewards and packages the data in the save system
	/// </summary>
	private void save_pending_rewards_data()
	{
		SaveSystemHelper.set_int(build_base_save_key() + PENDING_COIN_REWARD_SAVE_KEY, m_pending_basic_coin_reward_amount);
		SaveSystemHelper.set_int(build_base_save_key() + PENDING_REWARDS_AMOUNT_SAVE_KEY, m_pending_rewards.Count);
		// Outside a seasonal phase zero is written, while the in-memory amount stays as is.
		if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsPhaseActive)
		{
			SaveSystemHelper.set_int(build_base_save_key() + PENDING_SEASONAL_COIN_REWARD_SAVE_KEY, m_pending_seasonal_coin_reward_amount);
		}
		else
		{
			SaveSystemHelper.set_int(build_base_save_key() + PENDING_SEASONAL_COIN_REWARD_SAVE_KEY, 0);
		}
		// Items are stored by index; PENDING_REWARDS_AMOUNT tells the loader how many indices to
		// read.
		for (int i = 0; i < m_pending_rewards.Count; i++)
		{
			m_pending_rewards[i].save_reward_data(i);
		}
	}

	/// <summary>
	/// Gets a chest from the current machine based on its source and type.
	/// </summary>
	/// <param name="source">The source of the chest: pick me buttons, casino, etc.</param>
	/// <param name="chest_type">the type of chest to look up.</param>
	/// <returns>The matching chest, or null if none matches.</returns>
	public Chest get_chest(RewardedChestSource source, string chest_type)
	{
		// First match wins if two chests share both source and type; returns null when none
		// matches.
		Chest chest = m_rewarded_chests.FirstOrDefault(x => x.Source == source && x.ChestType == chest_type);
		return chest;
	}

	/// <summary>
	/// Generates rewards for a chest of the given type.
	/// </summary>
	/// <param name="chest_type">the type of chest to generate rewards for.</param>
	/// <param name="force_generate">if set to true, it will generate new rewards and replace old ones.</param>
	public void generate_rewards(RewardedChestSource source, string chest_type, bool force_generate = false)
	{
		string machine_identifier 			= MachineProxy.CurrentMachineIdentifier;
		// E.g. machine identifier "A", source S and type "Gold" give "A_S_Gold". This uses
		// CurrentMachineIdentifier, while save keys use MachineNameEnum.
		string identifier 					= string.Format("{0}_{1}_{2}", machine_identifier, source, chest_type);
		string save_key 					= build_base_save_key() + "::" + identifier;

		RewardInfo info;
		// An existing non-empty set is reused unless forced, so a chest shows the same set until
		// that set is opened or cleared.
		if (!force_generate && m_current_rewards.TryGetValue(identifier, out info) && info.Rewards != null && info.Rewards.Count > 0)
		{
			return;
		}

		Chest chest = get_chest(source, chest_type);
		if (chest == null)
		{
			return;
		}

		// If the first-time set comes back empty, generation falls through to the random path
		// below.
		if (chest.HasUnclaimedFTUEChests)
		{
			info = generate_first_time_experience_reward(identifier, chest);
			if (info.Rewards != null && info.Rewards.Count > 0)
			{
				m_current_rewards[identifier] = info;
				save_reward_data();
				return;
			}
		}

		ChestReward[] all_possible_rewards 	= chest.Rewards;
		List<ChestReward> reward_pool 		= new List<ChestReward>();
		List<SaveableRewardInfo> rewards 	= new List<SaveableRewardInfo>();
		// First pass: available guaranteed rewards go straight into the set, exclusive ones stay
		// out of the draw pool, and non-guaranteed ones only join the pool.
		for (int i = 0; i < all_possible_rewards.Length; i++)
		{
			ChestReward reward = all_possible_rewards[i];
			if (!reward.IsAvailable)
			{
				continue;
			}
			if (reward.GuaranteedSpawn)
			{
				reward.generate_new_reward();
				// Checked after generate_new_reward, so a guaranteed reward found once the set is
				// full is regenerated but not added; the loop then stops, and later rewards never
				// reach the pool.
				if (rewards.Count == chest.NumRewards)
				{
					break;
				}
				rewards.Add(new SaveableRewardInfo(reward.Reward, reward.NumToSpawn, reward.DisplayOrderPriority, save_key));
				if (!reward.ExclusiveSpawn)
				{
					reward_pool.Add(reward);
				}
			}
			else 
			{
				reward_pool.Add(reward);
			}
		}

		// Fills the remaining slots by weighted draw; e.g. NumRewards 3 with one guaranteed reward
		// gives two draws.
		for (int i = rewards.Count; i < chest.NumRewards; i++)
		{
			ChestReward new_reward = WeightedObjectHelper.get_random_weighted_entry(reward_pool);
			new_reward.generate_new_reward();
			rewards.Add(new SaveableRewardInfo(new_reward.Reward, new_reward.NumToSpawn, new_reward.DisplayOrderPriority, save_key));
			// Non-exclusive rewards stay in the pool and can be drawn again; exclusive ones appear
			// at most once.
			if (new_reward.ExclusiveSpawn)
			{
				reward_pool.Remove(new_reward);
			}
		}

		// Ascending DisplayOrderPriority sets the order the dialog receives and the order the
		// items spawn in.
		rewards.Sort((x, y) => x.DisplayOrderPriority.CompareTo(y.DisplayOrderPriority));

		// Coin and seasonal coin amounts are rolled once per generation and saved with the set.
		m_current_rewards[identifier] = new RewardInfo(chest.get_random_coin_amount(), chest.get_random_seasonal_coin_amount(), rewards);
		save_reward_data();
	}

	/// <summary>
	/// Builds the first-time set from the chest's fixed FTUERewards and FTUE coin amounts instead
	/// of random draws.
	/// </summary>
	private RewardInfo generate_first_time_experience_reward(string identifier, Chest chest)
	{
		string save_key 						= build_base_save_key() + "::" + identifier;
		RewardInfo info;
		info 									= new RewardInfo();

		// Returns the default struct with null Rewards, which generate_rewards treats as no
		// first-time set.
		if (chest.FTUERewards == null || chest.FTUERewards.Count == 0)
		{
			return info;
		}

		info.NumCoins 							= chest.FTUECoins;
		// The machine with identifier "Casino" gets no first-time seasonal coins.
		info.NumSeasonalCoins 					= (MachineProxy.CurrentMachine.Identifier != "Casino") ? chest.FTUESeasonalCoins : 0;

		List<SaveableRewardInfo> rewards 		= new List<SaveableRewardInfo>();

		for (int i = 0; i < chest.FTUERewards.Count; i++)
		{
			ChestReward reward = chest.FTUERewards[i].Reward;
			reward.generate_new_reward();
			// The spawn count comes from the FTUE entry, not from the reward's own NumToSpawn.
			rewards.Add(new SaveableRewardInfo(reward.Reward, chest.FTUERewards[i].NumToSpawn, reward.DisplayOrderPriority, save_key));
		}
		info.Rewards 							= rewards;
		return info;
	}

	/// <summary>
	/// Clears the reward pool for the given chest type and updates data.
	/// </summary>
	/// <param name="source">The source of the chest: pick me buttons, casino, etc.</param>
	/// <param name="chest_type">the enum to clear generated chest rewards for.</param>
	public void clear_generated_reward(RewardedChestSource source, string chest_type)
	{
		// Builds the identifier the same way as generate_rewards; removing an identifier that is
		// absent changes nothing, but the save still runs.
		string machine_identifier = MachineProxy.CurrentMachineIdentifier;
		string identifier = string.Format("{0}_{1}_{2}", machine_identifier, source, chest_type);
		m_current_rewards.Remove(identifier);
		save_reward_data();
	}

	/// <summary>
	/// Moves a set into the pending pool, re-keyed under the pending prefix, then removes the set
	/// so the next show of that chest generates a new one; both save areas are rewritten.
	/// </summary>
	private void add_rewards_to_pending(RewardInfo reward_info, string identifier)
	{
		m_pending_basic_coin_reward_amount += reward_info.NumCoins;
		// Seasonal coins are added only during an active phase and off "Casino"; otherwise they
		// are not carried into the pending pool.
		if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsPhaseActive
		    && MachineProxy.CurrentMachine.Identifier != "Casino")
		{
			m_pending_seasonal_coin_reward_amount += reward_info.NumSeasonalCoins;
		}
		string save_key = build_base_save_key() + PENDING_REWARD_SAVE_IDENTIFIER_PREFIX;
		for (int j = 0; j < reward_info.Rewards.Count; j++)
		{
			SaveableRewardInfo info = reward_info.Rewards[j];
			m_pending_rewards.Add(new SaveableRewardInfo(info.Reward, info.NumToSpawn, info.DisplayOrderPriority, save_key));
		}
		m_current_rewards.Remove(identifier);
		save_reward_data();
		save_pending_rewards_data();
	}

	public void show_rewarded_chest(RewardedChestSource source, string chest_type, bool turn_off_hud = false)
	{
		// The HUD is hidden and the machine paused only by the first request asking for it; later
		// requests leave that state as it is until one of the restore paths clears the flag.
		if (turn_off_hud && !m_turned_off_hud)
		{
			m_turned_off_hud = true;
			MonoBehaviourSingleton<HUDManager>.Instance.hide_hud();
			MonoBehaviourSingleton<PopupManager>.Instance.disable_popups();
			MachineProxy.CurrentMachine.activate_flush_surface(true);
			MonoBehaviourSingleton<ShakeSystem>.Instance.ShakeEnabled = false;
			MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.disable_banner();
			MachineProxy.CurrentMachine.pause(true, false, SAVE_KEY_PREFIX);
		}
		internal_show_rewarded_chest(source, chest_type);
	}

	private void internal_show_rewarded_chest(RewardedChestSource source, string chest_type, bool from_queue = false)
	{
		// A request from the queue skips this check, since the flag is still set from the previous
		// chest.
		if (m_reward_in_progress && !from_queue)
		{
			m_queued_chests.Enqueue(new ChestIdentifierInfo(source, chest_type));
			return;
		}

		m_reward_in_progress = true;

		string identifier = string.Format("{0}_{1}_{2}", MachineProxy.CurrentMachineIdentifier, source, chest_type);
		// Because generate_rewards keeps an existing set, a chest the player backed out of shows
		// the same rewards again.
		generate_rewards(source, chest_type);
		RewardInfo reward_info;
		m_current_rewards.TryGetValue(identifier, out reward_info);
		// If nothing was generated, the show ends here and the next queued chest, if any, is shown.
		if (reward_info.Rewards == null || reward_info.Rewards.Count == 0)
		{
			end_unshown_chest();
			return;
		}

		Chest chest = get_chest(source, chest_type);
		if (chest == null)
		{
			end_unshown_chest();
			return;
		}

		// Chests without a back button commit their set to pending on show; chests with one commit
		// only when the open button is clicked.
		if (!chest.AllowBackButton)
		{
			add_rewards_to_pending(reward_info, identifier);
		}

		// The dialog that opens here raises the click events handled by the listeners below, which
		// carry on the flow.
		MachineProxy.CurrentMachine.activate_flush_surface(true);
		GameObject rewarded_chest_gameobject = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_reward_screen_id);
		m_reward_dialog = rewarded_chest_gameobject.GetComponent<RewardedChestDialogUI>();

		m_reward_dialog.set_values(reward_info.NumCoins, reward_info.NumSeasonalCoins, reward_info.Rewards, chest);
	}

	/// <summary>
	/// Ends a show that never opened a dialog. Machine and HUD state are restored only when no
	/// queued chest remains; each queued chest that also fails comes back here, so the queue is
	/// walked until one shows or it is empty.
	/// </summary>
	private void end_unshown_chest()
	{
		m_reward_in_progress = false;
		if (m_queued_chests.Count > 0)
		{
			ChestIdentifierInfo info = m_queued_chests.Dequeue();
			internal_show_rewarded_chest(info.Source, info.ChestType, true);
			return;
		}
		// Reached only with an empty queue.
		MachineProxy.CurrentMachine.activate_flush_surface(false);
		if (m_turned_off_hud)
		{
			MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.enable_banner();
			MachineProxy.CurrentMachine.pause(false, false, "ScratchOffClaimRewards");
			Menus.IsScreenLocked = false;
			MonoBehaviourSingleton<RateUsSystem>.Instance.IsEnabled = true;
			MonoBehaviourSingleton<ShakeSystem>.Instance.ShakeEnabled = true;
			MonoBehaviourSingleton<HUDManager>.Instance.show_hud();
			MonoBehaviourSingleton<PopupManager>.Instance.enable_popups();
			m_turned_off_hud = false;
		}
	}

	/// <summary>
	/// Only the in-progress flag is cleared; the queue and hidden HUD are left as they are, and for
	/// back-button chests the set stays in m_current_rewards.
	/// </summary>
	private void on_claim_reward_back_button_clicked_listener(RewardedChestSource source, string chest_type)
	{
		m_reward_in_progress = false;
		if (on_claim_reward_back_button_clicked_event != null)
		{
			on_claim_reward_back_button_clicked_event(source, chest_type);
		}
	}

	/// <summary>
	/// For back-button chests the set becomes pending here. With no generated set the method
	/// returns without raising the event.
	/// </summary>
	private void on_open_chest_clicked_listener(RewardedChestSource source, string chest_type)
	{
		string identifier = string.Format("{0}_{1}_{2}", MachineProxy.CurrentMachineIdentifier, source, chest_type);
		Chest chest = get_chest(source, chest_type);
		if (chest == null)
		{
			return;
		}
		if (chest.AllowBackButton)
		{
			RewardInfo reward_info;
			m_current_rewards.TryGetValue(identifier, out reward_info);
			if (reward_info.Rewards == null || reward_info.Rewards.Count == 0)
			{
				return;
			}
			add_rewards_to_pending(reward_info, identifier);
		}

		if (on_open_chest_clicked_event != null)
		{
			on_open_chest_clicked_event(source, chest_type);
		}
	}

	/// <summary>
	/// Closes the dialog before the claim is handled.
	/// </summary>
	private void on_claim_rewards_clicked_listener(RewardedChestSource source, string chest_type)
	{
		if (m_reward_dialog != null)
		{
			MonoBehaviourSingleton<DialogManager>.Instance.close(m_reward_dialog.gameObject);
		}
		
		// The claim runs through wait_to_call with a zero delay rather than inline.
		this.wait_to_call(() => { handle_claim_click(source, chest_type); }, 0f, true);

	}

	/// <summary>
	/// Counts the claim on the chest, resumes the machine, then either shows the next queued chest
	/// or ends the show.
	/// </summary>
	private void handle_claim_click(RewardedChestSource source, string chest_type)
	{
		Chest chest = get_chest(source, chest_type);
		if (chest != null)
		{
			chest.TimesCollected++;
		}
		// The machine resumes here, but a hidden HUD stays hidden until spawning finishes or
		// end_unshown_chest runs.
		if (m_turned_off_hud)
		{
			MachineProxy.CurrentMachine.activate_flush_surface(false);
			MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.enable_banner();
			MachineProxy.CurrentMachine.pause(false, false, "ScratchOffClaimRewards");
		}

		// With chests queued, nothing is spawned yet: rewards keep collecting in the pending pool,
		// and m_reward_in_progress stays set for the next show.
		if (m_queued_chests.Count > 0)
		{
			// fire off the event letting outside entities know a claim has happened
			if (on_claim_rewards_clicked_event != null)
			{
				on_claim_rewards_clicked_event(source, chest_type);
			}
			ChestIdentifierInfo info = m_queued_chests.Dequeue();
			// open the next queued chest
			internal_show_rewarded_chest(info.Source, info.ChestType, true);
			return;
		}

		// Spawns the whole pending pool, not just this chest. Otherwise the rewards wait for
		// award_pending_claims.
		if (chest.RewardImmediately)
		{
			StartCoroutine(spawn_reward_coroutine(source, chest_type));
		}
		else
		{
			m_reward_in_progress = false;
		}
		
		MachineProxy.CurrentMachine.activate_flush_surface(false);
		// fire off the event letting outside entities know a claim has happened
		if (on_claim_rewards_clicked_event != null)
		{
			on_claim_rewards_clicked_event(source, chest_type);
		}
	}
	
	/// <summary>
	/// The source is passed through to the finished event, with SPAWN_ALL_PENDING_REWARDS_TYPE as
	/// the chest type.
	/// </summary>
	public void award_pending_claims(RewardedChestSource source)
	{
		if (HasPendingRewards)
		{
			StartCoroutine(spawn_reward_coroutine(source, SPAWN_ALL_PENDING_REWARDS_TYPE));
		}
	}

	/// <summary>
	/// Spawns the rewards from all chests previously opened since the last spin.
	/// </summary>
	public IEnumerator spawn_reward_coroutine(RewardedChestSource source, string chest_type)
	{
		// Callers already check this, but StartCoroutine on an empty pool ends here without
		// touching any state.
		if (!HasPendingRewards)
		{
			yield break;
		}

		RewardsAreSpawning = true;

		// The pool is copied, emptied and saved before spawning, so rewards added meanwhile form a
		// new pool. Anything not yet spawned when the app stops is not restored.
		int coin_amount 							= m_pending_basic_coin_reward_amount;
		int seasonal_coin_amount					= m_pending_seasonal_coin_reward_amount;
		List<SaveableRewardInfo> rewards 			= new List<SaveableRewardInfo>(m_pending_rewards);
		m_pending_basic_coin_reward_amount 			= 0;
		m_pending_seasonal_coin_reward_amount		= 0;
		m_pending_rewards.Clear();
		save_pending_rewards_data();

		ItemCollectable item = null;

		if (coin_amount > 0)
		{
			GameObject basic_coin = MachineProxy.CurrentMachine.get_default_coin_prefab();
			if (basic_coin != null)
			{
				for (int i = 0; i < coin_amount; i++)
				{
					// The wait comes before each coin, so even the first coin is delayed.
					yield return m_yield_between_coin_spawns;
					item = Coin.spawn(basic_coin, MachineProxy.CurrentMachine.get_random_transform().position, Quaternion.Euler(MathHelper.VECTOR3_ZERO), Coin.CoinSpawnType.DailyQuestReward).GetComponent<ItemCollectable>();
					item.GetComponent<Rigidbody>().AddForce(m_item_spawn_force);
				}
			}
		}
		 
		// Seasonal coins spawn only in an active phase and off "Casino".
		if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsPhaseActive && seasonal_coin_amount > 0 && MachineProxy.CurrentMachine.Identifier != "Casino")
		{
			GameObject seasonal_coin = MachineProxy.CurrentMachine.get_coin_prefab_from_type("Seasonal");
			if (seasonal_coin != null)
			{
				for (int i = 0; i < seasonal_coin_amount; i++)
				{
					yield return m_yield_between_coin_spawns;
					item = Coin.spawn(seasonal_coin, MachineProxy.CurrentMachine.get_random_transform().position, Quaternion.Euler(MathHelper.VECTOR3_ZERO), Coin.CoinSpawnType.DailyQuestReward).GetComponent<ItemCollectable>();
					item.GetComponent<Rigidbody>().AddForce(m_item_spawn_force);
				}
			}
		}

		// Spawn in each reward here.
		string reward_metrics = string.Empty;
		for (int j = 0; j < rewards.Count; j++)
		{
			// One wait per entry; all NumToSpawn units of an entry spawn in the same frame.
			yield return m_yield_between_item_spawns;

			SaveableRewardInfo reward = rewards[j];
			// E.g. GroupId "gemA" with NumToSpawn 3 adds "gemA03"; entries are joined by commas,
			// with none after the last.
			reward_metrics += reward.Reward.GroupId + reward.NumToSpawn.ToString("00") + ((j < rewards.Count - 1) ? "," : string.Empty);
			for (int i = 0; i < reward.NumToSpawn; i++)
			{
				// Each unit is spawned by the system named in the reward's SystemId.
				switch (reward.Reward.SystemId)
				{
					case "Coin":
						Coin coin = reward.Reward as Coin;
						if (coin != null)
						{
							item = Coin.spawn(reward.Reward.gameObject, MachineProxy.CurrentMachine.get_random_transform().position, Quaternion.Euler(MathHelper.VECTOR3_ZERO), Coin.CoinSpawnType.RewardedChest).GetComponent<ItemCollectable>();	
						}
						break;

					case "Prize":
						ItemTypePrize prize = reward.Reward as ItemTypePrize;
						item = MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_specific_prize(prize.GroupId, prize.ItemId, CollectionsManager.PrizeSpawnType.RewardedChest).GetComponent<ItemCollectable>();
						break;

					case "Puzzle":
						ItemTypePuzzle puzzle = reward.Reward as ItemTypePuzzle;
						if (puzzle != null)
						{
							puzzle = MonoBehaviourSingleton<PuzzleManager>.Instance.create_item(puzzle.GroupId, puzzle.ItemId) as ItemTypePuzzle;
							MonoBehaviourSingleton<PuzzleManager>.Instance.spawn_puzzle_item(puzzle, PuzzleManager.PuzzleSpawnType.RewardedChest);
							// Puzzle items are spawned by PuzzleManager, so the force step below
							// is skipped for them.
							continue;
						}
						break;

					case "CraftingKey":
						item = MonoBehaviourSingleton<KeySpawnManager>.Instance.spawn_key(reward.Reward.GroupId).GetComponent<ItemCollectable>();
						break;
				}	

				if (item != null)
				{
					item.GetComponent<Rigidbody>().AddForce(m_item_spawn_force);
				}
			}
		}

		// Raised after every coin and item has spawned, before the HUD returns.
		if (on_spawn_rewards_finished_event != null)
		{
			on_spawn_rewards_finished_event(source, chest_type, reward_metrics);
		}

		// Restores what show_rewarded_chest hid; the machine was already resumed in
		// handle_claim_click.
		if (m_turned_off_hud)
		{
			Menus.IsScreenLocked = false;
			MonoBehaviourSingleton<RateUsSystem>.Instance.IsEnabled = true;
			MonoBehaviourSingleton<ShakeSystem>.Instance.ShakeEnabled = true;
			MonoBehaviourSingleton<HUDManager>.Instance.show_hud();
			MonoBehaviourSingleton<PopupManager>.Instance.enable_popups();
			m_turned_off_hud = false;
		}
		// Cleared before the wall delay, so a new show can start while the flush surface is still
		// up.
		m_reward_in_progress = false;
		// The walls lower only after this delay, letting the spawned items settle first.
		yield return m_yield_before_wall_lower;
		MachineProxy.CurrentMachine.activate_flush_surface(false);
		RewardsAreSpawning = false;
	}

	/// <summary>
	/// Passes the press to the open dialog; returns false if no dialog has been opened.
	/// </summary>
	public bool on_hardware_back_pressed()
	{
		if (m_reward_dialog != null)
		{
			return m_reward_dialog.on_hardware_back_pressed();
		}
		return false;
	}

	private void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool forced)
	{
		// Pending rewards left from an earlier session spawn when the player moves from Welcome to
		// Main.
		if (old_screen == ScreenType.Welcome && new_screen == ScreenType.Main && HasPendingRewards)
		{
			award_pending_claims(RewardedChestSource.PendingRewardsLoaded);
		}
	}

	/// <summary>
	/// True from the start of spawning through the wall delay.
	/// </summary>
	public bool RewardsAreSpawning { get; private set; }

	/// <summary>
	/// Gathers data about pending rewards
	/// </summary>
	/// <value><c>true</c> if this instance has pending rewards; otherwise, <c>false</c>.</value>
	public bool HasPendingRewards
	{
		// True if any item or coin of either kind is pending.
		get { return m_pending_rewards.Count > 0 || m_pending_basic_coin_reward_amount > 0 || m_pending_seasonal_coin_reward_amount > 0; }
	}

	public int TotalPendingRewards
	{
		// Adds item entries and coin counts; e.g. 2 entries, 10 coins and no seasonal coins give
		// 12. Units inside an entry are not counted.
		get { return m_pending_rewards.Count + m_pending_basic_coin_reward_amount + m_pending_seasonal_coin_reward_amount; }
	}

	/// <summary>
	/// Gathers all possible rewards as a lookup dictionary by chest source and chest type.
	/// </summary>
	public Dictionary<RewardedChestSource, Dictionary<string, List<ChestReward>>> debug_get_all_rewards()
	{
		// Built once from the current chests and then cached.
		if (m_all_available_reward_types.Count > 0)
		{
			return m_all_available_reward_types;
		}

		for (int i = 0; i < m_rewarded_chests.Count; i++)
		{
			RewardedChestSource chest_source = m_rewarded_chests[i].Source;
			if (!m_all_available_reward_types.ContainsKey(chest_source))
			{
				m_all_available_reward_types[chest_source] = new Dictionary<string, List<ChestReward>>();
			}
			Dictionary<string, List<ChestReward>> chest_type = m_all_available_reward_types[chest_source];

			ChestReward[] rewards = m_rewarded_chests[i].Rewards;
			for (int j = 0; j < rewards.Length; j++)
			{
				// Groups rewards by source, then by chest type; a reward shared by chests with the
				// same source and type is listed once.
				if (!chest_type.ContainsKey(m_rewarded_chests[i].ChestType))
				{
					chest_type[m_rewarded_chests[i].ChestType] = new List<ChestReward>() { rewards[j] };
				}
				else if (!chest_type[m_rewarded_chests[i].ChestType].Contains(rewards[j]))
				{
					chest_type[m_rewarded_chests[i].ChestType].Add(rewards[j]);
				}
			}
			m_all_available_reward_types[chest_source] = chest_type;
		}
		return m_all_available_reward_types;
	}

	/// <summary>
	/// Compiled only into DEBUG or editor builds.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void debug_skip_ftue_chest_reward(RewardedChestSource source)
	{
		var rewarded_chests = m_rewarded_chests.FindAll(x => x.Source == source).ToList();
		for (int i = 0; i < rewarded_chests.Count; i++)
		{
			// Raises a count of zero to one and leaves higher counts unchanged.
			rewarded_chests[i].TimesCollected = rewarded_chests[i].TimesCollected == 0 ? 1 : rewarded_chests[i].TimesCollected;
		}
	}
}
