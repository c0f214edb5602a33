/*
 * Keeps one badge count for the menu button in step with the state of many game systems. Each
 * source has a visibility flag or counter stored as a named value in NamedValueRegistry.Root.
 * Every property setter ends by calling refresh_menu_button_notification_counter, which sums these
 * into HUD.MenuNotifications. init must run first: it creates the named values and timers,
 * subscribes to static events and then seeds every flag from current manager state. Dismissing a
 * feature's screen or button hides its badge and arms a one-shot Timer. For sources that have an
 * expired flag, the setter refuses to show the badge until the timer's callback, driven from
 * Update, reopens the gate and recomputes the flag.
 */
using UnityEngine;

/// <summary>
/// Listen to relevant events that inform the ScreenMenu if it needs to show a visual indication of new content.
/// </summary>
public class MenuNotifications : MonoBehaviourSingleton<MenuNotifications>
{
    /// <summary>
    /// Cooldown lengths in seconds, filled in init; free coins, spin wheel, shop and boosts come
    /// from ABVariables, while treasure and daily quest are fixed at 30.
    /// </summary>
    float m_spin_wheel_notification_cooldown_in_seconds;
    float m_shop_notification_cooldown_in_seconds;
    float m_free_coins_notification_cooldown_in_seconds;
    float m_boosts_notification_cooldown_in_seconds;
    float m_treasure_notification_cooldown_in_seconds;
    float m_daily_quest_notification_cooldown_in_seconds;
    /// <summary>
    /// One-shot timers, one per source, created idle in init and advanced from Update; each is
    /// armed only when its screen or button is dismissed.
    /// </summary>
    Timer m_spin_wheel_notification_cooldown_timer;
    Timer m_shop_notification_cooldown_timer;
    Timer m_free_coins_notification_cooldown_timer;
    Timer m_free_premium_currency_notification_cooldown_timer;
    Timer m_boosts_notification_cooldown_timer;
    Timer m_treasure_notification_cooldown_timer;
    Timer m_daily_quest_notification_cooldown_timer;
    /// <summary>
    /// Guards refresh_menu_button_notification_counter, which returns early until init has created
    /// the named values it reads.
    /// </summary>
    bool m_is_initialized;
    /// <summary>
    /// Gate flags: while one is false, the matching setter will not show its badge. They start true
    /// so nothing is held back before the first dismissal.
    /// </summary>
    bool m_free_coins_cooldown_expired = true;
    bool m_free_premium_currency_cooldown_expired = true;
    bool m_boosts_cooldown_expired = true;
    bool m_treasure_cooldown_expired = true;
    bool m_daily_quest_cooldown_expired = true;

    /// <summary>
    /// Reads the named value created in init, so it is only meaningful after init has run.
    /// </summary>
    public bool IsMachineTwoNotificationVisible { get { return m_is_machine_two_notification_visible.Value; } }

    /// <summary>
    /// Total shown on the menu button, registered as HUD.MenuNotifications and written only by
    /// refresh_menu_button_notification_counter.
    /// </summary>
    private NamedValueInt m_menu_notifications_Counter;
    private NamedValueBool m_is_machine_two_notification_visible;
    private NamedValueBool m_is_machine_one_notification_visible;
    private NamedValueBool m_is_treasure_notification_visible;

    /// <summary>
    /// Counters rather than flags: the shop counter holds up to two badges (sale and offer), and
    /// the prize puzzle counter is kept for its own UI but is not part of the menu total.
    /// </summary>
    private NamedValueInt m_shop_notification_counter;
    private NamedValueInt m_prize_puzzle_notification_counter;
    private NamedValueBool m_is_spin_wheel_notification_visible;
    private NamedValueBool m_is_slot_machine_notification_visible;
    private NamedValueBool m_is_free_coins_notification_visible;
    private NamedValueBool m_is_free_premium_currency_notification_visible;
    private NamedValueBool m_is_boosts_notification_visible;
    private NamedValueBool m_is_daily_quest_notification_visible;
    private NamedValueBool m_is_puzzle_system_unlocked_notification_visible;

