/*
 * Runs a three-quest daily challenge that expires 24 hours after its start time, tracks progress,
 * and ties it to a tiered reward chest. setup registers the registry-backed display values and
 * event hooks, then load restores saved quests, rewards and a history of up to 30 quest sets.
 * Opening the screen starts a one-second repeating timer, ticked from Update, that refreshes the
 * countdown and regenerates quests once the set has expired. generate_random_quests chooses a
 * fixed first-time set or a shuffled, filtered set and sets the tier. update_quest_values mirrors
 * quest state into the named values, fires completion events and asks the chest manager for
 * rewards once all three quests are done.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

public class DailyQuestManager : MonoBehaviourSingleton<DailyQuestManager>
{
	/// <summary>
	/// Raised from update_quest_values only when a quest changes from incomplete to complete, with
	/// that quest's type and difficulty.
	/// </summary>
	public static Action<QuestType, QuestDifficulty> on_quest_completed_event;
	/// <summary>
	/// Raised when a daily-quest chest is opened, with the tier in effect before it is advanced.
	/// </summary>
	public static Action<int> on_quest_rewards_granted_event;
	public static Action on_daily_quest_screen_dismissed_event = null;
	public static Action on_new_quests_available_event;

	public const string REWARD_SAVE_KEY_PREFIX = "DailyQuests";

	/// <summary>
	/// Grace period after expiry: a claimed set left alone more than 48 hours past its expiry
	/// resets the tier to 0 on the next generation.
	/// </summary>
	private const float QUEST_MAX_TIME_TO_RESET_HOURS = 48.0f;
	private const float QUEST_TIME_LIMIT_HOURS = 24.0f;
	private const int QUEST_COUNT = 3;

	// Daily Quest Save Keys
	private const string DAILY_QUEST_START_DATE_SAVE_KEY = "DailyQuests.StartDate";
	private const string DAILY_QUEST_ACTIVE_TIER_SAVE_KEY = "DailyQuests.ActiveTier";
	private const string DAILY_QUEST_ARE_REWARDS_CLAIMED_SAVE_KEY = "DailyQuests.AreRewardsClaimed";

	/// <summary>
	/// The {0} placeholder is the quest slot, 0 to QUEST_COUNT - 1, so each slot saves under its
	/// own key.
	/// </summary>
	private const string DAILY_QUEST_TYPE_SAVE_KEY = "DailyQuests.Quest{0}.Type";
	private const string DAILY_QUEST_CURRENT_VALUE_SAVE_KEY = "DailyQuests.Quest{0}.CurrentValue";
	private const string DAILY_QUEST_DIFFICULTY_SAVE_KEY = "DailyQuests.Quest{0}.Difficulty";

	private const string REWARD_TIER_KEY = "Tier";

	private const string GENERATED_COIN_REWARD_SAVE_KEY = "DailyQuest::GeneratedCoinReward";
	private const string GENERATED_REWARDS_AMOUNT_SAVE_KEY = "DailyQuest::GeneratedRewardsAmount";
	private const string GENERATED_QUESTS_SAVE_KEY = "Dailyquest::GeneratedFTUEQuests";
	private const string DAILY_QUEST_HISTORY_SAVE_KEY = "Dailyquest::DailyQuestHistory";
	/// <summary>
	/// Size of DailyQuestHistory; once it is full, the oldest entry is shifted out.
	/// </summary>
	private const int MAX_NUM_HISTORY = 30;
	public string[] DailyQuestHistory { get; private set; }

	public bool IsQuestExpired => DateTime.Now >= ExpiryDate;

	public DateTime ExpiryDate => m_start_date.AddHours(QUEST_TIME_LIMIT_HOURS);

	/// <summary>
	/// A set that is complete but unclaimed is kept even after expiry, so its reward can still be
	/// claimed before new quests replace it.
	/// </summary>
	public bool IsNewQuestAvailable => (m_current_quests == null || IsQuestExpired) && (!AreQuestsCompleted || AreRewardsClaimed);

	/// <summary>
	/// One entry per quest, appended to one history line, e.g. "Roll-Easy [3/10],  ".
	/// </summary>
	private const string HISTORY_TEMPLATE = "{0}-{1} [{2}],  ";
	private const string QUEST_COMPLETE = "Complete";

	[SerializeField]
	private ResourceID m_daily_quest_screen_id;

	/// <summary>
	/// Pool of quest definitions, searched by type and shuffled in place when a random set is
	/// drawn.
	/// </summary>
	[SerializeField]
	private QuestData[] m_quest_data;

	private NamedValueInt m_active_tier;
	private NamedValueInt m_last_quest_completed;
	private NamedValueBool m_is_waiting;
	private NamedValueString m_time_remaining;
	private NamedValueString m_toast_string;
	private NamedValueInt m_quest_tokens;
	private NamedValueInt m_num_quests_completed;

	/// <summary>
	/// Null until quests are loaded or generated; IsNewQuestAvailable treats null as needing a new
	/// set.
	/// </summary>
	private QuestBase[] m_current_quests;
	/// <summary>
	/// These per-slot arrays hold registry values filled by update_quest_values and are allocated
	/// in setup, so they exist only after init.
	/// </summary>
	private NamedValueBool[] m_quest_complete;
	private NamedValueFloat[] m_quest_fill_value;
	private NamedValueString[] m_quest_description;
	private NamedValueInt[] m_quest_type;
	private NamedValueString[] m_quest_fill_string;
	private NamedValueString[] m_finish_now_cost;

	/// <summary>
	/// A default DateTime means no quest set has existed yet; save skips writing quest state in
	/// that case.
	/// </summary>
	private DateTime m_start_date = new DateTime();
	private bool m_is_setup;
	private GameObject m_daily_quest_screen;
	private bool m_are_rewards_claimed;

	private Timer m_expiration_timer;

	private int m_current_coin_reward;

	/// <summary>
	/// Slot in DailyQuestHistory holding the live set, which save overwrites with current progress.
	/// </summary>
	private int m_current_quest_history_index;
	/// <summary>
	/// Next free slot in DailyQuestHistory; record_quest_history_data clamps it to the last slot.
	/// </summary>
	private int m_daily_quest_history_index;

	private List<SaveableRewardInfo> m_current_random_rewards = new List<SaveableRewardInfo>();

	/// <summary>
	/// Compares with the stored count, which update_quest_values recomputes from the quests
	/// themselves.
	/// </summary>
	public bool AreQuestsCompleted => m_num_quests_completed != null && m_num_quests_completed.Value == QUEST_COUNT;
	public int NumQuestsCompleted => m_num_quests_completed != null ? m_num_quests_completed.Value : 0;
	public bool AreRewardsClaimed => m_are_rewards_claimed;
	private bool AreRewardsGenerated => m_current_random_rewards != null && m_current_random_rewards.Count > 0;
    public int ActiveTier => m_active_tier.Value;
    private void Awake()
    {
        Instance = this;
    }
    #region Initialization
    public void init()
	{ setup(); }
	/// <summary>
	/// The m_is_setup guard keeps repeated init calls from subscribing the listeners and callbacks
	/// a second time.
	/// </summary>
	private void setup()
	{
		if (m_is_setup == false)
		{
			m_is_setup = true;

			Main.on_before_save_event += on_before_save_listener;

			// Register Callbacks
			DefaultCallbackRegistry.Instance.register_callback("DailyQuests.on_show_daily_quest_screen_receiver", on_show_daily_quest_screen_receiver);
			DefaultCallbackRegistry.Instance.register_callback("DailyQuests.on_hide_screen_receiver", on_hide_screen_receiver);
			DefaultCallbackRegistry.Instance.register_callback("DailyQuests.on_force_quest_completion_receiver", on_force_quest_completion_receiver);
			DefaultCallbackRegistry.Instance.register_callback("DailyQuests.on_claim_reward_receiver", on_claim_reward_receiver);
			DefaultCallbackRegistry.Instance.register_callback("DailyQuests.on_unlock_next_receiver", on_unlock_next_receiver);
			DefaultCallbackRegistry.Instance.register_callback("DailyQuests.on_premium_currency_counter_button_pressed_receiver", on_premium_currency_counter_button_pressed_receiver);

			RewardedChestManager.on_open_chest_clicked_event += on_open_chest_clicked_listener;
			RewardedChestManager.on_claim_rewards_clicked_event += on_claim_rewards_clicked_listener;

			// The named values are created with defaults here, and load afterwards replaces them
			// with saved state when a save exists.
			m_active_tier = NamedValueRegistry.Root.set_int(DAILY_QUEST_ACTIVE_TIER_SAVE_KEY, 0);
			m_last_quest_completed = NamedValueRegistry.Root.set_int("DailyQuests.LastQuestCompleted", -1);
			m_num_quests_completed = NamedValueRegistry.Root.set_int("DailyQuests.NumQuestsComplete", 0);
			m_is_waiting = NamedValueRegistry.Root.set_bool("DailyQuests.IsWaiting", false);
			m_time_remaining = NamedValueRegistry.Root.set_string("DailyQuests.TimeRemaining", "00:00:00");
			m_toast_string = NamedValueRegistry.Root.set_string("DailyQuests.ToastString", "NEW QUEST AVAILABLE");
			m_quest_tokens = NamedValueRegistry.Root.set_int("DailyQuests.QuestTokens", 0);
			NamedValueRegistry.Root.set_int("DailyQuests.UnlockNowCost", ABVariables.DAILY_QUEST_UNLOCK_COST.Value);

			m_quest_complete = new NamedValueBool[QUEST_COUNT];
			m_quest_fill_value = new NamedValueFloat[QUEST_COUNT];
			m_quest_description = new NamedValueString[QUEST_COUNT];
			m_quest_type = new NamedValueInt[QUEST_COUNT];
			m_quest_fill_string = new NamedValueString[QUEST_COUNT];
			m_finish_now_cost = new NamedValueString[QUEST_COUNT];

			for (int i = 0; i < QUEST_COUNT; ++i)
			{
				m_quest_complete[i] = NamedValueRegistry.Root.set_bool(string.Format("DailyQuests.Quest{0}.Complete", i), false);
				m_quest_fill_value[i] = NamedValueRegistry.Root.set_float(string.Format("DailyQuests.Quest{0}.FillValue", i), 0.0f);
				m_quest_description[i] = NamedValueRegistry.Root.set_string(string.Format("DailyQuests.Quest{0}.Description", i), "description");
				m_quest_type[i] = NamedValueRegistry.Root.set_int(string.Format(DAILY_QUEST_TYPE_SAVE_KEY, i), 0);
				m_quest_fill_string[i] = NamedValueRegistry.Root.set_string(string.Format("DailyQuests.Quest{0}.FillString", i), "0/0");
				// The displayed finish cost starts at the shared setting; update_quest_values
				// later replaces it with each quest's FinishCost or "Free!".
				m_finish_now_cost[i] = NamedValueRegistry.Root.set_string(string.Format("DailyQuests.Quest{0}.FinishNowCost",i), ABVariables.DAILY_QUEST_FINISH_COST.Value.ToString());
			}

			PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;

			// Runs last because it writes into the named values and arrays created above.
			load();
		}
	}

	/// <summary>
	/// Only quest-token changes matter: they switch each slot's finish label between "Free!" and
	/// the quest's own cost.
	/// </summary>
	private void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
	{
		if (resource_type == PlayerResourceType.QuestTokens && delta != 0)
		{
			m_quest_tokens.Value = PlayerResourceManager.Instance.get_amount(PlayerResourceType.QuestTokens);
			// The null check sits in the loop condition, so nothing is updated before quests
			// exist.
			for (int i = 0; m_current_quests != null && i < QUEST_COUNT; ++i)
			{
				m_finish_now_cost[i].Value = m_quest_tokens.Value > 0 ? "Free!" : m_current_quests[i].FinishCost.ToString();
			}
		}
	}
	#endregion
	#region Callback Receivers
	/// <summary>
	/// Locks other screens and pauses the HUD, shake, banner ads and popups; on_closed_reciever
	/// undoes each of these when the dialog is hidden.
	/// </summary>
	public void on_show_daily_quest_screen_receiver(int index = 0, GameObject button = null)
	{
		// A screen that is already locked stops this call, so the dialog cannot be opened twice.
		if (Menus.IsScreenLocked)
		{
			return;
		}
		Menus.IsScreenLocked = true;

		RateUsSystem.Instance.IsEnabled = false;

		HUDManager.Instance.hide_hud();
		ShakeSystem.Instance.ShakeEnabled = false;
		AdSystemCoinDozer.Instance.disable_banner();
		PopupManager.Instance.disable_popups();
		m_daily_quest_screen = DialogManager.Instance.open_from_id(m_daily_quest_screen_id);

		var daily_quest_screen_dialog = m_daily_quest_screen.GetComponent<DialogBase>();

		daily_quest_screen_dialog.on_hidden_event += on_closed_reciever;

		// The timer only lives while the screen is open; Update ticks it and on_closed_reciever
		// releases it.
		m_expiration_timer = new Timer(null, null);
		m_expiration_timer.init_repeating_timer(1.0f, on_timer_update_listener);

		// Replaces an expired or missing set before the values are pushed out, so the screen never
		// shows a stale set.
		if (this.IsNewQuestAvailable)
		{
			generate_random_quests();
		}
		update_quest_values();
	}

	public void on_hide_screen_receiver(int index = 0, GameObject button = null)
	{
		DialogManager.Instance.close(m_daily_quest_screen);
	}

	private void on_closed_reciever(DialogBase dialog)
	{
		Menus.IsScreenLocked = false;

		RateUsSystem.Instance.IsEnabled = true;

		HUDManager.Instance.show_hud();
		PopupManager.Instance.enable_popups(false);
		ShakeSystem.Instance.ShakeEnabled = true;
		AdSystemCoinDozer.Instance.enable_banner(true);

		m_daily_quest_screen = null;

		// The listener is removed before the timer is dropped, so no further ticks reach
		// on_timer_update_listener.
		m_expiration_timer.unsubscribe_expiration_listener(on_timer_update_listener);
		m_expiration_timer = null;

		if (on_daily_quest_screen_dismissed_event != null)
		{
			on_daily_quest_screen_dismissed_event();
		}
	}

	/// <summary>
	/// A quest token is spent first if one is owned; otherwise the quest's premium-currency
	/// FinishCost is charged, and when the player cannot pay, the not-enough-currency dialog opens
	/// instead.
	/// </summary>
	private void on_force_quest_completion_receiver(int index = 0, GameObject button = null)
	{
		if (m_quest_tokens.Value > 0)
		{
			PlayerResourceManager.Instance.remove_amount(PlayerResourceType.QuestTokens, 1, PlayerResourceChangeType.DailyQuest);

			m_current_quests[index].force_completion();

			BonusTestDailyQuests.PriorQuestsCompleted = NumQuestsCompleted;
		}
		else
		{
			int finish_cost = m_current_quests[index].FinishCost;

			if (PlayerResourceManager.Instance.has_amount(PlayerResourceType.PremiumCurrency, finish_cost))
			{
				PlayerResourceManager.Instance.remove_amount(PlayerResourceType.PremiumCurrency, finish_cost, PlayerResourceChangeType.DailyQuestFinishNow, m_current_quests[index].Difficulty.ToString(), m_current_quests[index].QuestType.ToString());

				m_current_quests[index].force_completion();

				BonusTestDailyQuests.PriorQuestsCompleted = NumQuestsCompleted;
			}
			else
			{
				NotEnoughCurrencyDialogManager.Instance.open_not_enough_currency_dialog(NotEnoughCurrencyDialogManager.CurrencyType.Premium, "DailyQuestFinishNow", finish_cost);
			}
		}
	}

	/// <summary>
	/// The chest key is "Tier" plus the active tier, e.g. "Tier2"; update_quest_values uses the
	/// same key when it generates rewards.
	/// </summary>
	private void on_claim_reward_receiver(int index = 0, GameObject button = null)
	{
		RewardedChestManager.Instance.show_rewarded_chest(RewardedChestSource.DailyQuest, REWARD_TIER_KEY + m_active_tier.Value.ToString());
	}

	/// <summary>
	/// Listens to every chest source and ignores those that are not daily quests.
	/// </summary>
	private void on_open_chest_clicked_listener(RewardedChestSource source, string chest_type)
	{
		if (source != RewardedChestSource.DailyQuest)
		{
			return;
		}

		m_are_rewards_claimed = true;

		if (on_quest_rewards_granted_event != null)
		{
			on_quest_rewards_granted_event(m_active_tier.Value);
		}

		// The tier goes up by one per claim and stops at 6: a claim at tier 5 gives 6, and a claim
		// at tier 6 leaves it at 6.
		if (m_active_tier.Value < 6)
		{
			m_active_tier.Value = m_active_tier.Value + 1;
		}
	}

	private void on_claim_rewards_clicked_listener(RewardedChestSource source, string chest_type)
	{
		if (source != RewardedChestSource.DailyQuest)
		{
			return;
		}

		DialogManager.Instance.close(m_daily_quest_screen);

		MachineProxy.CurrentMachine.pause(false, false, "DailyQuestClaimReward");
	}

	/// <summary>
	/// Pays the unlock cost to start a new set before the current one expires.
	/// </summary>
	private void on_unlock_next_receiver(int index = 0, GameObject button = null)
	{
		int quest_unlock_cost = ABVariables.DAILY_QUEST_UNLOCK_COST.Value;

		if (PlayerResourceManager.Instance.has_amount(PlayerResourceType.PremiumCurrency, quest_unlock_cost))
		{
			PlayerResourceManager.Instance.remove_amount(PlayerResourceType.PremiumCurrency, quest_unlock_cost, PlayerResourceChangeType.DailyQuestUnlock, null, "DailyQuestUnlock");

			// The start date is reset before generating, so generate_random_quests sees an
			// unexpired set and keeps the current tier instead of resetting it to 0.
			m_start_date = DateTime.Now;
			generate_random_quests();
			update_quest_values();
		}
		else
		{
			NotEnoughCurrencyDialogManager.Instance.open_not_enough_currency_dialog(NotEnoughCurrencyDialogManager.CurrencyType.Premium, "DailyQuestUnlock", quest_unlock_cost);
		}
	}

	public void on_premium_currency_counter_button_pressed_receiver(int index_in, GameObject object_in)
	{
		DialogShop.open_shop(ShopDisplaySource.DailyQuestPremiumCounter);
	}
	#endregion
	#region Save/Load
	private void on_before_save_listener()
	{ save(); }

	/// <summary>
	/// Hooked to Main's pre-save event; quest state is written only once a start date exists, and
	/// the history is always saved.
	/// </summary>
	private void save()
	{
		if (m_start_date != default(DateTime))
		{
			SaveSystemHelper.set_date(DAILY_QUEST_START_DATE_SAVE_KEY, m_start_date);
			SaveSystemHelper.set_int(DAILY_QUEST_ACTIVE_TIER_SAVE_KEY, m_active_tier.Value);
			SaveSystemHelper.save_bool(DAILY_QUEST_ARE_REWARDS_CLAIMED_SAVE_KEY, this.AreRewardsClaimed);

			for (int i = 0; i < QUEST_COUNT; ++i)
			{
				SaveSystemHelper.set_int(string.Format(DAILY_QUEST_TYPE_SAVE_KEY, i), (int)m_current_quests[i].QuestType);
				SaveSystemHelper.set_int(string.Format(DAILY_QUEST_CURRENT_VALUE_SAVE_KEY, i), m_current_quests[i].CurrentValue);
				SaveSystemHelper.set_int(string.Format(DAILY_QUEST_DIFFICULTY_SAVE_KEY, i), (int)m_current_quests[i].Difficulty);
			}
		}
		// Updates the live history entry with current progress before the history is joined with
		// '|' and written.
		record_quest_history_data(false);
		SaveSystemHelper.set_string(DAILY_QUEST_HISTORY_SAVE_KEY, string.Join("|", DailyQuestHistory));
	}

	/// <summary>
	/// Returns the first pool entry of the given type, or null when none matches.
	/// </summary>
	private QuestData get_quest_data(QuestType type)
	{
		foreach (QuestData data in m_quest_data)
		{
			if(data.QuestType == type)
			{
				return data;
			}
		}
		return null;
	}

	private void load()
	{
		// The history buffer is always allocated, even with no saved quests.
		DailyQuestHistory = new string[MAX_NUM_HISTORY];

		if (SaveSystemHelper.has_key(DAILY_QUEST_START_DATE_SAVE_KEY))
		{
			m_start_date = SaveSystemHelper.get_date(DAILY_QUEST_START_DATE_SAVE_KEY);
			m_active_tier.Value = SaveSystemHelper.get_int(DAILY_QUEST_ACTIVE_TIER_SAVE_KEY, 0);
			m_are_rewards_claimed = SaveSystemHelper.load_bool(DAILY_QUEST_ARE_REWARDS_CLAIMED_SAVE_KEY, false);

			m_current_quests = new QuestBase[QUEST_COUNT];

			// Each slot is rebuilt from its saved type, difficulty and progress value, and the
			// completion count is rebuilt from the quests.
			for(int i = 0; i < QUEST_COUNT; ++i)
			{
				QuestType type = (QuestType)SaveSystemHelper.get_int(string.Format(DAILY_QUEST_TYPE_SAVE_KEY, i), 0);
				int current_value = SaveSystemHelper.get_int(string.Format(DAILY_QUEST_CURRENT_VALUE_SAVE_KEY, i), 0);
				QuestDifficulty difficulty = (QuestDifficulty)SaveSystemHelper.get_int(string.Format(DAILY_QUEST_DIFFICULTY_SAVE_KEY, i), 0);

				QuestData data = get_quest_data(type);

				m_current_quests[i] = QuestBase.Create(data, difficulty, i, current_value);
				if (m_current_quests[i].IsComplete)
				{
					// Counts up from the setup default of 0, one step per restored quest that is
					// already complete.
					m_num_quests_completed.Value++;
				}
            }

			string history_string = SaveSystem.get_string(DAILY_QUEST_HISTORY_SAVE_KEY, string.Empty);
            string[] history_split = history_string.Split('|');
            // Entries fill consecutive slots, skipping empty pieces; the current index ends on the
            // last entry, so the next save overwrites that set's line.
            foreach (string history in history_split)
            {
                if (!string.IsNullOrEmpty(history))
                {
					m_current_quest_history_index = m_daily_quest_history_index;
                    DailyQuestHistory[m_daily_quest_history_index++] = history;
                }
            }

            load_reward_data();
			update_quest_values();
		}

	}

	/// <summary>
	/// Rebuilds the generated reward list; rewards that fail to load are skipped, so the list may
	/// be shorter than the saved count.
	/// </summary>
	private void load_reward_data()
	{
		m_current_random_rewards.Clear();
		m_current_coin_reward = SaveSystemHelper.get_int(GENERATED_COIN_REWARD_SAVE_KEY, 0);

		int reward_count = SaveSystemHelper.get_int(GENERATED_REWARDS_AMOUNT_SAVE_KEY, 0);

		for (int i = 0; i < reward_count; ++i)
		{
			SaveableRewardInfo reward = SaveableRewardInfo.load_from_save_data(i, REWARD_SAVE_KEY_PREFIX);
			if (reward == null)
			{
				continue;
			}
			m_current_random_rewards.Add(reward);
		}
	}

	private void save_reward_data()
	{
		SaveSystemHelper.set_int(GENERATED_COIN_REWARD_SAVE_KEY, m_current_coin_reward);

		SaveSystemHelper.set_int(GENERATED_REWARDS_AMOUNT_SAVE_KEY, m_current_random_rewards.Count);
		for (int i = 0; i < m_current_random_rewards.Count; ++i)
		{
			if (m_current_random_rewards.Count > i)
			{
				m_current_random_rewards[i].save_reward_data(i);
			}
		}
	}
	#endregion
	#region Quest Management
	/// <summary>
	/// Sets the tier first: an expired set that was not finished resets it to 0, and a claimed set
	/// resets it only when more than 48 hours past expiry. Example: start day 1 10:00 gives expiry
	/// day 2 10:00, so the reset applies after day 4 10:00.
	/// </summary>
	private void generate_random_quests()
	{
		if (this.IsQuestExpired == false || this.AreQuestsCompleted == true)
		{
			if (this.ExpiryDate != new DateTime()
			&& this.AreRewardsClaimed
			&& DateTime.Now > this.ExpiryDate.AddHours(QUEST_MAX_TIME_TO_RESET_HOURS))
			{
				m_active_tier.Value = 0;
			}
		}
		else
		{
			m_active_tier.Value = 0;
		}

		// Starting a new set clears the waiting flag, the completion count and the claimed flag.
		m_start_date = DateTime.Now;

		m_is_waiting.Value = false;
		m_num_quests_completed.Value = 0;
		m_are_rewards_claimed = false;

		m_current_quests = new QuestBase[QUEST_COUNT];
		// The first generation ever uses a fixed Easy set, and the saved flag sends every later
		// generation to the random branch.
		bool ftue_quests_generated = SaveSystemHelper.load_bool(GENERATED_QUESTS_SAVE_KEY, false);

		if (ftue_quests_generated == false)
		{
			QuestData data_0 = Platforms.IsVanilla ? m_quest_data.FirstOrDefault(x => x.QuestType == QuestType.Shake) : m_quest_data.FirstOrDefault(x => x.QuestType == QuestType.Roll);
			m_current_quests[0] = QuestBase.Create(data_0, QuestDifficulty.Easy, 0, 0);

			QuestData data_1 = m_quest_data.FirstOrDefault(x => x.QuestType == QuestType.CoinCollect);
			m_current_quests[1] = QuestBase.Create(data_1, QuestDifficulty.Easy, 1, 0);

			QuestData data_2 = m_quest_data.FirstOrDefault(x => x.QuestType == QuestType.MysteryBoxCollect);
			m_current_quests[2] = QuestBase.Create(data_2, QuestDifficulty.Easy, 2, 0);

			SaveSystemHelper.save_bool(GENERATED_QUESTS_SAVE_KEY, true);
		}
		else
		{
			// Shuffles the pool and fills slots in order with the first entries that pass the
			// checks below, stopping after the third.
			m_quest_data.shuffle();

			int index = 0;
			foreach (QuestData data in m_quest_data)
			{
				// Check platform
				if (Platforms.IsVanilla && (data.QuestPlatform & QuestPlatform.Vanilla) == 0)
				{
					continue;
				}
				if (Platforms.IsJackpot && (data.QuestPlatform & QuestPlatform.Jackpot) == 0)
				{
					continue;
				}
				if (Platforms.IsHaunted && (data.QuestPlatform & QuestPlatform.Haunted) == 0)
				{
					continue;
				}
                if (Platforms.IsPirates && (data.QuestPlatform & QuestPlatform.Pirates) == 0)
                {
                    continue;
                }

                // Check if should be a puzzle quest
                if (data.QuestType == QuestType.PuzzleCollect &&
					(index == 0 ||
					(index == 1 && m_active_tier.Value == 0) ||
					MonoBehaviourSingleton<PuzzleManager>.Instance.IsPuzzleSystemLocked ||
					MonoBehaviourSingleton<PuzzleManager>.Instance.AreAllPuzzlesCompleted ||
					((index == 2) && (MonoBehaviourSingleton<PuzzleManager>.Instance.CurrentMaxNumPieces - MonoBehaviourSingleton<PuzzleManager>.Instance.CurrentNumPiecesCollected) == 1)))
				{
					continue;
				}

				// Check if should be a key quest
				if (data.QuestType == QuestType.CollectCraftingKeys && !MonoBehaviourSingleton<CraftingManager>.Instance.IsUnlocked)
				{
					continue;
				}

				// Check if should be a roulette quest
				if (data.QuestType == QuestType.FortuneWheel && !MonoBehaviourSingleton<SpinWheelManager>.Instance.IsUnlocked)
				{
					continue;
				}

				// At tier 0 slots 0 and 1 are Easy and slot 2 is Medium; at higher tiers each slot
				// index is cast to a difficulty, 0, 1 and 2.
				if (m_active_tier.Value == 0)
				{
					if (index == 0 || index == 1)
					{
						m_current_quests[index] = QuestBase.Create(data, QuestDifficulty.Easy, index, 0);
					}
					else
					{
						m_current_quests[index] = QuestBase.Create(data, QuestDifficulty.Medium, index, 0);
					}
				}
				else
				{
					m_current_quests[index] = QuestBase.Create(data, (QuestDifficulty)index, index, 0);
				}

				index++;

				if(index > 2)
				{
					break;
				}
			}
		}
		// Adds a new history line for this set before saving it.
		record_quest_history_data(true);
        save();
	}

	/// <summary>
	/// With new_quests true this appends a line; with false it overwrites the live set's line with
	/// current progress. When the next slot is the last one, index 29, the array shifts left by
	/// one, dropping the oldest line, and writes at 29 without advancing.
	/// </summary>
	private void record_quest_history_data(bool new_quests)
	{
		if (m_current_quests == null)
		{
			return;
		}
		System.Text.StringBuilder quest_history_string = new System.Text.StringBuilder();

        for (int i = 0; i < m_current_quests.Length; ++i)
        {
            QuestBase quest = m_current_quests[i];
            // A finished quest shows "Complete" instead of its current/target count.
            string fill_value = quest.IsComplete ? QUEST_COMPLETE : string.Format("{0}/{1}", quest.CurrentValue, quest.CompleteValue);
            quest_history_string.AppendFormat(HISTORY_TEMPLATE, m_current_quests[i].QuestType, m_current_quests[i].Difficulty, fill_value);
        }

		if (new_quests)
        {
			m_daily_quest_history_index = Mathf.Clamp(m_daily_quest_history_index, 0, MAX_NUM_HISTORY - 1);
			m_current_quest_history_index = m_daily_quest_history_index;

            if (m_daily_quest_history_index == MAX_NUM_HISTORY - 1)
			{
				string[] temp_quest_history = new string[MAX_NUM_HISTORY];
				Array.Copy(DailyQuestHistory, 1, temp_quest_history, 0, MAX_NUM_HISTORY - 1);
				DailyQuestHistory = temp_quest_history;

                DailyQuestHistory[m_daily_quest_history_index] = quest_history_string.ToString();
            }
			else
			{
                DailyQuestHistory[m_daily_quest_history_index++] = quest_history_string.ToString();
            }
		}
		else
		{
			DailyQuestHistory[m_current_quest_history_index] = quest_history_string.ToString();
		}
    }

	#endregion
	#region Update Methods
	/// <summary>
	/// Refreshes the token count first, because update_quest_values(int) uses it to pick the
	/// "Free!" label.
	/// </summary>
	public void update_quest_values()
	{
		m_quest_tokens.Value = PlayerResourceManager.Instance.get_amount(PlayerResourceType.QuestTokens);

		for (int i = 0; i < QUEST_COUNT; ++i)
		{
			update_quest_values(i);
			m_quest_description[i].Value = m_current_quests[i].Description;
			m_quest_type[i].Value = (int)m_current_quests[i].QuestType;
		}
	}

	/// <summary>
	/// Mirrors one quest into its slot's values, then recounts completion across all three quests.
	/// </summary>
	public void update_quest_values(int index)
	{
		QuestBase quest = m_current_quests[index];

		bool was_complete = m_quest_complete[index].Value;

		m_quest_complete[index].Value = quest.IsComplete;
		m_quest_fill_value[index].Value = quest.FillValue;
		m_quest_fill_string[index].Value = quest.FillString;
		m_finish_now_cost[index].Value = (m_quest_tokens.Value > 0) ? "Free!" : quest.FinishCost.ToString();

		int complete_count = 0;
		for (int i = 0; i < QUEST_COUNT; ++i)
		{
			if (m_current_quests[i].IsComplete)
			{
				++complete_count;
			}
		}

		// Rewards are requested only on the move to all-complete, while the stored count is still
		// below 3, and only when no generated rewards are loaded, so one set does not trigger a
		// second generation.
		if (m_num_quests_completed.Value < QUEST_COUNT && complete_count == QUEST_COUNT && AreRewardsGenerated == false)
		{
			RewardedChestManager.Instance.generate_rewards(RewardedChestSource.DailyQuest, REWARD_TIER_KEY + m_active_tier.Value.ToString());
		}

		// The count is stored after the check above, which needs the old value to spot the move to
		// all-complete.
		m_num_quests_completed.Value = complete_count;

		// Compares with the flag read before it was overwritten, so the event fires once per quest
		// completion.
		if (was_complete == false && quest.IsComplete)
		{
			m_last_quest_completed.Value = (int)quest.QuestType;

			if (on_quest_completed_event != null)
			{
				on_quest_completed_event(quest.QuestType, quest.Difficulty);
			}
		}

		// Waiting means this set is done and claimed but has not yet expired.
		m_is_waiting.Value = this.IsQuestExpired == false && this.AreQuestsCompleted == true && this.AreRewardsClaimed == true;
		m_toast_string.Value = AreQuestsCompleted && !AreRewardsClaimed ? "REWARDS UNLOCKED" : "NEW QUEST AVAILABLE";
	}
	#endregion
	#region Update Cycle
	private void Update()
	{
		if (m_expiration_timer != null)
		{
			m_expiration_timer.update();
		}
	}

	/// <summary>
	/// Runs once a second while the screen is open, showing the time left until start plus 24
	/// hours.
	/// </summary>
	private void on_timer_update_listener()
	{
		// Update current TimeRemaining info.
		m_time_remaining.Value = DateTimeUtilities.get_formatted_time_remaining(DateTime.Now, m_start_date.AddHours(QUEST_TIME_LIMIT_HOURS), false);

		if (this.IsQuestExpired)
		{
			// A completed but unclaimed set is kept after expiry; otherwise a new set is drawn and
			// listeners are told.
			if (this.AreRewardsClaimed || !this.AreQuestsCompleted)
			{
				generate_random_quests();
				update_quest_values();

				if (on_new_quests_available_event != null)
				{
					on_new_quests_available_event();
				}
			}
		}
	}
	#endregion
	#region Debug
	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public void debug_skip_ftue_chest_reward()
	{

	}

	/// <summary>
	/// Moves the start back so the set expires after the given minutes. Example: 10 puts the start
	/// 1430 minutes ago, so expiry is in 10 minutes.
	/// </summary>
	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public void debug_set_expire_timer_to_remaining_minutes(int minutes_remaining)
	{
		// Does nothing before any set has a start date.
		if (m_start_date != new DateTime())
		{
			m_start_date = DateTime.Now.AddMinutes(-QUEST_TIME_LIMIT_HOURS * 60 + minutes_remaining);
		}
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public void debug_set_active_day_to_one()
	{
		m_active_tier.Value = 0;
	}
	#endregion
}
