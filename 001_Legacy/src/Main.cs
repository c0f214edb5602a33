using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using UnityEngine;
using CoreTech;
using Leanplum;
using Debug = UnityEngine.Debug;

// The central class for all other components in the game.
public class Main : MonoBehaviourSingleton<Main> {

    private UnityEngine.YieldInstruction m_wait_for_end_of_frame = new UnityEngine.WaitForEndOfFrame();

    // This identifier is stored in PlayerPrefs and holds the app version of the currently saved game.
    public const string APP_VERSION_SAVE_KEY = "Main.AppVersion";

    private const int APP_TARGET_FRAMERATE = 60;

    // Amount of time between auto saves.
    private const float SAVE_GAME_INTERVAL_SEC = 31.0f;

    // ABTest uservar value
    public const string PLAYER_PRIMARY_CURRENCY_VALUE = "Player.PrimaryCurrency.Value";
    public const string PLAYER_PREMIUM_CURRENCY_VALUE = "Player.PremiumCurrency.Value";
    public const string PLAYER_CURRENT_MACHINE = "Player.CurrentMachine";

    [SerializeField] private string m_app_name; // for anything that needs to know what kind of app this is
    public string AppName
    {
        get { return m_app_name; }
    }

    public static event Action on_before_save_event;
    public static event Action<float> on_initialized_event;
    public static event Action<float> on_first_draw_call_event;
    public static event Action<float> on_ping_finished_event;
    public static event Action<float> on_ping_timed_out_event;

    // Returns true if game saving is enabled and games will be written to the save slot.
    public bool EnableSaving { get; set; }

    private Timer m_save_game_timer = null;
    private float m_init_complete_time;
    private bool m_post_machine_load_has_run_once = false;
    // The game loads in two parts. The deferred part runs once, triggered by the welcome dialog being shown,
    // or after the first machine load for new players.
    private bool m_deffered_initializations_run_once = false;

    private int m_prior_player_primary_currency_value;
    private int m_prior_player_premium_currency_value;

    // Target that item bomb explosions fly towards.
    [SerializeField] private Transform m_item_bomb_explosion_target;

    private void Awake()
    {
        MonoBehaviourSingleton<Main>.Instance = this;
        if (Debug.isDebugBuild)
        {
            DebugManager.LogLevel = LogLevel.Info;
        }
#if UNITY_EDITOR
        validity_checks();
#endif
    }


    // Use this for initialization
    void Start()
    {
        init();
    }
    [Conditional("UNITY_EDITOR")]
    void validity_checks()
    {
        Utility.serialized_field_null_check(this);
    }
    [Conditional("UNITY_EDITOR")]
    void unit_tests()
    {

    }

    void Update()
    {
        Singleton<ItemHandler>.Instance.process_queues();

        if (m_save_game_timer != null)
        {
            m_save_game_timer.update();
        }
    }

