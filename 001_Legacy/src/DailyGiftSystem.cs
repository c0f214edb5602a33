/*
 * Runs a once-per-period gift that the player earns by watching a rewarded video. init loads the
 * saved state and publishes named values, hook_up_events registers the UI callbacks and listeners,
 * and update_status rolls the period over and recomputes the locked and available flags. A
 * completed video counts toward the limit, picks a reward (first from the fixed first-time list in
 * order, then weighted random) and opens the reward dialog; the claim callback grants the reward
 * and clears it. The tutorial coroutine waits until the player is ready, then starts a fresh
 * period and the polling loop. init has to run before IsEnabled is set, because update_status
 * writes the named values that init creates.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class DailyGiftSystem : MonoBehaviourSingleton<DailyGiftSystem>
{
	public static event System.Action on_daily_gift_button_clicked_event;
	public static event System.Action<string> on_daily_gift_collected_event;
	/// <summary>
	/// Raised by every update_status call with the new availability, which includes each polling
	/// tick while the gift is capped.
	/// </summary>
	public static event System.Action<bool> on_daily_gift_status_updated_event;
	
	private const string REWARDS_COLLECTED_COUNT_SAVE_KEY = "DailyGiftSystem::RewardsCollectedCount";
	private const string LAST_RESET_DATE_SAVE_KEY = "DailyGiftSystem::LastResetDate";
	private const string CURRENT_REWARD_SAVE_KEY = "DailyGiftSystem::CurrentReward";
	private const string TUTORIAL_SHOWN_SAVE_KEY = "DailyGiftSystem::TutorialShown";
	private const string NUM_REWARDS_COLLECTED_COUNT_SAVE_KEY = "DailyGiftSystem::TotalGiftsCollectedCount";
	private const string FTUE_REWARD_INDEX_SAVE_KEY = "DailyGiftSystem::FTUERewardIndex";
	
	/// <summary>
	/// The gift is available while m_gifts_collected_count is below this, so one video per period.
	/// </summary>
	private const int DAILY_GIFT_COLLECTION_LIMIT = 1;
	
	[SerializeField] private float m_update_coroutine_interval = 0.25f;
	[SerializeField] private float m_show_tutorial_coroutine_interval = 0.25f;
	
	[SerializeField] private ResourceID m_daily_gift_dialog          = null;
	[SerializeField] private ResourceID m_video_failed_dialog        = null;
	[SerializeField] private ResourceID m_reward_dialog              = null;
	[SerializeField] private RewardBase[] m_ftue_rewards             = null;
	
	public NamedValueBool IsLocked         { get; private set; }
	public RewardBase     CurrentReward    { get; private set; }
	public bool           WillShowTutorial { get; private set; }

	/// <summary>
	/// MinValue makes the first update_status treat the period as elapsed, which resets the count
	/// and stamps the current time.
	/// </summary>
	private DateTime                    m_last_reset_date                 = DateTime.MinValue;
	private bool                        m_tutorial_shown;
	private NamedValueBool				m_is_available;
	private NamedValueString            m_time_until_reset;
	private NamedValueString            m_reward_description;
	private int                         m_gifts_collected_count;
	private TimeSpan                    m_rewards_collected_reset_time_span = TimeSpan.MinValue;
	private RewardBase[]                m_rewards;
	/// <summary>
	/// Position in m_ftue_rewards; it advances after each completed video until it falls outside
	/// that array.
	/// </summary>
	private int                         m_ftue_reward_index;
	private bool                        m_hooked_up_events;
	private bool			            m_is_enabled;

	/// <summary>
	/// Enabling hooks up events (only once, because of the guard in hook_up_events); disabling
	/// cancels a pending tutorial. Both then refresh the status and the HUD buttons.
	/// </summary>
	public bool IsEnabled
	{
		get { return m_is_enabled; }
		set
		{
			m_is_enabled = value;
			if (value)
			{
				hook_up_events();
			}
			else
			{
				WillShowTutorial = false;
			}
			update_status();

			MonoBehaviourSingleton<HUDManager>.Instance.refresh_buttons();
		}
	}
	
	public bool IsGiftAvailable 
	{
		get { return m_is_available.Value; }
	}

	/// <summary>
	/// With a 24h span and the last reset 20h ago, this returns 4h; at 30h ago it returns zero
	/// instead of a negative span.
	/// </summary>
	public TimeSpan TimeUntilReset
	{
		get
		{
			TimeSpan time_passed_since_last_reset = DateTime.UtcNow - m_last_reset_date;
			return time_passed_since_last_reset > m_rewards_collected_reset_time_span ? TimeSpan.Zero : m_rewards_collected_reset_time_span - time_passed_since_last_reset;
		}
	}

	public int TotalGiftsCollectedCount
	{
		get { return SaveSystemHelper.get_int(NUM_REWARDS_COLLECTED_COUNT_SAVE_KEY, 0); }
		set { SaveSystemHelper.set_int(NUM_REWARDS_COLLECTED_COUNT_SAVE_KEY, value); }
	}

	public string SystemStatus
	{
		get
		{
			if (!IsEnabled)
			{
				return "Disabled";
			}
			if (MonoBehaviourSingleton<Progression>.Instance.CurrentLevel < ABVariables.DAILY_GIFT_UNLOCK_LEVEL.Value)
			{
				return "Locked Until L" + ABVariables.DAILY_GIFT_UNLOCK_LEVEL.Value;
			}
			if (m_gifts_collected_count >= DAILY_GIFT_COLLECTION_LIMIT)
			{
				// Shows hours since the last reset, not hours remaining: a reset 5h ago shows
				// "Reset: 5.0H".
				return string.Format("Capped! ({0}), Reset: {1}H", DAILY_GIFT_COLLECTION_LIMIT, (DateTime.UtcNow - m_last_reset_date).TotalHours.ToString("0.0"));
			}
			return "Ready";
		}
	}

	/// <summary>
	/// The compiler drops calls to this unless DEBUG or UNITY_EDITOR is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void debug_reset_rewards_collected()
	{
		m_last_reset_date = DateTime.UtcNow;
		m_gifts_collected_count = 0;
		update_status();
	}
	
	/// <summary>
	/// Reads the rewards from child components before load, which looks them up by identifier and
	/// fills their weights and amounts.
	/// </summary>
	public void init()
	{
		m_is_enabled = ((ABVariable<bool>)ABVariables.DAILY_GIFT_ENABLED).Value;
		m_rewards = GetComponentsInChildren<RewardBase>();
		
		NamedValueRegistry.Root.set_bool("DailyGiftSystem.IsEnabled", IsEnabled);
		IsLocked          = NamedValueRegistry.Root.set_bool("DailyGiftSystem::IsLocked", true);
		m_is_available     = NamedValueRegistry.Root.set_bool("DailyGiftSystem::IsGiftAvailable", false);
		m_time_until_reset  = NamedValueRegistry.Root.set_string("DailyGiftSystem::TimeUntilReset", String.Empty);
		m_reward_description = NamedValueRegistry.Root.set_string("DailyGiftSystem::RewardDescription", String.Empty);
		NamedValueRegistry.Root.set_int("DailyGiftSystem.UnlockLevel", ABVariables.DAILY_GIFT_UNLOCK_LEVEL.Value);
		
		// A value of 24, for example, gives a 24-hour gift period.
		m_rewards_collected_reset_time_span = TimeSpan.FromHours(ABVariables.DAILY_GIFT_RESET_TIME_HOURS.Value);
		
		load();
		if (!IsEnabled)
			return;
		
		hook_up_events();
	}
	
	private void hook_up_events()
	{
		// init and the IsEnabled setter both call this, so the flag keeps callbacks and listeners
		// from being registered twice.
		if (m_hooked_up_events) return;
		
		m_hooked_up_events = true;
		DefaultCallbackRegistry.Instance.register_callback("DailyGiftSystem.OpenDailyGiftDialog", on_open_daily_gift_dialog);
		DefaultCallbackRegistry.Instance.register_callback("DailyGiftSystem.WatchVideo", on_watch_video);
		DefaultCallbackRegistry.Instance.register_callback("DailyGiftSystem.ClaimReward", on_claim_reward);
		
		Main.on_before_save_event += on_before_save_listener;
		IncentiveRewardDailyGift.on_video_complete_event += on_video_complete_listener;
		IncentiveRewardDailyGift.on_video_failed_event += on_video_failed_listener;
		
		// The tutorial runs only once and only at or above the unlock level. Below that level, the
		// level-change listener starts it later.
		WillShowTutorial = !m_tutorial_shown && MonoBehaviourSingleton<Progression>.Instance.CurrentLevel >= ABVariables.DAILY_GIFT_UNLOCK_LEVEL.Value;
		if (WillShowTutorial)
		{
			StartCoroutine(show_tutorial_coroutine());
		}
		else
		{
			update_status();
			if (MonoBehaviourSingleton<Progression>.Instance.CurrentLevel < ABVariables.DAILY_GIFT_UNLOCK_LEVEL.Value)
			{
				Progression.on_level_change_event += on_level_change_listener;
			}
		}
		
		// If the tutorial is still pending, show_tutorial_coroutine starts the polling loop
		// instead.
		if (m_tutorial_shown)
		{
			StartCoroutine(update_coroutine());
		}
		
		// A reward restored from the save that was never claimed reopens its dialog.
		if (CurrentReward != null)
		{
			MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_reward_dialog, null);
		}
	}

	/// <summary>
	/// Polls only while the gift is capped. update_status clears the count once the period has
	/// elapsed, which makes the gift available again. The countdown uses the Hours component, so
	/// whole days are not shown.
	/// </summary>
	private IEnumerator update_coroutine()
	{
		while (true)
		{
			if (IsEnabled && MonoBehaviourSingleton<Progression>.Instance.CurrentLevel >= ABVariables.DAILY_GIFT_UNLOCK_LEVEL.Value && m_gifts_collected_count >= DAILY_GIFT_COLLECTION_LIMIT)
			{
				// Update Daily Gift Status (Might be the next day)
				update_status();

				// Update Display Information
				var time = TimeUntilReset;
				m_time_until_reset.Value = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
			}
			
			yield return new WaitForSeconds(m_update_coroutine_interval);
		}
	}

	private void save()
	{
		SaveSystemHelper.save_bool(TUTORIAL_SHOWN_SAVE_KEY, m_tutorial_shown);
		SaveSystemHelper.set_int(REWARDS_COLLECTED_COUNT_SAVE_KEY, m_gifts_collected_count);
		SaveSystemHelper.set_date(LAST_RESET_DATE_SAVE_KEY, m_last_reset_date);
		// Stored by identifier, with an empty string when nothing is pending; load matches it back
		// against m_rewards.
		SaveSystemHelper.set_string(CURRENT_REWARD_SAVE_KEY, CurrentReward == null ? string.Empty : CurrentReward.Identifier);
		
		SaveSystemHelper.set_int(FTUE_REWARD_INDEX_SAVE_KEY, m_ftue_reward_index);
	}
	
	private void load()
	{
		m_tutorial_shown        = SaveSystemHelper.load_bool(TUTORIAL_SHOWN_SAVE_KEY, false);
		m_gifts_collected_count = SaveSystemHelper.get_int(REWARDS_COLLECTED_COUNT_SAVE_KEY, 0);
		m_last_reset_date = SaveSystemHelper.get_date(LAST_RESET_DATE_SAVE_KEY, DateTime.MinValue);
		// No matching identifier, including the empty string, leaves CurrentReward null.
		CurrentReward = m_rewards.FirstOrDefault(x => x.Identifier == SaveSystemHelper.get_string(CURRENT_REWARD_SAVE_KEY));

		m_ftue_reward_index = SaveSystemHelper.get_int(FTUE_REWARD_INDEX_SAVE_KEY, 0);

		// Weight and amount per reward come from AB variables keyed by identifier, for example
		// "DailyGift.Weights." plus the identifier.
		for (int i = 0; i < m_rewards.Length; i++)
		{
			m_rewards[i].Weight = get_daily_gift_weight(m_rewards[i].Identifier);
			m_rewards[i].AmountPerLevel = new[] { get_daily_gift_amount(m_rewards[i].Identifier) };
		}
	}
	
	private float get_daily_gift_weight(string identifier)
	{
		return ABVariables.get_float(string.Format("DailyGift.Weights.{0}", identifier));
	}
	
	private int get_daily_gift_amount(string identifier)
	{
		return ABVariables.get_int(string.Format("DailyGift.Amounts.{0}", identifier));
	}

	private void on_before_save_listener()
	{
		save();
	}
	
	private void on_video_complete_listener()
	{
		// Rolls the period over before counting, so this video counts toward the current period.
		// The second call then recomputes availability, which goes false once the limit of 1 is
		// reached.
		update_status();
		m_gifts_collected_count++;
		TotalGiftsCollectedCount++;
		update_status();

		// Rewards follow m_ftue_rewards in order while is_index_valid accepts the index; after
		// that they are picked at random by weight.
		if (m_ftue_rewards.is_index_valid(m_ftue_reward_index))
		{
			CurrentReward = m_ftue_rewards[m_ftue_reward_index++];
		}
		else if (Platforms.IsVanilla && MachineProxy.HasCurrentMachine && MachineProxy.CurrentMachine.MachineType == MachineType.Second)
		{
			// Second machines leave the silver burst out of the reward pool
			var rewards = new List<RewardBase>(m_rewards);
			rewards.RemoveAll(x => x.GetType() == typeof(RewardSilverBurst));
			CurrentReward = WeightedObjectHelper.get_random_weighted_entry(rewards);
		}
		else
		{
			CurrentReward = WeightedObjectHelper.get_random_weighted_entry(m_rewards);
		}
		
		// The plural name is used when the amount is above 1.
		m_reward_description.Value = string.Format("You won {0}\n{1} !", CurrentReward.get_reward_amount(), CurrentReward.get_reward_amount() > 1 ? CurrentReward.NamePlural : CurrentReward.NameSingular);
		MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_reward_dialog, null);
		
		if (on_daily_gift_collected_event != null) on_daily_gift_collected_event(CurrentReward.Identifier);
	}
	
	private void on_video_failed_listener() 
	{
		MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_video_failed_dialog, null);
	}

	private void update_status()
	{
		// With a 24h span and the last reset 25h ago, this stamps the current time and zeroes the
		// count.
		if (DateTime.UtcNow - m_last_reset_date >= m_rewards_collected_reset_time_span)
		{
			m_last_reset_date = DateTime.UtcNow;
			m_gifts_collected_count = 0;
		}
		// Locked when the system is disabled or the player is below the unlock level. Available
		// needs both "not locked" and the count below the limit.
		IsLocked.Value = !IsEnabled || MonoBehaviourSingleton<Progression>.Instance.CurrentLevel < ABVariables.DAILY_GIFT_UNLOCK_LEVEL.Value;
		m_is_available.Value = m_gifts_collected_count < DAILY_GIFT_COLLECTION_LIMIT && !IsLocked.Value;

		if (on_daily_gift_status_updated_event != null) on_daily_gift_status_updated_event(m_is_available.Value);
	}
	
	private void on_open_daily_gift_dialog(int index_in, GameObject object_in)
	{
		if (on_daily_gift_button_clicked_event != null) on_daily_gift_button_clicked_event();
		MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_daily_gift_dialog, null);
	}
	
	private void on_watch_video(int index_in, GameObject object_in)
	{
		// With no connection, this is handled like a failed video: the failure dialog opens, a
		// message shows for 3 seconds, and no video is requested.
		if (!NetworkStateManager.isConnected)
		{
			on_video_failed_listener();
			StatusMessage.show_message("Internet Connection Required", 3f, false, false);
			return;
		}
		MonoBehaviourSingleton<IncentiveManager>.Instance.show_incentivized(IncentiveRewardType.DailyGift);
	}
	
	private void on_claim_reward(int index_in, GameObject object_in)
	{
		if (CurrentReward == null)
			return;
		
		// Clearing the reward after granting it makes repeat claims do nothing, and keeps
		// hook_up_events from reopening the dialog.
		CurrentReward.give_reward();
		CurrentReward = null;
	}
	
	private void on_level_change_listener(int current_level, int previous_level)
	{
		// Stays subscribed until the level reaches the unlock level while the system is enabled;
		// then it unsubscribes and starts the tutorial.
		if (current_level < ABVariables.DAILY_GIFT_UNLOCK_LEVEL.Value || !IsEnabled)
			return;

		Progression.on_level_change_event -= on_level_change_listener;
		
		StartCoroutine(show_tutorial_coroutine());
	}
	
	private IEnumerator show_tutorial_coroutine()
	{
		// Checks again every m_show_tutorial_coroutine_interval seconds until the popup reports
		// the player is ready and the system is enabled.
		while (!MonoBehaviourSingleton<TutorialPopup>.Instance.IsPlayerReadyForTutorial || !IsEnabled)
		{
			yield return new WaitForSeconds(m_show_tutorial_coroutine_interval);
		}
		
		update_status();
		// Starts a fresh period from now whether or not update_status just reset it.
		m_last_reset_date = DateTime.UtcNow;
		
		StartCoroutine(update_coroutine());
		
		MonoBehaviourSingleton<TutorialPopup>.Instance.show_daily_gift_tutorial();
		// The flag is persisted at the next save through on_before_save_listener.
		m_tutorial_shown = true;
	}

	private void Awake()
	{
		MonoBehaviourSingleton<DailyGiftSystem>.Instance = this;
	}
}