    private bool IsSpinWheelNotificationVisible
    {
        get { return m_is_spin_wheel_notification_visible.Value; }
        // Unlike the currency, boosts, treasure and daily quest setters, this one has no expired
        // flag, so any caller can show the badge at once.
        set
        {
            m_is_spin_wheel_notification_visible.Value = value;
            refresh_menu_button_notification_counter();
        }
    }

    private bool IsSlotMachineNotificationVisible
    {
        get { return m_is_slot_machine_notification_visible.Value; }
        set
        {
            m_is_slot_machine_notification_visible.Value = value;
            refresh_menu_button_notification_counter();
        }
    }

    private bool IsFreeCoinsNotificationVisible
    {
        get { return m_is_free_coins_notification_visible.Value; }
        set
        {
            // This gate blocks both true and false while cooling down, so a caller that hides the
            // badge must do it before clearing m_free_coins_cooldown_expired, as
            // on_free_coins_button_clicked_listener does.
            if (m_free_coins_cooldown_expired)
            {
                m_is_free_coins_notification_visible.Value = value;
                refresh_menu_button_notification_counter();
            }
        }
    }

    private bool IsFreePremiumCurrencyNotificationVisible
    {
        get { return m_is_free_premium_currency_notification_visible.Value; }
        set
        {
            if (m_free_premium_currency_cooldown_expired)
            {
                m_is_free_premium_currency_notification_visible.Value = value;
                refresh_menu_button_notification_counter();
            }
        }
    }

    private bool IsBoostsNotificationVisible
    {
        get { return m_is_boosts_notification_visible.Value; }
        set
        {
            // Hiding is always allowed, but showing waits for the cooldown. For example, a sale
            // event that computes true during the cooldown is ignored, while one that computes
            // false still clears the badge.
            if (m_boosts_cooldown_expired || !value)
            {
                m_is_boosts_notification_visible.Value = value;
                refresh_menu_button_notification_counter();
            }
        }
    }

    private bool IsTreasureNotificationVisible
    {
        get { return m_is_treasure_notification_visible.Value; }
        set
        {
            // While crafting is locked, every write is dropped, both true and false, so the flag
            // keeps whatever init seeded.
            if (MonoBehaviourSingleton<CraftingManager>.Instance.IsUnlocked)
            {
                if (m_treasure_cooldown_expired || !value)
                {
                    m_is_treasure_notification_visible.Value = value;
                    // Recomputes the prize puzzle counter from both puzzle sources: with the
                    // unlock badge on and the treasure shown, it is 1 + 1 = 2.
                    PrizePuzzleNotificationCounter = (IsPuzzleSystemUnlockedNotificationVisible ? 1 : 0) + (value ? 1 : 0);
                    refresh_menu_button_notification_counter();
                }
            }
        }
    }

    private bool IsPuzzleSystemUnlockedNotificationVisible
    {
        get { return m_is_puzzle_system_unlocked_notification_visible.Value; }
        set
        {
            m_is_puzzle_system_unlocked_notification_visible.Value = value;
            // Sets the prize puzzle counter to 1 or 0 from this flag alone.
            PrizePuzzleNotificationCounter = (value ? 1 : 0);
            refresh_menu_button_notification_counter();
        }
    }

    private bool IsDailyQuestNotificationVisible
    {
        get { return m_is_daily_quest_notification_visible.Value; }
        set
        {
            // Same rule as boosts: hiding goes through at any time, and showing waits for the
            // cooldown.
            if (m_daily_quest_cooldown_expired || !value)
            {
                m_is_daily_quest_notification_visible.Value = value;
                refresh_menu_button_notification_counter();
            }
        }
    }