    void init()
    {
        EnableSaving = true; // it is enabled by default
        StopwatchHelper.Start();

        DeviceUtilities.OnAdvertiserIDObtained += (id) => {
            if (Application.isEditor && !Metrics.Instance.Initialized) {
                Metrics.initialize(id, StateScript.IsNewPlayer, false);
            }
        };

        CloudSaveHandler.setup();

        // These need to come before everything so time is available.
        Singleton<TimeManager>.Instance.initialize();
        MetricsHeartbeat.Instance.initialize();
        Singleton<AccountsManager>.Instance.initialize();
        SocialGamesManager.Instance.init();
        Utility.VibrationEnabled = SaveSystemHelper.load_bool(GameSaveKeys.get_save_key(GameSaveKeys.Ids.VibrationEnabled), true);
        CoinDozerMetricsHandler.Instance.init();
        UIOverrideManager.Instance.init();
        GameTimeTracking.init();
        Singleton<LogoffTimeTracking>.Instance.init();

        StopwatchHelper.Start("CoreTech.TimerManager.init");
        TimerManager.init();
        StopwatchHelper.Stop("CoreTech.TimerManager.init");

        BonusSystem.Instance.init(); // must precede machine setup
        GameSpeed.init();
        Progression.Instance.init(); // must precede machine setup
        DialogManager.Instance.init();

        BoostManager.Instance.init();
        CollectionsManager.Instance.init();
        CoinManager.Instance.init();
        CoinManagerUI.Instance.init();

        // Resources must be setup before machine.
        PlayerResourceManager.Instance.init();
        PremiumCurrencyUI.Instance.init();
        Statistics.init();
        RegenManager.Instance.init();
        RegenManagerUI.Instance.init();
        OfferWallManagerCoinDozer.Instance.init();
        CollectionsManagerUI.Instance.init();

        // Must occur after everything that might send or recieve a messages.
        StateScript.Instance.init();

        DisplayValueManager.Instance.init();

        // must follow state script initialization as proxy is set
        sGame.Instance.init();

        Menus.Instance.init();
        InterstitialInfo.Instance.init();

        Physics.defaultSolverIterations = 4;

        Application.targetFrameRate = APP_TARGET_FRAMERATE;

        // Setup the auto save timer.
        m_save_game_timer = new Timer(null, null);
        m_save_game_timer.init_repeating_timer(SAVE_GAME_INTERVAL_SEC, delegate ()
        {
            save_game();
        });
        SessionManager.OnApplicationPauseEvent += on_pause_save_game_listener;
        SessionManager.OnApplicationQuitEvent += on_quit_save_game_listener;
        DialogWelcomeBack.on_welcome_back_displayed_event += on_welcome_back_displayed_listener;

        AssetBundleManager.setup();

        TutorialManager.Instance.init();
        SeasonalContentManager.Instance.init();
        ShopManager.Instance.init();
        ShopSaleManager.Instance.init();
        OfferPackManager.Instance.init();
        IncentiveManager.Instance.init();
        SpinWheelManager.Instance.init();
        FTUESpawnManager.Instance.init(); // loaded later for new players
        DialogWelcomeBack.new_player_init();
        LevelBonusManager.Instance.init();
        PuzzleManager.Instance.init(); // must be followed by post machine setup init for puzzle data
        CoinEffectPrizeBox.Instance.init();
        CraftingManager.Instance.init();
        ShakeSystem.Instance.init();
        Leaderboards.Instance.initialize();
        setup_machine();

        // Show player interaction after machine setup to prevent premature dialogs from appearing
        Menus.Instance.show_first_player_interaction();

        // debug
        if (Application.isEditor)
        {
            ABTestManager.debug_log_variable_values();
        }

        if (StateScript.IsNewPlayer)
        {
            HUDManager.Instance.init(); // With the delay of setting up the machine the HUD needs to be created earlier than before.
        }

        // We are now fully initialized.
        m_init_complete_time = Time.realtimeSinceStartup;
        Debug.Log("----- Main init finished ----- " + m_init_complete_time);
        GameHelper.wait_to_call(this, () =>
        {
            Automation.log("--- Game Initialized ---");
        });

        if (on_initialized_event != null)
        {
            on_initialized_event.Invoke(m_init_complete_time);
        }

        update_currency_user_attributes(true);

        GameHelper.wait_to_call(this, on_first_draw_call);

        StartCoroutine(ping_coroutine());

        StopwatchHelper.Stop();
    }
    private void on_first_draw_call()
    {
        float pre_first_draw_time = Time.realtimeSinceStartup;
        Debug.Log("Load Time: Game Load Complete: " + pre_first_draw_time, this);
        StopwatchHelper.Stop("Total time to first draw call");

        if (on_first_draw_call_event != null)
        {
            on_first_draw_call_event(pre_first_draw_time);
        }
    }
    private IEnumerator ping_coroutine()
    {
        float time_start = Time.realtimeSinceStartup;
        float max_time_allowed_secs = 10.0f;
        Ping ping = new Ping("8.8.8.8"); // google dns
        while (!ping.isDone && Time.realtimeSinceStartup - time_start < max_time_allowed_secs)
        {
            yield return m_wait_for_end_of_frame;
        }

        if (ping.isDone)
        {
            float ping_time_secs = Time.realtimeSinceStartup - time_start;
            Debug.Log(string.Format("Load Time: ping finished in {0} seconds", ping_time_secs), this);
            if (on_ping_finished_event != null)
            {
                on_ping_finished_event(ping_time_secs);
            }
        }
        else
        {
            Debug.Log(string.Format("Load Time: ping timed out after {0} seconds", max_time_allowed_secs), this);
            if (on_ping_timed_out_event != null)
            {
                on_ping_timed_out_event(max_time_allowed_secs);
            }
        }
    }

