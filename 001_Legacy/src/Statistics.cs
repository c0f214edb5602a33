/*
 * Keeps a persistent set of gameplay counters (coins, offerwalls, XP, premium currency, prizes,
 * purchases, ads, puzzles, minigames and plow pushes), mostly in three scopes: per level, per
 * session and lifetime. init loads the saved values once and then subscribes listeners to events
 * on many game systems, and each listener updates the static properties in memory. Values go back
 * to the save system when Main raises its before-save event and right after a level change clears
 * the per-level counters; session counters are never saved. Two bounded string histories record
 * premium currency changes and purchase results. A shared list of dropped coins links the
 * coin-drop, coin-conversion and plow events so each plow push can be bucketed by how many coins
 * it moved.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 648
#pragma warning disable 626

/// <summary>
///     Used to track statistics. Is removed from Main so Engine simulations will not be effected by statistics saving and loading.
/// </summary>
public static class Statistics
{
    #region Save System Keys

    /// <summary>
    /// Every key starts with Statistics:: and is the name a value is stored under in the save
    /// system. Changing a string makes load fall back to its default for players with older saves,
    /// while renaming only the constant changes nothing in storage.
    /// </summary>
    private const string TIME_LAST_LEVEL_CHANGE_SAVE_KEY = "Statistics::TimeLastLevelChange";
    private const string COINS_EARNED_THIS_LEVEL_SAVE_KEY = "Statistics::CoinsEarnedThisLevel";
    private const string COINS_EARNED_LIFETIME_SAVE_KEY = "Statistics::CoinsEarnedLifetime";
    private const string TOTAL_OFFERWALLS_COMPLETED_THIS_LEVEL_SAVE_KEY = "Statistics::OfferwallsCompletedThisLevel";
    private const string TOTAL_OFFERWALLS_COMPLETED_LIFETIME_SAVE_KEY = "Statistics::OfferwallsCompletedLifetime";
    private const string COIN_OFFERWALLS_COMPLETED_THIS_LEVEL_SAVE_KEY = "Statistics::CoinOfferwallsCompletedThisLevel";
    private const string COIN_OFFERWALLS_COMPLETED_LIFETIME_SAVE_KEY = "Statistics::CoinOfferwallsCompletedLifetime";
    private const string PREMIUM_OFFERWALLS_COMPLETED_THIS_LEVEL_SAVE_KEY = "Statistics::PremiumOfferwallsCompletedThisLevel";
    private const string PREMIUM_OFFERWALLS_COMPLETED_LIFETIME_SAVE_KEY = "Statistics::PremiumOfferwallsCompletedLifetime";
    private const string COINS_EARNED_OFFERWALL_THIS_LEVEL_SAVE_KEY = "Statistics::CoinsEarnedOfferwallThisLevel";
    private const string COINS_EARNED_OFFERWALL_LIFETIME_SAVE_KEY = "Statistics::CoinsEarnedOfferwallLifetime";
    private const string PREMIUM_EARNED_OFFERWALL_THIS_LEVEL_SAVE_KEY = "Statistics::PremiumEarnedOfferwallThisLevel";
    private const string PREMIUM_EARNED_OFFERWALL_LIFETIME_SAVE_KEY = "Statistics::PremiumEarnedOfferwallLifetime";
    private const string COINS_DROPPED_THIS_LEVEL_SAVE_KEY = "Statistics::CoinsDroppedThisLevel";
    private const string COINS_DROPPED_LIFETIME_SAVE_KEY = "Statistics::CoinsDroppedLifetime";
    /// <summary>
    /// The matching property is zeroed by init whenever sGame.IsNewVersion is true, so it spans
    /// only the current version while CoinsDroppedLifetime keeps growing.
    /// </summary>
    private const string COINS_DROPPED_THIS_VERSION_SAVE_KEY = "Statistics::CoinsDroppedThisVersion";
    private const string XP_EARNED_THIS_LEVEL_SAVE_KEY = "Statistics::XpEarnedThisLevel";
    private const string XP_EARNED_LIFETIME_SAVE_KEY = "Statistics::XpEarnedLifetime";
    private const string DOZER_DOLLARS_EARNED_THIS_LEVEL_SAVE_KEY = "Statistics::DozerDollarsEarnedThisLevel";
    private const string DOZER_DOLLARS_EARNED_LIFETIME_SAVE_KEY = "Statistics::DozerDollarsEarnedLifetime";
    private const string DOZER_DOLLARS_SPENT_THIS_LEVEL_SAVE_KEY = "Statistics::DozerDollarsSpentThisLevel";
    private const string DOZER_DOLLARS_SPENT_LIFETIME_SAVE_KEY = "Statistics::DozerDollarsSpentLifetime";
    private const string PRIZES_COLLECTED_THIS_LEVEL_SAVE_KEY = "Statistics::PrizesCollectedThisLevel";
    private const string PRIZES_COLLECTED_LIFETIME_SAVE_KEY = "Statistics::PrizesCollectedLifetime";
    private const string PRIZE_LINES_COMPLETED_THIS_LEVEL_SAVE_KEY = "Statistics::PrizeLinesCompletedThisLevel";
    private const string PRIZE_LINES_COMPLETED_LIFETIME_SAVE_KEY = "Statistics::PrizeLinesCompletedLifetime";
    private const string PURCHASES_COMPLETED_THIS_LEVEL_SAVE_KEY = "Statistics::PurchasesCompletedThisLevel";
    private const string PURCHASES_COMPLETED_LIFETIME_SAVE_KEY = "Statistics::PurchasesCompletedLifetime";
    private const string VIDEO_ADS_COMPLETED_THIS_LEVEL_SAVE_KEY = "Statistics::VideoAdsCompletedThisLevel";
    private const string VIDEO_ADS_COMPLETED_LIFETIME_SAVE_KEY = "Statistics::VideoAdsCompletedLifetime";
    private const string PUZZLE_BOARDS_COMPLETED_LIFETIME_SAVE_KEY = "Statistics::PuzzleBoardsCompletedLifetime";
    private const string COMMON_PRIZES_COLLECTED_LIFETIME_SAVE_KEY = "Statistics::CommonPrizesCollectedLifetime";
    private const string UNCOMMON_PRIZES_COLLECTED_LIFETIME_SAVE_KEY = "Statistics::UncommonPrizesCollectedLifetime";
    private const string RARE_PRIZES_COLLECTED_LIFETIME_SAVE_KEY = "Statistics::RarePrizesCollectedLifetime";
    private const string SUPER_RARE_PRIZES_COLLECTED_LIFETIME_SAVE_KEY = "Statistics::SuperRarePrizesCollectedLifetime";
    /// <summary>
    /// The matching property is raised by CoinDrop coin losses and set back to zero when an
    /// ItemTypePrize is collected.
    /// </summary>
    private const string COINS_DROPPED_SINCE_LAST_RARE_PRIZE_SAVE_KEY = "Statistics::CoinsDroppedSinceLastRarePrize";
    /// <summary>
    /// Stored as the text from DateTime.ToString by save and read back through
    /// SaveSystemHelper.get_date in load.
    /// </summary>
    private const string DATE_LAST_IAP_WAS_MADE_SAVE_KEY = "Statistics::DateLastIAPWasMade";
    /// <summary>
    /// This key and the three scratch-off keys below are read and written only when
    /// Platforms.IsHaunted is true.
    /// </summary>
    private const string FULL_MOON_TIMES_BOUGHT_SAVE_KEY = "Statistics::FullMoonTimesBought";
    private const string SCRATCH_OFF_STARTS_SAVE_KEY = "Statistics::ScratchOffStarts";
    private const string SCRATCH_OFF_REPLAYS_SAVE_KEY = "Statistics::ScratchOffReplays";
    private const string SCRATCH_OFF_CHESTS_OPENED_SAVE_KEY = "Statistics::ScratchOffChestsOpened";
    /// <summary>
    /// The stored strings for these three treasure keys do not repeat the KompuGacha wording of the
    /// constant names; existing saves depend on the strings, not the names.
    /// </summary>
    private const string KOMPU_GACHA_COMMON_TREASURE_LIFETIME_SAVE_KEY = "Statistics::CommonTreasureLifetime";
    private const string KOMPU_GACHA_UNCOMMON_TREASURE_LIFETIME_SAVE_KEY = "Statistics::UncommonTreasureLifetime";
    private const string KOMPU_GACHA_RARE_TREASURE_LIFETIME_SAVE_KEY = "Statistics::RareTreasureLifetime";
    /// <summary>
    /// Only a prefix: increase_puzzle_piece_guttered_total and get_puzzle_piece_guttered_total
    /// append the board id and piece id to it to form one key per piece. Those counts are never
    /// held in memory.
    /// </summary>
    private const string SPECIFIC_PUZZLE_PIECE_GUTTERED_SAVE_KEY = "Statistics::PuzzlePieceGutteredLifetime";
    private const string COIN_WALL_ACTIVATIONS_LIFETIME_SAVE_KEY = "Statistics::CoinWallActivationsLifetime";
    private const string SLOT_MINIGAME_CONSUMABLES_LIFETIME_SAVE_KEY = "Statistics::MiniGameConsumablesLifetime";
    private const string JACKPOT_SLOT_MACHINE_SPINS_EARNED_LIFETIME_SAVE_KEY = "Statistics::JackpotSlotMachineSpinsEarnedLifetime";
    private const string SPIN_WHEEL_SPINS_EARNED_LIFETIME_SAVE_KEY = "Statistics::SpinWheelSpinsEarnedLifetime";
    private const string SCRATCH_OFF_COINS_COLLECTED_LIFETIME_SAVE_KEY = "Statistics::ScratchOffCoinsCollectedLifetime";
    /// <summary>
    /// The plow-push buckets come in four families, Normal or Low wallet, each kept per level and
    /// lifetime. Normal means the wallet held more than COIN_DROPS_PER_PLOW_PUSH_LOW_THRESHOLD
    /// coins when the plow reached full extension.
    /// </summary>
    private const string ONE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY = "Statistics::OneCoinDropsPerPlowPushNormalThisLevel";
    private const string TWO_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY = "Statistics::TwoCoinDropsPerPlowPushNormalThisLevel";
    private const string THREE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY = "Statistics::ThreeCoinDropsPerPlowPushNormalThisLevel";
    private const string FOUR_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY = "Statistics::FourCoinDropsPerPlowPushNormalThisLevel";
    private const string FIVE_PLUS_COIN_DROPS_PER_PLOW_NORMAL_PUSH_THIS_LEVEL_SAVE_KEY = "Statistics::FivePlusCoinDropsPerPlowPushNormalThisLevel";
    private const string ONE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY = "Statistics::OneCoinDropsPerPlowPushNormalLifetime";
    private const string TWO_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY = "Statistics::TwoCoinDropsPerPlowPushNormalLifetime";
    private const string THREE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY = "Statistics::ThreeCoinDropsPerPlowPushNormalLifetime";
    private const string FOUR_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY = "Statistics::FourCoinDropsPerPlowPushNormalLifetime";
    private const string FIVE_PLUS_COIN_DROPS_PER_PLOW_NORMAL_PUSH_LIFETIME_SAVE_KEY = "Statistics::FivePlusCoinDropsPerPlowPushNormalLifetime";
    private const string ONE_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY = "Statistics::OneCoinDropsPerPlowPushLowThisLevel";
    private const string TWO_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY = "Statistics::TwoCoinDropsPerPlowPushLowThisLevel";
    private const string THREE_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY = "Statistics::ThreeCoinDropsPerPlowPushLowThisLevel";
    private const string FOUR_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY = "Statistics::FourCoinDropsPerPlowPushLowThisLevel";
    private const string FIVE_PLUS_COIN_DROPS_PER_PLOW_LOW_PUSH_THIS_LEVEL_SAVE_KEY = "Statistics::FivePlusCoinDropsPerPlowPushLowThisLevel";
    private const string ONE_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY = "Statistics::OneCoinDropsPerPlowPushLowLifetime";
    private const string TWO_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY = "Statistics::TwoCoinDropsPerPlowPushLowLifetime";
    private const string THREE_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY = "Statistics::ThreeCoinDropsPerPlowPushLowLifetime";
    private const string FOUR_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY = "Statistics::FourCoinDropsPerPlowPushLowLifetime";
    private const string FIVE_PLUS_COIN_DROPS_PER_PLOW_LOW_PUSH_LIFETIME_SAVE_KEY = "Statistics::FivePlusCoinDropsPerPlowPushLowLifetime";
    /// <summary>
    /// Both history keys hold a 100-slot array joined with '|'. Empty segments left by unused slots
    /// are skipped on load.
    /// </summary>
    private const string IAP_HISTORY_SAVE_KEY = "Statistics::IAPHistory";
    private const string PREMIUM_CURRENCY_HISTORY_SAVE_KEY = "Statistics::PremiumCurrencyHistory";

    #endregion

    /// <summary>
    /// Raised by on_level_change_listener before any per-level counter is cleared, so subscribers
    /// still read the finished level's numbers.
    /// </summary>
    public static event System.Action on_level_changed_event;


    #region Coin Statistics

    /// <summary>
    ///     Get whether init has been called.
    /// </summary>
    private static bool s_init_called = false;

    /// <summary>
    /// Seconds taken from SessionManager.TotalSecondsInGame at the last level change. It is saved
    /// and loaded, so it survives restarts.
    /// </summary>
    public static float TimeLastLevelChanged { get; private set; }
    /// <summary>
    /// Counts primary currency gains from any change type except Debug, including offerwall
    /// rewards.
    /// </summary>
    public static int CoinsEarnedThisLevel { get; private set; }
    /// <summary>
    /// Every ...ThisSession property lives in memory only: load never reads it and save never
    /// writes it, so it starts at zero each time the program starts.
    /// </summary>
    public static int CoinsEarnedThisSession { get; private set; }
    public static int CoinsEarnedLifetime { get; private set; }
    public static int TotalOfferwallsCompletedThisLevel { get; private set; }
    public static int TotalOfferwallsCompletedThisSession { get; private set; }
    public static int TotalOfferwallsCompletedLifetime { get; private set; }
    public static int CoinOfferwallsCompletedThisLevel { get; private set; }
    public static int CoinOfferwallsCompletedThisSession { get; private set; }
    public static int CoinOfferwallsCompletedLifetime { get; private set; }
    public static int PremiumOfferwallsCompletedThisLevel { get; private set; }
    public static int PremiumOfferwallsCompletedThisSession { get; private set; }
    public static int PremiumOfferwallsCompletedLifetime { get; private set; }
    public static int CoinsEarnedOfferwallThisLevel { get; private set; }
    public static int CoinsEarnedOfferwallThisSession { get; private set; }
    public static int CoinsEarnedOfferwallLifetime { get; private set; }
    /// <summary>
    /// Counts only basic-category coins reported by CoinDropSystem, not coin currency deltas.
    /// </summary>
    public static int CoinsDroppedThisLevel { get; private set; }
    public static int CoinsDroppedThisSession { get; private set; }
    public static int CoinsDroppedLifetime { get; private set; }
    /// <summary>
    /// Zeroed in init when sGame.IsNewVersion is true. The reset comes after load has read the
    /// stored value, so it takes effect.
    /// </summary>
    public static int CoinsDroppedThisVersion { get; private set; }

    public static int XpEarnedThisLevel { get; private set; }
    public static int XpEarnedThisSession { get; private set; }
    public static int XpEarnedLifetime { get; private set; }

    /// <summary>
    /// Fed by on_player_resource_changed_event for PremiumCurrency changes only.
    /// </summary>
    public static int DozerDollarsEarnedThisLevel { get; private set; }
    public static int DozerDollarsEarnedThisSession { get; private set; }
    public static int DozerDollarsEarnedLifetime { get; private set; }

    public static int DozerDollarsSpentThisLevel { get; private set; }
    public static int DozerDollarsSpentThisSession { get; private set; }
    public static int DozerDollarsSpentLifetime { get; private set; }

    public static int PremiumEarnedOfferwallThisLevel { get; private set; }
    public static int PremiumEarnedOfferwallThisSession { get; private set; }
    public static int PremiumEarnedOfferwallLifetime { get; private set; }

    public static int PrizesCollectedThisLevel { get; private set; }
    public static int PrizesCollectedThisSession { get; private set; }
    public static int PrizesCollectedLifetime { get; private set; }

    public static int PrizeLinesCompletedThisLevel { get; private set; }
    public static int PrizeLinesCompletedThisSession { get; private set; }
    public static int PrizeLinesCompletedLifetime { get; private set; }

    public static int PurchasesCompletedThisLevel { get; private set; }
    public static int PurchasesCompletedThisSession { get; private set; }
    public static int PurchasesCompletedLifetime { get; private set; }

    public static int VideoAdsCompletedThisLevel { get; private set; }
    public static int VideoAdsCompletedThisSession { get; private set; }
    public static int VideoAdsCompletedLifetime { get; private set; }

    public static int PuzzleBoardsCompletedLifetime { get; private set; }

    /// <summary>
    /// Lifetime rarity counts, in which each ItemTypePrize adds to at most one.
    /// </summary>
    public static int CommonPrizesEverCollected { get; private set; }
    public static int UncommonPrizesEverCollected { get; private set; }
    public static int RarePrizesEverCollected { get; private set; }
    public static int SuperRarePrizesEverCollected { get; private set; }
    /// <summary>
    /// Grows by the size of each CoinDrop coin loss and is capped at int.MaxValue.
    /// </summary>
    public static int CoinsDroppedSinceLastRarePrize { get; private set; }

    /// <summary>
    /// Local time from DateTime.Now at the last successful purchase. When nothing is saved yet,
    /// load uses the current time.
    /// </summary>
    public static DateTime TimeLastIAPWasMade { get; private set; }
    public static int FullMoonTimesBought { get; private set; }

    /// <summary>
    /// Raised only through scratch-off listeners, which init attaches only when
    /// ScratchOffManager.SystemEnabled is true.
    /// </summary>
    public static int ScratchOffStarts { get; private set; }
    public static int ScratchOffReplays { get; private set; }
    public static int ScratchOffChestsOpened { get; private set; }

    public static int CommonTreasureCollectedLifetime { get; private set; }
    public static int UncommonTreasureCollectedLifetime { get; private set; }
    public static int RareTreasureCollectedLifetime { get; private set; }

    public static int CoinWallActivationsLifetime { get; private set; }
    public static int SlotMiniGameConsumablesLifetime { get; private set; }

    public static int JackpotSlotMachineSpinsEarnedLifetime { get; private set; }
    public static int SpinWheelSpinsEarnedLifetime { get; private set; }
    public static int ScratchOffCoinsCollectedLifetime { get; private set; }
    public static int OneCoinDropsPerPlowPushNormalThisLevel { get; private set; }
    public static int TwoCoinDropsPerPlowPushNormalThisLevel { get; private set; }
    public static int ThreeCoinDropsPerPlowPushNormalThisLevel { get; private set; }
    public static int FourCoinDropsPerPlowPushNormalThisLevel { get; private set; }
    public static int FivePlusCoinDropsPerPlowPushNormalThisLevel { get; private set; }
    public static int OneCoinDropsPerPlowPushNormalLifetime { get; private set; }
    public static int TwoCoinDropsPerPlowPushNormalLifetime { get; private set; }
    public static int ThreeCoinDropsPerPlowPushNormalLifetime { get; private set; }
    public static int FourCoinDropsPerPlowPushNormalLifetime { get; private set; }
    public static int FivePlusCoinDropsPerPlowPushNormalLifetime { get; private set; }
    public static int OneCoinDropsPerPlowPushLowThisLevel { get; private set; }
    public static int TwoCoinDropsPerPlowPushLowThisLevel { get; private set; }
    public static int ThreeCoinDropsPerPlowPushLowThisLevel { get; private set; }
    public static int FourCoinDropsPerPlowPushLowThisLevel { get; private set; }
    public static int FivePlusCoinDropsPerPlowPushLowThisLevel { get; private set; }
    public static int OneCoinDropsPerPlowPushLowLifetime { get; private set; }
    public static int TwoCoinDropsPerPlowPushLowLifetime { get; private set; }
    public static int ThreeCoinDropsPerPlowPushLowLifetime { get; private set; }
    public static int FourCoinDropsPerPlowPushLowLifetime { get; private set; }
    public static int FivePlusCoinDropsPerPlowPushLowLifetime { get; private set; }
    /// <summary>
    /// Fixed array of MAX_NUM_HISTORY slots, filled from index 0 upward. Unused slots are null, and
    /// s_iap_history_index points at the next slot to write.
    /// </summary>
    public static string[] IAPHistory { get; private set; }
    /// <summary>
    /// The placeholders are the delta, the change type's enum name and the premium balance read
    /// when the entry is made. For example, delta 25 from OfferWall with 120 held gives "+25 from
    /// OfferWall [120]".
    /// </summary>
    private const string PREMIUM_CURRENCY_TEMPLATE_EARNED = "+{0} from {1} [{2}]";
    /// <summary>
    /// Used for zero and negative deltas, with the minus sign coming from the number itself. For
    /// example, delta -10 from Debug with 110 held gives "-10 on Debug [110]".
    /// </summary>
    private const string PREMIUM_CURRENCY_TEMPLATE_SPENT = "{0} on {1} [{2}]";
    public static string[] PremiumCurrencyHistory { get; private set; }
    /// <summary>
    /// Next free slot of IAPHistory. Load sets it to the number of non-empty saved entries, which
    /// can be 100, and update_iap_history clamps it back to 99 before use.
    /// </summary>
    private static int s_iap_history_index = 0;
    /// <summary>
    /// Next free slot of PremiumCurrencyHistory. It is set by load and clamped the same way by
    /// update_premium_currency_history.
    /// </summary>
    private static int s_currency_premium_history_index = 0;
    /// <summary>
    /// A wallet balance at or below this value marks a plow push as Low, and above it as Normal.
    /// For example, 5 coins is Low and 6 is Normal.
    /// </summary>
    private const int COIN_DROPS_PER_PLOW_PUSH_LOW_THRESHOLD = 5;

    /// <summary>
    /// Length of both history arrays. The last index, 99, is where the shifting rollover starts.
    /// </summary>
    private const int MAX_NUM_HISTORY = 100;
    /// <summary>
    /// Holds the coins seen by on_coin_dropped_listener that no plow push has counted yet.
    /// on_plow_fully_extended_listener removes the ones it counts, and
    /// on_before_coin_converted_listener swaps converted coins. The list is never saved, so
    /// tracking restarts empty each run.
    /// </summary>
    private static List<Coin> s_dropped_coins = new List<Coin>();

    #endregion

    /// <summary>
    /// Runs once per program run, and later calls return at once. Loading comes before subscribing,
    /// so no listener changes a value that load would then overwrite. The version reset comes last
    /// so it overrides the loaded count.
    /// </summary>
    public static void init()
    {
        if (s_init_called)
        {
            return;
        }

        StopwatchHelper.Start();
        s_init_called = true;
        load();

        // The before-save event is the regular point where the in-memory counters reach the save
        // system; level changes also save directly.
        Main.on_before_save_event += on_before_save_listener;
        Progression.on_level_change_event += on_level_change_listener;
        // Two handlers go on the same event, and both run for each resource change. The named
        // listener handles coins and spin-wheel spins, and the lambda below handles premium
        // currency.
        PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
        // Drops the metrics source and id and forwards the change type, which becomes the source
        // name in the premium currency history.
        PlayerResource.on_player_resource_changed_event += (resource_type, amount, delta, change_type, metrics_source, metrics_id) => on_player_resource_changed_event(resource_type, amount, delta, change_type);
        // Every dropped coin of any category enters s_dropped_coins through this listener, and the
        // plow and coin converter listeners work on that same list.
        CoinDropSystem.coin_drop_event += on_coin_dropped_listener;
        Progression.on_xp_changed_event += on_xp_changed_listener;
        CollectionsManager.on_prize_collected_event += on_prize_collected_listener;
        Collection.on_prize_bonus_level_changed_event += on_prize_bonus_level_changed_listener;
        IAPManager.on_purchase_successful_event += on_purchase_successful_listener;
        IAPManager.on_purchase_failed_event += on_purchase_failed_listener;
        IncentiveManager.on_video_complete_event += on_video_complete_listener;
        PuzzleManager.on_puzzle_board_completed_event += on_puzzle_board_completed_listener;
        KompuGacha.on_treasure_collected_event += on_kompu_gacha_treasure_collected_listener;
        CoinWall.coin_wall_activated_event += on_coin_wall_activated_listener;
        PuzzleManager.on_puzzle_piece_guttered_event += on_puzzle_piece_guttered_listener;
        MiniGame.on_consumables_gained_event += on_slot_minigame_consumables_gained_listener;
        JackpotSlotMachine.on_jackpot_slot_machine_spins_changed_event += on_jackpot_slot_machine_spins_earned_listener;
        Plow.on_plow_fully_extended_event += on_plow_fully_extended_listener;
        CoinConverter.on_before_coin_converted_event += on_before_coin_converted_listener;

        // Checked once during init. If the scratch-off system is off at that moment, none of its
        // three listeners is attached for the rest of the run.
        if (ScratchOffManager.SystemEnabled)
        {
            ScratchOffManager.on_scratch_off_played_event += on_scratch_off_played_listener;
            ScratchOffManager.on_scratch_off_chest_collected_event += on_scratch_off_chest_collected_listener;
            ScratchOffManager.on_scratch_off_coins_collected_event += on_scratch_off_coins_collected_listener;
        }

        // Full moon purchases are counted only on Platforms.IsHaunted, the same condition under
        // which load and save handle FullMoonTimesBought.
        if (Platforms.IsHaunted)
        {
            FullMoonMode.on_full_moon_time_purchased_event += on_full_moon_time_purchased_listener;
        }

        // No save happens here, so the zero reaches storage on the next before-save event or level
        // change.
        if (sGame.IsNewVersion)
        {
            CoinsDroppedThisVersion = 0;
        }
        
        StopwatchHelper.Stop();
    }

    
    /// <summary>
    /// Clears every ...ThisLevel counter, including the plow-push ThisLevel buckets, stamps the
    /// change time and saves at once. Session and lifetime counters are left alone.
    /// </summary>
    private static void on_level_change_listener(int current_level, int previous_level)
    {
        // If any listeners want to execute logic whenever the level changes, execute it here.
        if (on_level_changed_event != null)
        {
            // Invoked before the resets below, so handlers see the previous level's values.
            on_level_changed_event();
        }

        TimeLastLevelChanged = SessionManager.TotalSecondsInGame;
        CoinsEarnedThisLevel = 0;
        TotalOfferwallsCompletedThisLevel = 0;
        CoinOfferwallsCompletedThisLevel = 0;
        PremiumOfferwallsCompletedThisLevel = 0;
        CoinsEarnedOfferwallThisLevel = 0;
        PremiumEarnedOfferwallThisLevel = 0;
        CoinsDroppedThisLevel = 0;
        XpEarnedThisLevel = 0;
        DozerDollarsEarnedThisLevel = 0;
        DozerDollarsSpentThisLevel = 0;
        PrizesCollectedThisLevel = 0;
        PrizeLinesCompletedThisLevel = 0;
        PurchasesCompletedThisLevel = 0;
        VideoAdsCompletedThisLevel = 0;
        OneCoinDropsPerPlowPushNormalThisLevel = 0;
        TwoCoinDropsPerPlowPushNormalThisLevel = 0;
        ThreeCoinDropsPerPlowPushNormalThisLevel = 0;
        FourCoinDropsPerPlowPushNormalThisLevel = 0;
        FivePlusCoinDropsPerPlowPushNormalThisLevel = 0;
        OneCoinDropsPerPlowPushLowThisLevel = 0;
        TwoCoinDropsPerPlowPushLowThisLevel = 0;
        ThreeCoinDropsPerPlowPushLowThisLevel = 0;
        FourCoinDropsPerPlowPushLowThisLevel = 0;
        FivePlusCoinDropsPerPlowPushLowThisLevel = 0;
        // Saving here, instead of waiting for Main's before-save event, stores the zeroed counters
        // right after the level change.
        save();
    }


    /// <summary>
    /// Reads every persisted counter with 0 as the default, except TimeLastIAPWasMade, which
    /// defaults to now, and SpinWheelSpinsEarnedLifetime, which defaults to the current spin-wheel
    /// balance. It then rebuilds both histories and, on Platforms.IsHaunted only, the full-moon and
    /// scratch-off counts.
    /// </summary>
    private static void load()
    {
        TimeLastLevelChanged = SaveSystemHelper.get_float(TIME_LAST_LEVEL_CHANGE_SAVE_KEY, 0.0f);
        CoinsEarnedThisLevel = SaveSystemHelper.get_int(COINS_EARNED_THIS_LEVEL_SAVE_KEY, 0);
        CoinsEarnedLifetime = SaveSystemHelper.get_int(COINS_EARNED_LIFETIME_SAVE_KEY, 0);
        TotalOfferwallsCompletedThisLevel =
            SaveSystemHelper.get_int(TOTAL_OFFERWALLS_COMPLETED_THIS_LEVEL_SAVE_KEY, 0);
        TotalOfferwallsCompletedLifetime = SaveSystemHelper.get_int(TOTAL_OFFERWALLS_COMPLETED_LIFETIME_SAVE_KEY, 0);
        CoinOfferwallsCompletedThisLevel =
            SaveSystemHelper.get_int(COIN_OFFERWALLS_COMPLETED_THIS_LEVEL_SAVE_KEY, 0);
        CoinOfferwallsCompletedLifetime = SaveSystemHelper.get_int(COIN_OFFERWALLS_COMPLETED_LIFETIME_SAVE_KEY, 0);
        PremiumOfferwallsCompletedThisLevel =
            SaveSystemHelper.get_int(PREMIUM_OFFERWALLS_COMPLETED_THIS_LEVEL_SAVE_KEY, 0);
        PremiumOfferwallsCompletedLifetime =
            SaveSystemHelper.get_int(PREMIUM_OFFERWALLS_COMPLETED_LIFETIME_SAVE_KEY, 0);
        CoinsEarnedOfferwallThisLevel = SaveSystemHelper.get_int(COINS_EARNED_OFFERWALL_THIS_LEVEL_SAVE_KEY, 0);
        CoinsEarnedOfferwallLifetime = SaveSystemHelper.get_int(COINS_EARNED_OFFERWALL_LIFETIME_SAVE_KEY, 0);
        PremiumEarnedOfferwallThisLevel =
            SaveSystemHelper.get_int(PREMIUM_EARNED_OFFERWALL_THIS_LEVEL_SAVE_KEY, 0);
        PremiumEarnedOfferwallLifetime = SaveSystemHelper.get_int(PREMIUM_EARNED_OFFERWALL_LIFETIME_SAVE_KEY, 0);
        CoinsDroppedThisLevel = SaveSystemHelper.get_int(COINS_DROPPED_THIS_LEVEL_SAVE_KEY, 0);
        CoinsDroppedLifetime = SaveSystemHelper.get_int(COINS_DROPPED_LIFETIME_SAVE_KEY, 0);
        CoinsDroppedThisVersion = SaveSystemHelper.get_int(COINS_DROPPED_THIS_VERSION_SAVE_KEY, 0);
        XpEarnedThisLevel = SaveSystemHelper.get_int(XP_EARNED_THIS_LEVEL_SAVE_KEY, 0);
        XpEarnedLifetime = SaveSystemHelper.get_int(XP_EARNED_LIFETIME_SAVE_KEY, 0);
        DozerDollarsEarnedThisLevel = SaveSystemHelper.get_int(DOZER_DOLLARS_EARNED_THIS_LEVEL_SAVE_KEY, 0);
        DozerDollarsEarnedLifetime = SaveSystemHelper.get_int(DOZER_DOLLARS_EARNED_LIFETIME_SAVE_KEY, 0);
        DozerDollarsSpentThisLevel = SaveSystemHelper.get_int(DOZER_DOLLARS_SPENT_THIS_LEVEL_SAVE_KEY, 0);
        DozerDollarsSpentLifetime = SaveSystemHelper.get_int(DOZER_DOLLARS_SPENT_LIFETIME_SAVE_KEY, 0);
        PrizesCollectedThisLevel = SaveSystemHelper.get_int(PRIZES_COLLECTED_THIS_LEVEL_SAVE_KEY, 0);
        PrizesCollectedLifetime = SaveSystemHelper.get_int(PRIZES_COLLECTED_LIFETIME_SAVE_KEY, 0);
        PrizeLinesCompletedThisLevel = SaveSystemHelper.get_int(PRIZE_LINES_COMPLETED_THIS_LEVEL_SAVE_KEY, 0);
        PrizeLinesCompletedLifetime = SaveSystemHelper.get_int(PRIZE_LINES_COMPLETED_LIFETIME_SAVE_KEY, 0);
        PurchasesCompletedThisLevel = SaveSystemHelper.get_int(PURCHASES_COMPLETED_THIS_LEVEL_SAVE_KEY, 0);
        PurchasesCompletedLifetime = SaveSystemHelper.get_int(PURCHASES_COMPLETED_LIFETIME_SAVE_KEY, 0);
        VideoAdsCompletedThisLevel = SaveSystemHelper.get_int(VIDEO_ADS_COMPLETED_THIS_LEVEL_SAVE_KEY, 0);
        VideoAdsCompletedLifetime = SaveSystemHelper.get_int(VIDEO_ADS_COMPLETED_LIFETIME_SAVE_KEY, 0);
        PuzzleBoardsCompletedLifetime = SaveSystemHelper.get_int(PUZZLE_BOARDS_COMPLETED_LIFETIME_SAVE_KEY, 0);
        CommonPrizesEverCollected = SaveSystemHelper.get_int(COMMON_PRIZES_COLLECTED_LIFETIME_SAVE_KEY, 0);
        UncommonPrizesEverCollected = SaveSystemHelper.get_int(UNCOMMON_PRIZES_COLLECTED_LIFETIME_SAVE_KEY, 0);
        RarePrizesEverCollected = SaveSystemHelper.get_int(RARE_PRIZES_COLLECTED_LIFETIME_SAVE_KEY, 0);
        SuperRarePrizesEverCollected = SaveSystemHelper.get_int(SUPER_RARE_PRIZES_COLLECTED_LIFETIME_SAVE_KEY, 0);
        CoinsDroppedSinceLastRarePrize = SaveSystemHelper.get_int(COINS_DROPPED_SINCE_LAST_RARE_PRIZE_SAVE_KEY, 0);
        TimeLastIAPWasMade = SaveSystemHelper.get_date(DATE_LAST_IAP_WAS_MADE_SAVE_KEY, DateTime.Now);
        CommonTreasureCollectedLifetime = SaveSystemHelper.get_int(KOMPU_GACHA_COMMON_TREASURE_LIFETIME_SAVE_KEY, 0);
        UncommonTreasureCollectedLifetime = SaveSystemHelper.get_int(KOMPU_GACHA_UNCOMMON_TREASURE_LIFETIME_SAVE_KEY, 0);
        RareTreasureCollectedLifetime = SaveSystemHelper.get_int(KOMPU_GACHA_RARE_TREASURE_LIFETIME_SAVE_KEY, 0);
        CoinWallActivationsLifetime = SaveSystemHelper.get_int(COIN_WALL_ACTIVATIONS_LIFETIME_SAVE_KEY, 0);
        SlotMiniGameConsumablesLifetime = SaveSystemHelper.get_int(SLOT_MINIGAME_CONSUMABLES_LIFETIME_SAVE_KEY, 0);
        JackpotSlotMachineSpinsEarnedLifetime = SaveSystemHelper.get_int(JACKPOT_SLOT_MACHINE_SPINS_EARNED_LIFETIME_SAVE_KEY, 0);
        // With no saved value yet, the lifetime count starts from the spins already held; for
        // example, a player holding 3 spins with no key starts at 3. This reads
        // PlayerResourceManager.Instance, so that manager must be ready before init runs.
        SpinWheelSpinsEarnedLifetime = SaveSystemHelper.get_int(SPIN_WHEEL_SPINS_EARNED_LIFETIME_SAVE_KEY, PlayerResourceManager.Instance.get_amount(PlayerResourceType.SpinWheelSpins));
        ScratchOffCoinsCollectedLifetime = SaveSystemHelper.get_int(SCRATCH_OFF_COINS_COLLECTED_LIFETIME_SAVE_KEY, 0);
        OneCoinDropsPerPlowPushNormalThisLevel = SaveSystemHelper.get_int(ONE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY, 0);
        TwoCoinDropsPerPlowPushNormalThisLevel = SaveSystemHelper.get_int(TWO_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY, 0);
        ThreeCoinDropsPerPlowPushNormalThisLevel = SaveSystemHelper.get_int(THREE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY, 0);
        FourCoinDropsPerPlowPushNormalThisLevel = SaveSystemHelper.get_int(FOUR_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY, 0);
        FivePlusCoinDropsPerPlowPushNormalThisLevel = SaveSystemHelper.get_int(FIVE_PLUS_COIN_DROPS_PER_PLOW_NORMAL_PUSH_THIS_LEVEL_SAVE_KEY, 0);
        OneCoinDropsPerPlowPushNormalLifetime = SaveSystemHelper.get_int(ONE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY, 0);
        TwoCoinDropsPerPlowPushNormalLifetime = SaveSystemHelper.get_int(TWO_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY, 0);
        ThreeCoinDropsPerPlowPushNormalLifetime = SaveSystemHelper.get_int(THREE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY, 0);
        FourCoinDropsPerPlowPushNormalLifetime = SaveSystemHelper.get_int(FOUR_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY, 0);
        FivePlusCoinDropsPerPlowPushNormalLifetime = SaveSystemHelper.get_int(FIVE_PLUS_COIN_DROPS_PER_PLOW_NORMAL_PUSH_LIFETIME_SAVE_KEY, 0);
        OneCoinDropsPerPlowPushLowThisLevel = SaveSystemHelper.get_int(ONE_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY, 0);
        TwoCoinDropsPerPlowPushLowThisLevel = SaveSystemHelper.get_int(TWO_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY, 0);
        ThreeCoinDropsPerPlowPushLowThisLevel = SaveSystemHelper.get_int(THREE_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY, 0);
        FourCoinDropsPerPlowPushLowThisLevel = SaveSystemHelper.get_int(FOUR_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY, 0);
        FivePlusCoinDropsPerPlowPushLowThisLevel = SaveSystemHelper.get_int(FIVE_PLUS_COIN_DROPS_PER_PLOW_LOW_PUSH_THIS_LEVEL_SAVE_KEY, 0);
        OneCoinDropsPerPlowPushLowLifetime = SaveSystemHelper.get_int(ONE_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY, 0);
        TwoCoinDropsPerPlowPushLowLifetime = SaveSystemHelper.get_int(TWO_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY, 0);
        ThreeCoinDropsPerPlowPushLowLifetime = SaveSystemHelper.get_int(THREE_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY, 0);
        FourCoinDropsPerPlowPushLowLifetime = SaveSystemHelper.get_int(FOUR_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY, 0);
        FivePlusCoinDropsPerPlowPushLowLifetime = SaveSystemHelper.get_int(FIVE_PLUS_COIN_DROPS_PER_PLOW_LOW_PUSH_LIFETIME_SAVE_KEY, 0);

        // The array is always created at full length, and the saved string fills only its first
        // slots.
        PremiumCurrencyHistory = new string[MAX_NUM_HISTORY];
        string premium_history_str = SaveSystem.get_string(PREMIUM_CURRENCY_HISTORY_SAVE_KEY);
        // For example, a saved string "a|b|c|||" splits into a, b, c and empty pieces. Only the
        // three non-empty pieces are copied, which leaves the index at 3.
        string[] premium_history = premium_history_str.Split('|');
        foreach (string entry in premium_history)
        {
            // Skipping empty pieces drops the null slots that save wrote as empty text, so the
            // stored entries land packed from index 0.
            if (!string.IsNullOrEmpty(entry))
            {
                // The index is not zeroed here. It starts from its initial 0 because init lets
                // load run only once.
                PremiumCurrencyHistory[s_currency_premium_history_index++] = entry;
            }
        }

        IAPHistory = new string[MAX_NUM_HISTORY];
        string history_str = SaveSystem.get_string(IAP_HISTORY_SAVE_KEY);
        // Same rebuild as the premium history: non-empty pieces are packed from slot 0, and
        // s_iap_history_index ends at their count.
        string[] history = history_str.Split('|');
        foreach(string entry in history)
        {
            if (!string.IsNullOrEmpty(entry))
            {
                IAPHistory[s_iap_history_index++] = entry;
            }
        }

        // Outside Platforms.IsHaunted these four counters are neither read here nor written by
        // save. They stay at zero in memory, and any stored values are left as they are.
        if (Platforms.IsHaunted)
        {
            FullMoonTimesBought = SaveSystemHelper.get_int(FULL_MOON_TIMES_BOUGHT_SAVE_KEY, 0);
            ScratchOffStarts = SaveSystemHelper.get_int(SCRATCH_OFF_STARTS_SAVE_KEY, 0);
            ScratchOffReplays = SaveSystemHelper.get_int(SCRATCH_OFF_REPLAYS_SAVE_KEY, 0);
            ScratchOffChestsOpened = SaveSystemHelper.get_int(SCRATCH_OFF_CHESTS_OPENED_SAVE_KEY, 0);
        }
    }

    /// <summary>
    /// Writes every persisted counter and both histories; the ...ThisSession counters and
    /// s_dropped_coins are not stored. Called from the before-save listener and after each level
    /// change.
    /// </summary>
    private static void save()
    {
        SaveSystemHelper.set_float(TIME_LAST_LEVEL_CHANGE_SAVE_KEY, TimeLastLevelChanged);
        SaveSystemHelper.set_int(COINS_EARNED_THIS_LEVEL_SAVE_KEY, CoinsEarnedThisLevel);
        SaveSystemHelper.set_int(COINS_EARNED_LIFETIME_SAVE_KEY, CoinsEarnedLifetime);
        SaveSystemHelper.set_int(TOTAL_OFFERWALLS_COMPLETED_THIS_LEVEL_SAVE_KEY,
            TotalOfferwallsCompletedThisLevel);
        SaveSystemHelper.set_int(TOTAL_OFFERWALLS_COMPLETED_LIFETIME_SAVE_KEY, TotalOfferwallsCompletedLifetime);
        SaveSystemHelper.set_int(COIN_OFFERWALLS_COMPLETED_THIS_LEVEL_SAVE_KEY,
            CoinOfferwallsCompletedThisLevel);
        SaveSystemHelper.set_int(COIN_OFFERWALLS_COMPLETED_LIFETIME_SAVE_KEY, CoinOfferwallsCompletedLifetime);
        SaveSystemHelper.set_int(PREMIUM_OFFERWALLS_COMPLETED_THIS_LEVEL_SAVE_KEY,
            PremiumOfferwallsCompletedThisLevel);
        SaveSystemHelper.set_int(PREMIUM_OFFERWALLS_COMPLETED_LIFETIME_SAVE_KEY,
            PremiumOfferwallsCompletedLifetime);
        SaveSystemHelper.set_int(COINS_EARNED_OFFERWALL_THIS_LEVEL_SAVE_KEY, CoinsEarnedOfferwallThisLevel);
        SaveSystemHelper.set_int(COINS_EARNED_OFFERWALL_LIFETIME_SAVE_KEY, CoinsEarnedOfferwallLifetime);
        SaveSystemHelper.set_int(COINS_DROPPED_THIS_LEVEL_SAVE_KEY, CoinsDroppedThisLevel);
        SaveSystemHelper.set_int(COINS_DROPPED_LIFETIME_SAVE_KEY, CoinsDroppedLifetime);
        SaveSystemHelper.set_int(COINS_DROPPED_THIS_VERSION_SAVE_KEY, CoinsDroppedThisVersion);
        SaveSystemHelper.set_int(XP_EARNED_THIS_LEVEL_SAVE_KEY, XpEarnedThisLevel);
        SaveSystemHelper.set_int(XP_EARNED_LIFETIME_SAVE_KEY, XpEarnedLifetime);
        SaveSystemHelper.set_int(DOZER_DOLLARS_EARNED_THIS_LEVEL_SAVE_KEY, DozerDollarsEarnedThisLevel);
        SaveSystemHelper.set_int(DOZER_DOLLARS_EARNED_LIFETIME_SAVE_KEY, DozerDollarsEarnedLifetime);
        SaveSystemHelper.set_int(DOZER_DOLLARS_SPENT_THIS_LEVEL_SAVE_KEY, DozerDollarsSpentThisLevel);
        SaveSystemHelper.set_int(DOZER_DOLLARS_SPENT_LIFETIME_SAVE_KEY, DozerDollarsSpentLifetime);
        SaveSystemHelper.set_int(PRIZES_COLLECTED_THIS_LEVEL_SAVE_KEY, PrizesCollectedThisLevel);
        SaveSystemHelper.set_int(PRIZES_COLLECTED_LIFETIME_SAVE_KEY, PrizesCollectedLifetime);
        SaveSystemHelper.set_int(PRIZE_LINES_COMPLETED_THIS_LEVEL_SAVE_KEY, PrizeLinesCompletedThisLevel);
        SaveSystemHelper.set_int(PRIZE_LINES_COMPLETED_LIFETIME_SAVE_KEY, PrizeLinesCompletedLifetime);
        SaveSystemHelper.set_int(PURCHASES_COMPLETED_THIS_LEVEL_SAVE_KEY, PurchasesCompletedThisLevel);
        SaveSystemHelper.set_int(PURCHASES_COMPLETED_LIFETIME_SAVE_KEY, PurchasesCompletedLifetime);
        SaveSystemHelper.set_int(VIDEO_ADS_COMPLETED_THIS_LEVEL_SAVE_KEY, VideoAdsCompletedThisLevel);
        SaveSystemHelper.set_int(VIDEO_ADS_COMPLETED_LIFETIME_SAVE_KEY, VideoAdsCompletedLifetime);
        SaveSystemHelper.set_int(PUZZLE_BOARDS_COMPLETED_LIFETIME_SAVE_KEY, PuzzleBoardsCompletedLifetime);
        SaveSystemHelper.set_int(COMMON_PRIZES_COLLECTED_LIFETIME_SAVE_KEY, CommonPrizesEverCollected);
        SaveSystemHelper.set_int(UNCOMMON_PRIZES_COLLECTED_LIFETIME_SAVE_KEY, UncommonPrizesEverCollected);
        SaveSystemHelper.set_int(RARE_PRIZES_COLLECTED_LIFETIME_SAVE_KEY, RarePrizesEverCollected);
        SaveSystemHelper.set_int(SUPER_RARE_PRIZES_COLLECTED_LIFETIME_SAVE_KEY, SuperRarePrizesEverCollected);
        SaveSystemHelper.set_int(COINS_DROPPED_SINCE_LAST_RARE_PRIZE_SAVE_KEY, CoinsDroppedSinceLastRarePrize);
        // The date goes out as text and comes back in load through SaveSystemHelper.get_date.
        SaveSystemHelper.set_string(DATE_LAST_IAP_WAS_MADE_SAVE_KEY, TimeLastIAPWasMade.ToString());
        SaveSystemHelper.set_int(KOMPU_GACHA_COMMON_TREASURE_LIFETIME_SAVE_KEY, CommonTreasureCollectedLifetime);
        SaveSystemHelper.set_int(KOMPU_GACHA_UNCOMMON_TREASURE_LIFETIME_SAVE_KEY, UncommonTreasureCollectedLifetime);
        SaveSystemHelper.set_int(KOMPU_GACHA_RARE_TREASURE_LIFETIME_SAVE_KEY, RareTreasureCollectedLifetime);
        SaveSystemHelper.set_int(COIN_WALL_ACTIVATIONS_LIFETIME_SAVE_KEY, CoinWallActivationsLifetime);
        SaveSystemHelper.set_int(SLOT_MINIGAME_CONSUMABLES_LIFETIME_SAVE_KEY, SlotMiniGameConsumablesLifetime);
        SaveSystemHelper.set_int(JACKPOT_SLOT_MACHINE_SPINS_EARNED_LIFETIME_SAVE_KEY, JackpotSlotMachineSpinsEarnedLifetime);
        SaveSystemHelper.set_int(SPIN_WHEEL_SPINS_EARNED_LIFETIME_SAVE_KEY, SpinWheelSpinsEarnedLifetime);
        SaveSystemHelper.set_int(SCRATCH_OFF_COINS_COLLECTED_LIFETIME_SAVE_KEY, ScratchOffCoinsCollectedLifetime);
        SaveSystemHelper.set_int(ONE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY, OneCoinDropsPerPlowPushNormalThisLevel);
        SaveSystemHelper.set_int(TWO_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY, TwoCoinDropsPerPlowPushNormalThisLevel);
        SaveSystemHelper.set_int(THREE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY, ThreeCoinDropsPerPlowPushNormalThisLevel);
        SaveSystemHelper.set_int(FOUR_COIN_DROPS_PER_PLOW_PUSH_NORMAL_THIS_LEVEL_SAVE_KEY, FourCoinDropsPerPlowPushNormalThisLevel);
        SaveSystemHelper.set_int(FIVE_PLUS_COIN_DROPS_PER_PLOW_NORMAL_PUSH_THIS_LEVEL_SAVE_KEY, FivePlusCoinDropsPerPlowPushNormalThisLevel);
        SaveSystemHelper.set_int(ONE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY, OneCoinDropsPerPlowPushNormalLifetime);
        SaveSystemHelper.set_int(TWO_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY, TwoCoinDropsPerPlowPushNormalLifetime);
        SaveSystemHelper.set_int(THREE_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY, ThreeCoinDropsPerPlowPushNormalLifetime);
        SaveSystemHelper.set_int(FOUR_COIN_DROPS_PER_PLOW_PUSH_NORMAL_LIFETIME_SAVE_KEY, FourCoinDropsPerPlowPushNormalLifetime);
        SaveSystemHelper.set_int(FIVE_PLUS_COIN_DROPS_PER_PLOW_NORMAL_PUSH_LIFETIME_SAVE_KEY, FivePlusCoinDropsPerPlowPushNormalLifetime);
        SaveSystemHelper.set_int(ONE_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY, OneCoinDropsPerPlowPushLowThisLevel);
        SaveSystemHelper.set_int(TWO_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY, TwoCoinDropsPerPlowPushLowThisLevel);
        SaveSystemHelper.set_int(THREE_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY, ThreeCoinDropsPerPlowPushLowThisLevel);
        SaveSystemHelper.set_int(FOUR_COIN_DROPS_PER_PLOW_PUSH_LOW_THIS_LEVEL_SAVE_KEY, FourCoinDropsPerPlowPushLowThisLevel);
        SaveSystemHelper.set_int(FIVE_PLUS_COIN_DROPS_PER_PLOW_LOW_PUSH_THIS_LEVEL_SAVE_KEY, FivePlusCoinDropsPerPlowPushLowThisLevel);
        SaveSystemHelper.set_int(ONE_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY, OneCoinDropsPerPlowPushLowLifetime);
        SaveSystemHelper.set_int(TWO_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY, TwoCoinDropsPerPlowPushLowLifetime);
        SaveSystemHelper.set_int(THREE_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY, ThreeCoinDropsPerPlowPushLowLifetime);
        SaveSystemHelper.set_int(FOUR_COIN_DROPS_PER_PLOW_PUSH_LOW_LIFETIME_SAVE_KEY, FourCoinDropsPerPlowPushLowLifetime);
        SaveSystemHelper.set_int(FIVE_PLUS_COIN_DROPS_PER_PLOW_LOW_PUSH_LIFETIME_SAVE_KEY, FivePlusCoinDropsPerPlowPushLowLifetime);
        // string.Join writes null slots as empty text, so a half-filled array produces runs of '|'
        // that load skips.
        SaveSystemHelper.set_string(PREMIUM_CURRENCY_HISTORY_SAVE_KEY, string.Join("|", PremiumCurrencyHistory));
        SaveSystemHelper.set_string(IAP_HISTORY_SAVE_KEY, string.Join("|", IAPHistory));

        // Mirrors the IsHaunted branch in load, so these four keys are only touched on that
        // platform.
        if (Platforms.IsHaunted)
        {
            SaveSystemHelper.set_int(FULL_MOON_TIMES_BOUGHT_SAVE_KEY, FullMoonTimesBought);
            SaveSystemHelper.set_int(SCRATCH_OFF_STARTS_SAVE_KEY, ScratchOffStarts);
            SaveSystemHelper.set_int(SCRATCH_OFF_REPLAYS_SAVE_KEY, ScratchOffReplays);
            SaveSystemHelper.set_int(SCRATCH_OFF_CHESTS_OPENED_SAVE_KEY, ScratchOffChestsOpened);
        }
    }


    /// <summary>
    /// Hooked to Main.on_before_save_event in init, so every save Main makes includes the current
    /// counters.
    /// </summary>
    private static void on_before_save_listener()
    {
        save();
    }

    /// <summary>
    /// Handles coin and spin-wheel changes; premium currency goes through
    /// on_player_resource_changed_event instead. Spin-wheel gains are counted before the Debug
    /// check, so debug grants add to SpinWheelSpinsEarnedLifetime, while the coin statistics ignore
    /// Debug changes.
    /// </summary>
    private static void on_player_resource_changed_listener(
        PlayerResourceType resource_type,
        int amount,
        int delta,
        PlayerResourceChangeType change_type,
        string metrics_source,
        string metrics_id
    )
    {
        if (resource_type == PlayerResourceType.SpinWheelSpins && delta > 0)
        {
            try
            {
                // checked turns an overflow into an exception, and the catch pins the total at
                // int.MaxValue. For example, a total of int.MaxValue - 2 plus a delta of 5 becomes
                // int.MaxValue instead of wrapping to a negative number.
                SpinWheelSpinsEarnedLifetime = checked(SpinWheelSpinsEarnedLifetime + delta);
            }
            catch (Exception)
            {
                SpinWheelSpinsEarnedLifetime = int.MaxValue;
            }
        }

        if (change_type == PlayerResourceChangeType.Debug)
        {
            return;
        }

        if (resource_type == PlayerResourceType.PrimaryCurrency)
        {
            // Only gains count as earned. Coin losses reach the else branch, and only the CoinDrop
            // ones are counted there.
            if (delta > 0)
            {
                CoinsEarnedThisLevel += delta;
                CoinsEarnedThisSession += delta;
                CoinsEarnedLifetime += delta;

                // A coin offerwall reward raises the shared offerwall total and the coin-only
                // offerwall count by one each, and adds the reward to the offerwall coin totals.
                // For example, a 500-coin reward adds 1, 1 and 500 in every scope.
                if (change_type == PlayerResourceChangeType.OfferWall)
                {
                    TotalOfferwallsCompletedThisLevel++;
                    TotalOfferwallsCompletedThisSession++;
                    TotalOfferwallsCompletedLifetime++;

                    CoinOfferwallsCompletedThisLevel++;
                    CoinOfferwallsCompletedThisSession++;
                    CoinOfferwallsCompletedLifetime++;

                    CoinsEarnedOfferwallThisLevel += delta;
                    CoinsEarnedOfferwallThisSession += delta;
                    CoinsEarnedOfferwallLifetime += delta;
                }
            }
            else if (0 > delta && change_type == PlayerResourceChangeType.CoinDrop)
            {
                try
                {
                    // delta is negative for a drop, so multiplying by -1 adds its size; for
                    // example, delta -3 raises the count by 3.
                    CoinsDroppedSinceLastRarePrize = checked(CoinsDroppedSinceLastRarePrize + (delta * -1));
                }
                catch (Exception)
                {
                    CoinsDroppedSinceLastRarePrize = int.MaxValue;
                }
            }
        }
    }

    /// <summary>
    /// Only basic-category coins are counted here, but every coin is tracked in s_dropped_coins so
    /// the plow listener can count it later.
    /// </summary>
    private static void on_coin_dropped_listener(Coin coin)
    {
        if (coin.IsCategoryBasicCoin)
        {
            CoinsDroppedThisLevel++;
            CoinsDroppedThisSession++;
            CoinsDroppedLifetime++;
            CoinsDroppedThisVersion++;
        }

        s_dropped_coins.Add(coin);
    }


    private static void on_xp_changed_listener(int amount, int delta)
    {
        // Adds delta to all three XP scopes as Progression reports it.
        XpEarnedThisLevel += delta;
        XpEarnedThisSession += delta;
        XpEarnedLifetime += delta;
    }

    /// <summary>
    /// Premium currency handler, reached through the lambda in init. Gains go to the earned
    /// counters and, for OfferWall, also to the offerwall counters; losses go to the spent
    /// counters. Every call, including zero deltas and Debug changes, appends a history entry.
    /// </summary>
    private static void on_player_resource_changed_event(
        PlayerResourceType resource_type,
        int amount,
        int delta,
        PlayerResourceChangeType source
    )
    {
        if (resource_type != PlayerResourceType.PremiumCurrency)
        {
            return;
        }

        if (delta < 0)
        {
            DozerDollarsSpentThisLevel += delta;
            DozerDollarsSpentThisSession += delta;
            DozerDollarsSpentLifetime += delta;
        }
        else if (0 < delta)
        {
            DozerDollarsEarnedThisLevel += delta;
            DozerDollarsEarnedThisSession += delta;
            DozerDollarsEarnedLifetime += delta;

            // Mirrors the coin offerwall path: the shared total and the premium-only count go up
            // by one and the reward is added. For example, 20 premium from an offerwall adds 1, 1
            // and 20 in every scope.
            if (source == PlayerResourceChangeType.OfferWall)
            {
                TotalOfferwallsCompletedThisLevel++;
                TotalOfferwallsCompletedThisSession++;
                TotalOfferwallsCompletedLifetime++;

                PremiumOfferwallsCompletedThisLevel++;
                PremiumOfferwallsCompletedThisSession++;
                PremiumOfferwallsCompletedLifetime++;

                PremiumEarnedOfferwallThisLevel += delta;
                PremiumEarnedOfferwallThisSession += delta;
                PremiumEarnedOfferwallLifetime += delta;
            }
        }

        // Runs for every premium change, including a delta of 0, which neither branch above counts
        // but which is still logged with the spent template.
        update_premium_currency_history(delta, source.ToString());
    }

    /// <summary>
    /// Appends one formatted line to PremiumCurrencyHistory. Until the last slot is reached,
    /// entries fill the slots in order and the index advances. From then on, each entry builds a
    /// new array with slots 1 to 99 moved down to 0 to 98, which drops the entry in slot 0, and
    /// writes the new entry into slot 99 while the index stays at 99.
    /// </summary>
    private static void update_premium_currency_history(int delta, string type)
    {
        // The clamp brings an index of 100, which load produces after reading 100 saved entries,
        // back to 99. The write then goes through the shifting path instead of past the end of the
        // array.
        s_currency_premium_history_index = UnityEngine.Mathf.Clamp(s_currency_premium_history_index, 0, MAX_NUM_HISTORY - 1);
        // The bracketed balance is read from PlayerResourceManager at the time of this call, not
        // taken from the event's amount argument.
        string info = string.Format(delta > 0 ? PREMIUM_CURRENCY_TEMPLATE_EARNED : PREMIUM_CURRENCY_TEMPLATE_SPENT, delta, type, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PremiumCurrency));
        
        if (s_currency_premium_history_index == MAX_NUM_HISTORY - 1)
        {
            string[] new_premium_history = new string[MAX_NUM_HISTORY];

            // Copying 99 elements from source index 1 moves slots 1 to 99 into slots 0 to 98 of
            // the new array.
            Array.Copy(PremiumCurrencyHistory, 1, new_premium_history, 0, MAX_NUM_HISTORY - 1);

            // The array is replaced instead of shifted in place, so a caller still holding the old
            // PremiumCurrencyHistory array keeps seeing the old contents.
            PremiumCurrencyHistory = new_premium_history;
            PremiumCurrencyHistory[s_currency_premium_history_index] = info;
        }
        else
        {
            PremiumCurrencyHistory[s_currency_premium_history_index++] = info;
        }
    }


    /// <summary>
    /// Every collectable raises the three general prize counters. Only ItemTypePrize instances add
    /// to a rarity count and clear CoinsDroppedSinceLastRarePrize.
    /// </summary>
    private static void on_prize_collected_listener(ItemCollectable prize, int xp_earned, bool rescued_from_gutter)
    {
        // Update happy go getter stats
        PrizesCollectedThisLevel++;
        PrizesCollectedThisSession++;
        PrizesCollectedLifetime++;

        // Update random stats
        ItemTypePrize item_prize = prize as ItemTypePrize;

        if (null != item_prize)
        {
            // Unlike the other checked counters in this class, an overflow here is swallowed
            // without setting int.MaxValue, so the count stays at its current value.
            try
            {
                // Rarity is tested as bit flags in the order Common, Uncommon, Rare, SuperRare,
                // and only the first match counts. For example, a value with both Uncommon and
                // Rare set adds to UncommonPrizesEverCollected only.
                if ((item_prize.Rarity & Rarity.Common) != 0)
                {
                    CommonPrizesEverCollected = checked(CommonPrizesEverCollected + 1);
                }
                else if ((item_prize.Rarity & Rarity.Uncommon) != 0)
                {
                    UncommonPrizesEverCollected = checked(UncommonPrizesEverCollected + 1);
                }
                else if ((item_prize.Rarity & Rarity.Rare) != 0)
                {
                    RarePrizesEverCollected = checked(RarePrizesEverCollected + 1);
                }
                else if ((item_prize.Rarity & Rarity.SuperRare) != 0)
                {
                    SuperRarePrizesEverCollected = checked(SuperRarePrizesEverCollected + 1);
                }
            }
            catch (Exception)
            {
            }

            // Set after the rarity tally for any ItemTypePrize, whatever its rarity flags.
            CoinsDroppedSinceLastRarePrize = 0;
        }
    }

    /// <summary>
    /// Counts newly completed prize lines from the level difference. For example, going from 2 to 5
    /// adds 3 to each scope, while an equal or lower current level adds nothing.
    /// </summary>
    private static void on_prize_bonus_level_changed_listener(string type, int previous_level, int current_level)
    {
        int deltaCollectableLevelsCompleted = current_level - previous_level;

        if (deltaCollectableLevelsCompleted > 0)
        {
            PrizeLinesCompletedThisLevel += deltaCollectableLevelsCompleted;
            PrizeLinesCompletedThisSession += deltaCollectableLevelsCompleted;
            PrizeLinesCompletedLifetime += deltaCollectableLevelsCompleted;
        }
    }

    /// <summary>
    /// Each successful purchase bumps all three purchase counts, stamps the local time and logs the
    /// offer name as a success.
    /// </summary>
    private static void on_purchase_successful_listener(IAPOffer offer)
    {
        PurchasesCompletedThisLevel++;
        PurchasesCompletedThisSession++;
        PurchasesCompletedLifetime++;
        TimeLastIAPWasMade = DateTime.Now;

        update_iap_history(offer.Name, true);
    }

    /// <summary>
    /// A failed purchase changes no counter; only the reason text goes into the IAP history.
    /// </summary>
    private static void on_purchase_failed_listener(string reason)
    {
        update_iap_history(reason, false);
    }

    /// <summary>
    /// Uses the same bounded scheme as update_premium_currency_history. Entries fill slots 0 to 98
    /// in order; after that, each entry copies slots 1 to 99 down into a fresh array and is written
    /// at slot 99.
    /// </summary>
    private static void update_iap_history(string info, bool success)
    {
        s_iap_history_index = UnityEngine.Mathf.Clamp(s_iap_history_index, 0, MAX_NUM_HISTORY - 1);
        // For example, a failure with the reason "cancelled" is stored as "Purchase Failed -
        // cancelled".
        string entry = string.Format("Purchase {0} - {1}", success ? "Succeeded" : "Failed", info);

        if (s_iap_history_index == MAX_NUM_HISTORY - 1)
        {
            string[] new_iap_history = new string[MAX_NUM_HISTORY];

            Array.Copy(IAPHistory, 1, new_iap_history, 0, MAX_NUM_HISTORY - 1);

            IAPHistory = new_iap_history;
            IAPHistory[s_iap_history_index] = entry;
        }
        else
        {
            IAPHistory[s_iap_history_index++] = entry;
        }
    }

    /// <summary>
    /// Counts every completed incentive video, whatever the placement or reward type.
    /// </summary>
    private static void on_video_complete_listener(IncentVideoPlacement placement, IncentiveRewardType reward_type)
    {
        VideoAdsCompletedThisLevel++;
        VideoAdsCompletedThisSession++;
        VideoAdsCompletedLifetime++;
    }

    private static void on_puzzle_board_completed_listener(
        string puzzle_board_id,
        int reward_coins,
        int reward_xp,
        int reward_dozer_dollars,
        string metrics_id,
        int mastery_tier
    )
    {
        // Only a lifetime count is kept for puzzle boards; none of the reward values passed in is
        // recorded.
        PuzzleBoardsCompletedLifetime++;
    }

    private static void on_full_moon_time_purchased_listener(float time)
    {
        // Counts purchases of full moon time, not the amount of time bought.
        FullMoonTimesBought++;
    }

    private static void on_scratch_off_played_listener(bool new_game)
    {
        // true counts a fresh start and false a replay. These counts are saved only on
        // Platforms.IsHaunted.
        if (new_game)
        {
            ScratchOffStarts++;
        }
        else
        {
            ScratchOffReplays++;
        }
    }

    private static void on_scratch_off_chest_collected_listener(int reward_tier)
    {
        // Counts one chest per call, whatever the reward tier.
        ScratchOffChestsOpened++;
    }

    private static void on_kompu_gacha_treasure_collected_listener(KompuGacha.Treasure treasure_received)
    {
        // Treasure values other than Rare, Uncommon and Common fall through the switch and are not
        // counted.
        switch (treasure_received)
        {
            case KompuGacha.Treasure.Rare:
                RareTreasureCollectedLifetime++;
                break;

            case KompuGacha.Treasure.Uncommon:
                UncommonTreasureCollectedLifetime++;
                break;

            case KompuGacha.Treasure.Common:
                CommonTreasureCollectedLifetime++;
                break;
        }
    }
    private static void on_coin_wall_activated_listener()
    {
        try
        {
            // Saturating increment: once the count reaches int.MaxValue it stays there instead of
            // wrapping.
            CoinWallActivationsLifetime = checked(CoinWallActivationsLifetime + 1);
        }
        catch (Exception)
        {
            CoinWallActivationsLifetime = int.MaxValue;
        }
    }

    private static void on_puzzle_piece_guttered_listener(string board_id, string piece_id, string metrics_id)
    {
        // Forwards to the helper without the metrics id.
        increase_puzzle_piece_guttered_total(board_id, piece_id);
    }

    /// <summary>
    /// Reads and writes directly against the save system, so each guttered piece has its own
    /// persistent counter that does not wait for the before-save event. For example, the third
    /// gutter of a piece reads 2 and stores 3.
    /// </summary>
    private static void increase_puzzle_piece_guttered_total(string board_id, string piece_id)
    {
        string key = SPECIFIC_PUZZLE_PIECE_GUTTERED_SAVE_KEY + board_id + piece_id;
        int stat = SaveSystemHelper.get_int(key, 0);

        try
        {
            stat = checked(stat + 1);
        }
        catch (Exception)
        {
            stat = int.MaxValue;
        }

        SaveSystemHelper.set_int(key, stat);
    }

    /// <summary>
    /// Reads the same combined key the helper writes, so a piece that was never guttered returns 0.
    /// </summary>
    public static int get_puzzle_piece_guttered_total(string board_id, string piece_id)
    {
        return SaveSystemHelper.get_int(SPECIFIC_PUZZLE_PIECE_GUTTERED_SAVE_KEY + board_id + piece_id, 0);
    }

    private static void on_slot_minigame_consumables_gained_listener(int consumables_gained)
    {
        try
        {
            // Adds one per gain event, with the same int.MaxValue cap as the other checked
            // counters.
            SlotMiniGameConsumablesLifetime = checked(SlotMiniGameConsumablesLifetime + 1);
        }
        catch (Exception)
        {
            SlotMiniGameConsumablesLifetime = int.MaxValue;
        }
    }

    private static void on_jackpot_slot_machine_spins_earned_listener(int spins_delta)
    {
        // Only positive changes count as earned spins; zero or negative deltas return before the
        // sum.
        if (spins_delta <= 0)
        {
            return;
        }

        try
        {
            JackpotSlotMachineSpinsEarnedLifetime = checked(JackpotSlotMachineSpinsEarnedLifetime + spins_delta);
        }
        catch (Exception)
        {
            JackpotSlotMachineSpinsEarnedLifetime = int.MaxValue;
        }
    }

    private static void on_scratch_off_coins_collected_listener(int coins_collected)
    {
        try
        {
            // Adds the collected amount with the int.MaxValue cap. This listener is attached only
            // if ScratchOffManager.SystemEnabled was true during init.
            ScratchOffCoinsCollectedLifetime = checked(ScratchOffCoinsCollectedLifetime + coins_collected);
        }
        catch (Exception)
        {
            ScratchOffCoinsCollectedLifetime = int.MaxValue;
        }
    }

    /// <summary>
    /// When the plow reaches full extension, each tracked coin whose z is at or below the plow's
    /// bottom-centre z counts as moved by this push and leaves the list, while coins further out
    /// stay for later pushes. The count picks a bucket of 1, 2, 3, 4 or 5+, and the wallet balance
    /// at that moment picks Low or Normal.
    /// </summary>
    public static void on_plow_fully_extended_listener(Plow plow)
    {
        float plowCenterBottomWorldZ = plow.PlowCenterBottomWorldPosition.z;
        int numCoinDropsForThisPush = 0;

        // Iterate backwards so that we can remove items as we go in case our reference has been destroyed, either from being merged or from being micro washed
        for (int i = s_dropped_coins.Count - 1; 0 <= i; --i)
        {
            // Null entries are removed without being counted toward this push.
            if (null == s_dropped_coins[i])
            {
                // Safety clear
                s_dropped_coins.RemoveAt(i);
                continue;
            }
            else if (s_dropped_coins[i].transform.position.z <= plowCenterBottomWorldZ)
            {
                // If there are no other pushes holding a reference to this drop, remove it from the list
                s_dropped_coins.RemoveAt(i);
                ++numCoinDropsForThisPush;
            }
        }

        // If the plow pushed at least one coin then try and update the stat
        if(0 != numCoinDropsForThisPush)
        {
            // The balance is read once, after counting. For example, 3 coins pushed with 4 coins
            // held goes to the ThreeCoin Low buckets, and with 40 held to the ThreeCoin Normal
            // buckets.
            int numCoinsInWallet = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency);

            if (numCoinDropsForThisPush == 1)
            {
                if (numCoinsInWallet <= COIN_DROPS_PER_PLOW_PUSH_LOW_THRESHOLD)
                {
                    ++OneCoinDropsPerPlowPushLowThisLevel;
                    ++OneCoinDropsPerPlowPushLowLifetime;
                }
                else
                {
                    ++OneCoinDropsPerPlowPushNormalThisLevel;
                    ++OneCoinDropsPerPlowPushNormalLifetime;
                }
            }
            else if (numCoinDropsForThisPush == 2)
            {
                if (numCoinsInWallet <= COIN_DROPS_PER_PLOW_PUSH_LOW_THRESHOLD)
                {
                    ++TwoCoinDropsPerPlowPushLowThisLevel;
                    ++TwoCoinDropsPerPlowPushLowLifetime;
                }
                else
                {
                    ++TwoCoinDropsPerPlowPushNormalThisLevel;
                    ++TwoCoinDropsPerPlowPushNormalLifetime;
                }
            }
            else if (numCoinDropsForThisPush == 3)
            {
                if (numCoinsInWallet <= COIN_DROPS_PER_PLOW_PUSH_LOW_THRESHOLD)
                {
                    ++ThreeCoinDropsPerPlowPushLowThisLevel;
                    ++ThreeCoinDropsPerPlowPushLowLifetime;
                }
                else
                {
                    ++ThreeCoinDropsPerPlowPushNormalThisLevel;
                    ++ThreeCoinDropsPerPlowPushNormalLifetime;
                }
            }
            else if (numCoinDropsForThisPush == 4)
            {
                if (numCoinsInWallet <= COIN_DROPS_PER_PLOW_PUSH_LOW_THRESHOLD)
                {
                    ++FourCoinDropsPerPlowPushLowThisLevel;
                    ++FourCoinDropsPerPlowPushLowLifetime;
                }
                else
                {
                    ++FourCoinDropsPerPlowPushNormalThisLevel;
                    ++FourCoinDropsPerPlowPushNormalLifetime;
                }
            }
            else
            {
                // Any count above four, for example 7, lands in the FivePlus buckets.
                if (numCoinsInWallet <= COIN_DROPS_PER_PLOW_PUSH_LOW_THRESHOLD)
                {
                    ++FivePlusCoinDropsPerPlowPushLowThisLevel;
                    ++FivePlusCoinDropsPerPlowPushLowLifetime;
                }
                else
                {
                    ++FivePlusCoinDropsPerPlowPushNormalThisLevel;
                    ++FivePlusCoinDropsPerPlowPushNormalLifetime;
                }
            }
        }
    }

    /// <summary>
    /// Keeps plow counting valid across conversions. If the old coin was still tracked, it is
    /// swapped for the new one so a later push counts the result; an untracked old coin leaves the
    /// list unchanged.
    /// </summary>
    public static void on_before_coin_converted_listener(Coin coin_to_convert, Coin new_coin)
    {
        // If any plow pushes are holding a reference to this coin replace that reference with the conversion result
        if (s_dropped_coins.Remove(coin_to_convert))
        {
            // The new coin is appended at the end, which does not matter because the plow listener
            // checks every entry.
            s_dropped_coins.Add(new_coin);
        }
    }
}
#pragma warning restore 648
#pragma warning restore 626