    private int ShopNotificationCounter
    {
        set
        {
            m_shop_notification_counter.Value = value;
            refresh_menu_button_notification_counter();
        }

        get { return m_shop_notification_counter.Value; }
    }

    /// <summary>
    /// The setter does not refresh the total, because the menu button count does not include this
    /// counter.
    /// </summary>
    private int PrizePuzzleNotificationCounter
    {
        set { m_prize_puzzle_notification_counter.Value = value; }
        get { return m_prize_puzzle_notification_counter.Value; }
    }

    /// <summary>
    /// Manually question construction so we can initialize dependencies as necessary.
    /// </summary>
    public void init()
    {
        StopwatchHelper.Start(string.Empty);
        
        m_free_coins_notification_cooldown_in_seconds 
            = ABVariables.TOAST_NOTIFICATION_BADGE_FREE_COINS_COOLDOWN.Value;

        m_spin_wheel_notification_cooldown_in_seconds
            = ABVariables.TOAST_NOTIFICATION_BADGE_SPIN_WHEEL_COOLDOWN.Value;

        m_shop_notification_cooldown_in_seconds
            = ABVariables.TOAST_NOTIFICATION_BADGE_SHOP_COOLDOWN.Value;
            
        m_boosts_notification_cooldown_in_seconds  
            = ABVariables.TOAST_NOTIFICATION_BADGE_SEASONAL_PRIZE_COOLDOWN.Value;

        // The treasure and daily quest cooldowns are fixed values rather than values read from
        // ABVariables.
        m_treasure_notification_cooldown_in_seconds = 30.0f;

        m_daily_quest_notification_cooldown_in_seconds = 30.0f;

        // Each set_* call registers a key with a starting value and returns the handle kept in the
        // field; the properties and the refresh method read and write through these handles.
        m_menu_notifications_Counter = NamedValueRegistry.Root.set_int("HUD.MenuNotifications", 0);
        m_is_treasure_notification_visible = NamedValueRegistry.Root.set_bool("ScreenMenu.IsTreasureNotificationVisible", false);

        m_is_spin_wheel_notification_visible = NamedValueRegistry.Root.set_bool("ScreenMenu.IsSpinWheelNotificationVisible", false);
        m_is_slot_machine_notification_visible = NamedValueRegistry.Root.set_bool("ScreenMenu.IsSlotMachineNotificationVisible", false);
        m_is_machine_two_notification_visible = NamedValueRegistry.Root.set_bool("ScreenMenu.IsMachineTwoNotificationVisible", false);
        m_is_machine_one_notification_visible = NamedValueRegistry.Root.set_bool("ScreenMenu.IsMachineOneNotificationVisible", false);
        m_shop_notification_counter = NamedValueRegistry.Root.set_int("ScreenMenu.ShopNotificationCounter", 0);

        m_is_free_coins_notification_visible = NamedValueRegistry.Root.set_bool("ScreenMenu.IsFreeCoinsNotificationVisible", false);
        m_is_free_premium_currency_notification_visible = NamedValueRegistry.Root.set_bool("ScreenMenu.IsFreePremiumCurrencyNotificationVisible", false);
        m_is_boosts_notification_visible = NamedValueRegistry.Root.set_bool("ScreenMenu.IsBoostsNotificationVisible", false);

        m_is_puzzle_system_unlocked_notification_visible = NamedValueRegistry.Root.set_bool("ScreenMenu.IsPuzzleSystemUnlockedNotificationVisible", false);
        m_prize_puzzle_notification_counter = NamedValueRegistry.Root.set_int("ScreenMenu.PrizePuzzleNotificationCounter", 0);

        m_is_daily_quest_notification_visible = NamedValueRegistry.Root.set_bool("ScreenMenu.IsDailyQuestsNotificationVisible", false);

        m_spin_wheel_notification_cooldown_timer = new Timer(null);
        m_shop_notification_cooldown_timer = new Timer(null);
        m_free_coins_notification_cooldown_timer = new Timer(null);
        m_free_premium_currency_notification_cooldown_timer = new Timer(null);
        m_boosts_notification_cooldown_timer = new Timer(null);
        m_treasure_notification_cooldown_timer = new Timer(null);
        m_daily_quest_notification_cooldown_timer = new Timer(null);

        Machine.on_machine_highlight_updated_event += on_machine_highlight_updated_listener;

        ShopManager.on_shop_status_updated_event += on_shop_status_updated_listener;
        SpinWheelManager.on_spin_wheel_screen_dismiss_event += on_spin_wheel_screen_dismiss_listener;
        SpinWheelManager.on_spin_wheel_video_status_changed_event += on_spin_wheel_video_status_changed_listener;
        DialogShop.on_shop_opened_event += on_shop_opened_listener;

        Menus.on_free_coins_button_clicked_event += on_free_coins_button_clicked_listener;
        Menus.on_free_premium_currency_button_clicked_event += on_free_premium_currency_button_clicked_listener;
        Menus.on_after_screen_change_event += on_after_screen_change_listener;

        CoinManagerUI.on_free_coins_button_highlight_updated_event += on_free_coins_button_highlight_updated_listener;
        PremiumCurrencyUI.on_free_premium_currency_button_highlight_updated_event += on_free_premium_currency_button_highlight_updated_listener;

        KompuGacha.on_treasure_highlight_status_updated_event += on_treasure_highlight_status_updated_listener;
        
        Menus.on_boosts_button_clicked_event += on_boosts_button_clicked_listener;
        BonusItemsSale.on_boost_sale_changed_event += on_boosts_sale_changed_listener;
        SeasonalContentManager.on_availability_updated_event += on_seasonal_prize_availability_updated_listener;

        PuzzleManager.on_puzzle_system_unlocked_event += on_puzzle_system_unlocked_listener;

        DailyQuestManager.on_quest_completed_event += on_daily_quest_completed_listener;
        DailyQuestManager.on_quest_rewards_granted_event += on_daily_quest_rewards_granted_listener;
        DailyQuestManager.on_new_quests_available_event += on_new_quests_available_listener;
        DailyQuestManager.on_daily_quest_screen_dismissed_event += on_daily_quest_screen_dismissed_listener;

        JackpotSlotMachine.on_jackpot_slot_machine_spins_changed_event += on_jackpot_slot_machine_spins_changed_listener;

        CraftingChestManager.on_chest_ready_to_claim_event += on_crafting_chest_ready_to_claim_listener;
        CraftingManager.on_crafting_screen_closed_event += on_crafting_screen_closed_listener;

        MachineProxy.on_post_machine_set_event += on_post_machine_set_listener;

        // Set before the seeding call so that the call's final refresh is not skipped by the early
        // return.
        m_is_initialized = true;

        initialize_menu_button_notification_counter();

        StopwatchHelper.Stop(string.Empty);
    }