    // Setup logic for any particular machine.
    private void setup_machine()
    {
        StopwatchHelper.Start();
        Automation.log("--- Machine Setup Start ---");

        // Static setups for all machine
        Machine.static_init();

        // Machine Setup. This setups the Machine Config which is just a way to store references.
        Machine.on_drop_coin_button_event += CoinDropSystem.Instance.drop_coin;
        MachineProxy.on_post_machine_set_event += on_post_machine_set_listener;
        MachineProxy.set_current_machine(FindObjectOfType<Machine>());

        StopwatchHelper.Stop();
    }

    private IEnumerator deferred_initializations()
    {
        // Can only run once per device load.
        if (m_deffered_initializations_run_once)
            yield break;
        StopwatchHelper.Start("Main.deferred_initializations");

        m_deffered_initializations_run_once = true;

        yield return m_wait_for_end_of_frame; // async from initial load to prevent lag spikes
        Automation.log("--- Deferred Initializations Begin ---");

        // HUD creation time is dependant on missions being initialized.
        if (StateScript.IsNewPlayer == false)
        {
            HUDManager.Instance.init();
        }

        yield return m_wait_for_end_of_frame;
        KompuGacha.Instance.init(); // FTUE requirement

        yield return m_wait_for_end_of_frame;
        ProgressionUI.Instance.init();
        LevelBonusManagerUI.Instance.init();
        PopupManager.Instance.init();
        PuzzleBoardSpawnTimer.init();
        RewardedChestManager.Instance.init();

        yield return m_wait_for_end_of_frame;
        CoinBonusSystem.Instance.init();
        EarthquakeSystem.Instance.init();
        AdSystemCoinDozer.Instance.init();

        yield return m_wait_for_end_of_frame;
        CrossPromoManager.Instance.init();

        yield return m_wait_for_end_of_frame;
        RateUsSystem.Instance.init();
        PuzzleManagerUI.Instance.init();

        // Setup Effects
        ItemBomb.set_explosion_target(m_item_bomb_explosion_target);
        CoinEffectGiant.Instance.init();
        CoinEffectShower.Instance.init();
        CoinEffectDropGiant.Instance.init();
        CoinBurst.Instance.init();
        CoinEffectGift.Instance.init();

        yield return m_wait_for_end_of_frame; // async from initial load to prevent lag spikes
        
        // Mystery Box System
        MysteryBoxManager.Instance.init();

        yield return m_wait_for_end_of_frame; // async from initial load to prevent lag spikes

        CraftingChestManager.Instance.init();
        MenuNotifications.Instance.init();
        NotEnoughCurrencyDialogManager.Instance.init();
        PuzzleBoardUI.init();
        initialize_notifications();

        yield return m_wait_for_end_of_frame; // async from initial load to prevent lag spikes

        WidgetDebug.Instance.init();

        Sound.Instance.play_sfx_looping(Sound.SoundFX.Ambient);

        Automation.log("--- Deferred Initializations End ---");
        StopwatchHelper.Stop("Main.deferred_initializations");
    }

    private void on_welcome_back_displayed_listener(string dialog_name, DialogWelcomeBack.ActiveItem active_item)
    {
        StartCoroutine(deferred_initializations());

        // De-register self, one time deferred load only to load on first machine.
        DialogWelcomeBack.on_welcome_back_displayed_event -= on_welcome_back_displayed_listener;
    }

