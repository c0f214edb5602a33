/*
 * Runs a collectable mystery box that appears on the current machine after the player has spent
 * enough primary currency, then hands out one reward per collection. Spending events build up a
 * coin counter; once it reaches the cooldown and the level, collection-limit and one-box-on-field
 * checks pass, spawn places a box through ItemStorage. Collecting it picks a reward, first from a
 * fixed first-time list and then by weighted random draw from a filtered pool. It then waits until
 * no dialog or mini game is showing before opening a reward dialog. That dialog's registered
 * callbacks pay out the base or doubled amount, and counters, the pending reward and the
 * first-time index are written on each save and read back in init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public class MysteryBoxManager : MonoBehaviourSingleton<MysteryBoxManager>
{
	public const string ITEM_SYSTEM_IDENTIFIER = "MysteryBox";
	private const string REWARDS_SPAWNED_COUNT_SAVE_KEY = "MysteryBoxManager::RewardsSpawnedCount";
	private const string REWARDS_COLLECTED_COUNT_SAVE_KEY = "MysteryBoxManager::RewardsCollectedCount";
	private const string LAST_RESET_DATE_SAVE_KEY = "MysteryBoxManager::LastResetDate";
	private const string CURRENT_REWARD_SAVE_KEY = "MysteryBoxManager::CurrentReward";
	private const string COIN_COUNTER_SAVE_KEY = "MysteryBoxManager::CoinCounter";
	private const string FTUE_REWARD_INDEX_SAVE_KEY = "MysteryBoxManager::FTUERewardIndex";
	[SerializeField]
	private ResourceID m_reward_dialog;
	[SerializeField]
	private ResourceID m_reward_no_double_dialog;
	[SerializeField]
	private ResourceID m_video_succeeded_dialog;
	[SerializeField]
	private ResourceID m_video_failed_dialog;
	[SerializeField]
	private ResourceID m_mystery_box_resource_id;
	[SerializeField]
	private RewardBase[] m_ftue_rewards;
	private NamedValueString m_reward_description;
	private NamedValueString m_enhanced_reward_description;
	[SerializeField]
	private int m_seasonal_coin_reward_amount_min = 5;
	[SerializeField]
	private int m_seasonal_coin_reward_amount_max = 20;
	private NamedValueInt m_seasonal_coin_reward_amount;
	private DateTime m_last_reset_date = DateTime.MinValue;
	/// <summary>
	/// Primary currency spent since the last spawn; spawning needs it to reach
	/// MYSTERY_BOX_COIN_DROP_COOLDOWN.
	/// </summary>
	private int m_coin_counter;
	private int m_rewards_spawned_count;
	/// <summary>
	/// Claimed rewards in the current reset window, compared with MYSTERY_BOX_COLLECTION_LIMIT;
	/// are_conditions_met sets it back to zero once the window has elapsed.
	/// </summary>
	private int m_rewards_collected_count;
	private int m_ftue_reward_index;
	/// <summary>
	/// Stays MinValue until init reads the hour count from MYSTERY_BOX_RESET_TIMEHOURS.
	/// </summary>
	private TimeSpan m_rewards_collected_reset_time_span = TimeSpan.MinValue;
	/// <summary>
	/// True while show_reward_dialog_coroutine is waiting, so collect_item and the screen-change
	/// listener never queue a second copy.
	/// </summary>
	private bool m_coroutine_running;
	/// <summary>
	/// Screen position of the last opened dialog, used as the start point for the reward flyoffs.
	/// </summary>
	private Vector3 m_flyoff_start_pos = Vector3.zero;
	public Dictionary<string, int> SimulatedSpins = new Dictionary<string, int>();

	public static event Action on_mystery_box_spawned_event;

	public static event Action<RewardBase> on_mystery_box_collected_event;

	public static event Action on_mystery_box_guttered_event;

	public static event Action<string, string, int> on_mystery_box_reward_claimed_event;

	public RewardBase CurrentReward { get; private set; }

	public RewardBase[] Rewards { get; private set; }

	public string SystemStatus
	{
		get
		{
			// Checks run in a fixed order and the first one that fails picks the string. Unlike
			// are_conditions_met, nothing here resets the collection window; the capped message
			// only shows the hours elapsed since the last reset.
			if (MonoBehaviourSingleton<Progression>.Instance.CurrentLevel < ABVariables.MYSTERY_BOX_UNLOCK_LEVEL.Value)
			{
				return "Locked Until L" + ABVariables.MYSTERY_BOX_UNLOCK_LEVEL.Value.ToString();
			}
			if (!MonoBehaviourSingleton<IncentiveManager>.Instance.IsCachedVideoAvailable)
			{
				return "Video Not Available";
			}
			if (MonoBehaviourSingleton<IncentiveManager>.Instance.IsGlobalVideoLimitExceeded)
			{
				return "Video limit exceeded";
			}
			if (m_coin_counter < ABVariables.MYSTERY_BOX_COIN_DROP_COOLDOWN.Value)
			{
				return $"Counting {m_coin_counter}/{ABVariables.MYSTERY_BOX_COIN_DROP_COOLDOWN.Value}";
			}
			if (m_rewards_collected_count >= ABVariables.MYSTERY_BOX_COLLECTION_LIMIT.Value)
			{
				return $"Capped! ({ABVariables.MYSTERY_BOX_COLLECTION_LIMIT.Value}), Reset: {(DateTime.UtcNow - m_last_reset_date).TotalHours.ToString("0.0")}H";
			}
			if (MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField.FirstOrDefault((ItemCollectable x) => x.SystemId == "MysteryBox") != null)
			{
				return "Locked! L" + ABVariables.MYSTERY_BOX_UNLOCK_LEVEL.Value.ToString();
			}
			return "Ready To Spawn";
		}
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public void debug_simulate_1000_rewards()
	{
		// Draws 1000 times from a pool filtered like collect_item's first three filters and
		// tallies the hits by NamePlural, so rewards that share a plural name end up in one
		// bucket.
		SimulatedSpins.Clear();
		List<RewardBase> list = new List<RewardBase>(Rewards);
		if (Platforms.IsVanilla && MachineProxy.HasCurrentMachine && MachineProxy.CurrentMachine.MachineType == MachineType.Second)
		{
			list.RemoveAll((RewardBase x) => x.GetType() == typeof(RewardSilverBurst));
		}
		if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PremiumCurrency) >= 3)
		{
			list.RemoveAll((RewardBase x) => x.GetType() == typeof(RewardDozerDollar));
		}
		if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency) >= 10)
		{
			list.RemoveAll((RewardBase x) => x.GetType() == typeof(RewardCoin));
		}
		for (int i = 0; i < 1000; i++)
		{
			RewardBase randomWeightedEntry = WeightedObjectHelper.get_random_weighted_entry(list);
			string namePlural = randomWeightedEntry.NamePlural;
			if (!SimulatedSpins.ContainsKey(namePlural))
			{
				SimulatedSpins[namePlural] = 0;
			}
			SimulatedSpins[namePlural]++;
		}
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public void debug_reset_rewards_collected()
	{
		m_last_reset_date = DateTime.UtcNow;
		m_rewards_collected_count = 0;
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public void debug_spawn_mystery_box()
	{
		if (MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField.FirstOrDefault((ItemCollectable x) => x.SystemId == "MysteryBox") != null)
		{
			return;
		}
		// Clearing the collected count and filling the coin counter lets can_spawn pass its
		// cooldown and limit checks, but the unlock level is still checked.
		m_rewards_collected_count = 0;
		m_coin_counter = ABVariables.MYSTERY_BOX_COIN_DROP_COOLDOWN.Value;
		try_spawn();
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public void debug_collect_mystery_box()
	{
		ItemCollectable itemCollectable = MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField.FirstOrDefault((ItemCollectable x) => x.SystemId == "MysteryBox");
		if (itemCollectable != null)
		{
			collect_item(itemCollectable);
		}
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public void debug_gutter_mystery_box()
	{
		ItemCollectable itemCollectable = MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField.FirstOrDefault((ItemCollectable x) => x.SystemId == "MysteryBox");
		if (itemCollectable != null)
		{
			gutter_item(itemCollectable);
		}
	}

	public void init()
	{
		StopwatchHelper.Start(string.Empty);
		// Rewards must be filled before load, which looks up the saved CurrentReward and writes
		// weights and amounts into these components.
		Rewards = GetComponentsInChildren<RewardBase>();
		m_reward_description = NamedValueRegistry.Root.set_string("MysteryBoxManager::RewardDescription", string.Empty);
		m_enhanced_reward_description = NamedValueRegistry.Root.set_string("MysteryBoxManager::EnhancedRewardDescription", string.Empty);
		m_rewards_collected_reset_time_span = TimeSpan.FromHours(ABVariables.MYSTERY_BOX_RESET_TIMEHOURS.Value);
		m_seasonal_coin_reward_amount = NamedValueRegistry.Root.set_int("MysteryBoxManager.SeasonalCoinRewardAmount", 0);
		load();
		DefaultCallbackRegistry.Instance.register_callback("MysteryBoxManager.WatchVideo", on_watch_video);
		DefaultCallbackRegistry.Instance.register_callback("MysteryBoxManager.AwardBaseReward", on_award_base_reward_video);
		DefaultCallbackRegistry.Instance.register_callback("MysteryBoxManager.AwardEnhancedReward", on_award_enhanced_reward_video);
		PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
		Main.on_before_save_event += on_before_save_listener;
		IncentiveRewardMysteryBox.on_video_complete_event += on_video_complete_listener;
		IncentiveRewardMysteryBox.on_video_failed_event += on_video_failed_listener;
		Menus.on_after_screen_change_event += on_after_screen_change_listener;
		// The level listener is only needed while the box is still locked;
		// on_level_change_listener removes itself once it unlocks.
		if (MonoBehaviourSingleton<Progression>.Instance.CurrentLevel < ABVariables.MYSTERY_BOX_UNLOCK_LEVEL.Value)
		{
			Progression.on_level_change_event += on_level_change_listener;
		}
		StopwatchHelper.Stop(string.Empty);
	}

	public void collect_item(ItemCollectable item)
	{
		if (item == null)
		{
			return;
		}
		// Collection activators run before the item is removed from storage and destroyed.
		Activator.activate_all_activators(item, Activator.TriggerType.OnCollection);
		MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(item);
		UnityEngine.Object.Destroy(item.gameObject);
		MonoBehaviourSingleton<ResourceManager>.Instance.unload_unused_assets_next_frame();
		if (m_ftue_rewards.is_index_valid(m_ftue_reward_index))
		{
			// Post-increment, so the first-time list is worked through one entry per collection
			// until the index leaves its bounds.
			CurrentReward = m_ftue_rewards[m_ftue_reward_index++];
		}
		else
		{
			List<RewardBase> list = new List<RewardBase>(Rewards);
			// Rewards that don't suit the current state are dropped before the weighted draw:
			// silver bursts on the Second machine type in vanilla builds, dozer dollars at 3 or
			// more premium currency, coins at 10 or more primary currency, and crafting keys or
			// wheel tokens while those systems are locked.
			if (Platforms.IsVanilla && MachineProxy.HasCurrentMachine && MachineProxy.CurrentMachine.MachineType == MachineType.Second)
			{
				list.RemoveAll((RewardBase x) => x.GetType() == typeof(RewardSilverBurst));
			}
			if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PremiumCurrency) >= 3)
			{
				list.RemoveAll((RewardBase x) => x.GetType() == typeof(RewardDozerDollar));
			}
			if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency) >= 10)
			{
				list.RemoveAll((RewardBase x) => x.GetType() == typeof(RewardCoin));
			}
			if (!MonoBehaviourSingleton<CraftingManager>.Instance.IsUnlocked)
			{
				list.RemoveAll((RewardBase x) => x.GetType() == typeof(RewardSpawnCraftingKeys));
			}
			if (!MonoBehaviourSingleton<SpinWheelManager>.Instance.IsUnlocked)
			{
				list.RemoveAll((RewardBase x) => x.Identifier == "WheelTokens");
			}
			// Overwrites any reward still waiting to be claimed.
			CurrentReward = WeightedObjectHelper.get_random_weighted_entry(list);
		}
		// The collected event fires with the new reward even when a dialog coroutine is already
		// waiting; that coroutine will show whatever CurrentReward holds when it resumes.
		if (!m_coroutine_running)
		{
			StartCoroutine(show_reward_dialog_coroutine());
		}
		if (MysteryBoxManager.on_mystery_box_collected_event != null)
		{
			MysteryBoxManager.on_mystery_box_collected_event(CurrentReward);
		}
	}

	private IEnumerator show_reward_dialog_coroutine()
	{
		m_coroutine_running = true;
		// One cached wait object; the loop re-checks once per second until no dialog, mini game or
		// scratch-off game is open.
		WaitForSeconds waitForSeconds = new WaitForSeconds(1f);
		while (MonoBehaviourSingleton<DialogManager>.Instance.NumDialogs > 0 || MonoBehaviourSingleton<MiniGameManager>.Instance.IsMiniGameShowing || ScratchOffManager.IsGameShowing)
		{
			yield return waitForSeconds;
		}
		show_reward_dialog();
		m_coroutine_running = false;
	}

	private void show_reward_dialog()
	{
		// During tutorials the base reward is paid at once and no dialog opens.
		if (TutorialManager.IgnorePlayerRedirects)
		{
			on_award_base_reward_video();
			return;
		}
		if (CurrentReward != null)
		{
			GameObject gameObject = null;
			if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent != null)
			{
				if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsPhaseActive && MachineProxy.CurrentMachine.Identifier != "Casino")
				{
					// Random.Range with ints excludes its upper bound, so the +1 makes the maximum
					// reachable: with 5 and 20 the result is anywhere from 5 to 20. Without
					// seasonal content the previous value stays as it is.
					m_seasonal_coin_reward_amount.Value = UnityEngine.Random.Range(m_seasonal_coin_reward_amount_min, m_seasonal_coin_reward_amount_max + 1);
				}
				else
				{
					m_seasonal_coin_reward_amount.Value = 0;
				}
			}
			// Singular or plural name picked by amount: 1 gives the singular name, 2 or more gives
			// the plural.
			m_reward_description.Value = $"You won {CurrentReward.get_reward_amount(0)}\n{((CurrentReward.get_reward_amount(0) > 1) ? CurrentReward.NamePlural : CurrentReward.NameSingular)}!";
			m_enhanced_reward_description.Value = $"You won {CurrentReward.get_reward_amount(1)}\n{((CurrentReward.get_reward_amount(1) > 1) ? CurrentReward.NamePlural : CurrentReward.NameSingular)}!";
			// The dialog offering a doubled reward opens only when a video is cached and the
			// global video limit hasn't been hit; otherwise the no-double dialog opens.
			if (MonoBehaviourSingleton<IncentiveManager>.Instance.IsCachedVideoAvailable && !MonoBehaviourSingleton<IncentiveManager>.Instance.IsGlobalVideoLimitExceeded)
			{
				gameObject = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_reward_dialog);
			}
			else
			{
				gameObject = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_reward_no_double_dialog);
			}
			m_flyoff_start_pos = gameObject.transform.position;
		}
	}

	public void gutter_item(ItemCollectable item)
	{
		if (!(item == null))
		{
			// Same teardown as collect_item, but with gutter activators and no reward.
			Activator.activate_all_activators(item, Activator.TriggerType.OnGutter);
			MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(item);
			UnityEngine.Object.Destroy(item.gameObject);
			MonoBehaviourSingleton<ResourceManager>.Instance.unload_unused_assets_next_frame();
			if (MysteryBoxManager.on_mystery_box_guttered_event != null)
			{
				MysteryBoxManager.on_mystery_box_guttered_event();
			}
		}
	}

	public void discard_item(ItemCollectable item)
	{
		// Only destroys the object; no activators run and ItemStorage is not told.
		if (!(item == null))
		{
			UnityEngine.Object.Destroy(item.gameObject);
			MonoBehaviourSingleton<ResourceManager>.Instance.unload_unused_assets_next_frame();
		}
	}

	public ItemCollectable create_item(string group_id, string item_id, bool display_only = false)
	{
		// Returns null when no machine is loaded, so spawn would then hand null to ItemStorage.
		if (!MachineProxy.HasCurrentMachine)
		{
			return null;
		}
		Transform named_transform = MachineProxy.CurrentMachine.get_named_transform("TrinketSpawnTransform");
		ItemCollectable mysteryBoxPrefab = get_mystery_box_prefab();
		// Returns the loaded prefab's own component, not a new instance placed in the scene.
		if (display_only)
		{
			return mysteryBoxPrefab;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(mysteryBoxPrefab.gameObject, named_transform.position, Quaternion.identity);
		return gameObject.GetComponent<ItemCollectable>();
	}

	private ItemCollectable get_mystery_box_prefab()
	{
		GameObject gameObject = MonoBehaviourSingleton<ResourceManager>.Instance.load_prefab(m_mystery_box_resource_id);
		return gameObject.GetComponent<ItemCollectable>();
	}

	private void save()
	{
		SaveSystemHelper.set_int("MysteryBoxManager::CoinCounter", m_coin_counter);
		SaveSystemHelper.set_int("MysteryBoxManager::RewardsSpawnedCount", m_rewards_spawned_count);
		SaveSystemHelper.set_int("MysteryBoxManager::RewardsCollectedCount", m_rewards_collected_count);
		SaveSystemHelper.set_date("MysteryBoxManager::LastResetDate", m_last_reset_date);
		// The reward is stored by its Identifier, with an empty string when none is pending.
		SaveSystemHelper.set_string("MysteryBoxManager::CurrentReward", (CurrentReward == null) ? string.Empty : CurrentReward.Identifier);
		SaveSystemHelper.set_int("MysteryBoxManager::FTUERewardIndex", m_ftue_reward_index);
	}

	private void load()
	{
		m_coin_counter = SaveSystemHelper.get_int("MysteryBoxManager::CoinCounter", 0);
		m_rewards_spawned_count = SaveSystemHelper.get_int("MysteryBoxManager::RewardsSpawnedCount", 0);
		m_rewards_collected_count = SaveSystemHelper.get_int("MysteryBoxManager::RewardsCollectedCount", 0);
		m_last_reset_date = SaveSystemHelper.get_date("MysteryBoxManager::LastResetDate", DateTime.MinValue);
		// The saved identifier is matched against the child rewards; if nothing matches,
		// CurrentReward becomes null.
		CurrentReward = Rewards.FirstOrDefault((RewardBase x) => x.Identifier == SaveSystemHelper.get_string("MysteryBoxManager::CurrentReward", null));
		m_ftue_reward_index = SaveSystemHelper.get_int("MysteryBoxManager::FTUERewardIndex", 0);
		RewardBase[] rewards = Rewards;
		foreach (RewardBase rewardBase in rewards)
		{
			// Weights and amounts come from AB variables keyed by identifier. The second amount
			// slot is twice the first, so an amount of 5 is stored as {5, 10}; give_reward's index
			// 1 uses that slot.
			rewardBase.Weight = get_mystery_box_weight(rewardBase.Identifier);
			int mystery_box_amount = get_mystery_box_amount(rewardBase.Identifier);
			rewardBase.AmountPerLevel = new int[2]
			{
				mystery_box_amount,
				mystery_box_amount * 2
			};
		}
	}

	private int get_mystery_box_weight(string identifier)
	{
		return ABVariables.get_int($"MysteryBox.Weights.{identifier}", null);
	}

	private int get_mystery_box_amount(string identifier)
	{
		return ABVariables.get_int($"MysteryBox.Amounts.{identifier}", null);
	}

	private void on_watch_video(int index_in, GameObject object_in)
	{
		// When offline, the failure dialog opens straight away and a three-second status message
		// is shown instead of a video request.
		if (!NetworkStateManager.isConnected)
		{
			on_video_failed_listener();
			StatusMessage.show_message("Internet Connection Required", 3f, false, false);
		}
		else
		{
			// A successful video comes back through on_video_complete_listener, and a failed one
			// through on_video_failed_listener.
			MonoBehaviourSingleton<IncentiveManager>.Instance.show_incentivized(IncentVideoPlacement.MysteryBox, IncentiveRewardType.MysteryBox);
		}
	}

	private void on_award_base_reward_video(int index_in = 0, GameObject object_in = null)
	{
		give_reward(0);
	}

	private void on_award_enhanced_reward_video(int index_in = 0, GameObject object_in = null)
	{
		give_reward(1);
	}

	private void give_reward(int index)
	{
		if (!(CurrentReward == null))
		{
			// The claim counts toward the collection limit whether or not the doubled amount is
			// taken.
			m_rewards_collected_count++;
			CurrentReward.give_reward(index);
			if (MysteryBoxManager.on_mystery_box_reward_claimed_event != null)
			{
				// Analytics label: index 0 reports Normal, and any other index reports Double.
				MysteryBoxManager.on_mystery_box_reward_claimed_event(CurrentReward.Identifier, (index != 0) ? "Double" : "Normal", CurrentReward.get_reward_amount(index));
			}
			if (CurrentReward is RewardDozerDollar)
			{
				MonoBehaviourSingleton<FlyoffManager>.Instance.show_main_screen_premium_flyoff(CurrentReward.get_reward_amount(index), m_flyoff_start_pos);
			}
			else if (CurrentReward is RewardCoin)
			{
				MonoBehaviourSingleton<FlyoffManager>.Instance.show_main_screen_primary_flyoff(CurrentReward.get_reward_amount(index), m_flyoff_start_pos);
			}
			// The seasonal bonus rolled in show_reward_dialog, possibly doubled by a video (7
			// becomes 14), is only paid while a phase is active and the machine is not Casino.
			if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsPhaseActive && m_seasonal_coin_reward_amount.Value > 0 && MachineProxy.CurrentMachine.Identifier != "Casino")
			{
				MonoBehaviourSingleton<FlyoffManager>.Instance.show_main_screen_seasonal_points_flyoff(m_seasonal_coin_reward_amount.Value, m_flyoff_start_pos);
				MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SeasonalPoints, m_seasonal_coin_reward_amount.Value, PlayerResourceChangeType.MysteryBox, null, null);
			}
			// Clearing the reward stops the screen-change listener from reopening its dialog.
			CurrentReward = null;
		}
	}

	private void try_spawn()
	{
		if (can_spawn())
		{
			spawn();
		}
	}

	private void spawn()
	{
		// Does not check can_spawn itself; try_spawn and the unlock path decide when to call it.
		m_rewards_spawned_count++;
		m_coin_counter = 0;
		ItemCollectable itemCollectable = create_item(null, null);
		MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(itemCollectable);
		Activator.activate_all_activators(itemCollectable, Activator.TriggerType.OnSpawn);
		if (MysteryBoxManager.on_mystery_box_spawned_event != null)
		{
			MysteryBoxManager.on_mystery_box_spawned_event();
		}
	}

	private bool can_spawn()
	{
		if (m_coin_counter < ABVariables.MYSTERY_BOX_COIN_DROP_COOLDOWN.Value)
		{
			return false;
		}
		return are_conditions_met();
	}

	private bool are_conditions_met()
	{
		if (MonoBehaviourSingleton<Progression>.Instance.CurrentLevel < ABVariables.MYSTERY_BOX_UNLOCK_LEVEL.Value)
		{
			return false;
		}
		// Has a side effect: once the window has passed, the count starts over. With a 24-hour
		// span and a last reset 25 hours ago, the date moves to now and the count drops to 0. A
		// first run with a MinValue date always resets.
		if (DateTime.UtcNow - m_last_reset_date >= m_rewards_collected_reset_time_span)
		{
			m_last_reset_date = DateTime.UtcNow;
			m_rewards_collected_count = 0;
		}
		if (m_rewards_collected_count >= ABVariables.MYSTERY_BOX_COLLECTION_LIMIT.Value)
		{
			return false;
		}
		// Only one mystery box may be on the field at a time.
		if (MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField.FirstOrDefault((ItemCollectable x) => x.SystemId == "MysteryBox") != null)
		{
			return false;
		}
		return true;
	}

	private void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
	{
		if (resource_type != PlayerResourceType.PrimaryCurrency)
		{
			return;
		}
		// Only spending (a negative delta) counts, and only while the conditions hold: a delta of
		// -3 adds 3. Spending while a box is already on the field or the cap is reached is not
		// counted toward the next box.
		if (delta < 0 && are_conditions_met())
		{
			m_coin_counter += -delta;
			try_spawn();
		}
	}

	private void on_before_save_listener()
	{
		save();
	}

	private void on_video_complete_listener()
	{
		// A completed video doubles the seasonal bonus before the success dialog opens; the payout
		// itself comes later, through the dialog's award callbacks.
		m_seasonal_coin_reward_amount.Value *= 2;
		GameObject gameObject = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_video_succeeded_dialog);
		m_flyoff_start_pos = gameObject.transform.position;
	}

	private void on_video_failed_listener()
	{
		GameObject gameObject = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_video_failed_dialog);
		m_flyoff_start_pos = gameObject.transform.position;
	}

	private void on_level_change_listener(int current_level, int previous_level)
	{
		// Runs only for a player who has neither spawned nor claimed a box yet. That first box
		// skips the coin cooldown because spawn is called directly.
		if (current_level >= ABVariables.MYSTERY_BOX_UNLOCK_LEVEL.Value && m_rewards_spawned_count <= 0 && m_rewards_collected_count <= 0)
		{
			Progression.on_level_change_event -= on_level_change_listener;
			if (MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled)
			{
				// With level-up toasts on, the spawn waits until the mystery box unlock toast has
				// been displayed.
				ToastUnlock.on_toast_displayed_event += on_toast_displayed_listener;
				ToastUnlock.enable_unlock(ToastUnlock.UnlockSystem.MysteryBox);
			}
			else
			{
				spawn();
			}
		}
	}

	private void on_toast_displayed_listener(ToastUnlock.UnlockSystem system)
	{
		if (system == ToastUnlock.UnlockSystem.MysteryBox)
		{
			ToastUnlock.on_toast_displayed_event -= on_toast_displayed_listener;
			spawn();
		}
	}

	private void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool screen_was_forced_to_changed)
	{
		// Reopens the dialog for a reward that was never claimed when the player returns to the
		// main screen.
		if (CurrentReward != null && new_screen == ScreenType.Main && !m_coroutine_running)
		{
			StartCoroutine(show_reward_dialog_coroutine());
		}
	}

	private void Awake()
	{
		// Only registers the singleton; the setup in init is a separate call.
		MonoBehaviourSingleton<MysteryBoxManager>.Instance = this;
	}
}