    /// <summary>
    /// Recounts after a machine is set without changing any flag.
    /// </summary>
    void on_post_machine_set_listener(Machine machine)
    {
        refresh_menu_button_notification_counter();
    }

    /// <summary>
    /// Writes each named value directly instead of through the properties. This bypasses the
    /// cooldown gates and the crafting unlock check, and the total is computed once at the end
    /// instead of after every field.
    /// </summary>
    private void initialize_menu_button_notification_counter()
    {
        m_is_spin_wheel_notification_visible.Value = MonoBehaviourSingleton<SpinWheelManager>.Instance.IsUnlocked
            && (MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.SpinWheelSpins, 1) || MonoBehaviourSingleton<SpinWheelManager>.Instance.CanWatchVideoForSpins);
        m_is_slot_machine_notification_visible.Value = MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Spins > 0;
        m_shop_notification_counter.Value = (MonoBehaviourSingleton<ShopManager>.Instance.IsSaleEnabled ? 1 : 0)
            + (MonoBehaviourSingleton<OfferPackManager>.Instance.IsOfferActive ? 1 : 0);
        // Machine one copies machine two; the refresh counts the pair as a single badge.
        m_is_machine_one_notification_visible.Value = m_is_machine_two_notification_visible.Value;
        // The free coins badge shows when the balance is at or below the threshold: a balance of
        // 100 with a threshold of 100 shows it, and 101 hides it.
        m_is_free_coins_notification_visible.Value
            = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency) <= ABVariables.FREE_COINS_HIGHLIGHT_THRESHOLD.Value;
        m_is_free_premium_currency_notification_visible.Value
            = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PremiumCurrency) <= ABVariables.FREE_PREMIUM_CURRENCY_HIGHLIGHT_THRESHOLD.Value;
        m_is_treasure_notification_visible.Value = MonoBehaviourSingleton<CraftingChestManager>.Instance.IsPurchaseAvailable;
        m_is_boosts_notification_visible.Value = MonoBehaviourSingleton<SeasonalContentManager>.Instance.CanAcquireViaBoosts || MonoBehaviourSingleton<BonusItemsSale>.Instance.IsBoostSaleActive;
        m_is_puzzle_system_unlocked_notification_visible.Value = !MonoBehaviourSingleton<PuzzleManager>.Instance.IsPuzzleSystemLocked && !PuzzleManagerUI.HasEverOpenedPuzzleScreen;
        // Reads through the property right after the line above set the flag, so the counter is 1
        // exactly when the unlock badge is shown.
        m_prize_puzzle_notification_counter.Value = IsPuzzleSystemUnlockedNotificationVisible ? 1 : 0;
        m_is_daily_quest_notification_visible.Value = MonoBehaviourSingleton<DailyQuestManager>.Instance.AreQuestsCompleted && !MonoBehaviourSingleton<DailyQuestManager>.Instance.AreRewardsClaimed;

        refresh_menu_button_notification_counter();
    }

    void on_crafting_chest_ready_to_claim_listener(CraftingChestManager.CraftingChestType chest_type)
    {
        IsTreasureNotificationVisible = MonoBehaviourSingleton<CraftingChestManager>.Instance.IsPurchaseAvailable;
        refresh_menu_button_notification_counter();
    }

    void on_treasure_highlight_status_updated_listener(bool value)
    {
        // A highlight of true turns the badge on, subject to the setter's gates; false still
        // leaves it on if a chest can be purchased.
        IsTreasureNotificationVisible = value || MonoBehaviourSingleton<CraftingChestManager>.Instance.IsPurchaseAvailable;
        refresh_menu_button_notification_counter();
    }

    void on_crafting_screen_closed_listener()
    {
        // Hides first, then closes the gate; the treasure setter accepts false during a cooldown
        // anyway, as long as crafting is unlocked.
        IsTreasureNotificationVisible = false;
        m_treasure_cooldown_expired = false;
        // Re-armed on every close with the treasure cooldown. When it fires,
        // on_treasure_notification_cooldown_listener reopens the gate and recomputes the flag.
        m_treasure_notification_cooldown_timer.init_one_shot_timer(m_treasure_notification_cooldown_in_seconds, on_treasure_notification_cooldown_listener);
        m_treasure_notification_cooldown_timer.reset();
        refresh_menu_button_notification_counter();
    }

    void on_machine_highlight_updated_listener(bool value)
    {
        // Both machine flags take the same value, and the refresh counts them as one badge.
        m_is_machine_one_notification_visible.Value = value;
        m_is_machine_two_notification_visible.Value = value;

        refresh_menu_button_notification_counter();
    }

    void on_boosts_sale_changed_listener()
    {
        IsBoostsNotificationVisible = MonoBehaviourSingleton<SeasonalContentManager>.Instance.CanAcquireViaBoosts || MonoBehaviourSingleton<BonusItemsSale>.Instance.IsBoostSaleActive;
    }

    void on_daily_quest_completed_listener(QuestType type, QuestDifficulty difficulty)
    {
        // Completion and reward events recompute the same rule: the badge shows when all quests
        // are done and the rewards are not yet claimed.
        IsDailyQuestNotificationVisible = MonoBehaviourSingleton<DailyQuestManager>.Instance.AreQuestsCompleted && !MonoBehaviourSingleton<DailyQuestManager>.Instance.AreRewardsClaimed;
    }

    void on_daily_quest_rewards_granted_listener(int tier)
    {
        IsDailyQuestNotificationVisible = MonoBehaviourSingleton<DailyQuestManager>.Instance.AreQuestsCompleted && !MonoBehaviourSingleton<DailyQuestManager>.Instance.AreRewardsClaimed;
    }

    void on_new_quests_available_listener()
    {
        // Asks to show the badge; during the daily quest cooldown, the setter ignores it.
        IsDailyQuestNotificationVisible = true;
    }

    void on_seasonal_prize_availability_updated_listener()
    {
        IsBoostsNotificationVisible = MonoBehaviourSingleton<SeasonalContentManager>.Instance.CanAcquireViaBoosts || MonoBehaviourSingleton<BonusItemsSale>.Instance.IsBoostSaleActive;
    }

    void on_puzzle_system_unlocked_listener()
    {
        // Shown only when the puzzle system is unlocked and its screen has never been opened.
        IsPuzzleSystemUnlockedNotificationVisible = !MonoBehaviourSingleton<PuzzleManager>.Instance.IsPuzzleSystemLocked && !PuzzleManagerUI.HasEverOpenedPuzzleScreen;
    }

    void on_free_coins_button_highlight_updated_listener(bool value)
    {
        IsFreeCoinsNotificationVisible = value;
    }

    void on_free_premium_currency_button_highlight_updated_listener(bool value)
    {
        IsFreePremiumCurrencyNotificationVisible = value;
    }

    /// <summary>
    /// Rebuilds the total from scratch on each call rather than adjusting it, so repeated calls are
    /// harmless. For example, spin wheel on, shop counter 2, boosts on with Platforms.IsVanilla
    /// true, machine one on and free coins on give 1 + 2 + 0 + 1 + 1 = 5.
    /// </summary>
    private void refresh_menu_button_notification_counter()
    {
        if (!m_is_initialized)
        {
            return;
        }

        int total_notification_count = 0;

        if (m_is_spin_wheel_notification_visible.Value) { ++total_notification_count; }
        // The shop adds its counter value, from 0 to 2, rather than a single badge.
        total_notification_count += m_shop_notification_counter.Value;

        // Boosts never count while Platforms.IsVanilla is true, even if the flag is set.
        if (m_is_boosts_notification_visible.Value && !Platforms.IsVanilla) { ++total_notification_count; }
        // Either machine flag adds one, and the pair never adds two.
        if (m_is_machine_two_notification_visible.Value || m_is_machine_one_notification_visible.Value) { ++total_notification_count; }
        if (m_is_free_coins_notification_visible.Value) { ++total_notification_count; }
        if (m_is_free_premium_currency_notification_visible.Value) { ++total_notification_count; }
        if (m_is_treasure_notification_visible.Value) { ++total_notification_count; }
        if (m_is_puzzle_system_unlocked_notification_visible.Value) { ++total_notification_count; }
        if (m_is_daily_quest_notification_visible.Value) { ++total_notification_count; }

        m_menu_notifications_Counter.Value = total_notification_count;
    }

    private void on_shop_status_updated_listener()
    {
        // One per active source: an enabled sale and an active offer give 2.
        ShopNotificationCounter = (MonoBehaviourSingleton<ShopManager>.Instance.IsSaleEnabled ? 1 : 0)
            + (MonoBehaviourSingleton<OfferPackManager>.Instance.IsOfferActive ? 1 : 0);
    }

    private void on_boosts_button_clicked_listener()
    {
        // Hides before closing the gate; after that, showing is blocked until
        // on_boosts_notification_cooldown_listener runs.
        IsBoostsNotificationVisible = false;
        m_boosts_cooldown_expired = false;

        m_boosts_notification_cooldown_timer.init_one_shot_timer(m_boosts_notification_cooldown_in_seconds, on_boosts_notification_cooldown_listener);
        m_boosts_notification_cooldown_timer.reset();
    }

    private void on_daily_quest_screen_dismissed_listener()
    {
        IsDailyQuestNotificationVisible = false;
        m_daily_quest_cooldown_expired = false;

        m_daily_quest_notification_cooldown_timer.init_one_shot_timer(m_daily_quest_notification_cooldown_in_seconds, on_daily_quest_notification_cooldown_listener);
        m_daily_quest_notification_cooldown_timer.reset();
    }

    private void on_boosts_notification_cooldown_listener()
    {
        // The gate must open before the assignment, otherwise the setter would reject a true
        // result.
        m_boosts_cooldown_expired = true;
        IsBoostsNotificationVisible = MonoBehaviourSingleton<SeasonalContentManager>.Instance.CanAcquireViaBoosts || MonoBehaviourSingleton<BonusItemsSale>.Instance.IsBoostSaleActive;
    }

    private void on_spin_wheel_video_status_changed_listener()
    {
        // Shown when the spin wheel is unlocked and the player either holds at least one spin or
        // can watch a video for spins.
        IsSpinWheelNotificationVisible = (MonoBehaviourSingleton<SpinWheelManager>.Instance.IsUnlocked && (MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.SpinWheelSpins, 1) || MonoBehaviourSingleton<SpinWheelManager>.Instance.CanWatchVideoForSpins));
    }

    private void on_daily_quest_notification_cooldown_listener()
    {
        // Reopens the gate first so that a true result can take effect.
        m_daily_quest_cooldown_expired = true;
        IsDailyQuestNotificationVisible = MonoBehaviourSingleton<DailyQuestManager>.Instance.AreQuestsCompleted && !MonoBehaviourSingleton<DailyQuestManager>.Instance.AreRewardsClaimed;
    }

    private void on_treasure_notification_cooldown_listener()
    {
        // Reopens the gate first so that a purchasable chest can show the badge again.
        m_treasure_cooldown_expired = true;
        IsTreasureNotificationVisible = MonoBehaviourSingleton<CraftingChestManager>.Instance.IsPurchaseAvailable;
    }

    private void on_spin_wheel_screen_dismiss_listener()
    {
        // Spin wheel has no gate flag, so the badge stays hidden only until the cooldown listener
        // or a video status event recomputes it.
        IsSpinWheelNotificationVisible = false;

        m_spin_wheel_notification_cooldown_timer.init_one_shot_timer(m_spin_wheel_notification_cooldown_in_seconds, on_spin_wheel_notification_cooldown_listener);
        m_spin_wheel_notification_cooldown_timer.reset();
    }

    private void on_spin_wheel_notification_cooldown_listener()
    {
        IsSpinWheelNotificationVisible = (MonoBehaviourSingleton<SpinWheelManager>.Instance.IsUnlocked && (MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.SpinWheelSpins, 1) || MonoBehaviourSingleton<SpinWheelManager>.Instance.CanWatchVideoForSpins));
    }

    private void on_jackpot_slot_machine_spins_changed_listener(int numspins)
    {
        // Ignores the numspins argument and reads the spin count from the JackpotSlotMachine
        // singleton.
        IsSlotMachineNotificationVisible = MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Spins > 0;
    }

    private void on_shop_opened_listener(ShopDisplaySource display_source)
    {
        // Opening the shop zeroes the counter, and the cooldown callback later recomputes it from
        // ShopManager and OfferPackManager.
        ShopNotificationCounter = 0;

        m_shop_notification_cooldown_timer.init_one_shot_timer(m_shop_notification_cooldown_in_seconds, on_shop_notification_cooldown_listener);
        m_shop_notification_cooldown_timer.reset();
    }

    private void on_shop_notification_cooldown_listener()
    {
        on_shop_status_updated_listener();
    }

    private void on_free_coins_button_clicked_listener()
    {
        // Order matters: the free coins setter rejects every write while its gate is closed, so
        // the hide must run before m_free_coins_cooldown_expired becomes false.
        IsFreeCoinsNotificationVisible = false;
        m_free_coins_cooldown_expired = false;

        m_free_coins_notification_cooldown_timer.init_one_shot_timer(m_free_coins_notification_cooldown_in_seconds, on_free_coins_notification_cooldown_listener);
        m_free_coins_notification_cooldown_timer.reset();
    }

    private void on_free_coins_notification_cooldown_listener()
    {
        // Opens the gate before the assignment for the same reason.
        m_free_coins_cooldown_expired = true;

        IsFreeCoinsNotificationVisible
            = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency) <= ABVariables.FREE_COINS_HIGHLIGHT_THRESHOLD.Value;
    }

    private void on_free_premium_currency_button_clicked_listener()
    {
        // Same order as free coins: the premium setter also rejects every write while its gate is
        // closed.
        IsFreePremiumCurrencyNotificationVisible = false;
        m_free_premium_currency_cooldown_expired = false;

        // Armed with the free coins cooldown length, so both currency badges cool down for the
        // same duration.
        m_free_premium_currency_notification_cooldown_timer.init_one_shot_timer(m_free_coins_notification_cooldown_in_seconds, on_free_premium_currency_notification_cooldown_listener);
        m_free_premium_currency_notification_cooldown_timer.reset();
    }

    private void on_free_premium_currency_notification_cooldown_listener()
    {
        m_free_premium_currency_cooldown_expired = true;

        IsFreePremiumCurrencyNotificationVisible
            = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PremiumCurrency) <= ABVariables.FREE_PREMIUM_CURRENCY_HIGHLIGHT_THRESHOLD.Value;
    }

    void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool screen_was_forced_to_changed)
    {
        // Entering the Puzzle screen clears the unlock badge; other screen changes leave it alone.
        if (new_screen == ScreenType.Puzzle)
        {
            IsPuzzleSystemUnlockedNotificationVisible = false;
        }
    }

    /// <summary>
    /// Drives all cooldown timers each frame; the null checks skip them until init has created
    /// them.
    /// </summary>
    void Update()
    {
        if (m_spin_wheel_notification_cooldown_timer != null)
        {
            m_spin_wheel_notification_cooldown_timer.update();
        }

        if (m_shop_notification_cooldown_timer != null)
        {
            m_shop_notification_cooldown_timer.update();
        }

        if (m_free_coins_notification_cooldown_timer != null)
        {
            m_free_coins_notification_cooldown_timer.update();
        }

        if (m_free_premium_currency_notification_cooldown_timer != null)
        {
            m_free_premium_currency_notification_cooldown_timer.update();
        }

        if (m_boosts_notification_cooldown_timer != null)
        {
            m_boosts_notification_cooldown_timer.update();
        }

        if (m_treasure_notification_cooldown_timer != null)
        {
            m_treasure_notification_cooldown_timer.update();
        }

        if (m_daily_quest_notification_cooldown_timer != null)
        {
            m_daily_quest_notification_cooldown_timer.update();
        }
    }

    void Awake()
    {
        // Only registers the singleton instance; the named values, timers and event hooks wait for
        // init.
        MonoBehaviourSingleton<MenuNotifications>.Instance = this;
    }
}