    private void post_machine_load_run_once()
    {
        if (m_post_machine_load_has_run_once == false)
        {
            StopwatchHelper.Start();

            // once this is set to true this block is not called again
            m_post_machine_load_has_run_once = true;

            Automation.log("--- Post Machine Load Run Once Begin ---");

            PhysicMaterialSettingsInitializer.Instance.init();
            FlyoffManager.Instance.init();
            ItemStorage.Instance.init();
            ItemHandler.Instance.init();

            create_item_interfaces();

            if (StateScript.IsNewPlayer == true)
            {
                StartCoroutine(deferred_initializations());
            }

            Automation.log("--- Post Machine Load Run Once End ---");
            StopwatchHelper.Stop();
        }
    }

    private void on_post_machine_set_listener(Machine machine)
    {
        post_machine_load_run_once();
        RewardedChestManager.Instance.load_rewarded_chests(machine);
        MachineProxy.CurrentMachine.init(BonusSystem.Instance.BarrierDuration);
        FTUESpawnManager.Instance.load_ftue_spawn_lists(); // must precede puzzle manager post setup, spawns collectables
        ItemStorage.Instance.load_collectables_on_field(); // may spawn coins, must precede coin manager post setup
        MachineProxy.CurrentMachine.first_time_init();
        DailyQuestManager.Instance.init();
        RewardedChestManager.Instance.load_data();

        // Register slots to ABTest
        ABTestManager.Instance.user_attributes = new Dictionary<string, object>
        {
            { PLAYER_CURRENT_MACHINE, MachineProxy.CurrentMachineIdentifier }
        };
        GameHelper.wait_to_call(this, () =>
        {
            Automation.log("--- Machine Setup End ---");
        });
    }

    private void on_pause_save_game_listener(bool start_new_session)
    {
        save_game();
    }

    private void on_quit_save_game_listener()
    {
        save_game();
    }

    public byte[] save_game(bool force_write = false)
    {
        if (EnableSaving == false)
            return new byte[0];

        SaveSystem.save_system_log("Main: save_game: starting a full save.");

        SaveSystemDataAppVersion = AppInfo.Instance.Version; // record the currently loaded game
        Progression.Instance.save();
        ItemStorage.Instance.save_collectables_on_field();
        TimeManager.Instance.save();
        update_currency_user_attributes();

        try
        {
            if (on_before_save_event != null)
            {
                on_before_save_event();
            }
        }
        catch (Exception e)
        {
            string message = "Main: save_game: exception while saving the game state. StackTrace: " + e.ToString();
            SaveSystem.save_system_log(message, LogLevel.Error);
        }

        float save_start_time = Time.realtimeSinceStartup;

        byte[] save_data_binary = SaveSystem.save_game_state("CoinDozerCasinoSave", force_write);

        float save_end_time = Time.realtimeSinceStartup;
        float save_time_secs = save_end_time - save_start_time;
        CoreTech.SaveSystem.save_system_log(string.Format("PlayerPrefs.Save() finished in {0} sec", save_time_secs), save_time_secs > 1.0f ? LogLevel.Warning : LogLevel.Info);

        if ((save_data_binary != null) && Singleton<AccountsManager>.Instance.IsLoggedIn && NetworkStateManager.isConnected) 
        {
            CloudSaveHandler.post(save_data_binary);
        }

        TimerManager.save_data(); // starts a delete as well
        return save_data_binary;
    }

