/*
 * Runs the reward wheel. init gathers the SpinWheelReward children, restores the saved video
 * counters and FTUE index, publishes named values for the UI, registers string-keyed callbacks and
 * subscribes to game events. Opening the screen locks menus, hides the HUD and banner, and stores
 * the SpinWheel component in m_spin_wheel. The spin, buy and hide receivers check that field
 * before acting, and on_hidden_listener undoes the opening steps and clears it. A spin costs one
 * SpinWheelSpins resource and gives the scripted FTUE rewards first, then weighted random ones.
 * Watching a video grants a spin, and update_video_status recomputes the watch-video flag from a
 * count that resets after a configured number of hours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinWheelManager : MonoBehaviourSingleton<SpinWheelManager>
{
    /// <summary>
    /// Filled in init from child components, so weighted picks and debug_simulate_spins need init
    /// to have run first.
    /// </summary>
    public SpinWheelReward[] SpinRewards { get; private set; }
    /// <summary>
    /// Written only by debug_simulate_spins, as a tally of how often each reward came up in 10000
    /// weighted picks.
    /// </summary>
    public Dictionary<SpinWheelReward, int> SimulatedSpins { get; private set; }
    /// <summary>
    /// Compares the current level with the ABVariables threshold. With a threshold of 5, level 5
    /// already counts as unlocked.
    /// </summary>
    public bool IsUnlocked => MonoBehaviourSingleton<Progression>.Instance.CurrentLevel >= ABVariables.SPIN_WHEEL_UNLOCK_LEVEL.Value;
    /// <summary>
    /// Raised by update_video_status only when CanWatchVideoForSpins actually flips.
    /// </summary>
    public static event Action on_spin_wheel_video_status_changed_event;
    /// <summary>
    /// Raised at the end of a screen opening that passed every guard.
    /// </summary>
    public static event Action on_spin_wheel_screen_shown_event;
    /// <summary>
    /// Raised from on_hidden_listener after the HUD, shake, banner and popups are restored.
    /// </summary>
    public static event Action on_spin_wheel_screen_dismiss_event;
    /// <summary>
    /// Backed by a registry value that init creates before its own update_video_status call. The
    /// backing field is unset until then.
    /// </summary>
    public bool CanWatchVideoForSpins
    {
        get
        {
            return m_can_watch_video_for_spins.Value;
        }
        private set
        {
            m_can_watch_video_for_spins.Value = value;
        }
    }
    public DateTime VideoResetDate
    {
        get
        {
            // Marks the end of the video window: the first video's time plus the reset hours. For
            // example, a first video at 10:00 with a 24-hour reset ends the window at 10:00 the
            // next day. While the date is DateTime.MinValue, the result lies far in the past, so
            // the window counts as expired.
            return m_video_watched_date.AddHours(ABVariables.SPIN_WHEEL_RESET_TIME_HOURS.Value);
        }
    }
    public bool VideoLimitExceeded
    {
        get
        {
            // With VIDEO_WATCH_LIMIT at 1, a single video within the window hits the cap. The
            // global incentive limit can also trip it.
            return m_videos_watched >= VIDEO_WATCH_LIMIT || MonoBehaviourSingleton<IncentiveManager>.Instance.IsGlobalVideoLimitExceeded;
        }
    }

    /// <summary>
    /// Because of the Conditional attributes, calls to these debug methods are compiled only where
    /// DEBUG or UNITY_EDITOR is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void debug_reset_video_limit()
    {
        // A MinValue date puts VideoResetDate in the past, so the following update zeroes the
        // watch count and recomputes the flag.
        m_video_watched_date = DateTime.MinValue;

        update_video_status();
    }

    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void debug_spin(SpinWheelReward reward)
    {
        // Forces a chosen result, but only while the wheel screen is open.
        if (m_spin_wheel != null)
        {
            m_spin_wheel.spin(reward);
        }
    }

    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void debug_simulate_spins()
    {
        if (SimulatedSpins == null)
        {
            SimulatedSpins = new Dictionary<SpinWheelReward, int>();
        }

        // Clears the counts from any earlier run, so each call reports a fresh 10000-pick sample.
        SimulatedSpins.Clear();

        // Seeds every reward with 0 so the increment below never meets a missing key.
        Array.ForEach(SpinRewards, x => SimulatedSpins[x] = 0);

        int num_simulations = 10000;

        for (int simulation_counter = 0; simulation_counter < num_simulations; ++simulation_counter)
        {
            SpinWheelReward reward = SpinRewards.get_random_weighted_entry();

            ++SimulatedSpins[reward];
        }
    }

    public void init()
    {
        // Times init. It is paired with the Stop call at the end.
        StopwatchHelper.Start(string.Empty);

        // Without includeInactive, Unity returns the components on this object and its active
        // children only.
        SpinRewards = GetComponentsInChildren<SpinWheelReward>();

        // Loads before the rewards are set up. The loaded counters are needed by the
        // update_video_status call at the end.
        load();

        for (int spin_reward_counter = 0; spin_reward_counter < SpinRewards.Length; ++spin_reward_counter)
        {
            // Each slot builds its reward component and weight from ABVariables.
            SpinRewards[spin_reward_counter].init();
        }

        // The returned named values are kept so later code can write through .Value. The false
        // here is replaced by update_video_status at the end of init.
        m_can_watch_video_for_spins = NamedValueRegistry.Root.set_bool("SpinWheel.CanWatchVideoForSpins", false);
        m_spin_iap_price = NamedValueRegistry.Root.set_string("SpinWheel.SpinPrice", "Buy");
        NamedValueRegistry.Root.set_int("SpinWheel.UnlockLevel", ABVariables.SPIN_WHEEL_UNLOCK_LEVEL.Value);

        // The UI reaches the receivers below through these string keys. Each receiver takes an
        // index and a button.
        DefaultCallbackRegistry.Instance.register_callback("SpinWheel.spin", on_spin_receiver);
        DefaultCallbackRegistry.Instance.register_callback("SpinWheel.on_show_spin_wheel_screen_receiver", on_show_spin_wheel_screen_receiver);
        DefaultCallbackRegistry.Instance.register_callback("SpinWheel.on_hide_screen_receiver", on_hide_screen_receiver);
        DefaultCallbackRegistry.Instance.register_callback("SpinWheel.on_watch_video_receiver", on_watch_video_receiver);
        DefaultCallbackRegistry.Instance.register_callback("SpinWheel.on_buy_spins_receiver", on_buy_spins_receiver);

        IncentiveRewardSpinWheel.on_video_complete_event += on_video_complete_listener;
        IncentiveRewardSpinWheel.on_video_failed_event += on_video_failed_listener;
        PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
        SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
        SpinWheel.on_spin_finished_event += on_spin_finished_listener;
        Main.on_before_save_event += on_before_save_listener;

        // Sets the price now if the store is ready. Otherwise it is set once the store raises its
        // initialized event.
        if (IAPManager.Instance.Initialized)
        {
            update_price();
        }
        else
        {
            IAPManager.on_initialized_event += on_initialized_listener;
        }

        // Whether the main tutorial was ever shown also decides whether the screen button starts
        // visible. A player who has already seen it gets the button at once.
        bool has_shown_tutorials = MonoBehaviourSingleton<TutorialManager>.Instance.get_has_been_shown(m_spin_wheel_tutorial_prompt);

        m_spin_wheel_screen_button_visible = NamedValueRegistry.Root.set_bool("SpinWheel.SpinWheelScreenButtonVisible", has_shown_tutorials);

        // Only players who have not seen the tutorial wait for the unlock and the introduction
        // sequence.
        if (!has_shown_tutorials)
        {
            if (Platforms.IsHaunted)
            {
                // On this platform, the tutorials can also start when the bonus button with
                // TOAST_ID appears.
                BonusItemSlideInButtonsManager.on_bonus_button_shown_event += on_bonus_button_shown_listener;
            }

            Progression.on_level_change_event += on_level_change_listener;

            // Checks the unlock right away. If the player is already unlocked, the listener shows
            // the button, starts the introduction and unsubscribes itself. The two level arguments
            // are ignored.
            on_level_change_listener(0, 0);
        }

        // Sets the watch-video flag from the loaded data, which may raise the status event.
        update_video_status();

        StopwatchHelper.Stop(string.Empty);
    }

    public void on_show_spin_wheel_screen_receiver(int index = 0, GameObject button = null)
    {
        //if the user is locked don't bother doing a thing
        if (!IsUnlocked || Menus.IsScreenLocked)
        {
            return;
        }

        if (Platforms.IsJackpot)
        {
            // On the jackpot platform, the wheel also stays closed while the slot-machine camera
            // or plaque is busy.
            if (MonoBehaviourSingleton<JackpotCameraAnimation>.Instance.IsViewingSlotMachine || MonoBehaviourSingleton<JackpotCameraAnimation>.Instance.IsAnimating || MonoBehaviourSingleton<JackpotPlaque>.Instance.IsPlaying)
            {
                return;
            }
        }

        // Marks the main tutorial as seen, so later inits show the button at once.
        MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(m_spin_wheel_tutorial_prompt, true);

        // These steps are undone in the same areas by on_hidden_listener when the dialog hides.
        Menus.IsScreenLocked = true;

        MonoBehaviourSingleton<HUDManager>.Instance.hide_hud();

        MonoBehaviourSingleton<ShakeSystem>.Instance.ShakeEnabled = false;

        MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.disable_banner();

        MonoBehaviourSingleton<PopupManager>.Instance.disable_popups();

        update_video_status();

        GameObject spin_wheel_screen = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_spin_wheel_screen_resource_id);

        // A non-null m_spin_wheel is the marker that the screen is open, and the spin, buy and
        // hide receivers rely on it.
        m_spin_wheel = spin_wheel_screen.GetComponent<SpinWheel>();

        // Starts the wheel at the target angle of a randomly chosen slot.
        m_spin_wheel.set_starting_rotation(SpinRewards.get_random_entry().RotationAdjustmentTarget);

        DialogBase dialog_base = spin_wheel_screen.GetComponent<DialogBase>();

        // Removed again inside on_hidden_listener, so each opened dialog runs the cleanup once.
        dialog_base.on_hidden_event += on_hidden_listener;

        bool tutorial_shown = MonoBehaviourSingleton<TutorialManager>.Instance.get_has_been_shown(m_spin_wheel_screen_button_tutorial_prompt);

        // Points at the spin button the first time the screen opens.
        if (!tutorial_shown)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_spin_wheel_screen_button_tutorial_prompt);
        }

        if (on_spin_wheel_screen_shown_event != null)
        {
            on_spin_wheel_screen_shown_event();
        }
    }

    public void on_hide_screen_receiver(int index = 0, GameObject button = null)
    {
        // Closing is refused mid-spin so the dialog is never removed while the wheel animates.
        if (m_spin_wheel == null || m_spin_wheel.IsBusy)
        {
            return;
        }

        MonoBehaviourSingleton<DialogManager>.Instance.close(m_spin_wheel.gameObject);
    }

    public void on_hidden_listener(DialogBase dialog)
    {
        // Unsubscribes first so a later hide of the same dialog cannot repeat this cleanup.
        dialog.on_hidden_event -= on_hidden_listener;

        Menus.IsScreenLocked = false;

        MonoBehaviourSingleton<HUDManager>.Instance.show_hud();

        MonoBehaviourSingleton<ShakeSystem>.Instance.ShakeEnabled = true;

        MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.enable_banner(true);

        MonoBehaviourSingleton<PopupManager>.Instance.enable_popups(false);

        // Clearing the marker makes the spin, buy and hide receivers return early until the screen
        // is shown again.
        m_spin_wheel = null;

        if (on_spin_wheel_screen_dismiss_event != null)
        {
            on_spin_wheel_screen_dismiss_event();
        }
    }

    public void on_watch_video_receiver(int index = -1, GameObject button = null)
    {
        // Unlike the other receivers, this one works with the screen closed.
        // on_video_complete_listener opens the screen afterwards.
        if (m_spin_wheel != null && m_spin_wheel.IsBusy)
        {
            return;
        }

        if (!NetworkStateManager.isConnected)
        {
            StatusMessage.show_message("Internet Connection Required", 3.0f);

            return;
        }

        // The index argument is cast directly to the ad placement.
        MonoBehaviourSingleton<IncentiveManager>.Instance.show_incentivized((IncentVideoPlacement)index, IncentiveRewardType.SpinWheel);
    }

    public void on_buy_spins_receiver(int index = 0, GameObject button = null)
    {
        // Buying is only possible from the open, idle wheel.
        if (m_spin_wheel == null || m_spin_wheel.IsBusy)
        {
            return;
        }

        MonoBehaviourSingleton<ShopManager>.Instance.attempt_purchase_by_name(m_spins_iap_offer_name, IAPPurchaseSource.SpinWheel.ToString());
    }

    public void on_spin_receiver(int index = 0, GameObject button = null)
    {
        if (m_spin_wheel == null || m_spin_wheel.IsBusy)
        {
            return;
        }

        // The spin is paid before a reward is chosen. If removal fails, the wheel plays its
        // not-enough-spins response instead.
        if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.SpinWheelSpins, 1, PlayerResourceChangeType.SpinWheel))
        {
            SpinWheelReward reward_to_give;

            // Scripted rewards come first. With two FTUE entries, spin one gives entry 0 and sets
            // the index to 1, and spin two gives entry 1 and sets it to 2. After that the index is
            // out of range and picks become weighted random. The index is saved, so this order
            // holds across sessions.
            if (m_ftue_rewards.is_index_valid(m_ftue_reward_index))
            {
                reward_to_give = m_ftue_rewards[m_ftue_reward_index];

                ++m_ftue_reward_index;
            }
            else
            {
                reward_to_give = SpinRewards.get_random_weighted_entry();
            }

            m_spin_wheel.spin(reward_to_give);
        }
        else
        {
            m_spin_wheel.not_enough_spins();
        }
    }

    private void on_video_complete_listener()
    {
        // Opens the screen first when the video finished while it was closed, so the granted spin
        // can be used at once.
        if (m_spin_wheel == null)
        {
            on_show_spin_wheel_screen_receiver();
        }

        MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.Sell);

        MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SpinWheelSpins, 1, PlayerResourceChangeType.IncentiveAd);

        ++m_videos_watched;

        // Only the first video in a window stamps the date. Later videos keep it until
        // update_video_status finds the window expired.
        if (DateTime.Equals(m_video_watched_date, DateTime.MinValue))
        {
            m_video_watched_date = DateTime.Now;
        }

        // Once this tutorial counts as shown, update_video_status starts applying the video
        // limits.
        MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(m_spin_wheel_watch_video_tutorial_prompt, true);

        update_video_status();
    }

    private void on_video_failed_listener()
    {
        if (m_video_failed_dialog != null)
        {
            MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_video_failed_dialog);
        }
    }

    private void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
    {
        // Any change that leaves prizes pending starts the drain. A second start exits at once
        // through the active flag.
        if (resource_type == PlayerResourceType.SpinWheelPrizes && amount > 0)
        {
            StartCoroutine(reward_prizes_coroutine());
        }
    }

    private IEnumerator reward_prizes_coroutine()
    {
        // Keeps a single drain loop running no matter how many resource changes arrive.
        if (m_reward_prizes_coroutine_active)
        {
            yield break;
        }

        m_reward_prizes_coroutine_active = true;

        while (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.SpinWheelPrizes) > 0)
        {
            // Grants a prize only while the main screen is free of locks and dialogs. Otherwise it
            // keeps polling.
            if (Menus.CurrentScreen == ScreenType.Main && !Menus.IsScreenLocked && MonoBehaviourSingleton<DialogManager>.Instance.NumDialogs == 0)
            {
                if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.SpinWheelPrizes, 1, PlayerResourceChangeType.SpinWheel))
                {
                    MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_random_prize(MachineProxy.CurrentMachineIdentifier, CollectionsManager.PrizeSpawnType.SpinWheel, PrizeLineType.Prize | PrizeLineType.Treasure);
                }
            }

            // Waits each pass, so three pending prizes take at least three intervals of
            // m_prize_reward_interval seconds.
            yield return new WaitForSeconds(m_prize_reward_interval);
        }

        m_reward_prizes_coroutine_active = false;
    }

    /// <summary>
    /// Registers the three prompts and shows the first. Dismissing it opens the screen, dismissing
    /// the second triggers a spin, and the third has no callback.
    /// </summary>
    private void add_tutorials_and_show_first()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_spin_wheel_tutorial_prompt, on_spin_wheel_tutorial_prompt_dismissed);
        MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_spin_wheel_screen_button_tutorial_prompt, on_spin_wheel_spin_button_tutorial_dismissed);
        MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_spin_wheel_watch_video_tutorial_prompt, null);
        MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_spin_wheel_tutorial_prompt);
    }

    /// <summary>
    /// Called at init and on level changes. The level arguments are not used.
    /// </summary>
    private void on_level_change_listener(int current_level, int previous_level)
    {
        update_video_status();

        if (IsUnlocked)
        {
            // The button appears on unlock. The introduction then waits for the unlock toast when
            // level-up toasts are enabled, or starts at once.
            m_spin_wheel_screen_button_visible.Value = true;

            if (MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled)
            {
                ToastUnlock.on_toast_displayed_event += on_toast_displayed_listener;

                ToastUnlock.enable_unlock(ToastUnlock.UnlockSystem.SpinWheel);
            }
            else
            {
                add_tutorials_and_show_first();
            }

            // Unsubscribes after the unlock so this sequence runs only once.
            Progression.on_level_change_event -= on_level_change_listener;
        }
    }

    private void on_spin_wheel_tutorial_prompt_dismissed()
    {
        // Hides the bonus button tied to TOAST_ID before opening the wheel.
        MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.hide_bonus_button_immediate(TOAST_ID);

        on_show_spin_wheel_screen_receiver(0, null);
    }

    private void on_spin_wheel_spin_button_tutorial_dismissed()
    {
        // Goes through the normal spin path, so it does nothing unless the screen is open and
        // idle, and it still costs a spin.
        on_spin_receiver(0, null);
    }

    private void on_toast_displayed_listener(ToastUnlock.UnlockSystem system)
    {
        // Ignores unlock toasts for other systems.
        if (system != ToastUnlock.UnlockSystem.SpinWheel)
        {
            return;
        }

        add_tutorials_and_show_first();

        ToastUnlock.on_toast_displayed_event -= on_toast_displayed_listener;
    }

    private void on_application_resume_listener(bool start_new_session)
    {
        // Rechecks the video window after the app resumes, since it may have expired in the
        // background.
        update_video_status();
    }

    private void update_video_status()
    {
        // Resets an expired window before computing the flag, so the limit check sees a fresh
        // count. Example: first video at 10:00 with 24 hours. At 09:00 the next day the count is 1
        // and the flag is false. At 10:00 the count resets to 0 and the flag becomes true if no
        // global limit applies.
        if (VideoResetDate <= DateTime.Now)
        {
            m_video_watched_date = DateTime.MinValue;

            m_videos_watched = 0;
        }

        bool can_watch_video_prev = CanWatchVideoForSpins;

        bool tutorial_shown = MonoBehaviourSingleton<TutorialManager>.Instance.get_has_been_shown(m_spin_wheel_watch_video_tutorial_prompt);

        if (tutorial_shown)
        {
            CanWatchVideoForSpins = IsUnlocked && !VideoLimitExceeded && !MonoBehaviourSingleton<IncentiveManager>.Instance.IsGlobalVideoLimitExceeded;
        }
        else
        {
            // Before the watch-video tutorial has been shown, only the unlock matters, so the
            // tutorial can always point at the video option.
            CanWatchVideoForSpins = IsUnlocked;
        }

        // Compares against the value read before the update, so listeners hear only real changes.
        if (on_spin_wheel_video_status_changed_event != null && can_watch_video_prev != CanWatchVideoForSpins)
        {
            on_spin_wheel_video_status_changed_event();
        }
    }

    private void on_spin_finished_listener()
    {
        bool tutorial_shown = MonoBehaviourSingleton<TutorialManager>.Instance.get_has_been_shown(m_spin_wheel_watch_video_tutorial_prompt);

        // After the first spin finishes, this introduces the watch-video option once.
        if (!tutorial_shown)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_spin_wheel_watch_video_tutorial_prompt);
        }
    }

    public void on_bonus_button_shown_listener(string button_identifier)
    {
        // Reacts only to the spin wheel's own bonus button.
        if (button_identifier != TOAST_ID)
        {
            return;
        }
        add_tutorials_and_show_first();

        BonusItemSlideInButtonsManager.on_bonus_button_shown_event -= on_bonus_button_shown_listener;
    }

    private void on_initialized_listener()
    {
        update_price();
    }

    private void update_price()
    {
        IAPOffer offer = IAPManager.Instance.get_offer_by_name(m_spins_iap_offer_name);

        // Shows "$0.00" in the editor or when the offer is missing, and otherwise the offer's
        // price string.
        m_spin_iap_price.Value = Application.isEditor || offer == null ? "$0.00" : offer.Price;
    }

    /// <summary>
    /// Saves whenever Main announces it is about to save.
    /// </summary>
    private void on_before_save_listener()
    {
        save();
    }

    private void save()
    {
        // Writes the same three keys that load reads back.
        SaveSystemHelper.set_int(VIDEOS_WATCHED_SAVE_KEY, m_videos_watched);
        SaveSystemHelper.set_date(VIDEO_WATCHED_DATE_SAVE_KEY, m_video_watched_date);
        SaveSystemHelper.set_int(FTUE_REWARD_INDEX_SAVE_KEY, m_ftue_reward_index);
    }

    private void load()
    {
        m_videos_watched = SaveSystemHelper.get_int(VIDEOS_WATCHED_SAVE_KEY);
        m_video_watched_date = SaveSystemHelper.get_date(VIDEO_WATCHED_DATE_SAVE_KEY);
        m_ftue_reward_index = SaveSystemHelper.get_int(FTUE_REWARD_INDEX_SAVE_KEY);
    }

    private void Awake()
    {
        // Registers this object as the singleton when it awakes.
        MonoBehaviourSingleton<SpinWheelManager>.Instance = this;
    }

    private const string VIDEOS_WATCHED_SAVE_KEY = "SpinWheelManager::VideosWatched";
    private const string VIDEO_WATCHED_DATE_SAVE_KEY = "SpinWheelManager::VideoWatchedDate";
    /// <summary>
    /// A single video per reset window.
    /// </summary>
    private const int VIDEO_WATCH_LIMIT = 1;
    private const string FTUE_REWARD_INDEX_SAVE_KEY = "SpinWheelManager::FTUERewardIndex";
    /// <summary>
    /// Identifier shared by the bonus button and its event filter.
    /// </summary>
    private const string TOAST_ID = "SpinWheel";

    [SerializeField]
    private string m_spins_iap_offer_name;
    [SerializeField]
    private ResourceID m_spin_wheel_screen_resource_id;
    [SerializeField]
    private SpinWheelReward[] m_ftue_rewards;
    [SerializeField]
    private ResourceID m_video_failed_dialog;
    [SerializeField]
    private TutorialPrompt m_spin_wheel_tutorial_prompt;
    [SerializeField]
    private TutorialPrompt m_spin_wheel_screen_button_tutorial_prompt;
    [SerializeField]
    private TutorialPrompt m_spin_wheel_watch_video_tutorial_prompt;
    [SerializeField]
    private float m_prize_reward_interval = 1.0f;

    private SpinWheel m_spin_wheel;
    private bool m_reward_prizes_coroutine_active = false;
    private NamedValueBool m_spin_wheel_screen_button_visible;
    private NamedValueBool m_can_watch_video_for_spins;
    private NamedValueString m_spin_iap_price;
    private const float SHOW_TUTORIAL_COROUTINE_INTERVAL = 1.0f;
    /// <summary>
    /// The watch count, window start and FTUE index are persisted through save and load.
    /// </summary>
    private int m_videos_watched = 0;
    private DateTime m_video_watched_date = DateTime.MinValue;
    private int m_ftue_reward_index = 0;
}

/// <summary>
/// One slot of the wheel. Its weight feeds the weighted picks, and init attaches the reward
/// component that matches its configured type.
/// </summary>
public class SpinWheelReward : MonoBehaviour, IWeightedObject
{
    /// <summary>
    /// Filled by case-insensitive name matching. Any unknown or null type string becomes Invalid.
    /// </summary>
    public enum RewardType
    {
        Invalid,
        PrimaryCurrency,
        PremiumCurrency,
        WheelToken,
        QuestToken,
        CraftingKey
    }

    /// <summary>
    /// Raised after every grant, with the slot that paid out.
    /// </summary>
    public static event Action<SpinWheelReward> on_give_reward_event;

    public float Weight { get { return m_weight; } }
    public float RotationAdjustmentTarget { get { return m_rotation_adjustment_target; } }
    /// <summary>
    /// Shows "Invalid" for slots that received no reward component.
    /// </summary>
    public string RewardName { get { return m_reward != null ? m_reward.get_reward_text() : "Invalid"; } }
    public string LeanplumID { get { return m_leanplum_id; } }
    public bool ShouldShowFireworks { get { return m_should_show_fireworks; } }
    public RewardBase Reward { get { return m_reward; } }

    public void init()
    {
        // Reads the type from "FortuneWheel.Rewards.<id>.Type" with a null default. A type of
        // "wheeltoken" therefore matches WheelToken.
        m_reward_type = convert_to_reward_type(ABVariables.get_string(string.Format("FortuneWheel.Rewards.{0}.Type", m_leanplum_id), null));

        if (m_reward_type == RewardType.PrimaryCurrency)
        {
            RewardCoin coin_reward = gameObject.AddComponent<RewardCoin>();

            coin_reward.ChangeType = PlayerResourceChangeType.SpinWheel;

            m_reward = coin_reward;
        }
        else if (m_reward_type == RewardType.PremiumCurrency)
        {
            RewardDozerDollar dozer_dollar_reward = gameObject.AddComponent<RewardDozerDollar>();

            dozer_dollar_reward.PlayerResourceChangeType = PlayerResourceChangeType.SpinWheel;

            m_reward = dozer_dollar_reward;
        }
        else if (m_reward_type == RewardType.WheelToken)
        {
            RewardPlayerResource spin_reward = gameObject.AddComponent<RewardPlayerResource>();

            spin_reward.PlayerResourceType = PlayerResourceType.SpinWheelSpins;

            m_reward = spin_reward;
        }
        else if (m_reward_type == RewardType.QuestToken)
        {
            RewardPlayerResource quest_token_reward = gameObject.AddComponent<RewardPlayerResource>();

            quest_token_reward.PlayerResourceType = PlayerResourceType.QuestTokens;

            m_reward = quest_token_reward;
        }
        else if (m_reward_type == RewardType.CraftingKey)
        {
            RewardPlayerResource crafting_key_reward = gameObject.AddComponent<RewardPlayerResource>();

            crafting_key_reward.PlayerResourceType = PlayerResourceType.CraftingItemCommon;

            m_reward = crafting_key_reward;
        }

        // Init adds no reward component for Invalid, so such a slot stops here and keeps its
        // serialized values.
        if (m_reward == null)
        {
            return;
        }

        // Amount and weight come from the same id-keyed variables. The amount is stored as a
        // one-element array.
        m_reward.AmountPerLevel = new int[] { ABVariables.get_int(string.Format("FortuneWheel.Rewards.{0}.Value", m_leanplum_id)) };

        // Replaces the serialized weight. Only slots that got a reward component reach this line.
        m_weight = ABVariables.get_float(string.Format("FortuneWheel.Rewards.{0}.Weight", m_leanplum_id));

        // Publishes the amount plus five flags, of which exactly one is true. For a key "Slot1",
        // these are "Slot1.Value", "Slot1.IsWheelToken" and the others.
        NamedValueRegistry.Root.set_int(string.Format(VALUE_NAMED_VALUE, m_named_value_key), m_reward.get_reward_amount());
        NamedValueRegistry.Root.set_bool(string.Format(IS_PRIMARY_CURRENCY_NAMED_VALUE, m_named_value_key), m_reward_type == RewardType.PrimaryCurrency);
        NamedValueRegistry.Root.set_bool(string.Format(IS_PREMIUM_CURRENCY_NAMED_VALUE, m_named_value_key), m_reward_type == RewardType.PremiumCurrency);
        NamedValueRegistry.Root.set_bool(string.Format(IS_SPIN_WHEEL_SPIN_NAMED_VALUE, m_named_value_key), m_reward_type == RewardType.WheelToken);
        NamedValueRegistry.Root.set_bool(string.Format(IS_SPIN_WHEEL_QUEST_NAMED_VALUE, m_named_value_key), m_reward_type == RewardType.QuestToken);
        NamedValueRegistry.Root.set_bool(string.Format(IS_SPIN_WHEEL_CRAFT_KEY_NAMED_VALUE, m_named_value_key), m_reward_type == RewardType.CraftingKey);
    }

    /// <summary>
    /// Pays out the attached reward and, during an active seasonal phase, the same amount again as
    /// seasonal points.
    /// </summary>
    public void give_reward()
    {
        m_reward.give_reward();

        if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsPhaseActive)
        {
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SeasonalPoints, m_reward.get_reward_amount(), PlayerResourceChangeType.SpinWheel);
        }

        if (on_give_reward_event != null)
        {
            on_give_reward_event(this);
        }
    }

    /// <summary>
    /// Checks each known type in turn with OrdinalIgnoreCase and falls back to Invalid.
    /// </summary>
    private RewardType convert_to_reward_type(string s)
    {
        if (string.Equals(s, RewardType.PrimaryCurrency.ToString(), StringComparison.OrdinalIgnoreCase))
        {
            return RewardType.PrimaryCurrency;
        }

        if (string.Equals(s, RewardType.PremiumCurrency.ToString(), StringComparison.OrdinalIgnoreCase))
        {
            return RewardType.PremiumCurrency;
        }

        if (string.Equals(s, RewardType.WheelToken.ToString(), StringComparison.OrdinalIgnoreCase))
        {
            return RewardType.WheelToken;
        }

        if (string.Equals(s, RewardType.QuestToken.ToString(), StringComparison.OrdinalIgnoreCase))
        {
            return RewardType.QuestToken;
        }

        if (string.Equals(s, RewardType.CraftingKey.ToString(), StringComparison.OrdinalIgnoreCase))
        {
            return RewardType.CraftingKey;
        }

        return RewardType.Invalid;
    }

    private const string VALUE_NAMED_VALUE = "{0}.Value";
    private const string IS_PRIMARY_CURRENCY_NAMED_VALUE = "{0}.IsPrimaryCurrency";
    private const string IS_PREMIUM_CURRENCY_NAMED_VALUE = "{0}.IsPremiumCurrency";
    private const string IS_SPIN_WHEEL_SPIN_NAMED_VALUE = "{0}.IsWheelToken";
    private const string IS_SPIN_WHEEL_QUEST_NAMED_VALUE = "{0}.IsQuestToken";
    private const string IS_SPIN_WHEEL_CRAFT_KEY_NAMED_VALUE = "{0}.IsCraftingKey";

    [SerializeField]
    private float m_rotation_adjustment_target = 0.0f;
    [SerializeField]
    private string m_named_value_key;
    /// <summary>
    /// Id that builds every ABVariables lookup key in init.
    /// </summary>
    [SerializeField]
    private string m_leanplum_id;

    RewardBase m_reward;
    RewardType m_reward_type = RewardType.Invalid;
    [SerializeField]
    private float m_weight = 1.0f;
    [SerializeField]
    private bool m_should_show_fireworks = true;
}
