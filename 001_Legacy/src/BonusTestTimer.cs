/*
 * Schedules slide-in bonus toasts: a repeating show timer picks the best eligible BonusTest among
 * this object's children that have a matching button at this placement, and a hide timer removes
 * that toast after the test's duration. Each show check passes several gates first (screen, level,
 * time since app start, tutorial, pending confirmation, a running non-overridable toast); if any
 * gate fails, the check only re-arms the interval. Button, purchase, ad, dialog and offer events
 * clear or adjust the active test, while gutter and collect events push the impulse-save or
 * coin-walls-extension toast directly. init must run after Awake has created the timers, and
 * OnDestroy removes the listeners that init subscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusTestTimer : MonoBehaviour
{
    /// <summary>
    /// Global count of toasts shown, reset by init; each shown test stores the value it had when
    /// shown in LastDisplayCountValue.
    /// </summary>
    public static int ToastCounter { get; set; }

    public void init()
    {
        ToastCounter = 0;
        BonusItemSlideInButtonsManager.on_button_pressed_event += bonus_button_pressed_listener;
        BonusItemSlideInButtonsManager.on_purchase_made_event += bonus_purchased_listener;
        BonusItemSlideInButtonsManager.on_confirmation_cancelled_event += confirmation_cancelled_listener;
        BonusItemSlideInButtonsManager.on_ad_watch_event += watch_ad_listener;

        CollectionsManager.on_prize_guttered_event += on_prize_guttered_listener;

        Singleton<ItemCollector>.Instance.on_item_guttered_event += on_item_guttered_listener;
        Singleton<ItemCollector>.Instance.on_item_collected_event += on_item_collected_listener;

        ImpulseSaveDialog.on_dialog_resolved_event += on_impulse_save_dialog_resolved_listener;
        OfferPackBase.on_offer_awarded_event += on_offer_awarded_listener;

        HUDManager.on_menu_screen_changed_event += on_menu_screen_enabled_changed_listener;

        // Loads the cooldown and arms the show timer; the test list is reloaded lazily at the
        // first show check.
        refresh_bonus_interval();

        // Publishes the toast progress value under a registry name; Update overwrites it with the
        // remaining fraction while a test is active.
        m_toast_timer_fill = NamedValueRegistry.Root.set_float("BonusTest.ToastTimerFill", 1.0f);
    }

    public string ActiveTestId
    {
        // Null when no toast is active.
        get { return (m_active_test != null) ? m_active_test.Identifier : null; }
    }

    private const float IMPULSE_SAVE_BUTTON_DELAY = 0.5f;
    private const float HIDE_TOAST_DELAY = 0.5f;

    [SerializeField]
    private BonusToastPlacement m_toast_placement;

    private Timer m_show_bonus_timer;
    /// <summary>
    /// These flags make each Timer get its callback bound only once; later starts only reset it.
    /// </summary>
    private bool m_is_show_bonus_timer_initialized;

    private Timer m_hide_bonus_timer;
    private bool m_is_hide_bonus_timer_initialized;

    private List<BonusTest> m_bonus_tests;
    /// <summary>
    /// Seconds between show checks; refresh_bonus_interval replaces it with the cooldown variable.
    /// </summary>
    private float m_bonus_interval = 5;

    private BonusTest m_active_test;
    /// <summary>
    /// Last test shown; a test without CanBeRepeated is not shown twice in a row.
    /// </summary>
    private BonusTest m_last_passing_test;

    /// <summary>
    /// True while a pressed toast that waits for purchase has its confirmation open; new toasts are
    /// blocked until a purchase, cancel, ad, other press or the impulse-save dialog clears it.
    /// </summary>
    private bool m_awaiting_confirmation;

    private NamedValueFloat m_toast_timer_fill;

    private void Awake()
    {
        m_show_bonus_timer = new Timer();
        m_hide_bonus_timer = new Timer();
    }


    private void load_bonus_tests()
    {
        BonusTest[] bonus_tests = GetComponentsInChildren<BonusTest>();
        List<BonusItemSlideInButton> buttons = MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.get_buttons_with_placement(m_toast_placement);

        m_bonus_tests = new List<BonusTest>();

        foreach (var bonus_test in bonus_tests)
        {
            foreach (var button in buttons)
            {
                // A test is added once per button sharing its identifier, so it is left out when
                // no button at m_toast_placement matches and listed twice if two do.
                if (bonus_test.Identifier == button.Identifier)
                {
                    m_bonus_tests.Add(bonus_test);
                }
            }
        }
    }

    /// <summary>
    /// Guards show_new_toast_coroutine, so a second show request made while one is waiting out its
    /// delay is dropped, not queued.
    /// </summary>
    private bool m_show_toast_coroutine_started = false;

    private void Update()
    {
        // Outside the main screen, during mini-games and scratch-offs, or while the machine is
        // paused, the timers are frozen rather than skipped, so no toast appears or expires there.
        if (Menus.CurrentScreen != ScreenType.Main
          || MonoBehaviourSingleton<MiniGameManager>.Instance.IsMiniGameShowing
          || ScratchOffManager.IsGameShowing
          || MachineProxy.CurrentMachine.IsPaused)
        {
            return;
        }

        m_show_bonus_timer.update();
        m_hide_bonus_timer.update();

        if (m_active_test != null)
        {
            // Fraction of the toast's time left, e.g. 3 of 10 seconds remaining gives 0.3; the
            // value keeps its last setting once no test is active.
            m_toast_timer_fill.Value = m_hide_bonus_timer.get_remaining_time() / m_active_test.Duration;
        }
    }

    private void OnDestroy()
    {
        BonusItemSlideInButtonsManager.on_button_pressed_event -= bonus_button_pressed_listener;
        BonusItemSlideInButtonsManager.on_purchase_made_event -= bonus_purchased_listener;
        BonusItemSlideInButtonsManager.on_confirmation_cancelled_event -= confirmation_cancelled_listener;
        BonusItemSlideInButtonsManager.on_ad_watch_event -= watch_ad_listener;

        CollectionsManager.on_prize_guttered_event -= on_prize_guttered_listener;

        Singleton<ItemCollector>.Instance.on_item_guttered_event -= on_item_guttered_listener;
        Singleton<ItemCollector>.Instance.on_item_collected_event -= on_item_collected_listener;

        ImpulseSaveDialog.on_dialog_resolved_event -= on_impulse_save_dialog_resolved_listener;
        OfferPackBase.on_offer_awarded_event -= on_offer_awarded_listener;

        HUDManager.on_menu_screen_changed_event -= on_menu_screen_enabled_changed_listener;
    }

    private void start_interval_timer()
    {
        if (!m_is_show_bonus_timer_initialized)
        {
            // refresh_bonus_interval clears this flag, so the next call rebinds the callback with
            // the new interval.
            m_is_show_bonus_timer_initialized = true;
            m_show_bonus_timer.init_one_shot_timer(m_bonus_interval, show_bonus_listener);
        }
        // Restarts the countdown at the full interval, so the next show check comes one full interval later.
        m_show_bonus_timer.reset(m_bonus_interval);
    }

    private void start_duration_timer()
    {
        if (!m_is_hide_bonus_timer_initialized)
        {
            m_is_hide_bonus_timer_initialized = true;
            // The callback is bound with the first active test's duration; the reset below applies
            // the current test's duration every time.
            m_hide_bonus_timer.init_one_shot_timer(m_active_test.Duration, hide_bonus_listener);
        }
        m_hide_bonus_timer.reset(m_active_test.Duration);
    }

    private void show_bonus_listener()
    {
        // Reloads the list after refresh_bonus_interval has cleared it.
        if (m_bonus_tests == null)
        {
            load_bonus_tests();
        }

        // Hide the toast while the player is in this level range
        if (MonoBehaviourSingleton<Progression>.Instance.CurrentLevel < ABVariables.TOAST_GLOBAL_MIN_LEVEL.Value || Time.realtimeSinceStartup <= ABVariables.TOAST_GLOBAL_DELAY_AFTER_APP_START.Value)
        {
            start_interval_timer();
            return;
        }
        if (!MonoBehaviourSingleton<HUDManager>.Instance.TapHereHidden)
        {
            start_interval_timer();
            return;
        }
        if (MonoBehaviourSingleton<TutorialManager>.Instance.IsTutorialShowing)
        {
            start_interval_timer();
            return;
        }
        // A toast that is still within its duration and does not allow override blocks all others.
        if (m_active_test != null && !m_active_test.AllowsOverride && !m_hide_bonus_timer.is_expired())
        {
            start_interval_timer();
            return;
        }
        if (m_awaiting_confirmation)
        {
            start_interval_timer();
            return;
        }

        var next_bonus = get_valid_bonus();

        // The winner must differ from the last shown test unless it can repeat; e.g. the same
        // non-repeating test winning twice in a row only re-arms the interval.
        if (next_bonus != null && ((next_bonus.CanBeRepeated || next_bonus != m_last_passing_test)))
        {
            if (m_active_test == null || m_active_test.is_overridden_by(next_bonus))
            {
                // Replacing a visible toast waits HIDE_TOAST_DELAY after hiding it; a toast shown
                // when none is active appears at once.
                float delay = m_active_test == null ? 0 : HIDE_TOAST_DELAY;
                StartCoroutine(show_new_toast_coroutine(next_bonus, delay));
            }
            else
            {
                start_interval_timer();
            }
        }
        else
        {
            start_interval_timer();
        }
    }

    private IEnumerator show_new_toast_coroutine(BonusTest new_test, float delay)
    {
        if (m_show_toast_coroutine_started)
        {
            yield break;
        }

        m_show_toast_coroutine_started = true;

        if (m_active_test != null)
        {
            // Hides the current toast first; the replacement is assigned only after the delay, so
            // m_active_test is null meanwhile.
            hide_bonus_listener();
        }

        yield return new WaitForSeconds(delay);

        m_active_test = new_test;

        m_last_passing_test = m_active_test;
        MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.show_bonus_button(m_active_test.Identifier, m_active_test.PremiumItem);
        m_active_test.bonus_shown();

        m_active_test.LastDisplayCountValue = ToastCounter;
        ToastCounter++;

        // Starts the expiry countdown and restarts the interval, so the next show check comes a
        // full cooldown after this toast appeared.
        start_duration_timer();
        start_interval_timer();

        m_show_toast_coroutine_started = false;
    }

    private BonusTest get_valid_bonus()
    {
        // Smallest non-zero Priority wins, and the first in the list wins ties; e.g. values 3, 1,
        // 1 pick the first 1. Priority 0 marks a test for the legacy pass.
        int highest_priority = int.MaxValue;
        BonusTest highest_priority_test = null;

        for (int i = 0, count = m_bonus_tests.Count; i < count; i++)
        {
            BonusTest test = m_bonus_tests[i];

            if (test.conditions_are_met() && test.Priority != 0 && test.Priority < highest_priority)
            {
                highest_priority_test = test;
                highest_priority = highest_priority_test.Priority;
            }
        }

        if (highest_priority_test == null)
        {
            // Runs only when no test with a non-zero Priority meets its conditions.
            highest_priority_test = get_legacy_valid_bonus();
        }

        return highest_priority_test;
    }

    private BonusTest get_legacy_valid_bonus()
    {
        // Among Priority 0 tests the highest LegacyPriority wins, the first on ties; a test at
        // int.MinValue is never chosen because the comparison is strict.
        int highest_priority = int.MinValue;
        BonusTest highest_priority_test = null;

        for (int i = 0, count = m_bonus_tests.Count; i < count; i++)
        {
            BonusTest test = m_bonus_tests[i];

            if (test.conditions_are_met() && test.Priority == 0 && test.LegacyPriority > highest_priority)
            {
                highest_priority_test = test;
                highest_priority = highest_priority_test.LegacyPriority;
            }
        }

        return highest_priority_test;
    }

    private void hide_bonus_listener()
    {
        if (m_active_test != null)
        {
            MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.hide_bonus_button_immediate(this, m_active_test.Identifier);
            m_active_test = null;
            // Resets the show timer with zero instead of the full interval;
            // show_new_toast_coroutine sets it back to the full interval once its replacement is
            // shown.
            m_show_bonus_timer.reset(0);
        }
    }

    #region event handling

    private void bonus_button_pressed_listener(string button_name, bool confirmation_opened)
    {
        // Only a press on the active toast's button changes its legacy priority; a press on any
        // other button just clears the pending confirmation.
        if (m_active_test != null && m_active_test.Identifier == button_name)
        {
            MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.hide_bonus_button_immediate(this, m_active_test.Identifier);

            // A test that waits for purchase stays active with +1 legacy priority and blocks new
            // toasts until its confirmation resolves; otherwise it gets +2 and is cleared at once.
            if (m_active_test.WaitForPurchased)
            {
                m_active_test.LegacyPriority += 1;
                m_awaiting_confirmation = true;
            }
            else
            {
                m_active_test.LegacyPriority += 2;
                m_active_test = null;
                m_awaiting_confirmation = false;
            }
        }
        else
        {
            m_awaiting_confirmation = false;
        }
    }

    private void bonus_purchased_listener(string button_name, string source)
    {
        if (m_active_test != null && m_active_test.Identifier == button_name)
        {
            // A completed purchase adds 2, so a wait-for-purchase press followed by a purchase
            // raises legacy priority by 3 in total.
            m_active_test.LegacyPriority += 2;
            m_active_test = null;
        }

        m_awaiting_confirmation = false;
    }

    private void confirmation_cancelled_listener(string button_name)
    {
        if (m_active_test != null && m_active_test.Identifier == button_name)
        {
            m_active_test = null;
        }

        m_awaiting_confirmation = false;
    }

    private void watch_ad_listener(string button_name)
    {
        // Clears the active test whatever button the ad was for.
        m_active_test = null;

        m_awaiting_confirmation = false;
    }

    private void on_item_guttered_listener(ItemCollectable item)
    {
        if (!ABVariables.IsImpulseSaveEnabled)
        {
            return;
        }

        // Does nothing while the impulse-save toast is already up, so a second gutter does not
        // restart it.
        if (m_active_test != null && m_active_test.Identifier == "ImpulseSave")
        {
            return;
        }

        if (item.SystemId == "Puzzle")
        {
            BonusTest impulse_save_test = get_bonus_test_by_name("ImpulseSave");
            if (impulse_save_test != null)
            {
                // Bypasses the show gates and cooldown: unless another show is already in
                // progress, the coroutine hides any current toast, even a non-overridable one, and
                // shows impulse save after IMPULSE_SAVE_BUTTON_DELAY.
                StartCoroutine(show_new_toast_coroutine(impulse_save_test, BonusTestTimer.IMPULSE_SAVE_BUTTON_DELAY));
            }
        }
    }

    private void on_prize_guttered_listener(ItemCollectable item)
    {
        if (!ABVariables.IsImpulseSaveEnabled)
        {
            return;
        }
        if (m_active_test != null && m_active_test.Identifier == "ImpulseSave")
        {
            return;
        }

        // Unlike the item path, any guttered prize triggers impulse save, with no system check.
        BonusTest impulse_save_test = get_bonus_test_by_name("ImpulseSave");
        if (impulse_save_test != null)
        {
            StartCoroutine(show_new_toast_coroutine(impulse_save_test, BonusTestTimer.IMPULSE_SAVE_BUTTON_DELAY));
        }
    }

    private void on_item_collected_listener(ItemCollectable item)
    {
        // The coin-walls-extension toast appears only when no toast is active or the active one is
        // that same toast, and never while a non-overridable toast is still running.
        if (m_active_test != null && !m_active_test.AllowsOverride && !m_hide_bonus_timer.is_expired())
        {
            return;
        }
        if (m_active_test != null && m_active_test.Identifier != "CoinWallsExtension")
        {
            return;
        }

        if (item.GroupId == "Speed")
        {
            BonusTest walls_extension_test = get_bonus_test_by_name("CoinWallsExtension");
            if (walls_extension_test != null)
            {
                // Shows with no delay; if the toast is already active, it is hidden and shown
                // again, which restarts its duration.
                StartCoroutine(show_new_toast_coroutine(walls_extension_test, 0));
            }
        }
    }

    private void on_impulse_save_dialog_resolved_listener()
    {
        m_active_test = null;
        m_awaiting_confirmation = false;
    }

    private void on_offer_awarded_listener()
    {
        // After an offer is awarded, an active special-offer toast is ended early unless a shop
        // sale is active.
        if (m_active_test != null && (m_active_test as BonusTestSpecialOffer) != null && !MonoBehaviourSingleton<ShopSaleManager>.Instance.IsAnySaleActive)
        {
            m_hide_bonus_timer.force_expiration_of_one_shot_timer(0);
        }
    }

    private void on_menu_screen_enabled_changed_listener()
    {
        // Any menu screen change reloads the cooldown and drops the cached test list.
        refresh_bonus_interval();
    }

    #endregion

    #region helpers

    private void refresh_bonus_interval()
    {
        m_bonus_interval = ABVariables.TOAST_GLOBAL_COOLDOWN.Value;
        // Clearing the flag makes start_interval_timer rebind the callback with the new interval.
        m_is_show_bonus_timer_initialized = false;
        // Forces load_bonus_tests on next use, matching against the buttons that exist then.
        m_bonus_tests = null;
        start_interval_timer();
    }

    private BonusTest get_bonus_test_by_name(string name)
    {
        if (m_bonus_tests == null)
        {
            load_bonus_tests();
        }

        // Returns the first test with this exact identifier, or null when none matches.
        foreach (var bonus_test in m_bonus_tests)
        {
            if (bonus_test.Identifier == name)
            {
                return bonus_test;
            }
        }
        return null;
    }

    #endregion helpers
}