    private void update_currency_user_attributes(bool force_update = false)
    {
        int new_primary_currency = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
        int new_premium_currency = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PremiumCurrency);
        if (force_update || m_prior_player_primary_currency_value != new_primary_currency
            || m_prior_player_premium_currency_value != new_premium_currency)
        {
            // update ab test userattributes
            ABTestManager.Instance.user_attributes = new Dictionary<string, object> {
                { PLAYER_PRIMARY_CURRENCY_VALUE, new_primary_currency },
                { PLAYER_PREMIUM_CURRENCY_VALUE, new_premium_currency }
            };

            // update prior values
            m_prior_player_primary_currency_value = new_primary_currency;
            m_prior_player_premium_currency_value = new_premium_currency;
        }
    }

    public static float SaveSystemDataAppVersion
    {
        get
        {
            return SaveSystem.get_float(APP_VERSION_SAVE_KEY, 0.0f);
        }
        private set
        {
            SaveSystem.set_float(APP_VERSION_SAVE_KEY, value);
        }
    }

    // Create item interfaces for each system.
    private void create_item_interfaces()
    {
        StopwatchHelper.Start();

        ItemInterface puzzle_interface = new ItemInterface();
        puzzle_interface.on_item_collected_event += PuzzleManager.Instance.collect_item;
        puzzle_interface.on_item_guttered_event += PuzzleManager.Instance.gutter_item;
        puzzle_interface.on_item_discarded_event += PuzzleManager.Instance.discard_item;
        puzzle_interface.on_item_created_event += PuzzleManager.Instance.create_item;
        puzzle_interface.on_item_delist_event += ItemStorage.Instance.remove_item_collectable;
        ItemCollector.Instance.add_interface(ItemInterface.SystemType.Puzzle, puzzle_interface);

        ItemInterface coin_interface = new ItemInterface();
        coin_interface.on_item_collected_event += CoinManager.Instance.collect_item;
        coin_interface.on_item_guttered_event += CoinManager.Instance.gutter_item;
        coin_interface.on_item_discarded_event += CoinManager.Instance.discard_item;
        coin_interface.on_item_created_event += CoinManager.Instance.create_item;
        coin_interface.on_item_delist_event += CoinManager.Instance.delist_item;
        ItemCollector.Instance.add_interface(ItemInterface.SystemType.Coin, coin_interface);

        ItemInterface collection_interface = new ItemInterface();
        collection_interface.on_item_collected_event += CollectionsManager.Instance.collect_item;
        collection_interface.on_item_guttered_event += CollectionsManager.Instance.gutter_item;
        collection_interface.on_item_discarded_event += CollectionsManager.Instance.discard_item;
        collection_interface.on_item_created_event += CollectionsManager.Instance.create_item;
        collection_interface.on_item_delist_event += ItemStorage.Instance.remove_item_collectable;
        ItemCollector.Instance.add_interface(ItemInterface.SystemType.Prize, collection_interface);

        ItemInterface mystery_box_interface = new ItemInterface();
        mystery_box_interface.on_item_collected_event += MysteryBoxManager.Instance.collect_item;
        mystery_box_interface.on_item_guttered_event += MysteryBoxManager.Instance.gutter_item;
        mystery_box_interface.on_item_discarded_event += MysteryBoxManager.Instance.discard_item;
        mystery_box_interface.on_item_created_event += MysteryBoxManager.Instance.create_item;
        mystery_box_interface.on_item_delist_event += ItemStorage.Instance.remove_item_collectable;
        ItemCollector.Instance.add_interface(ItemInterface.SystemType.MysteryBox, mystery_box_interface);

        StopwatchHelper.Stop();
    }

    private void initialize_notifications()
    {
        StopwatchHelper.Start();

        // Handle notifications from a previous version
        NotificationsManager notifications_manager = NotificationsManager.Instance;
        string legacy_notifications_enabled_key = GameSaveKeys.get_save_key(GameSaveKeys.Ids.LegacyNotificationsEnabled);
        if (SaveSystemHelper.has_key(legacy_notifications_enabled_key))
        {
            int legacy_notifications_enabled = SaveSystemHelper.get_int(legacy_notifications_enabled_key, 1);
            notifications_manager.NotificationsEnabled = (legacy_notifications_enabled != 0);
            SaveSystemHelper.delete_key(legacy_notifications_enabled_key);
        }

        StopwatchHelper.Stop();
    }

    public static void quit_game()
    {
        Application.Quit();
    }
}
