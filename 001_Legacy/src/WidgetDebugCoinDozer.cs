/*
 * Builds an in-game debug menu tree for the coin dozer game on top of WidgetDebug, and adds
 * editor-only hotkeys for common cheats. create_main_menu is the root. Every other menu method
 * creates a FunctionMenu, fills it with labelled entries, and hands it to open_sub_menu. Each
 * entry's callback either opens a deeper menu method or calls into a game singleton. Labels embed
 * values read when the menu is built, so shown states reflect that moment. A few fields carry
 * state between menus: the last chosen prize for the hotkey, the queue-or-spawn flag, the selected
 * bonus, the cached AB variable groups and saved physics settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Object=UnityEngine.Object;

#pragma warning disable 0219 // variable assigned but never used
#pragma warning disable 0618 // using deprecated functions

public class WidgetDebugCoinDozer : WidgetDebug
{
    /// <summary>
    /// Hotkeys are assigned in the Unity inspector and polled in Update. Leaving one at
    /// KeyCode.None turns its action off, because Update checks for None before it reads input for
    /// that key.
    /// </summary>
    [SerializeField] private KeyCode m_hotkey_spawn_giant_coin;
    [SerializeField] private KeyCode m_hotkey_spawn_prize;
    [SerializeField] private KeyCode m_hotkey_spawn_specific_prize;
    [SerializeField] private KeyCode m_hotkey_coin_shower;
    [SerializeField] private KeyCode m_hotkey_shake;
    [SerializeField] private KeyCode m_hotkey_coin_walls;
    [SerializeField] private KeyCode m_hotkey_full_moon;

    /// <summary>
    /// Prefix placed in front of an AB variable's value in on_leanplum_variable_menu whenever that
    /// variable's override is enabled, so overridden values read differently from dashboard values.
    /// </summary>
    private const string COLOR_ACTIVE = "[92CD00]";
    /// <summary>
    /// Row text used as a visual divider between groups of entries in several menus.
    /// </summary>
    private const string SEPARATOR = "-----";
    
    /// <summary>
    /// Fixed world position where debug coins, jackpot letters and dice are placed after spawning;
    /// coins_menu, jackpot_letter_spawn_menu and jackpot_dice_spawn all use it.
    /// </summary>
    private static readonly Vector3 DEBUG_SPAWN_POSITION = new Vector3(0.08f, 1f, -1.17f);
    
    /// <summary>
    /// Static, so the on/off state outlives any one widget instance. machine_menu reads these flags
    /// to choose which label and which callback to show for the gravity and physics toggles.
    /// </summary>
    private static bool s_is_gravity_on = true;
    private static bool s_is_physics_on = true;
    
    /// <summary>
    /// Cache of AB variables grouped by the part of their Leanplum name before the first '.'. It
    /// stays null until the first visit to on_leanplum_vars_menu fills it, and later visits reuse
    /// it unchanged.
    /// </summary>
    private Dictionary<string, List<ABTestManager.ABVariableData>> m_ab_variables;

    /// <summary>
    /// When true, choosing a prize in prize_line_menu queues it through CollectionsManager instead
    /// of spawning it at once. It starts false and is flipped from the toggle entry in prize_menu.
    /// </summary>
    private bool m_random_prize_spawning_set_to_queue;
    /// <summary>
    /// Local copy of the SegmentChurned user attribute. It starts at zero for each instance and
    /// changes only through update_leanplum_attribute, never by reading the value back from
    /// Leanplum.
    /// </summary>
    private float m_segment_churned;

    /// <summary>
    /// Network name passed to login_social, kept so on_account_login_listener can create an account
    /// for the same network when the login reports no account.
    /// </summary>
    private string m_last_social_network_type = string.Empty;
    /// <summary>
    /// Group id and index of the prize last chosen in prize_line_menu. The specific-prize hotkey in
    /// Update replays them, and it stays inert while the group id is still empty.
    /// </summary>
    private string m_last_spawned_prize_group_id = string.Empty;
    private int m_last_spawned_prize_index;
    
    /// <summary>
    /// Values captured when gravity or physics is switched off in machine_menu, and written back
    /// when it is switched on again. Static, like the flags they pair with.
    /// </summary>
    private static Vector3 s_previous_gravity; 
    private static float s_previous_fixed_delta_time; 
    
    /// <summary>
    /// Set by bonus_system_menu just before it opens bonus_id_menu. That method takes no
    /// parameters, so it reads these two fields each time it builds.
    /// </summary>
    private string m_current_bonus_id;
    private string m_current_prize_id;

    public WidgetDebugCoinDozer() {}

    /// <summary>
    /// Root of the menu tree. Each insert pairs a bracketed label with the method that builds that
    /// branch, in display order, and open_sub_menu then shows the finished menu.
    /// </summary>
    protected override void create_main_menu()
    {
        FunctionMenu main_menu = new FunctionMenu(create_main_menu, 0f, false);
        main_menu.insert("[Machine]", machine_menu);
        main_menu.insert("[Resources]", resources_menu);
        main_menu.insert("[Effects]", effects_menu);
        main_menu.insert("[Spawn]", spawn_menu);
        main_menu.insert("[UI]", ui_menu);

        // The minigame branch is added only on the Vanilla and Pirates platforms, so other
        // platforms never reach mini_game_menu from the root.
        if (Platforms.IsVanilla || Platforms.IsPirates)
        {
            main_menu.insert("[Minigames]", mini_game_menu);
        }

        main_menu.insert("[IAP]", iap_menu);
        main_menu.insert("[Plugins]", plugins_menu);
        main_menu.insert("[Game Systems]", game_systems_menu);
        main_menu.insert("[System]", system_menu);
        main_menu.insert("[Info]", info_menu);
        main_menu.insert("[Automation]", automation_menu);
        main_menu.insert("[LP Attributes]", on_leanplum_attributes_menu);

        open_sub_menu(main_menu, true);
    }
    
    #region keyboard_hotkeys
    /// <summary>
    /// base.Update runs first, so the widget's own per-frame handling happens before any hotkey.
    /// Each action then fires once, on the frame its key goes down, and only while running inside
    /// the editor.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        // hotkeys for quick actions while main widget is open
        // do not use dozer menu in final app
        if (Application.isEditor)
        {
            if (m_hotkey_spawn_giant_coin != KeyCode.None && Input.GetKeyDown(m_hotkey_spawn_giant_coin))
            {
                Singleton<CoinEffectDropGiant>.Instance.apply_immediately();
            }

            // Spawns a random prize drawn from both the Prize and Treasure lines for the current
            // machine. It is the same call the "Random Prize" entry in prize_menu makes.
            if (m_hotkey_spawn_prize != KeyCode.None && Input.GetKeyDown(m_hotkey_spawn_prize))
            {
                MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_random_prize(MachineProxy.CurrentMachineIdentifier, CollectionsManager.PrizeSpawnType.Debug, PrizeLineType.Prize | PrizeLineType.Treasure);
            }

            // Replays the prize last chosen in prize_line_menu with the Debug spawn type. Until a
            // prize has been chosen the stored group id is empty, and the key does nothing.
            if (m_hotkey_spawn_specific_prize != KeyCode.None && Input.GetKeyDown(m_hotkey_spawn_specific_prize))
            {
                if (!string.IsNullOrEmpty(m_last_spawned_prize_group_id))
                {
                    MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_specific_prize(m_last_spawned_prize_group_id, m_last_spawned_prize_index, CollectionsManager.PrizeSpawnType.Debug);
                }
            }

            if (m_hotkey_coin_shower != KeyCode.None && Input.GetKeyDown(m_hotkey_coin_shower))
            {
                Singleton<CoinEffectShower>.Instance.apply();
            }

            if (m_hotkey_shake != KeyCode.None && Input.GetKeyDown(m_hotkey_shake))
            {
                // Goes through the same receiver method the shake button uses, so a hotkey shake
                // follows the normal shake rules.
                MonoBehaviourSingleton<ShakeSystem>.Instance.shake_points_button_pressed_receiver();
            }

            if (m_hotkey_coin_walls != KeyCode.None && Input.GetKeyDown(m_hotkey_coin_walls))
            {
                MachineProxy.CurrentMachine.raise_walls();
            }
            
            // Full moon time belongs to the Haunted platform, so the platform check comes first.
            // Each press adds thirty seconds through FullMoonMode.
            if(Platforms.IsHaunted && m_hotkey_full_moon != KeyCode.None && Input.GetKeyDown(m_hotkey_full_moon))
            {
                MonoBehaviourSingleton<FullMoonMode>.Instance.add_full_moon_time(30f);
            }
        }
    }
    #endregion
    
    /// <summary>
    /// Shows the local SegmentChurned value to three decimals, followed by four step buttons. Each
    /// button clamps its result to the range 0 to 1 before storing it. From 0.3, "+ 1.0" gives 1.0
    /// rather than 1.3, and "- 0.1" from 0.0 stays at 0.0.
    /// </summary>
    private void on_leanplum_attributes_menu()
    {
        FunctionMenu menu = new FunctionMenu(on_leanplum_attributes_menu, 1.0f, false);
        menu.insert("SegmentChurned: " + m_segment_churned.ToString("0.000"));
        
        menu.insert("+ 1.0", () => update_leanplum_attribute("SegmentChurned", Mathf.Clamp(m_segment_churned + 1.0f, 0.0f, 1.0f)));
        menu.insert("- 1.0", () => update_leanplum_attribute("SegmentChurned", Mathf.Clamp(m_segment_churned - 1.0f, 0.0f, 1.0f)));
        menu.insert("+ 0.1", () => update_leanplum_attribute("SegmentChurned", Mathf.Clamp(m_segment_churned + 0.1f, 0.0f, 1.0f)));
        menu.insert("- 0.1", () => update_leanplum_attribute("SegmentChurned", Mathf.Clamp(m_segment_churned - 0.1f, 0.0f, 1.0f)));
        
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Only the name "SegmentChurned" is handled, and any other name is ignored. The value is
    /// stored locally at full float precision but sent to Leanplum rounded to one decimal. After
    /// several 0.1 steps the local value can carry small float error, which the rounding drops from
    /// what is sent.
    /// </summary>
    private void update_leanplum_attribute(string which_attribute, float what_value)
    {
        if ("SegmentChurned" == which_attribute)
        {
            m_segment_churned = what_value;
            LeanplumSDK.Leanplum.SetUserAttributes(new Dictionary<string, object> { { which_attribute, (float)Math.Round(m_segment_churned, 1) } });
        }
    }

    /// <summary>
    /// Each entry makes InputManager simulate a touch beginning at a fixed coordinate. The two
    /// entries differ only in that coordinate, and the label says what each touch is used for.
    /// </summary>
    private void automation_menu()
    {
        FunctionMenu menu = new FunctionMenu(automation_menu);
        menu.insert("Open Automation", () => {
            InputManager.simulate_touch(new Vector2(0.0f, 0.0f), TouchPhase.Began); });
        menu.insert("Dump Resources", () => {
            InputManager.simulate_touch(new Vector2(0.0f, 2.0f), TouchPhase.Began); });
        open_sub_menu(menu, true);
    }
    
    /// <summary>
    /// The coin weights branch is offered only while the special coin rubberbanding AB variable is
    /// on. That is the same variable coins_menu checks before it updates weights.
    /// </summary>
    private void info_menu()
    {
        FunctionMenu menu = new FunctionMenu(info_menu);

        if (ABVariables.SPECIAL_COIN_RUBBERBANDING_ENABLED.Value)
        {
            menu.insert("[Coin Weights]", coin_weights_menu);
        }
        
        menu.insert("[Stats]", stats_menu);
        menu.insert("[AB Tests]", ab_test_menu);
        
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Three read-only views of the current machine's RandomCoinSelector weight table: adjusted
    /// weight, base weight and maximum weight.
    /// </summary>
    private void coin_weights_menu()
    {
        FunctionMenu menu = new FunctionMenu(coin_weights_menu, 0.0f, false);
        
        menu.insert("[Adjusted Weights]", coin_weights_adjusted_weights_menu);
        menu.insert("[Weights]", coin_weights_weights_menu);
        menu.insert("[Max]", coin_weights_max_weights_menu);
        
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Lists one row per coin group id with its adjusted weight. The next two methods walk the same
    /// table and show the Weight and MaxWeight fields of each entry instead.
    /// </summary>
    private void coin_weights_adjusted_weights_menu()
    {
        FunctionMenu menu = new FunctionMenu(coin_weights_adjusted_weights_menu, 0.5f, false);
        
        foreach (var pair in MachineProxy.CurrentMachine.RandomCoinSelector.WeightTable)
        {
            string group_id = pair.Key;
            WeightedRandomSelector.Item weight_item = pair.Value;
            
            menu.insert($"{group_id}: {weight_item.AdjustedWeight}");
        }        
        
        open_sub_menu(menu, true);
    }
    
    private void coin_weights_weights_menu()
    {
        FunctionMenu menu = new FunctionMenu(coin_weights_weights_menu, 0.5f, false);
        
        foreach (var pair in MachineProxy.CurrentMachine.RandomCoinSelector.WeightTable)
        {
            string group_id = pair.Key;
            WeightedRandomSelector.Item weight_item = pair.Value;
            
            menu.insert($"{group_id}: {weight_item.Weight}");
        }        
        
        open_sub_menu(menu, true);
    }
    
    private void coin_weights_max_weights_menu()
    {
        FunctionMenu menu = new FunctionMenu(coin_weights_max_weights_menu, 0.5f, false);
        
        foreach (var pair in MachineProxy.CurrentMachine.RandomCoinSelector.WeightTable)
        {
            string group_id = pair.Key;
            WeightedRandomSelector.Item weight_item = pair.Value;
            
            menu.insert($"{group_id}: {weight_item.MaxWeight}");
        }        
        
        open_sub_menu(menu, true);
    }
    
    

    /// <summary>
    /// Statistics hub. Both "[Coin Drops]" and "[Coin Drop]" open stats_coin_drop_menu, so they
    /// show the same page.
    /// </summary>
    private void stats_menu()
    {
        FunctionMenu menu = new FunctionMenu(stats_menu);
        menu.insert("[Coin Drops]", stats_coin_drop_menu);
        menu.insert("[Video Ads]", stats_video_ads_menu);
        menu.insert("[XP]", stats_xp_menu);
        menu.insert("[Primary Currency]", stats_primary_currency_menu);
        menu.insert("[Premium Currency]", stats_premium_currency_menu);
        menu.insert("[Offerwall]", stats_offerwall_menu);
        menu.insert("[Prizes]", stats_prizes_menu);
        menu.insert("[Puzzle]", stats_puzzle_menu);
        menu.insert("[Coin Drop]", stats_coin_drop_menu);
        menu.insert("[IAP]", stats_iap_menu);
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Each row concatenates a Statistics counter when the menu is built. These pages show session,
    /// level and lifetime values side by side, and coin drops also show the per-version value.
    /// </summary>
    private void stats_coin_drop_menu()
    {
        FunctionMenu menu = new FunctionMenu(stats_coin_drop_menu, 0.25f, false);
        menu.insert(">Coins Dropped");
        menu.insert("Session: " + Statistics.CoinsDroppedThisSession);
        menu.insert("Level: " + Statistics.CoinsDroppedThisLevel);
        menu.insert("Version: " + Statistics.CoinsDroppedThisVersion);
        menu.insert("Lifetime: " + Statistics.CoinsDroppedLifetime);
        open_sub_menu(menu, true);
    }

    private void stats_video_ads_menu()
    {
        FunctionMenu menu = new FunctionMenu(stats_video_ads_menu, 0.25f, false);
        menu.insert(">Video Ads Completed");
        menu.insert("Session: " + Statistics.VideoAdsCompletedThisSession);
        menu.insert("Level: " + Statistics.VideoAdsCompletedThisLevel);
        menu.insert("Lifetime: " + Statistics.VideoAdsCompletedLifetime);
        // Reports whether IncentiveManager currently has a cached video ready to show.
        menu.insert("VideoCached: " + MonoBehaviourSingleton<IncentiveManager>.Instance.IsCachedVideoAvailable);

        menu.insert("Force Fail Videos: " + AdSystem.DebugFailIncentivized, () => { });
        menu.insert("[GlobalVideoLimit]", global_video_limit_stats_menu);
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Puts the global video limit settings read from AB variables next to IncentiveManager's
    /// current view count and limit start date, so configured and live values can be compared.
    /// </summary>
    private void global_video_limit_stats_menu()
    {
        FunctionMenu menu = new FunctionMenu(global_video_limit_stats_menu, 0.25f, false);
        menu.insert(">GlobalVideoLimit");
        menu.insert("Enabled: " + ABVariables.GLOBAL_VIDEO_LIMIT_ENABLED.Value);
        menu.insert("Limit: " + ABVariables.GLOBAL_VIDEO_LIMIT_COUNT.Value);
        menu.insert("ResetTimeHours: " + ABVariables.GLOBAL_VIDEO_LIMIT_RESET_TIME_HOURS.Value);
        menu.insert("CurrentViews: " + MonoBehaviourSingleton<IncentiveManager>.Instance.CurrentGlobalVideoCount);
        menu.insert("LimitStart: " + MonoBehaviourSingleton<IncentiveManager>.Instance.GlobalVideoLimitStartDate);
        menu.insert("ResetViews & cache video", () => { });
        open_sub_menu(menu, true);
    }

    private void stats_xp_menu()
    {
        FunctionMenu menu = new FunctionMenu(stats_xp_menu, 0.25f, false);
        menu.insert(">XP Earned");
        menu.insert("Session: " + Statistics.XpEarnedThisSession);
        menu.insert("Level: " + Statistics.XpEarnedThisLevel);
        menu.insert("Lifetime: " + Statistics.XpEarnedLifetime);
        open_sub_menu(menu, true);
    }

    private void stats_primary_currency_menu()
    {
        FunctionMenu menu = new FunctionMenu(stats_primary_currency_menu, 0.25f, false);
        menu.insert(">Primary Currency");
        menu.insert(">Earned");
        menu.insert("Session: " + Statistics.CoinsEarnedThisSession);
        menu.insert("Level: " + Statistics.CoinsEarnedThisLevel);
        menu.insert("Lifetime: " + Statistics.CoinsEarnedLifetime);
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Offerwall completions: totals, then the coin and premium sub-counts, followed by the coins
    /// and premium currency earned from offerwalls.
    /// </summary>
    private void stats_offerwall_menu()
    {
        FunctionMenu menu = new FunctionMenu(stats_offerwall_menu, 0.25f, false);
        menu.insert(">Completed");
        menu.insert("Session: " + Statistics.TotalOfferwallsCompletedThisSession);
        menu.insert("Level: " + Statistics.TotalOfferwallsCompletedThisLevel);
        menu.insert("Lifetime: " + Statistics.TotalOfferwallsCompletedLifetime);

        menu.insert(" >Coins");
        menu.insert("   Session: " + Statistics.CoinOfferwallsCompletedThisSession);
        menu.insert("   Level: " + Statistics.CoinOfferwallsCompletedThisLevel);
        menu.insert("   Lifetime: " + Statistics.CoinOfferwallsCompletedLifetime);

        menu.insert(" >Premium");
        menu.insert("    Session: " + Statistics.PremiumOfferwallsCompletedThisSession);
        menu.insert("    Level: " + Statistics.PremiumOfferwallsCompletedThisLevel);
        menu.insert("    Lifetime: " + Statistics.PremiumOfferwallsCompletedLifetime);

        menu.insert("Session: " + Statistics.TotalOfferwallsCompletedThisSession);
        menu.insert("Level: " + Statistics.TotalOfferwallsCompletedThisLevel);
        menu.insert("Lifetime: " + Statistics.TotalOfferwallsCompletedLifetime);

        menu.insert(">Coins Earned");
        menu.insert(" Session:  " + Statistics.CoinsEarnedOfferwallThisSession);
        menu.insert(" Level:  " + Statistics.CoinsEarnedOfferwallThisLevel);
        menu.insert(" Lifetime:  " + Statistics.CoinsEarnedOfferwallLifetime);

        menu.insert(">Premium Earned");
        menu.insert("  Session:  " + Statistics.PremiumEarnedOfferwallThisSession);
        menu.insert("  Level:  " + Statistics.PremiumEarnedOfferwallThisLevel);
        menu.insert("  Lifetime:  " + Statistics.PremiumEarnedOfferwallLifetime);

        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Premium currency earned and spent for the session, the level and the lifetime.
    /// </summary>
    private void stats_premium_currency_menu()
    {
        FunctionMenu menu = new FunctionMenu(stats_premium_currency_menu, 0.25f, false);
        menu.insert(">Premium Currency");
        menu.insert(">Earned");
        menu.insert("Session: " + Statistics.DozerDollarsEarnedThisSession);
        menu.insert("Level: " + Statistics.DozerDollarsEarnedThisLevel);
        menu.insert("Lifetime: " + Statistics.DozerDollarsEarnedLifetime);

        menu.insert(">Spent");
        menu.insert("Session:  " + Statistics.DozerDollarsSpentThisSession);
        menu.insert("Level:  " + Statistics.DozerDollarsSpentThisLevel);
        menu.insert("Lifetime:  " + Statistics.DozerDollarsSpentLifetime);
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Prizes collected and prize lines completed, at session, level and lifetime scope.
    /// </summary>
    private void stats_prizes_menu()
    {
        FunctionMenu menu = new FunctionMenu(stats_prizes_menu, 0.25f, false);
        menu.insert(">Prizes Collected");
        menu.insert("Session: " + Statistics.PrizesCollectedThisSession);
        menu.insert("Level: " + Statistics.PrizesCollectedThisLevel);
        menu.insert("Lifetime: " + Statistics.PrizesCollectedLifetime);

        menu.insert(">Prize Lines Completed");
        menu.insert("Session:  " + Statistics.PrizeLinesCompletedThisSession);
        menu.insert("Level:  " + Statistics.PrizeLinesCompletedThisLevel);
        menu.insert("Lifetime:  " + Statistics.PrizeLinesCompletedLifetime);
        open_sub_menu(menu, true);
    }

    private void stats_puzzle_menu()
    {
        FunctionMenu menu = new FunctionMenu(stats_puzzle_menu, 0.25f, false);
        menu.insert(">Puzzles Completed");
        menu.insert("Lifetime: " + Statistics.PuzzleBoardsCompletedLifetime);
        open_sub_menu(menu, true);
    }

    private void stats_iap_menu()
    {
        FunctionMenu menu = new FunctionMenu(stats_iap_menu, 0.25f, false);
        menu.insert(">IAP");
        menu.insert("Session: " + Statistics.PurchasesCompletedThisSession);
        menu.insert("Level: " + Statistics.PurchasesCompletedThisLevel);
        menu.insert("Lifetime: " + Statistics.PurchasesCompletedLifetime);
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// AB test tools. One entry logs the current Leanplum variable values, and the other opens the
    /// Leanplum branch with its variable browser and exports.
    /// </summary>
    private void ab_test_menu()
    {
        FunctionMenu menu = new FunctionMenu(ab_test_menu);
        menu.insert("Log Leanplum Variables", ()=>{ ABTestManager.debug_log_variable_values();});
        menu.insert(SEPARATOR);
        menu.insert("[Leanplum]", ()=>{on_leanplum_menu();} );
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// System tools. The stopwatch and tutorial rows are toggles: the label shows the value when
    /// the menu is built, and the callback inverts the static property.
    /// </summary>
    private void system_menu()
    {
        FunctionMenu menu = new FunctionMenu(system_menu);
        menu.insert("[Save System]", ()=>{save_system_menu();});
        menu.insert("Toggle FPS Counter", ()=>{ toggle_fps_counter(); });
        menu.insert("Stopwatch Logging Enabled: " + StopwatchHelper.IsStopwatchLoggingEnabled, () => { StopwatchHelper.IsStopwatchLoggingEnabled = !StopwatchHelper.IsStopwatchLoggingEnabled; });
        menu.insert("[Menu Size]", ()=>{ menu_size_menu(); });
        menu.insert("[Quality]", ()=>{ quality_menu(); });
        menu.insert("[Time Manager]", time_manager_menu);
        // Adds a new GameObject carrying a DebugDataWipe component. The wiping and quitting happen
        // inside that component, not in this menu.
        menu.insert("Delete Data & Quit", () => { new GameObject().AddComponent<DebugDataWipe>(); });
        menu.insert(string.Format("Skip Tutorials: {0}", TutorialManager.TutorialsEnabled), () => { TutorialManager.TutorialsEnabled = !TutorialManager.TutorialsEnabled; });
        menu.insert("Session Pause", () => {  });
        // Sets SessionManager.start_new_session_on_resume, so the next resume starts a new
        // session.
        menu.insert("Session Resume", () => { SessionManager.start_new_session_on_resume = true; });
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Cloud save inspector: the target endpoint, fetch and post state, links to auto-post and
    /// header details, the newest header time and the cached cloud save details.
    /// </summary>
    private void save_system_menu()
    {
        FunctionMenu menu = new FunctionMenu(save_system_menu);

        // The URL is read once here, and the callback compares against that captured value.
        // Pressing switches to the second endpoint if it matched the first, and to the first in
        // every other case.
        string current_url = CloudSaveApiRelay.Url;
        menu.insert("Target Server: " + current_url, () => {
            CloudSaveApiRelay.Url = current_url == "gcs://cloud-save.example/V1/cloudsave.php" ? "gcs://cloud-save-dev.example/V1/cloudsave.php" : "gcs://cloud-save.example/V1/cloudsave.php";
        });
        menu.insert("Can Fetch Data: " + CloudSaveHandler.CanFetchData);
        menu.insert("Posts Pending: " + CloudSaveHandler.PendingPost);
        menu.insert("Header Pending: " + CloudSaveHandler.IsRequestingHeader);
        menu.insert("[Auto Post Info] ", () => { save_auto_post_menu(); });
        menu.insert("[Detailed Header Info]", () => { save_header_menu(); });

        List<CloudSaveInfo> cloud_save_headers;
        // Shows the first entry of the "CloudSaveCoinDozer" header list, converting its Timestamp
        // from seconds since the Unix epoch. The row is left out when the key is missing or its
        // list is empty.
        if (GCCloudSaveManager.header.TryGetValue("CloudSaveCoinDozer", out cloud_save_headers) && !cloud_save_headers.is_null_or_empty())
        {
            menu.insert("Latest Header TimeStamp: " + DateTimeUtilities.UNIX_EPOCH.AddSeconds(cloud_save_headers[0].Timestamp));
        }
        
        menu.insert("Current Cached CloudSave Info: ");
        // Cached cloud details appear only when CloudSaveHandler reports cloud data. The int cast
        // truncates seconds in game, so 125.9 shows as 125.
        if (CloudSaveHandler.HasCloudData)
        {
            menu.insert("  Save Date: " + CloudSaveHandler.CloudDataSaveDate);
            menu.insert("  Save Seconds In Game: " + (int)CloudSaveHandler.CloudDataSecondsInGame);
            menu.insert("  App Version: " + CloudSaveHandler.CloudDataVersion);
            menu.insert("  Current XP: " + CloudSaveHandler.CloudDataPlayerXP);
        }
        else
        {
            menu.insert("  No Cached Cloud Save");
        }
        
        open_sub_menu(menu, true);
    }
    
    /// <summary>
    /// Auto-post state: whether auto-posting is active, whether it is safe to post, and the
    /// heartbeat time remaining.
    /// </summary>
    private void save_auto_post_menu()
    {
        FunctionMenu menu = new FunctionMenu(save_auto_post_menu);
        menu.insert("Active: " + CloudSaveHandler.IsAutoPostActive);
        menu.insert("Safe: " + CloudSaveHandler.IsAutoPostSafe);
        menu.insert("HeartBeat: " + CloudSaveHandler.HeartbeatTimeRemaining);
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Lists every header key, each followed by an indented row per entry with timestamp, save id
    /// and app version. When no headers are loaded it shows a single notice instead.
    /// </summary>
    private void save_header_menu()
    {
        FunctionMenu menu = new FunctionMenu(save_header_menu);
        if (GCCloudSaveManager.header.Count == 0)
        {
            menu.insert("No Header Info Loaded");
        }
        else
        {
            foreach (var kvp in GCCloudSaveManager.header)
            {
                menu.insert(string.Empty + kvp.Key + ":");

                List<CloudSaveInfo> cloud_save_headers = kvp.Value;
                foreach (var info in cloud_save_headers)
                {
                    menu.insert("  TimeStamp: " + info.Timestamp + " SaveID: " + info.SaveId + " AppVersion: " + info.AppVersion);
                }
            }
        }

        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Quits the application when invoked.
    /// </summary>
    private void on_cloud_save_load_complete_listener()
    {
        Application.Quit();
    }

    /// <summary>
    /// Network and device time values. The "F" format prints the second counts as fixed-point
    /// numbers with the culture's default decimal count, which is two in most cultures.
    /// </summary>
    private void time_manager_menu()
    {
        FunctionMenu menu = new FunctionMenu(time_manager_menu);
        menu.insert("LastConfirmedNetworkDate "     + NetworkTime.LastConfirmedDate);
        menu.insert("ProjectedNetworkDate "         + NetworkTime.ProjectedDate);
        menu.insert("CurrentDeviceDate "            + TimeManager.DeviceDate);
        menu.insert("InstallDate "                  + TimeManager.InstallDate);
        menu.insert("SecondsCurrentSession "        + TimeManager.SecondsCurrentSession.ToString("F"));
        menu.insert("SecondsInGame "                + TimeManager.SecondsInGame.ToString("F"));
        menu.insert("TotalSecondsInGame "           + TimeManager.TotalSecondsInGame.ToString("F"));
        menu.insert("SecondsUntilMidnight "         + TimeManager.SecondsUntilMidnight.ToString("F"));
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Each entry passes its labelled fraction, from 0.4 up to 1.0, to set_menu_size.
    /// </summary>
    private void menu_size_menu()
    {
        FunctionMenu menu = new FunctionMenu(menu_size_menu);
        menu.insert("0.4", () => { set_menu_size(0.4f); });
        menu.insert("0.5", () => { set_menu_size(0.5f); });
        menu.insert("0.6", () => { set_menu_size(0.6f); });
        menu.insert("0.7", () => { set_menu_size(0.7f); });
        menu.insert("0.8", () => { set_menu_size(0.8f); });
        menu.insert("0.9", () => { set_menu_size(0.9f); });
        menu.insert("1.0", () => { set_menu_size(1.0f); });
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Each QualityLevel value is cast to an int and used as the QualitySettings level index, from
    /// Fastest up to Fantastic.
    /// </summary>
    private void quality_menu()
    {
        FunctionMenu menu = new FunctionMenu(quality_menu);
        menu.insert("Quality: Fastest", ()=>{ QualitySettings.SetQualityLevel((int)QualityLevel.Fastest); });
        menu.insert("Quality: Fast", ()=>{ QualitySettings.SetQualityLevel((int)QualityLevel.Fast); });
        menu.insert("Quality: Simple", ()=>{ QualitySettings.SetQualityLevel((int)QualityLevel.Simple); });
        menu.insert("Quality: Good", ()=>{ QualitySettings.SetQualityLevel((int)QualityLevel.Good); });
        menu.insert("Quality: Beautiful", ()=>{ QualitySettings.SetQualityLevel((int)QualityLevel.Beautiful); });
        menu.insert("Quality: Fantastic!", ()=>{ QualitySettings.SetQualityLevel((int)QualityLevel.Fantastic); });
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// The order matters. The UI visibility flips first, and the tracker then copies the new
    /// visibility, so FPS tracking runs only while the counter is shown.
    /// </summary>
    private void toggle_fps_counter()
    {
        MonoBehaviourSingleton<FpsTrackerUI>.Instance.IsFPSCounterVisible = !MonoBehaviourSingleton<FpsTrackerUI>.Instance.IsFPSCounterVisible;
        MonoBehaviourSingleton<FpsTracker>.Instance.IsTrackingFPS = MonoBehaviourSingleton<FpsTrackerUI>.Instance.IsFPSCounterVisible;
    }

    // ----------------------------------------------

    private void machine_menu()
    {
        // Machine controls. Jackpot adds slot machine, lights and jackpot effect entries, Haunted
        // adds full moon, and every platform gets the wave, flush wall, plow, gravity and physics
        // entries.
        FunctionMenu menu = new FunctionMenu(machine_menu);

        if (Platforms.IsJackpot)
        {
            menu.insert("[Slot Machine]", jackpot_slots_menu);
            menu.insert("[Lights]", jackpot_lights_menu);
            menu.insert("Jackpot Effect", () => { MonoBehaviourSingleton<JackpotEffect>.Instance.activate(true); });
        }
        else if(Platforms.IsHaunted)
        {
            menu.insert("[Full Moon]", full_moon_menu);
        }

        menu.insert("Coin Wave", () => { MonoBehaviourSingleton<CoinEffectWave>.Instance.activate(); });
        menu.insert("Activate Flush Walls", () => { MachineProxy.CurrentMachine.activate_flush_surface(true); });
        menu.insert("Deactivate Flush Walls", () => { MachineProxy.CurrentMachine.activate_flush_surface(false); });
        // The plow entries check that a current machine exists before touching its plow. The flush
        // wall and coin wall entries call the machine directly.
        menu.insert("Disable Plow", () => { if (MachineProxy.CurrentMachine != null) MachineProxy.CurrentMachine.Plow.disable(); });
        menu.insert("Enable Plow", () => { if (MachineProxy.CurrentMachine != null) MachineProxy.CurrentMachine.Plow.enable(); });

        // Gravity toggle. Switching off saves Physics.gravity and then zeroes it; switching on
        // restores the saved vector. The saved value is written only when turning off, so the
        // restore returns whatever gravity was active at that moment. The label text is fixed by
        // the branch taken.
        if (s_is_gravity_on)
        {
            menu.insert(string.Format("Gravity: On", s_is_gravity_on), () => { s_is_gravity_on = false; s_previous_gravity = Physics.gravity; Physics.gravity = Vector3.zero; });
        }
        else
        {
            menu.insert(string.Format("Gravity: Off", s_is_gravity_on), () => { s_is_gravity_on = true; Physics.gravity = s_previous_gravity; });
        }
    
        // Physics toggle. Switching off stores Time.fixedDeltaTime and sets it to a billion
        // seconds, so no further fixed update or physics step comes in practice. Switching on
        // restores the stored timestep, for example 0.02 after the 1e9 value.
        if(s_is_physics_on)
        {
            menu.insert(string.Format("Physics: On", s_is_physics_on), () => { s_is_physics_on = false; s_previous_fixed_delta_time = Time.fixedDeltaTime; Time.fixedDeltaTime = 1000000000.0f; });
        }
        else
        {
            menu.insert(string.Format("Physics: Off", s_is_physics_on), () => { s_is_physics_on = true; Time.fixedDeltaTime = s_previous_fixed_delta_time; });
        }

        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Each entry plays one light sequence on JackpotMachineAnimation, passing Invalid as the
    /// second light type.
    /// </summary>
    private void jackpot_lights_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_lights_menu);
        menu.insert("Celebration Small", () => { MonoBehaviourSingleton<JackpotMachineAnimation>.Instance.play_lights(SlotMachineLightsType.CelebrationSmall, SlotMachineLightsType.Invalid); });
        menu.insert("Celebration medium", () => { MonoBehaviourSingleton<JackpotMachineAnimation>.Instance.play_lights(SlotMachineLightsType.CelebrationMedium, SlotMachineLightsType.Invalid); });
        menu.insert("Celebration large", () => { MonoBehaviourSingleton<JackpotMachineAnimation>.Instance.play_lights(SlotMachineLightsType.CelebrationLarge, SlotMachineLightsType.Invalid); });
        menu.insert("Idle", () => { MonoBehaviourSingleton<JackpotMachineAnimation>.Instance.play_lights(SlotMachineLightsType.Idle, SlotMachineLightsType.Invalid); });
        menu.insert("Spinning", () => { MonoBehaviourSingleton<JackpotMachineAnimation>.Instance.play_lights(SlotMachineLightsType.Spinning, SlotMachineLightsType.Invalid); });
        menu.insert("Slot Machine In", () => { MonoBehaviourSingleton<JackpotMachineAnimation>.Instance.play_lights(SlotMachineLightsType.MainToSlotMachine, SlotMachineLightsType.Invalid); });
        menu.insert("Slot Machine Out", () => { MonoBehaviourSingleton<JackpotMachineAnimation>.Instance.play_lights(SlotMachineLightsType.SlotMachineToMain, SlotMachineLightsType.Invalid); });
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Jackpot slot machine tools. The spin buttons add one or five spins, and the bracketed
    /// entries open the custom spin chain, the calibration values, the payouts and the letter
    /// state.
    /// </summary>
    private void jackpot_slots_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_slots_menu);
        menu.insert("Force Free Spins", () => { ; });
        menu.insert("Clear Queued Spins", () => { ; });
        menu.insert("+1 Spins", () => { MonoBehaviourSingleton<JackpotSlotMachine>.Instance.add_spins(1); });
        menu.insert("+5 Spins", () => { MonoBehaviourSingleton<JackpotSlotMachine>.Instance.add_spins(5); });
        menu.insert("[Spin Custom]", jackpot_camera_zoom_in_type_selection_menu);
        menu.insert("[Values]", jackpot_slot_machine_values_menu);
        menu.insert("[Payouts]", jackpot_slot_machine_payouts_menu);
        menu.insert("[Jackpot Letters]", jackpot_letters_menu);

        open_sub_menu(menu, true);
    }
    
    /// <summary>
    /// Built in stages. With the manager not initialized it shows one notice and returns. Otherwise
    /// it offers the enable toggle unless the system is force-disabled, then stops while the system
    /// is disabled, so the token and tier entries appear only for an enabled system.
    /// </summary>
    private void scratch_off_menu()
    {
        FunctionMenu menu = new FunctionMenu(scratch_off_menu);
        
        if (!ScratchOffManager.Initialized)
        {
            menu.insert("System is not loaded.");
            open_sub_menu(menu, true);
            return;
        }

        if (!ScratchOffManager.SystemForceDisabled)
        {
            menu.insert("System Enabled: " + ScratchOffManager.SystemEnabled, () => {
                ScratchOffManager.SystemEnabled = !ScratchOffManager.SystemEnabled;
            });
        }
        else
        {
            menu.insert("System Force Disabled");
        }

        if (!ScratchOffManager.SystemEnabled)
        {
            open_sub_menu(menu, true);
            return;
        }
        
        menu.insert(SEPARATOR);

        menu.insert("Skip FTUE Score values", () =>
        {
        });

        menu.insert("Skip FTUE Chest Rewards", () =>
        {
        });

        menu.insert("+1 Token", () => {
            // Adds one scratch-off token, tagged as a Debug change.
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.ScratchOffTokens, 1, PlayerResourceChangeType.Debug);
        });
        // Displays DebugTargetTier plus two.
        menu.insert("Target Tier: " + (MonoBehaviourSingleton<ScratchOffManager>.Instance.DebugTargetTier + 2), () => {
        });
        menu.insert("Activate Tier", () => {
        });

        open_sub_menu(menu, true);
    }
    
    /// <summary>
    /// Crafting hub. It shows the unlock level from its AB variable, and its "[Goblets]" entry
    /// opens the same treasure_menu the resources menu uses.
    /// </summary>
    private void crafting_menu()
    {
        FunctionMenu menu = new FunctionMenu(crafting_menu);
        
        menu.insert("Unlock Level: " + ABVariables.CRAFTING_SYSTEM_UNLOCK_LEVEL.Value);
        menu.insert("[Keys]", crafting_keys_menu);
        menu.insert("[Goblets]", treasure_menu);
        menu.insert("[Boosts]", crafting_boosts_menu);
        open_sub_menu(menu, true);
    }
    
    /// <summary>
    /// Each key entry opens crafting_item_menu with the key type's enum name and the matching
    /// crafting resource type. "Spawn Random Key" lets KeySpawnManager pick a key by weight.
    /// </summary>
    private void crafting_keys_menu()
    {
        FunctionMenu menu = new FunctionMenu(crafting_keys_menu);

        menu.insert($"Super Rare Unlocked: {MonoBehaviourSingleton<CraftingManager>.Instance.SuperRareUnlocked}", () => { });
        menu.insert("[Common Key]", () => { crafting_item_menu(KeySpawnManager.KeyType.Common.ToString(), PlayerResourceType.CraftingItemCommon); });
        menu.insert("[Uncommon Key]", () => { crafting_item_menu(KeySpawnManager.KeyType.Uncommon.ToString(), PlayerResourceType.CraftingItemUncommon); });
        menu.insert("[Rare Key]", () => { crafting_item_menu(KeySpawnManager.KeyType.Rare.ToString(), PlayerResourceType.CraftingItemRare); });
        menu.insert("[Super Rare Key]", () => { crafting_item_menu(KeySpawnManager.KeyType.SuperRare.ToString(), PlayerResourceType.CraftingItemSuperRare); });
        menu.insert("Spawn Random Key", () => { MonoBehaviourSingleton<KeySpawnManager>.Instance.spawn_random_weighted_key(); });
        
        menu.insert("Collect Keys", () => { });
        menu.insert("Gutter Keys", () => { });
        menu.insert("Discard Keys", () => { });
        menu.insert("[Key Spawn Weights]", () => { crafting_key_spawn_weights(); });

        open_sub_menu(menu, true);
    }
    
    private void crafting_boosts_menu()
    {
        FunctionMenu menu = new FunctionMenu(crafting_boosts_menu);

        // Shows the display name of the current Boost of the Day from CraftingManager.
        menu.insert($"Boost of the Day: {CraftingManager.BoostOfTheDay.CurrentBoost.DisplayName}", () => { });
        menu.insert($"Set expiration: 60 sec", () => { });
        menu.insert($"Set expiration: 5 min", () => { });
        menu.insert("[Timed Boosts]", timed_boosts_menu);
        menu.insert("[Instant Boosts]", instant_boosts_menu);
        open_sub_menu(menu, true);
    }
    
    /// <summary>
    /// One entry per chest source from debug_get_all_rewards. Source and reward_info are copied
    /// into locals inside the loop, so each entry's callback opens its own source.
    /// </summary>
    private void rewarded_chests_menu()
    {
        FunctionMenu menu = new FunctionMenu(rewarded_chests_menu);

        Dictionary<RewardedChestSource, Dictionary<string, List<ChestReward>>> rewards = MonoBehaviourSingleton<RewardedChestManager>.Instance.debug_get_all_rewards();
        foreach (var info in rewards)
        {
            Dictionary<string, List<ChestReward>> reward_info = info.Value;
            RewardedChestSource source = info.Key;
            
            menu.insert(info.Key.ToString(), () => { rewarded_chests_source_sub_menu(source, reward_info); });
        }

        menu.insert("Clear all enabled Guarantees", () => { });
        open_sub_menu(menu, true);
    }

    private void rewarded_chests_source_sub_menu(RewardedChestSource source, Dictionary<string, List<ChestReward>> info)
    {
        // The builder lambda captures both arguments, so whatever FunctionMenu does with it
        // reproduces this same source menu.
        FunctionMenu menu = new FunctionMenu(()=>{rewarded_chests_source_sub_menu(source, info);});
        // One entry per chest type. The rewards list and the type are copied into locals, so each
        // callback keeps its own pair.
        foreach (var chest_info in info)
        {
            List<ChestReward> rewards = chest_info.Value;
            string chest_type = chest_info.Key;
            menu.insert(chest_info.Key, () =>
            {
                rewarded_chests_chest_sub_menu(source, chest_type, rewards);
            });
        }
        
        menu.insert("Skip FTUE Rewards", () => { });
        open_sub_menu(menu, true);
    }

    private void rewarded_chests_chest_sub_menu(RewardedChestSource source, string chest_type, List<ChestReward> rewards)
    {
        // The builder lambda captures the rewards parameter as a variable, not its value. After
        // the reassignment below, a rebuild therefore receives the sorted list.
        FunctionMenu menu = new FunctionMenu(() => { rewarded_chests_chest_sub_menu(source, chest_type, rewards); });
        
        menu.insert("Reward Chest", () => {
            MonoBehaviourSingleton<RewardedChestManager>.Instance.show_rewarded_chest(source, chest_type);
        });
        
        // Sorts by full type name, then by Identifier, so rewards of one class sit together.
        // Walking that order, a header row is inserted whenever the type name changes. The header
        // drops "ChestReward" from the name, so a class named XpChestReward with no namespace gets
        // "---Xp---".
        rewards = rewards.OrderBy(x => x.GetType().ToString()).ThenBy(x => x.Identifier).ToList();
        string group_type = string.Empty;
        foreach (ChestReward reward in rewards)
        {
            ChestReward temp_reward = reward;
            if (temp_reward.GetType().ToString() != group_type)
            {
                group_type = temp_reward.GetType().ToString();
                menu.insert("---" + group_type.Replace(typeof(ChestReward).Name, string.Empty) + "---");
            }
            menu.insert(temp_reward.Identifier + " Enabled: " + temp_reward.debug_is_reward_type_guaranteed_spawn_enabled(temp_reward.Identifier), () => {
            });
        }
        
        open_sub_menu(menu, true);
    }

    private void crafting_item_menu(string label, PlayerResourceType type)
    {
        // The builder closure captures label and type, so whatever FunctionMenu does with it
        // rebuilds the page for the same resource.
        FunctionMenu menu = new FunctionMenu(()=>{crafting_item_menu(label, type);});
        
        // The count is read once here, when the menu is built. Both the header row and the Clear
        // button use this value.
        int total = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(type);
        menu.insert($"{label} Crafting Item: {total}");
        
        for (int i = 0; i < crafting_item_increments.Length; i++)
        {
            // The increment is copied into a local because C# shares the for-loop variable i
            // across iterations. Capturing i would make every button read crafting_item_increments
            // with the final value 5, which is past the end of the array.
            int increment = crafting_item_increments[i];
            menu.insert($"+{increment}", () => {
                MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(type, increment, PlayerResourceChangeType.Debug);
            });
        }
         
        // Clear removes the count read when this menu was built, not a fresh read taken at press
        // time.
        menu.insert("Clear", () => {
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(type, total, PlayerResourceChangeType.Debug);
        });
        
        // Spawn passes the label, which is the key type's enum name, to KeySpawnManager.spawn_key.
        menu.insert("Spawn", () => {
            MonoBehaviourSingleton<KeySpawnManager>.Instance.spawn_key(label);
        });

        open_sub_menu(menu, true);
    }
    
    /// <summary>
    /// Amounts offered as add buttons in crafting_item_menu, in display order.
    /// </summary>
    private static readonly int[] crafting_item_increments =
    {
        1,
        5,
        10,
        25,
        100
    };
    
    /// <summary>
    /// Lists each weighted key entry from KeySpawnManager, then the counts it holds in
    /// SimulatedSpawns.
    /// </summary>
    private void crafting_key_spawn_weights()
    {
        FunctionMenu menu = new FunctionMenu(crafting_key_spawn_weights);

        menu.insert("Current Weights: ");
        for (int i = 0; i < MonoBehaviourSingleton<KeySpawnManager>.Instance.WeightedKeyData.Count; i++)
        {
            menu.insert($"{MonoBehaviourSingleton<KeySpawnManager>.Instance.WeightedKeyData[i]}");
        }
        
        menu.insert("Simulate Spawn 1000x", () => { });
        
        foreach (var simulated_data in MonoBehaviourSingleton<KeySpawnManager>.Instance.SimulatedSpawns)
        {
            menu.insert($"  {simulated_data.Key}: {simulated_data.Value}");
        }
        
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Full moon controls. The near-miss entry flips the display field on FullMoonMode and shows a
    /// status message for three seconds.
    /// </summary>
    private void full_moon_menu()
    {
        FunctionMenu menu = new FunctionMenu(full_moon_menu);
        menu.insert("+30 Seconds Full Moon", ()=>{ MonoBehaviourSingleton<FullMoonMode>.Instance.add_full_moon_time(30.0f); });
        menu.insert("Near Miss Debug Display : " + (MonoBehaviourSingleton<FullMoonMode>.Instance.m_near_miss_display_result ? "On" : "Off"), 
            () => { 
                MonoBehaviourSingleton<FullMoonMode>.Instance.m_near_miss_display_result = !MonoBehaviourSingleton<FullMoonMode>.Instance.m_near_miss_display_result;
                StatusMessage.show_message("FMNM Debug Messages Toggled", 3f, false, false);
            });
        
        // One toggle per key in NEAR_MISS_DEBUG_TOGGLES. The dictionary is only read during this
        // loop; each value changes later, when its entry is pressed.
        foreach(var kvp in FullMoonMode.NEAR_MISS_DEBUG_TOGGLES)
        {
            full_moon_near_miss_debug_option(menu, kvp.Key);
        }
        
        open_sub_menu(menu, true);
    }    
    
    /// <summary>
    /// A helper, so each entry's callback closes over its own which_toggle parameter. Pressing
    /// inverts that key's bool, and the label shows the value read at build time.
    /// </summary>
    private void full_moon_near_miss_debug_option(FunctionMenu menu,string which_toggle)
    {
        menu.insert("Check " + which_toggle + " : " + (FullMoonMode.NEAR_MISS_DEBUG_TOGGLES[which_toggle] ? "On" : "Off"), 
            () =>{
                FullMoonMode.NEAR_MISS_DEBUG_TOGGLES[which_toggle] = !FullMoonMode.NEAR_MISS_DEBUG_TOGGLES[which_toggle];
            });
    }

    /// <summary>
    /// First step of a custom spin: choosing the zoom-in type. Each later step receives the earlier
    /// choices as arguments and passes them on: zoom out, then end type, then payout.
    /// </summary>
    private void jackpot_camera_zoom_in_type_selection_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_camera_zoom_in_type_selection_menu);
        menu.insert("Select Zoom In");
        menu.insert("Normal", 
            () => jackpot_camera_zoom_out_type_selection_menu(SlotMachineZoomInType.Default));
        menu.insert("Anticipation", 
            () => jackpot_camera_zoom_out_type_selection_menu(SlotMachineZoomInType.Anticipation));
        open_sub_menu(menu, true);
    }

    private void jackpot_camera_zoom_out_type_selection_menu(SlotMachineZoomInType zoom_in_type)
    {
        // The builder lambda captures zoom_in_type, so a rebuild keeps the choice made in the
        // previous step.
        FunctionMenu menu = new FunctionMenu(()=>jackpot_camera_zoom_out_type_selection_menu(zoom_in_type));
        menu.insert("Select Zoom Out");
        menu.insert("Normal", 
            () => jackpot_spin_end_type_selection_menu(zoom_in_type, SlotMachineZoomOutType.Default));
        menu.insert("Snap", 
            () => jackpot_spin_end_type_selection_menu(zoom_in_type, SlotMachineZoomOutType.Snap));
        open_sub_menu(menu, true);
    }

    private void jackpot_spin_end_type_selection_menu(SlotMachineZoomInType zoom_in_type, SlotMachineZoomOutType zoom_out_type)
    {
        FunctionMenu menu = new FunctionMenu(()=>
            jackpot_spin_end_type_selection_menu(zoom_in_type, zoom_out_type));
        menu.insert("Select End Type");
        // An Anticipation zoom-in offers the two anticipation endings, and any other zoom-in
        // offers only the Default ending.
        if (zoom_in_type == SlotMachineZoomInType.Anticipation)
        {
            menu.insert("Anticipation 1", 
                () => jackpot_payout_selection_menu(zoom_in_type, zoom_out_type, SlotMachineAnimationEndType.Anticipation01));
            menu.insert("Anticipation 2", 
                () => jackpot_payout_selection_menu(zoom_in_type, zoom_out_type, SlotMachineAnimationEndType.Anticipation02));
        }
        else
        {
            menu.insert("Normal", 
                () => jackpot_payout_selection_menu(zoom_in_type, zoom_out_type, SlotMachineAnimationEndType.Default));
        }
        open_sub_menu(menu, true);
    }

    private void jackpot_payout_selection_menu(
        SlotMachineZoomInType zoom_in_type, SlotMachineZoomOutType zoom_out_type, SlotMachineAnimationEndType end_type)
    {
        FunctionMenu menu = new FunctionMenu(()=>
            jackpot_payout_selection_menu(zoom_in_type, zoom_out_type, end_type));
        menu.insert("Select Payout");
        // Payouts are listed from the last array index down to the first, and entries with an
        // empty LeanplumID are skipped.
        for (int i = MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Payouts.Length - 1; i >= 0; i--)
        {
            JackpotSlotMachinePayout payout = MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Payouts[i];
            if (!string.IsNullOrEmpty(payout.LeanplumID))
            {
                menu.insert(payout.LeanplumID, 
                    () => { });
            }
        }
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Slot machine calibration values. The percentages and the value average are formatted to two
    /// decimals; the desired average and the modifier use default formatting.
    /// </summary>
    private void jackpot_slot_machine_values_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_slot_machine_values_menu, 0.5f);

        menu.insert("Spins: " + MonoBehaviourSingleton<JackpotSlotMachine>.Instance.SpinCount);
        menu.insert("Wins: " + MonoBehaviourSingleton<JackpotSlotMachine>.Instance.WinningSpinCount);
        menu.insert("Win%: " + MonoBehaviourSingleton<JackpotSlotMachine>.Instance.LastWinPercentageCalibration.ToString("0.00"));
        menu.insert("DesWin%: " + MonoBehaviourSingleton<JackpotSlotMachine>.Instance.DesiredWinPercentage.ToString("0.00"));
        menu.insert("Actual Win%: " + MonoBehaviourSingleton<JackpotSlotMachine>.Instance.WinPercentage.ToString("0.00"));
        menu.insert("WinValAvg: " + MonoBehaviourSingleton<JackpotSlotMachine>.Instance.WinValueAverage.ToString("0.00"));
        menu.insert("DesWinValAvg: " + MonoBehaviourSingleton<JackpotSlotMachine>.Instance.DesiredWinValueAverage);
        menu.insert("WinValMod: " + MonoBehaviourSingleton<JackpotSlotMachine>.Instance.LastWinValueModifier);

        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Payout views: one entry per payout, plus lists of all weights and all win values.
    /// </summary>
    private void jackpot_slot_machine_payouts_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_slot_machine_payouts_menu);

        menu.insert("[Specific Payout]", jackpot_slot_machine_payouts_list_menu);
        menu.insert("[Weights]", jackpot_slot_machine_payout_weights_menu);
        menu.insert("[WinValues]", jackpot_slot_machine_payout_win_values_menu);

        open_sub_menu(menu, true);
    }

    private void jackpot_slot_machine_payouts_list_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_slot_machine_payouts_list_menu);

        // One entry per payout that has a LeanplumID. The payout local is declared inside the
        // loop, so each callback opens its own payout.
        for (int i = 0; i < MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Payouts.Length; i++)
        {
            JackpotSlotMachinePayout payout = MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Payouts[i];
            if (!string.IsNullOrEmpty(payout.LeanplumID))
            {
                menu.insert("[" + payout.LeanplumID + "]", () => jackpot_slot_machine_payouts_specifics_menu(payout));
            }
        }

        open_sub_menu(menu, true);
    }

    private void jackpot_slot_machine_payouts_specifics_menu(JackpotSlotMachinePayout payout)
    {
        FunctionMenu menu = new FunctionMenu(() => jackpot_slot_machine_payouts_specifics_menu(payout));

        menu.insert(payout.LeanplumID);
        menu.insert("WinValue: " + payout.WinValue);
        menu.insert("Weight: " + payout.Weight);

        open_sub_menu(menu, true);
    }

    private void jackpot_slot_machine_payout_weights_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_slot_machine_payout_weights_menu);

        // The weights and win-values lists apply the same rule and skip payouts with an empty
        // LeanplumID.
        foreach (JackpotSlotMachinePayout payout in MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Payouts)
        {
            if (!string.IsNullOrEmpty(payout.LeanplumID))
            {
                menu.insert(payout.LeanplumID + ": " + payout.Weight);
            }
        }

        open_sub_menu(menu, true);
    }

    private void jackpot_slot_machine_payout_win_values_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_slot_machine_payout_win_values_menu);

        foreach (JackpotSlotMachinePayout payout in MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Payouts)
        {
            if (!string.IsNullOrEmpty(payout.LeanplumID))
            {
                menu.insert(payout.LeanplumID + ": " + payout.WinValue);
            }
        }

        open_sub_menu(menu, true);
    }
    
    /// <summary>
    /// Letter state: the next letter, the cooldown, whether a letter is on the field, and whether a
    /// letter spin result is queued on the slot machine.
    /// </summary>
    private void jackpot_letters_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_letters_menu, 1.0f);

        menu.insert("Next: " + MonoBehaviourSingleton<JackpotLetterManager>.Instance.NextLetter);
        menu.insert("Countdown: " + MonoBehaviourSingleton<JackpotLetterManager>.Instance.Cooldown);
        menu.insert("Field? " + (MonoBehaviourSingleton<JackpotLetterManager>.Instance.IsLetterInField ? "Yes" : "No"));
        menu.insert("Queued? " + (MonoBehaviourSingleton<JackpotSlotMachine>.Instance.is_any_letter_spin_result_queued() ? "Yes" : "No"));
        menu.insert("Skip Cooldown", () => { });

        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Spawns one die and moves it to DEBUG_SPAWN_POSITION. No menu opens, so the entry in
    /// spawn_menu runs the spawn directly.
    /// </summary>
    private void jackpot_dice_spawn()
    {
        Transform die_instance = MonoBehaviourSingleton<DiceManager>.Instance.spawn_die();
        die_instance.position = DEBUG_SPAWN_POSITION;
    }

    // -----------------------------------------
    private void seasonal_content_spawn_menu()
    {
        // One entry per item in SeasonalContentManager's content list, labelled by theme type.
        // content is declared inside the loop, so each callback spawns its own theme's prize.
        FunctionMenu menu = new FunctionMenu(seasonal_content_spawn_menu, 1.0f);

        menu.insert("Collect Seasonal Prizes", () => { });
        menu.insert("Gutter Seasonal Prizes", () => { });
        menu.insert("Discard Seasonal Prizes", () => { });
        
        for (int i = 0; i < MonoBehaviourSingleton<SeasonalContentManager>.Instance.SeasonalContent.Count; i++)
        {
            SeasonalContentBase content = MonoBehaviourSingleton<SeasonalContentManager>.Instance.SeasonalContent[i];
            menu.insert(content.ThemeType.ToString(), () =>
            {
                // The ItemCollectable is looked up when the entry is pressed, so it comes from the
                // content's prize object at that moment.
                ItemCollectable prize = content.SeasonalPrize.GetComponent<ItemCollectable>();
                MonoBehaviourSingleton<SeasonalPrizeManager>.Instance.spawn_seasonal_prize(prize);
            });
        }        
        open_sub_menu(menu, true);
    }

    private void jackpot_letter_spawn_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_letter_spawn_menu, 1.0f);

        menu.insert("Collect Letters", () => { });
        menu.insert("Gutter Letters", () => { });
        menu.insert("Discard Letters", () => { });
        // Asks JackpotLetterManager to spawn the next letter at the shared debug position.
        menu.insert("Spawn Letter", () => { MonoBehaviourSingleton<JackpotLetterManager>.Instance.spawn_next_letter_debug(DEBUG_SPAWN_POSITION); });
        
        open_sub_menu(menu, true);
    }

    private void resources_menu()
    {
        // Resource cheats. Every amount change goes through PlayerResourceManager tagged as a
        // Debug change; XP goes through Progression.
        FunctionMenu menu = new FunctionMenu(resources_menu);
        menu.insert("[Prizes]", resources_prizes_submenu_menu);

        menu.insert("Unlock Secondary Prize Tiers", () => {
        });

        // Flips MachineSelectButton.ForceUnlockedMachines through toggle_machine_unlock.
        menu.insert("Toggle Machines Unlocked", () => { toggle_machine_unlock(); });
        menu.insert("+100 XP", () => { MonoBehaviourSingleton<Progression>.Instance.add_xp(100, false); });
        menu.insert("+1 Level", () => { });
        menu.insert("+10 Levels", () => { });
        menu.insert("+100 Levels", () => { });
        menu.insert("+1 Dozer $", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PremiumCurrency, 1, PlayerResourceChangeType.Debug); });
        menu.insert("+50 Dozer $", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PremiumCurrency, 50, PlayerResourceChangeType.Debug); });
        menu.insert("+1 Coin", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, 1, PlayerResourceChangeType.Debug); });
        menu.insert("+10 Coin", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, 10, PlayerResourceChangeType.Debug); });
        menu.insert("+100 Coin", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, 100, PlayerResourceChangeType.Debug); });
        menu.insert("+1000 Coin", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, 1000, PlayerResourceChangeType.Debug); });
        // Reads the balance, removes all of it, adds one, then sets DisplayCoins to 1 so the
        // on-screen counter matches at once. From 250 coins: remove 250 gives 0, then add 1 gives
        // 1.
        menu.insert("Force 1 Coin", () => {
            int current = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.PrimaryCurrency, current, PlayerResourceChangeType.Debug);
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, 1, PlayerResourceChangeType.Debug);
            DisplayValueManager.DisplayCoins = 1;
        });
        // Removes the whole premium balance read at press time, leaving zero.
        menu.insert("Force 0 Dozer $", () => {
            int current = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PremiumCurrency);
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.PremiumCurrency, current, PlayerResourceChangeType.Debug);
        });
        menu.insert("[Shake]", () => { shake_menu(); });
        menu.insert("[Coin Dropping]", () => { coin_dropping_menu(); });
        menu.insert("[Treasure]", treasure_menu);
        menu.insert("[Crafting Keys]", crafting_keys_menu);
        
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Prize-line cheats. The platform-specific entries are chosen by the first matching check:
    /// Vanilla, then Pirates, then Jackpot.
    /// </summary>
    private void resources_prizes_submenu_menu()
    {
        FunctionMenu menu = new FunctionMenu(resources_prizes_submenu_menu);
        menu.insert("+1 All Prizes", () =>
        {
        });

        if (Platforms.IsVanilla)
        {
            menu.insert("+1 RedBrick Prizes", () => { });
            menu.insert("+1 Casino Prizes", () => { });
        }
        else if (Platforms.IsPirates)
        {
            menu.insert("+1 Pirates Prizes", () => { });
        }
        else if (Platforms.IsJackpot)
        {
            menu.insert("+1 Jackpot Prizes", () => { });
        }

        open_sub_menu(menu, true);
    }

    private void shake_menu()
    {
        FunctionMenu menu = new FunctionMenu(shake_menu);
        menu.insert("Small Shake", () => { });
        menu.insert("Medium Shake", () => { });
        menu.insert("Large Shake", () => { });
        menu.insert("+50 Shake Points", () => { });
        menu.insert("+Up to Small Shake", () => { });
        menu.insert("+Up to Medium Shake", () => { });
        menu.insert("+Up to Large Shake", () => { });
        open_sub_menu(menu, true);
    }

    /// <summary>
    /// Each auto-drop entry calls a helper that closes the debug menu before it changes the
    /// machine's AutodropMode.
    /// </summary>
    private void coin_dropping_menu()
    {
        FunctionMenu menu = new FunctionMenu(coin_dropping_menu);
        menu.insert("Enable random auto coin drop", () => { enable_random_auto_coin_drop(); });
        menu.insert("Enable intelligent auto coin drop", () => { enable_intelligent_auto_coin_drop(); });
        menu.insert("Disable auto coin drop", () => { disable_auto_coin_drop(); });
        menu.insert("Toggle instant coin regen", () => { });
        open_sub_menu(menu, true);
    }

    private void effects_menu()
    {
        FunctionMenu menu = new FunctionMenu(effects_menu);
        menu.insert("Collect Field", () => { });
        menu.insert("Gutter Field", () => { });
        menu.insert("[Reset Field]", reset_menu);
        menu.insert("Freeze Field", () => { MonoBehaviourSingleton<ItemStorage>.Instance.freeze_all_items(true); });
        menu.insert("Unfreeze Field", () => { MonoBehaviourSingleton<ItemStorage>.Instance.freeze_all_items(false); });
        // Passes a special coin prefab from get_random_special_coin_prefab(true) to CoinConverter,
        // tagged with the DEBUG spawn type.
        menu.insert("Random Coin", () =>
        {
            CoinConverter.convert_random_coin_to_specific_special(MachineProxy.CurrentMachine.get_random_special_coin_prefab(true), true, Coin.CoinSpawnType.DEBUG);
        });

        menu.insert("Coin Shower", () => { Singleton<CoinEffectShower>.Instance.apply(); });
        menu.insert("Spawn Giant Coin", () => { Singleton<CoinEffectDropGiant>.Instance.apply_immediately(); });
        // This is a method group, so the EarthquakeSystem instance is resolved when the menu is
        // built. The callback stays bound to that instance.
        menu.insert("Earthquake", MonoBehaviourSingleton<EarthquakeSystem>.Instance.do_earthquake_effect);
        menu.insert("Coin Walls", () => { MachineProxy.CurrentMachine.raise_walls(); });
        menu.insert("Gift Coin Effect", () => { MonoBehaviourSingleton<CoinEffectGift>.Instance.apply(); });
        // The silver burst passes the CoinBurstEffectSilver singleton. The random burst builds a
        // new CoinBurstEffectRandom from "Basic" and "Silver" on each press.
        menu.insert("Silver Burst Effect", () => { Singleton<CoinBurst>.Instance.apply(Singleton<CoinBurstEffectSilver>.Instance); });
        menu.insert("Random Burst Effect", () => { Singleton<CoinBurst>.Instance.apply(new CoinBurstEffectRandom("Basic", "Silver")); });
        // Opens no menu; spawn_premium_currency_coin picks the coin prefab by platform.
        menu.insert("Dozer Dollar Coin", spawn_premium_currency_coin);
        menu.insert("[Timed Boosts]", timed_boosts_menu);
        menu.insert("[Instant Boosts]", instant_boosts_menu);
        open_sub_menu(menu, true);
    }

    private void timed_boosts_menu()
    {
        FunctionMenu menu = new FunctionMenu(timed_boosts_menu);

        // GetComponentsInChildren with no argument returns only active components, so inactive
        // boosts under BoostManager are not listed. Labels drop "TimedBoost" from each object's
        // name.
        TimedBoostBase[] boosts = MonoBehaviourSingleton<BoostManager>.Instance.GetComponentsInChildren<TimedBoostBase>();
        for (int i = 0; i < boosts.Length; i++)
        {
            TimedBoostBase boost = boosts[i];
            menu.insert(boost.name.Replace("TimedBoost", string.Empty), () => { timed_boost_menu(boost); });
        }
        
        open_sub_menu(menu, true);
    }

    private void timed_boost_menu(TimedBoostBase boost)
    {
        // The as-casts decide which factor rows appear. A multiplier boost is checked first, then
        // a bonus-mode boost, and any other boost shows only the common rows.
        TimedBoostMultiplier multiplier_boost = boost as TimedBoostMultiplier;
        TimedBoostBonusMode bonus_mode_boost = boost as TimedBoostBonusMode;
        
        FunctionMenu menu = new FunctionMenu(() => { timed_boost_menu(boost); }, 0.1f);
        // Seconds remaining are clamped at zero, so an expired boost shows 0 rather than a
        // negative value.
        menu.insert($"Seconds Remaining: {Mathf.Max(boost.SecondsRemaining, 0.0f)}");
        if (multiplier_boost != null)
        {
            menu.insert($"Active Factor: {multiplier_boost.ActiveFactor}");

            // The shake-points multiplier also shows the integer stored under "CurrentShakePoints"
            // in NamedValueRegistry.Root.
            if (boost is TimedBoostMultiplierShakePoints)
            {
                menu.insert($"Shake Points: {NamedValueRegistry.Root.get_int("CurrentShakePoints")}");
            }
        }
        else if (bonus_mode_boost != null)
        {
            menu.insert($"Active Rare Prize Spawn Rate Factor: {bonus_mode_boost.ActiveFactorRarePrizeSpawnRate}");
            menu.insert($"Active Special Points Factor: {bonus_mode_boost.ActiveFactorSpecialPoints}");
            menu.insert($"Active Silver Coin Spawn Rate Factor: {bonus_mode_boost.ActiveFactorSilverCoinSpawnRate}");
            menu.insert($"Active Max Special Coins On Field Factor: {bonus_mode_boost.ActiveFactorMaxSpecialCoinsOnField}");
            menu.insert($"Active Max Prizes On Field Factor: {bonus_mode_boost.ActiveFactorMaxPrizesOnField}" );
        }

        menu.insert("========");
        menu.insert("Trigger", () => { boost.trigger(); });
        menu.insert("+5 Seconds", () => { boost.add_seconds(5.0f); });
        // Five minutes expressed in seconds: 60 times 5 gives 300.
        menu.insert("+5 Minutes", () => { boost.add_seconds(60.0f * 5); });
        menu.insert("Deactivate", () => { boost.deactivate(); });
        if (multiplier_boost != null)
        {
            menu.insert($"Factor: {multiplier_boost.Factor}");
        }
        else if (bonus_mode_boost != null)
        {
            menu.insert($"Rare Prize Spawn Factor: {bonus_mode_boost.FactorRarePrizeSpawnRate}");
            menu.insert($"Special Points Factor: {bonus_mode_boost.FactorSpecialPoints}");
            menu.insert($"Silver Coin Spawn Rate Factor: {bonus_mode_boost.FactorSilverCoinSpawnRate}");
            menu.insert($"Max Special Coins On Field Factor: {bonus_mode_boost.FactorMaxSpecialCoinsOnField}");
            menu.insert($"Max Prizes On Field Factor: {bonus_mode_boost.FactorMaxPrizesOnField}");
        }

        open_sub_menu(menu, true);
    }

    private void instant_boosts_menu()
    {
        FunctionMenu menu = new FunctionMenu(instant_boosts_menu);

        // Like timed_boosts_menu: only active children of BoostManager are listed, with
        // "InstantBoost" stripped from each name.
        InstantBoostBase[] boosts = MonoBehaviourSingleton<BoostManager>.Instance.GetComponentsInChildren<InstantBoostBase>();
        for (int i=0; i<boosts.Length; ++i)
        {
            InstantBoostBase boost = boosts[i];
            menu.insert(boost.name.Replace("InstantBoost", string.Empty), () => { instant_boost_menu(boost); });
        }
        
        open_sub_menu(menu, true);
    }

    private void instant_boost_menu(InstantBoostBase boost)
    {
        FunctionMenu menu = new FunctionMenu(() => { instant_boost_menu(boost); }, 0.1f);
        
        // This is a method group, so the callback is bound to this boost object when the menu is
        // built.
        menu.insert("Trigger", boost.trigger);
        
        InstantBoostSpeedDozer instant_boost_speed_dozer = boost as InstantBoostSpeedDozer;
        InstantBoostMegaPushWithCoinWave instant_boost_mega_push = boost as InstantBoostMegaPushWithCoinWave;
        
        menu.insert("Clear All Pending", () => { });

        MachineInfo machine_info = MonoBehaviourSingleton<MachineInfo>.Instance;
        // For every machine in MachineInfo, shows the boost's pending count. A speed dozer boost
        // also shows the time remaining for each machine.
        for (int i = 0; i < machine_info.MachineInfoData.Length; ++i)
        {
            string machine_id = machine_info.MachineInfoData[i].MachineID;
            menu.insert(string.Format("Num Pending for {0}: {1}", machine_id, boost.get_pending_boosts_for_machine_id(machine_id)));
            if (instant_boost_speed_dozer != null)
            {
                menu.insert(string.Format("Time Remaining for {0}: {1}", machine_id, instant_boost_speed_dozer.get_time_remaining_for_machine_id(machine_id)));
            }
        }

        // Speed dozer boosts show their active and base factors. A mega push boost shows its
        // current state instead.
        if (instant_boost_speed_dozer != null)
        {
            menu.insert(string.Format("Active Plow Speed Factor: {0}", instant_boost_speed_dozer.ActiveFactorPlowSpeed));
            menu.insert(string.Format("Active Drop Limiter Cooldown Factor: {0}", instant_boost_speed_dozer.ActiveFactorDropLimiterCooldown));
            menu.insert("========");
            menu.insert(string.Format("Plow Speed Factor: {0}", instant_boost_speed_dozer.FactorPlowSpeed));
            menu.insert(string.Format("Drop Limiter Cooldown Factor: {0}", instant_boost_speed_dozer.FactorDropLimiterCooldown));
        }
        else if (instant_boost_mega_push != null)
        {
            menu.insert(string.Format("Mega Push State: {0}", instant_boost_mega_push.CurrentMegaPushState.ToString()));
        }
        

        open_sub_menu(menu, true);
    }

    private void spawn_menu()
    {
        // Spawn hub. The FTUE rows show the names of the next FTUE prize and coin; Jackpot adds
        // the letter and dice entries.
        FunctionMenu menu = new FunctionMenu(spawn_menu);
        menu.insert("Next FTUE Prize: " + MonoBehaviourSingleton<FTUESpawnManager>.Instance.NextPrizeName);
        menu.insert("Next FTUE Coin: " + MonoBehaviourSingleton<FTUESpawnManager>.Instance.NextCoinName);
        menu.insert("[Convert Coin]", convert_coin_menu);
        menu.insert("[Prize]", prize_menu);
        menu.insert("[Puzzle]", puzzle_menu);
        menu.insert("[Coins]", coins_menu);

        if (Platforms.IsJackpot)
        {
            menu.insert("[Jackpot Letter]", jackpot_letter_spawn_menu);
            menu.insert("[Dice]", jackpot_dice_spawn);
        }
            
        menu.insert("[Seasonal Content]", seasonal_content_spawn_menu);
            
        open_sub_menu(menu, true);
    }
    
    private void convert_coin_menu()
    {
        FunctionMenu menu = new FunctionMenu(convert_coin_menu);
        // One entry per coin in the machine's CoinList. coin is declared inside the loop, so each
        // callback converts its own prefab, with the Normal spawn type rather than the DEBUG type
        // the effects menu uses.
        for (int i = 0; i < MachineProxy.CurrentMachine.CoinList.Count; i++)
        {
            Coin coin = MachineProxy.CurrentMachine.CoinList[i];
            menu.insert(coin.gameObject.transform.name, () =>
            {
                CoinConverter.convert_random_coin_to_specific_special(coin.gameObject, true, Coin.CoinSpawnType.Normal);
            });
        }

        open_sub_menu(menu, true);
    }

    private void coins_menu()
    {
        FunctionMenu menu = new FunctionMenu(coins_menu);
        for (int i = 0; i < MachineProxy.CurrentMachine.CoinList.Count; i++)
        {
            Coin coin = MachineProxy.CurrentMachine.CoinList[i];
            menu.insert(coin.gameObject.transform.name, () =>
            {
                // With rubberbanding on, the selector's weights are updated for the coin's group
                // before the spawn. The coin then appears at the debug position with the DEBUG
                // spawn type.
                if (ABVariables.SPECIAL_COIN_RUBBERBANDING_ENABLED.Value)
                {
                    MachineProxy.CurrentMachine.RandomCoinSelector.update_weights(coin.GroupId);
                }
                Coin.spawn(coin.gameObject, DEBUG_SPAWN_POSITION, Quaternion.identity, Coin.CoinSpawnType.DEBUG);
            });
        }

        open_sub_menu(menu, true);
    }

    private void prize_menu()
    {
        // Prize hub: random spawn, prize box, one entry per prize machine, the queue-or-spawn
        // toggle and forced spawn queue controls.
        FunctionMenu menu = new FunctionMenu(prize_menu);
        
        menu.insert("Run random spawn test", () => { });

        menu.insert("Collect Prizes", () => { });
        menu.insert("Gutter Prizes", () => { });
        menu.insert("Discard Prizes", () => { });
        menu.insert("Random Prize", () => { MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_random_prize(MachineProxy.CurrentMachineIdentifier, CollectionsManager.PrizeSpawnType.Debug, PrizeLineType.Prize | PrizeLineType.Treasure); });
        menu.insert("Prize Box", () => { CoinEffectPrizeBox.Instance.apply_effects(); });

        // submenu for each machine that has associated prize
        var prize_machines = MonoBehaviourSingleton<CollectionsManager>.Instance.Collections.Select(x => x.MachineName).Distinct().ToList();
        // The machine names come from all collections with duplicates removed. The name "Shared"
        // gets no entry of its own.
        for (int i=0; i<prize_machines.Count; ++i)
        {
            var machine = prize_machines[i];
            if (machine != "Shared")
            {
                menu.insert(string.Format("[{0} Prize]", machine), () => { machine_prizes_menu(machine); });
            }
        }

        // The label shows the mode when the menu is built, and pressing flips the flag that
        // prize_line_menu reads at press time.
        menu.insert("Specific Prize Spawning Type: " + (m_random_prize_spawning_set_to_queue? "Queued" : "Spawning"), ()=>{m_random_prize_spawning_set_to_queue = !m_random_prize_spawning_set_to_queue;});
        // Method groups, bound to the CollectionsManager instance that exists when the menu is
        // built.
        menu.insert("Queue all prizes", MonoBehaviourSingleton<CollectionsManager>.Instance.queue_all_available_prizes);
        menu.insert("Pending Force Spawns: " + MonoBehaviourSingleton<CollectionsManager>.Instance.NumPendingForcedSpawns);
        menu.insert("Clear Pending", MonoBehaviourSingleton<CollectionsManager>.Instance.clear_forced_prize_queue);
        
        open_sub_menu(menu, true);
    }
    
    private void machine_prizes_menu(string machine)
    {
        // Lists every available collection. The loop index is copied to collection_index so each
        // callback keeps its own.
        FunctionMenu menu = new FunctionMenu(()=>{machine_prizes_menu(machine);});
        for (int i = 0; i < MonoBehaviourSingleton<CollectionsManager>.Instance.Collections.Length; i++)
        {
            Collection prize_line = MonoBehaviourSingleton<CollectionsManager>.Instance.Collections[i];
            if (prize_line.IsAvailable)
            {
                int collection_index = i;
                menu.insert(string.Format("[{0}]", prize_line.CollectionDisplayInfo.collection_name), 
                    ()=>
                    {
                        // ItemPrefabs is read when the entry is pressed, because the callback
                        // captures prize_line rather than the array.
                        prize_line_menu(collection_index, prize_line.ItemPrefabs);
                    });
            }
        }
        open_sub_menu(menu, true);
    }

    private void prize_line_menu(int collection_index, ItemTypePrize[] item_prefabs)
    { 
        FunctionMenu menu = new FunctionMenu(()=>{prize_line_menu(collection_index, item_prefabs);});
        
        menu.insert("Collect Prizes", () => { });
        menu.insert("Gutter Prizes", () => { });
        menu.insert("Discard Prizes", () => { });

        // The collection is looked up by index here. Increment Platinum Tier is offered only when
        // it exists and has not maxed its tier.
        Collection collection = MonoBehaviourSingleton<CollectionsManager>.Instance.Collections[collection_index];
        if (collection != null && collection.PlatinumTierLimitMaxed == false)
        {
            menu.insert("Increment Platinum Tier", () =>
            {
                MonoBehaviourSingleton<CollectionsManager>.Instance.Collections[collection_index].increment_platinum_tier();
            });
        }
        
        for (int i = 0; i < item_prefabs.Length; i++)
        {
            // Index and prefab are copied per iteration, so each button spawns its own item rather
            // than the last one.
            int index = i;
            ItemTypePrize prefab = item_prefabs[i];
            menu.insert($"{prefab.ItemId} {prefab.GroupId}", () =>
            {
                // Spawns now or queues for later, depending on the flag from prize_menu. Either
                // way the group id and index are recorded, so the specific-prize hotkey can repeat
                // the choice.
                if (!m_random_prize_spawning_set_to_queue)
                {
                    MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_specific_prize(prefab.GroupId, index, CollectionsManager.PrizeSpawnType.Debug);
                }
                else
                {
                    MonoBehaviourSingleton<CollectionsManager>.Instance.queue_specific_prize(prefab.GroupId, index);
                }
                
                m_last_spawned_prize_group_id = prefab.GroupId;
                m_last_spawned_prize_index = index;
            });
        }

        open_sub_menu(menu, true);
    }

    private void mini_game_menu()
    {
        FunctionMenu menu = new FunctionMenu(mini_game_menu);

        // Slots appears for Pirates, or for Vanilla when the current machine is the Second machine
        // type. Chance Chip appears only for that Vanilla case.
        if ((Platforms.IsVanilla && MachineProxy.CurrentMachine != null && MachineProxy.CurrentMachine.MachineType == MachineType.Second)
            || Platforms.IsPirates)
        {
            menu.insert("[Slots]", slots_menu);
        }
        
        if (Platforms.IsVanilla && MachineProxy.CurrentMachine != null && MachineProxy.CurrentMachine.MachineType == MachineType.Second)
        {
            menu.insert("[Chance Chip]", chance_chip_menu);
        }

        menu.insert("Hide Current Game", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.hide_game(); });
        open_sub_menu(menu, true);
    }

    private void slots_menu()
    {
        FunctionMenu menu = new FunctionMenu(slots_menu);
        // Show and Hide look up the "SlotMachine" minigame by name on each press.
        menu.insert("Show", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.get_mini_game_by_name("SlotMachine").enable_game(); });
        menu.insert("Hide", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.get_mini_game_by_name("SlotMachine").hide_game(); });
        menu.insert("[Slot Winnings]", slots_winnings_menu); 
        menu.insert("Force 0 Spins", () => { });
        menu.insert("Award 1 Spin", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.award_mini_game_consumable("SlotMachine", 1); });
        menu.insert("Award 5 Spins", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.award_mini_game_consumable("SlotMachine", 5); });
        menu.insert("Award 10 Spins", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.award_mini_game_consumable("SlotMachine", 10); });
        menu.insert("Hide Current Game", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.hide_game(); });
        open_sub_menu(menu, true);
    }

    private void chance_chip_menu()
    {
        FunctionMenu menu = new FunctionMenu(chance_chip_menu);
        menu.insert("Force 0 Chips", () => { });
        menu.insert("Award 1 Chip", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.award_mini_game_consumable("ChanceChip", 1); });
        menu.insert("Award 5 Chips", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.award_mini_game_consumable("ChanceChip", 5); });
        menu.insert("Award 10 Chips", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.award_mini_game_consumable("ChanceChip", 10); });
        // Goes through award_chance_chip_reward with "CoinShowerJackpot", which queues that forced
        // reward and awards one chip.
        menu.insert("Award Jackpot", () => { award_chance_chip_reward("CoinShowerJackpot"); });
        menu.insert("Hide Current Game", () => { MonoBehaviourSingleton<MiniGameManager>.Instance.hide_game(); });

        open_sub_menu(menu, true);
    }

    private void slots_winnings_menu()
    {
        // When no "SlotMachine" minigame is found, the method returns without opening any menu.
        MiniGame slots = MonoBehaviourSingleton<MiniGameManager>.Instance.get_mini_game_by_name("SlotMachine");
        
        if (slots == null)
        {
            return;
        }
        
        FunctionMenu menu = new FunctionMenu(slots_winnings_menu);

        // One entry per available reward whose Reward is set. The identifier is copied per
        // iteration and passed to award_slot_machine_prize.
        for (int i=0; i<slots.AvailableRewards.Length; ++i)
        {
            MiniGameReward reward_wrapper = slots.AvailableRewards[i];
            if (reward_wrapper.Reward != null)
            {
                string reward_identifier = reward_wrapper.Reward.Identifier;
                menu.insert("Award Slots " + reward_identifier, () => { award_slot_machine_prize(reward_identifier); });
            }
        }

        open_sub_menu(menu, true);
    }

    private void puzzle_menu()
    {
        FunctionMenu menu = new FunctionMenu(puzzle_menu);
        // Shows PuzzleManager's spawn counter against the literal 20.
        menu.insert("SpawnCounter: " + MonoBehaviourSingleton<PuzzleManager>.Instance.SpawnCounter.ToString()+ " of " + 20.ToString());
        menu.insert("Force SpawnTimer to 1 minute", () => { });
        menu.insert("Collect Puzzle Items", () => { });
        menu.insert("Gutter Puzzle Items", () => { });
        menu.insert("Discard Puzzle Items", () => { });
        menu.insert("Spawn 10 items & collect", () => { });
        menu.insert("Spawn Puzzle Item", () => { MonoBehaviourSingleton<PuzzleManager>.Instance.spawn_next_puzzle_item(PuzzleManager.PuzzleSpawnType.Cheat); });
        menu.insert("Spawn Ride Puzzle Item", () => { });
        menu.insert("Try To Increase Counters", () => { increment_puzzle_spawn_counters_debug(); });
        menu.insert("Unlock Puzzle System", () => { });
        open_sub_menu(menu, true);
    }

    private void treasure_menu()
    {
        FunctionMenu menu = new FunctionMenu(treasure_menu);
        // The free-coin entries go through award_offerwall_coins, so they travel the same message
        // path as an offerwall reward.
        menu.insert("Award Free Coins (10)", () => { award_offerwall_coins(10); });
        menu.insert("Award Free Coins (50)", () => { award_offerwall_coins(50); });
        menu.insert("Award Free Coins (100)", () => { award_offerwall_coins(100); });
        menu.insert("Common Treasure +1", () => { });
        menu.insert("Common Treasure +5", () => { });
        menu.insert("Common Treasure +10", () => { });
        menu.insert("Uncommon Treasure +1", () => { });
        menu.insert("Uncommon Treasure +5", () => { });
        menu.insert("Uncommon Treasure +10", () => { });
        menu.insert("Rare Treasure +1", () => { });
        menu.insert("Rare Treasure +5", () => { });
        menu.insert("Rare Treasure +10", () => { });
        open_sub_menu(menu, true);
    }

    private void ui_menu()
    {
        // UI tools. Jackpot adds the plaque entry; every platform gets toasts, welcome back, the
        // level-up toast toggle, counter pulse, banner and dialog entries.
        FunctionMenu menu = new FunctionMenu(ui_menu);
        if (Platforms.IsJackpot)
        {
            menu.insert("[Jackpot Plaque]", jackpot_plaque_menu);
        }

        menu.insert("[Toasts]", ui_toasts_menu);
        menu.insert("[Welcome Back]", welcome_back_menu);
        menu.insert("LevelUp Toast Enabled: " + MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled, () => {
            MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled = !MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled;
        });
        menu.insert("Pulse Coin Counter", () => { DisplayValueManager.pulse_coin_counter(); });
        
        // Loads the texture from Resources; the as-cast gives null if nothing loads or the asset
        // is not a Texture. The coroutine runs on this component, so Unity stops it if this object
        // is deactivated or destroyed.
        menu.insert("Draw Internal Banner", ()=>{ StartCoroutine(InternalBanner.debug_display_placeholder_banner(Resources.Load("AdBanners/BannerAtlas1", typeof(Texture)) as Texture)); });
        menu.insert("Rate Us", () => { });
        menu.insert("New Prize Line Dialog", () =>
        {
            // Sets the featured new prize line flag on every collection before asking the UI to
            // try showing the dialog.
            Array.ForEach(MonoBehaviourSingleton<CollectionsManager>.Instance.Collections, x => { x.FeaturedNewPrizeLineDialogEnabled = true; });
            MonoBehaviourSingleton<CollectionsManagerUI>.Instance.try_show_new_prizeline_dialog();
        });

        open_sub_menu(menu, true);
    }

    private void jackpot_plaque_menu()
    {
        FunctionMenu menu = new FunctionMenu(jackpot_plaque_menu);
        // Indices 0 to 6, in the order the labels spell out.
        menu.insert("J", () => MonoBehaviourSingleton<JackpotPlaque>.Instance.show(0));
        menu.insert("A", () => MonoBehaviourSingleton<JackpotPlaque>.Instance.show(1));
        menu.insert("C", () => MonoBehaviourSingleton<JackpotPlaque>.Instance.show(2));
        menu.insert("K", () => MonoBehaviourSingleton<JackpotPlaque>.Instance.show(3));
        menu.insert("P", () => MonoBehaviourSingleton<JackpotPlaque>.Instance.show(4));
        menu.insert("O", () => MonoBehaviourSingleton<JackpotPlaque>.Instance.show(5));
        menu.insert("T", () => MonoBehaviourSingleton<JackpotPlaque>.Instance.show(6));
        open_sub_menu(menu, true);
    }

    private void ui_toasts_menu()
    {
        FunctionMenu menu = new FunctionMenu(ui_toasts_menu);
        var buttons = MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.BonusItemSlideInButtons;
        // Entries are built only when the manager returns a button array. Each identifier is
        // copied per iteration and passed as both the button name and the premium item name.
        if (buttons != null)
        {
            for (int i = 0; i < buttons.Length; ++i)
            {
                var button_id = buttons[i].Identifier;
                menu.insert(button_id, () => show_bonus_button(button_id, button_id));
            }
        }
        open_sub_menu(menu, true);
    }

    private void welcome_back_menu()
    {
        FunctionMenu menu = new FunctionMenu(welcome_back_menu);
        // While the welcome back dialog is displayed, the menu shows its active item; otherwise it
        // offers to open the Welcome screen.
        if (DialogWelcomeBack.IsDisplayed)
        {
            menu.insert("Active Item: " + DialogWelcomeBack.ActiveContentItem, () => {});
        }
        else
        {
            menu.insert("Display Welcome", () =>
            {
                Menus.set_screen(ScreenType.Welcome, true);
            });
        }
        open_sub_menu(menu, true);
    }

    private void iap_menu()
    {
        // IAP state and actions. The purchase and sale rows read IAPManager and ShopSaleManager
        // when the menu is built.
        FunctionMenu menu = new FunctionMenu(iap_menu);
        menu.insert("[Offer Packs]", offer_pack_menu);
        menu.insert("Consume All Entitlements", () => {  });
        menu.insert(string.Format("IAPReadyForPurchase: {0}", IAPManager.Instance.ReadyForPurchases));
        menu.insert("RemoveAdsPurchased: " + IAPOfferActionRemoveAds.HasPurchased);
        menu.insert("MadePurchaseEver: " + IAPManager.Instance.MadePurchaseEver);
        menu.insert("OnBoard State: " + MonoBehaviourSingleton<ShopSaleManager>.Instance.CurrentOnBoardState);
        // Unlocks remove-ads only in debug builds; see apply_remove_ads_effect_debug.
        menu.insert("Purchase Remove Ads", () => { apply_remove_ads_effect_debug(); });
        menu.insert("Restore Ads", () => { });
        menu.insert("Shop Sale: " + (MonoBehaviourSingleton<ShopSaleManager>.Instance.IsAnySaleActive ? "Active" : "Inactive"), () => { if (!MonoBehaviourSingleton<ShopSaleManager>.Instance.IsAnySaleActive) { } });
        menu.insert("IsThemeSaleActive: " + MonoBehaviourSingleton<ShopSaleManager>.Instance.IsThemedSaleActive);
        menu.insert("IsDiscountSaleActive: " + MonoBehaviourSingleton<ShopSaleManager>.Instance.IsDiscountSaleActive);
        menu.insert("[Themed Sales]", themed_sale_menu);
        menu.insert("[Boost Sales]", boosts_sale_menu);
        open_sub_menu(menu, true);
    }

    private void themed_sale_menu()
    {
        FunctionMenu menu = new FunctionMenu(themed_sale_menu);
        // Each change here calls try_to_activate_theme_sale right after setting the value, so the
        // sale state reflects the change at once.
        menu.insert("Theme Sales: " + (MonoBehaviourSingleton<ShopSaleManager>.Instance.IsThemedSaleEnabled ? "Enabled" : "Disabled"), ()=>
        {
            MonoBehaviourSingleton<ShopSaleManager>.Instance.IsThemedSaleEnabled = !MonoBehaviourSingleton<ShopSaleManager>.Instance.IsThemedSaleEnabled;
            MonoBehaviourSingleton<ShopSaleManager>.Instance.try_to_activate_theme_sale();
        });
        menu.insert("Theme Type: " + MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleShopType, 
                    () =>
                    {
                        MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleShopType = MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleShopType.get_next(true);
                        MonoBehaviourSingleton<ShopSaleManager>.Instance.try_to_activate_theme_sale();
                    });
        menu.insert("Start Date: " + MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleStartDate);
        menu.insert("End Date:   " + MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleEndDate);
        // The range starts at today's midnight and ends one minute from now; pressed at 14:00, the
        // sale ends at 14:01.
        menu.insert("Set Date Range to Today", () => 
        { 
            MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleStartDate = DateTime.Today;
            MonoBehaviourSingleton<ShopSaleManager>.Instance.ThemedSaleEndDate = DateTime.Now.Add(new TimeSpan(0, 1, 0));
            MonoBehaviourSingleton<ShopSaleManager>.Instance.try_to_activate_theme_sale();
        });
        open_sub_menu(menu, true);
    }

    private void boosts_sale_menu()
    {
        FunctionMenu menu = new FunctionMenu(boosts_sale_menu);
        menu.insert("Boost Sale Enabled: " + MonoBehaviourSingleton<BonusItemsSale>.Instance.IsEnabled, () => { MonoBehaviourSingleton<BonusItemsSale>.Instance.IsEnabled = !MonoBehaviourSingleton<BonusItemsSale>.Instance.IsEnabled; });
        menu.insert("Sale Percentage: " + MonoBehaviourSingleton<BonusItemsSale>.Instance.BoostSalePercentage);
        menu.insert("Start Date: " + MonoBehaviourSingleton<BonusItemsSale>.Instance.StartDate);
        menu.insert("End Date:   " + MonoBehaviourSingleton<BonusItemsSale>.Instance.EndDate);
        // The range covers today from midnight to 23:59:59 before try_to_activate applies it.
        menu.insert("Set Date Range to Today", () =>
        {
            MonoBehaviourSingleton<BonusItemsSale>.Instance.StartDate = DateTime.Today;
            MonoBehaviourSingleton<BonusItemsSale>.Instance.EndDate = DateTime.Today.Add(new TimeSpan(23, 59, 59));
            MonoBehaviourSingleton<BonusItemsSale>.Instance.try_to_activate();
        });
        open_sub_menu(menu, true);
    }

    private void offer_pack_menu()
    {
        FunctionMenu menu = new FunctionMenu(offer_pack_menu, 0.5f);
        // The current pack row shows the pack's GameObject name, or "None"; a title row follows
        // only when a pack is current.
        menu.insert("Current: " + (MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack == null ? "None" : MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack.gameObject.name));
        if (MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack != null)
        {
            menu.insert(" Title: " + MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack.Title);
        }
        for (int i = 0; i < MonoBehaviourSingleton<OfferPackManager>.Instance.Packs.Length; i++)
        {
            OfferPackBase pack = MonoBehaviourSingleton<OfferPackManager>.Instance.Packs[i];
            // Skip showing the home page
            if (pack == MonoBehaviourSingleton<OfferPackManager>.Instance.DefaultShopPack)
            {
                continue;
            }
            menu.insert("[" + pack.gameObject.name + "]", () => specific_offer_pack_menu(pack));
        }

        menu.insert("Deactivate Current Pack", () => { MonoBehaviourSingleton<OfferPackManager>.Instance.deactivate_current_pack(); });
        
        open_sub_menu(menu, true);
    }

    private void specific_offer_pack_menu(OfferPackBase pack)
    {
        FunctionMenu menu = new FunctionMenu(()=>specific_offer_pack_menu(pack), 0.5f);
        menu.insert("Title: " + pack.Title);
        menu.insert("Status: " + pack.Status);
        menu.insert("Show Now", () =>
        {
            // Stops every coroutine running on the pack before activating it, with "Show (Debug)"
            // passed as the reason text.
            pack.StopAllCoroutines();
            MonoBehaviourSingleton<OfferPackManager>.Instance.activate_pack(pack, "Show (Debug)");
        });
        // Starts a purchase as if made from the shop screen.
        menu.insert("Quick Purchase", () => { pack.purchase(IAPPurchaseSource.ShopScreen); });
        menu.insert($"IsPackDependancyMet: {pack.IsPackDependancyMet}");
        menu.insert($"IsOnBoardingReqsMet: {pack.IsOnBoardingRequirementMet}");
        menu.insert($"IsActivationReqsMet: {pack.IsActivationRequirementMet}");

        // One row per line of the pack's requirement debug text.
        foreach (string info_line in pack.RequirementsDebugInfo)
        {
            menu.insert(info_line);
        }
        menu.insert($"StartDate: {pack.StartDate}");
        menu.insert($"ExpireDate: {pack.ExpireDate}");
        menu.insert($"DefaultDuration: {pack.DefaultDuration}");
        menu.insert($"NextActivation: {pack.NextActivationDate}");
        menu.insert("ForceActivate in 1 minute", () => { });
        menu.insert("ForceActivate in 6 seconds", () => { });
        menu.insert("ForceExpire in 1 minute", () => { });
        menu.insert("ForceExpire in 6 seconds", () => { });
        menu.insert("Set as Expired", () => { });
        menu.insert($"OfferName: {pack.OfferName}");
        // The decoy offer name appears only when the pack can use a decoy offer.
        if (pack.CanUseDecoyOffer)
        {
            menu.insert($"DecoyOfferName: {pack.DecoyOfferName}");
        }
        menu.insert($"Times Activated: {pack.TimesActivated}");
        menu.insert($"Times Purchased: {pack.TimesPurchased}");

        open_sub_menu(menu, true);
    }

    private void plugins_menu()
    {
        FunctionMenu menu = new FunctionMenu(plugins_menu);
        menu.insert("[Interstitials]", interstitials_menu);
        menu.insert("[Incentivized]", incentivized_menu);
        menu.insert("[Banners]", banners_menu);
        menu.insert("[Achievements]", achievements_menu);
        menu.insert("[GCAutomation]", gc_automation_menu);
        menu.insert("[Social]", social_menu);
        open_sub_menu(menu, true);
    }

    private void interstitials_menu()
    {
        // The first row shows the ad system status. Then come global and internal settings, and
        // one entry per interstitial placement, each opening interstitial_menu for that
        // placement's value.
        FunctionMenu menu = new FunctionMenu(interstitials_menu, 0.25f);
        menu.insert(">" + AdSystemCoinDozer.Status);
        menu.insert("[Global]", global_interstitial_menu);
        menu.insert("[Internal]", internal_interstitial_menu);
        foreach (var interstitial_pair in MonoBehaviourSingleton<InterstitialInfo>.Instance.InterstitialPlacements)
        {
            Interstitial interstitial = interstitial_pair.Value;
            menu.insert(string.Format("[{0}]", interstitial.Name), () => interstitial_menu(interstitial));
        }

        open_sub_menu(menu, true);
    }

    private void global_interstitial_menu()
    {
        var menu = new FunctionMenu(global_interstitial_menu, 0.25f);
        // Global interstitial cooldown and frequency cap values, read when the menu is built.
        menu.insert("GlobCooldown: " + InterstitialInfo.GlobalCooldown);
        menu.insert("GlobFreqCapTimesShown: " + InterstitialInfo.GlobalFrequencyCapTimesShown);
        menu.insert("GlobFreqCapTimeBlock: " + InterstitialInfo.GlobalFrequencyCapTimeBlock);
        menu.insert("GlobFreqCap: " + InterstitialInfo.GlobalFrequencyCap);
        open_sub_menu(menu, true);
    }

    private void internal_interstitial_menu()
    {
        var menu = new FunctionMenu(internal_interstitial_menu, 0.25f);
        menu.insert("Internal Interstitials Enabled: " + AdSystemCoinDozer.InternalInterstitialsEnabled, () => { });

        // The IAP entry appears only when the adapter returns a dictionary of internal
        // interstitials.
        var interstitials = InternalInterstitialAdapter.all_interstitials;
        if (interstitials != null)
        {
            menu.insert("[IAP]", () => internal_interstitial_iap_menu(interstitials));
        }

        open_sub_menu(menu, true);
    }

    private void internal_interstitial_iap_menu(Dictionary<string, InternalInterstitial> interstitials)
    {
        var menu = new FunctionMenu(() => internal_interstitial_iap_menu(interstitials), 0.25f);
        // Entries exist only for values that are InternalInterstitialBase. The remaining cooldown
        // is shown as a formatted time span, and pressing sets Cooldown to zero.
        foreach (var pair in interstitials)
        {
            var base_interstitial = pair.Value as InternalInterstitialBase;
            if (base_interstitial == null)
            {
                continue;
            }

            menu.insert(pair.Key + " Cooldown: " + DateTimeUtilities.get_formatted_time_span(TimeSpan.FromSeconds(base_interstitial.CooldownRemaining)), () => { base_interstitial.Cooldown = 0; });
        }

        open_sub_menu(menu, true);
    }

    private void interstitial_menu(Interstitial interstitial)
    {
        var menu = new FunctionMenu(() => interstitial_menu(interstitial), 0.25f);
        // The counter row relies on the name "IdleInterstitial" marking an IdleInterstitial
        // object, because it casts without a further check.
        if (interstitial.Name == "IdleInterstitial")
        {
            IdleInterstitial idle_interstitial = interstitial as IdleInterstitial;
            menu.insert($"{idle_interstitial.Counter} / {idle_interstitial.ShowTimeThreshold}");
        }

        menu.insert(">" + interstitial.Status);
        menu.insert("Show Now", () =>
        {
            show_interstitial(interstitial);
        });
        menu.insert("Leanplum: " + interstitial.VariableID);
        menu.insert("Allowed: " + interstitial.Allowed);
        menu.insert("Currently Enabled: " + interstitial.Enabled);
        menu.insert("LastShown: " + interstitial.LastShownDate);
        menu.insert("Cooldown: " + interstitial.CooldownTimeSpan);
        menu.insert("GlobalCooldown? " + (interstitial.GlobalCooldownEnabled ? "Yes" : "No"));
        menu.insert("GlobalCap? " + (interstitial.GlobalFrequencyCapEnabled ? "Yes" : "No"));
        menu.insert("NewUserCooldown: " + interstitial.NewUserCooldownTimeSpan);
        menu.insert("UpdUserCooldown: " + interstitial.UpdatingUserCooldownTimeSpan);
        menu.insert("NewUserCooldownCoin: " + interstitial.NewUserCooldownCoins);
        menu.insert("UpdUserCooldownCoin: " + interstitial.UpdatingUserCooldownCoins);
        open_sub_menu(menu, true);
    }
    
    private void show_interstitial(Interstitial interstitial)
    {
        // With internal interstitials enabled, collects this placement's InternalInterstitialBase
        // entries. OfType is a deferred LINQ query, so each foreach below runs it again over the
        // source.
        var internal_interstitials = AdSystemCoinDozer.InternalInterstitialsEnabled ? InternalInterstitialAdapter.get_interstitials_for_placement(interstitial.PlacementID).OfType<InternalInterstitialBase>() : null;
        var has_valid_internal = false;
        if (internal_interstitials != null)
        {
            foreach (var internal_int in internal_interstitials)
            {
                if (internal_int.CooldownRemaining <= 0)
                {
                    has_valid_internal = true;
                    break;
                }
            }
        }

        // If none has finished its cooldown, every cooldown is reset to zero so one of them can
        // show. With 30 and 120 seconds left, both become 0; if one already had 0 left, none is
        // touched.
        if (internal_interstitials != null && !has_valid_internal)
        {
            foreach (var internal_int in internal_interstitials)
            {
                internal_int.Cooldown = 0;
            }
        }

        // The interstitial is shown in every case, with the arguments true and false.
        MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.show_interstitial(interstitial, true, false);
    }

    private void banners_menu()
    {
        FunctionMenu menu = new FunctionMenu(banners_menu, 0.25f);
        // Reports whether banners are temporarily disabled; show, hide and next go to
        // AdSystemCoinDozer.
        menu.insert("AreBannersTempDisabled: " + AdSystemCoinDozer.AreBannersTempDisabled);
        menu.insert("Show Banner", () => { MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.show_banner(); });
        menu.insert("Hide Banner", () => { MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.hide_banner(); });
        menu.insert("Next Banner", () => { MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.next_banner(); });
        open_sub_menu(menu, true);
    }

    private void incentivized_menu()
    {
        FunctionMenu menu = new FunctionMenu(incentivized_menu, 0.25f);
        // The offerwall entries use the debug placements. The three tutorial rows are toggles
        // whose label shows the value when the menu is built.
        menu.insert("Show OfferWall For Coins", () => { MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.show_offerwall(OfferWallPlacement.DebugFreeCoins); });
        menu.insert("Show OfferWall For Premium Currency", () => { MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.show_offerwall(OfferWallPlacement.DebugFreePremiumCurrency); });
        menu.insert(string.Format("OfferWallTutorials: {0}", MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.IsTutorialEnabled), () => { MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.IsTutorialEnabled = !MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.IsTutorialEnabled; });
        menu.insert(string.Format("OfferWallVideoTutorials: {0}", MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.IsVideoTutorialEnabled), () => { MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.IsVideoTutorialEnabled = !MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.IsVideoTutorialEnabled; });
        menu.insert(string.Format("OfferWallForceVideoFail: {0}", MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.ForceTutorialVideoFail), () => { MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.ForceTutorialVideoFail = !MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.ForceTutorialVideoFail; });
        menu.insert("+1 TapJoy Points", () => { award_offerwall_coins(1); });
        // Every video placement entry asks for an incentivized video with the AddCoins reward
        // type.
        menu.insert("Show Video Placement: Debug", () => { show_video_ad_coins(IncentVideoPlacement.Debug); });
        menu.insert("Show Video Placement: WelcomeBack", () => { show_video_ad_coins(IncentVideoPlacement.WelcomeBack); });
        menu.insert("Show Video Placement: FTUE", () => { show_video_ad_coins(IncentVideoPlacement.FTUE); });
        menu.insert("Show Video Placement: NotEnoughCurrency", () => { show_video_ad_coins(IncentVideoPlacement.NotEnoughCurrency); });
        menu.insert("Show Video Placement: DailyGift", () => { show_video_ad_coins(IncentVideoPlacement.DailyGift); });
        menu.insert("Show Video Placement: MysteryBox", () => { show_video_ad_coins(IncentVideoPlacement.MysteryBox); });
        menu.insert("Show Video Placement: BonusDialog", () => { show_video_ad_coins(IncentVideoPlacement.BonusDialog); });
        menu.insert("Show Video Placement: SpinWheel", () => { show_video_ad_coins(IncentVideoPlacement.SpinWheel); });
        open_sub_menu(menu, true);
    }

    private void social_menu()
    {
        FunctionMenu menu = new FunctionMenu(social_menu, 0.25f);

        // Same pattern as the cloud save server: the captured URL decides which of the two
        // endpoints the press switches to.
        string current_url = AccountsApiRelay.Url;
        menu.insert("Target Server: " + current_url, () => {
            AccountsApiRelay.Url = current_url == "gcs://core.example/core.php" ? "gcs://core-dev.example/core.php" : "gcs://core.example/core.php";
        });
        
        // iOS uses the Game Center account, other platforms except Amazon use Google Play Games,
        // and Amazon gets only the server row.
        if (Platforms.IsiOS)
        {
            // When any account is logged in, logout is offered only if that network's adapter is
            // itself logged in, and detach is always offered. Otherwise a login entry is shown.
            if (AccountsManager.Instance.IsLoggedIn)
            {
                if (AccountsManager.Instance.get_account_adapter("GameCenter").IsLoggedIn)
                {
                    menu.insert("Logout GameCenter", () => { AccountsManager.Instance.logout("GameCenter"); });
                }

                menu.insert("Detach GameCenter", () => { AccountsManager.Instance.detach_social_account("GameCenter", true); });
            }
            else
            {
                menu.insert("Login GameCenter", () => { login_social("GameCenter"); });
            }
        }
        else if (!Platforms.IsAmazon)
        {
            if (AccountsManager.Instance.IsLoggedIn)
            {
                if (AccountsManager.Instance.get_account_adapter("GooglePlayGames").IsLoggedIn)
                {
                    menu.insert("Logout GooglePlayGames", () => { AccountsManager.Instance.logout("GooglePlayGames"); });
                }

                menu.insert("Detach GooglePlayGames", () => { AccountsManager.Instance.detach_social_account("GooglePlayGames", true); });
            }
            else
            {
                menu.insert("Login GooglePlayGames", () => { login_social("GooglePlayGames"); });
            }
        }

        open_sub_menu(menu, true);
    }

    private void login_social(string social_type)
    {
        // The network name is stored and the listener subscribed before login is called, so a
        // response raised during the call still reaches the listener.
        m_last_social_network_type = social_type;
        AccountsManager.on_account_login_event += on_account_login_listener;
        AccountsManager.Instance.login(m_last_social_network_type, string.Empty, string.Empty);
    }
    
    private void on_account_login_listener(AccountResponseInfo info)
    {
        // On this error code an account is created for the stored network, and the subscription
        // and stored name are kept. Any other response, success included, clears the name and
        // unsubscribes.
        if (info.ErrorCode == 15) // account not found for the logged in social network
        {
            AccountsManager.Instance.create_account(m_last_social_network_type, string.Empty, string.Empty);
            return;
        }

        m_last_social_network_type = string.Empty;
        AccountsManager.on_account_login_event -= on_account_login_listener;
    }

    private void achievements_menu()
    {
        FunctionMenu menu = new FunctionMenu(achievements_menu, 0.25f);
        // Each entry adds its labelled amount to an achievement's progress through the debug
        // increment, using that achievement's Id.
        menu.insert("Add Coins Dropped 50", () => MonoBehaviourSingleton<Achievements>.Instance.debug_increment_achievement_value(Achievements.ACHIEVEMENT_COINS_COLLECTED_1000000.Id, 50));
        menu.insert("Add Coins Dropped 100", () => MonoBehaviourSingleton<Achievements>.Instance.debug_increment_achievement_value(Achievements.ACHIEVEMENT_COINS_COLLECTED_1000000.Id, 100));
        menu.insert("Add Coins Dropped 1000", () => MonoBehaviourSingleton<Achievements>.Instance.debug_increment_achievement_value(Achievements.ACHIEVEMENT_COINS_COLLECTED_1000000.Id, 1000));
        menu.insert("Add Coins Dropped 10000", () => MonoBehaviourSingleton<Achievements>.Instance.debug_increment_achievement_value(Achievements.ACHIEVEMENT_COINS_COLLECTED_1000000.Id, 10000));
        menu.insert("Add GhostHunt Completed 10", () => MonoBehaviourSingleton<Achievements>.Instance.debug_increment_achievement_value(AchievementsHaunted.ACHIEVEMENT_GHOST_HUNTS_TIMES_PLAYED_1000.Id, 10));
        menu.insert("Add GhostHunt Completed 50", () => MonoBehaviourSingleton<Achievements>.Instance.debug_increment_achievement_value(AchievementsHaunted.ACHIEVEMENT_GHOST_HUNTS_TIMES_PLAYED_1000.Id, 50));
        menu.insert("Add GhostHunt Completed 100", () => MonoBehaviourSingleton<Achievements>.Instance.debug_increment_achievement_value(AchievementsHaunted.ACHIEVEMENT_GHOST_HUNTS_TIMES_PLAYED_1000.Id, 100));
        open_sub_menu(menu, true);
    }

    private void game_systems_menu()
    {
        FunctionMenu menu = new FunctionMenu(game_systems_menu);

        // Game system hub; each entry opens one system's debug branch.
        menu.insert("[Bonus System]", bonus_system_menu);
        menu.insert("[Mystery Box]", mystery_box_menu);
        menu.insert("[Seasonal Content]", seasonal_content_menu);
        menu.insert("[Spin Wheel]", spin_wheel_menu);
        menu.insert("[Daily Quests]", daily_quests_menu);
        menu.insert("[Scratch Off]", scratch_off_menu);
        menu.insert("[Crafting]", crafting_menu);
        menu.insert("[RewardedChests]", rewarded_chests_menu);
        
        open_sub_menu(menu, true);
    }

     private void bonus_system_menu()
    {
        FunctionMenu menu = new FunctionMenu(bonus_system_menu);
        // One entry per collection, showing its prize line and bonus identifiers. Pressing stores
        // both ids in fields and then opens bonus_id_menu, which reads them.
        foreach (var prize_line in MonoBehaviourSingleton<CollectionsManager>.Instance.Collections)
        {
            string prize = prize_line.PrizeLineIdentifier;
            string bonus_id = prize_line.BonusIdentifier;
            menu.insert("[" + prize + ": " + bonus_id + "]", 
                        () => 
                        {
                            m_current_prize_id = prize;
                            m_current_bonus_id = bonus_id;
                            bonus_id_menu();
                        });
        }
        
        open_sub_menu(menu, true);
    }
    
    private void bonus_id_menu()
    {
        FunctionMenu menu = new FunctionMenu(bonus_id_menu);
        
        // A null bonus shows "Invalid Bonus". A CombinedBonusInt shows its name, value and level,
        // Bonus<int> and Bonus<float> show their debug lines, and any other type shows only the
        // prize line row.
        object bonus = MonoBehaviourSingleton<BonusSystem>.Instance.get_bonus(m_current_bonus_id);
        if(bonus != null)
        {
            menu.insert("Prizeline: " + m_current_prize_id);
            
            if (bonus is CombinedBonusInt)
            {
                menu.insert((bonus as CombinedBonusInt).Name);
                menu.insert("Value=" + (bonus as CombinedBonusInt).Value.ToString());
                menu.insert("Level=" + (bonus as CombinedBonusInt).Level.ToString());
            }
            else
            {
                List<string> data = new List<string>();
                if (bonus is Bonus<Int32>)
                {
                    data = (bonus as Bonus<Int32>).debug_string_data();
                }
                else if (bonus is Bonus<Single>)
                {
                    data = (bonus as Bonus<Single>).debug_string_data();
                }
            
                foreach (var data_value in data)
                {
                    menu.insert(data_value);
                }
            }
            
        }
        else
        {
            menu.insert("Invalid Bonus");
        }
        
        open_sub_menu(menu, true);
    }
    
    private void mystery_box_menu()
    {
        FunctionMenu menu = new FunctionMenu(mystery_box_menu);
        // Mystery box status and actions, plus the rewards list and the simulation counts.
        menu.insert($"Status: {MonoBehaviourSingleton<MysteryBoxManager>.Instance.SystemStatus}",
            () =>
            {
            });
        menu.insert("Spawn",
            () =>
            {
            });
        menu.insert("Collect",
            () =>
            {
            });
        menu.insert("Gutter",
            () =>
            {
            });
        menu.insert("Reset",
            () =>
            {
            });
        
        menu.insert("[Rewards]", mystery_box_rewards_menu);
        menu.insert("[Simulate]", mystery_box_simulate_menu);
        open_sub_menu(menu, true);
    }

    private void mystery_box_rewards_menu()
    {
        FunctionMenu menu = new FunctionMenu(mystery_box_rewards_menu, 0.5f);
        foreach(var reward in MonoBehaviourSingleton<MysteryBoxManager>.Instance.Rewards)
        {
            // Each reward's plural name with its weight.
            menu.insert($"{reward.NamePlural}: {reward.Weight}");
        }

        open_sub_menu(menu, true);
    }

    private void mystery_box_simulate_menu()
    {
        FunctionMenu menu = new FunctionMenu(mystery_box_simulate_menu, 0.5f );
        menu.insert("Simulate 1000x", () => { });
        // Counts held in MysteryBoxManager's SimulatedSpins, one row per entry.
        foreach(var pair in MonoBehaviourSingleton<MysteryBoxManager>.Instance.SimulatedSpins)
        {
            menu.insert($"{pair.Key}: {pair.Value}");
        }
        open_sub_menu(menu, true);
    }

    private void seasonal_content_menu()
    {
        FunctionMenu menu = new FunctionMenu(seasonal_content_menu);

        string lifecycle_status = "LC Not Enabled";
        // The status stays "LC Not Enabled" unless the life-cycle AB variable is on. In that case
        // it reports whether the pre-loaded event for Theme13 has completed.
        if (ABVariables.LIFE_CYCLE_EVENT_ENABLED.Value)
        {
            lifecycle_status = MonoBehaviourSingleton<SeasonalContentManager>.Instance.has_pre_loaded_event_completed(SeasonalContentThemeType.Theme13) ? "LC Completed" : "LC Incomplete";
        }
        
        menu.insert(lifecycle_status);
        menu.insert("LC Unlock Level: " + ABVariables.LIFE_CYCLE_EVENT_UNLOCK.Value);
        // Toggling enable and cycling the theme both call update_active_theme right after the
        // change, so the active theme follows at once.
        menu.insert("Enabled: " + MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsEnabled, () => { MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsEnabled = !MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsEnabled; MonoBehaviourSingleton<SeasonalContentManager>.Instance.update_active_theme(); });
        menu.insert("Unlock Level: " + ABVariables.SEASONAL_CONTENT_UNLOCK_LEVEL.Value);
        menu.insert("Theme: " + MonoBehaviourSingleton<SeasonalContentManager>.Instance.Theme, () =>
        { 
            MonoBehaviourSingleton<SeasonalContentManager>.Instance.Theme = MonoBehaviourSingleton<SeasonalContentManager>.Instance.Theme.get_next(true); 
            MonoBehaviourSingleton<SeasonalContentManager>.Instance.update_active_theme(); 
        });
        menu.insert("Phase: " + MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentPhase);
        menu.insert("Preview Date: " + MonoBehaviourSingleton<SeasonalContentManager>.Instance.PreviewStartDate);
        menu.insert("Start Date: " + MonoBehaviourSingleton<SeasonalContentManager>.Instance.StartDate);
        menu.insert("End Date: " + MonoBehaviourSingleton<SeasonalContentManager>.Instance.EndDate);
        menu.insert("Claim Date: " + MonoBehaviourSingleton<SeasonalContentManager>.Instance.ClaimEndDate);
        // Preview starts at today's midnight, start is one minute from now, the end is 23:59:59
        // today and the claim end is one day after that. Pressed at 14:00, start is 14:01 and
        // claiming ends at 23:59:59 tomorrow.
        menu.insert("Set Date Range to Today", () =>
        {
            MonoBehaviourSingleton<SeasonalContentManager>.Instance.PreviewStartDate = DateTime.Today;
            MonoBehaviourSingleton<SeasonalContentManager>.Instance.StartDate = DateTime.Now.AddMinutes(1);
            MonoBehaviourSingleton<SeasonalContentManager>.Instance.EndDate = DateTime.Today.Add(new TimeSpan(23, 59, 59));
            MonoBehaviourSingleton<SeasonalContentManager>.Instance.ClaimEndDate = MonoBehaviourSingleton<SeasonalContentManager>.Instance.EndDate.AddDays(1);
            MonoBehaviourSingleton<SeasonalContentManager>.Instance.update_active_theme();
        });
        menu.insert("IsFakeDownloadErrorEnabled: " + MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsFakeDownloadErrorEnabled, () =>{ });
        menu.insert("Last Spawn Date: " + MonoBehaviourSingleton<SeasonalContentManager>.Instance.LastSpawnDate);
        menu.insert("Reset Spawn", () =>
        {
            MonoBehaviourSingleton<SeasonalContentManager>.Instance.reset_spawn();
            // After reset_spawn, LastSpawnDate is set to a default DateTime, the earliest value
            // the type can hold.
            MonoBehaviourSingleton<SeasonalContentManager>.Instance.LastSpawnDate = new DateTime();
        });
        menu.insert("CoinDropTransformationCount: " + MonoBehaviourSingleton<SeasonalContentManager>.Instance.CoinDropTransformationCount);
        menu.insert("[Seasonal Points]", seasonal_points_menu);
        menu.insert("Set phase timer change in 1 minute", () =>
        {
        });
        menu.insert("Unclaim all rewards", () =>
        {
        });
        menu.insert("Force claim all rewards", () =>
        {
        });
        
        menu.insert("[Seasonal Downloads]", seasonal_downloads_menu);
        
        open_sub_menu(menu, true);
    }
    
    private void seasonal_downloads_menu()
    {
        FunctionMenu menu = new FunctionMenu(seasonal_downloads_menu);
        
        // Download state: the skip flag, whether the current theme is downloaded or downloading,
        // and its progress.
        menu.insert("Skip AutoDownload: " + ABVariables.DLC_DEBUG_SKIP_AUTO_DOWNLOAD.Value);
        menu.insert("CurrentThemeDownloaded: " + (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsCurrentThemeDownloaded ? "T" : "F"));
        menu.insert("CurrentThemeDownloadInProgress: " + (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsCurrentThemeDownloadInProgress ? "T" : "F"));
        // The theme enum is cast to AssetBundleType by numeric value. The progress fraction is
        // scaled by 100 and rounded, so 0.427 shows as 43.
        menu.insert(string.Format("% Complete: {0}", Mathf.RoundToInt(AssetBundleManager.get_download_progress((AssetBundleType)MonoBehaviourSingleton<SeasonalContentManager>.Instance.Theme) * 100f)));
        
        open_sub_menu(menu, true);
    }
    
    private void seasonal_points_menu()
    {
        FunctionMenu menu = new FunctionMenu(seasonal_points_menu);
        
        menu.insert("Seasonal Points: " + MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.SeasonalPoints));
        menu.insert("+1 Seasonal Points", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SeasonalPoints, 1, PlayerResourceChangeType.Debug); });
        menu.insert("+10 Seasonal Points", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SeasonalPoints, 10, PlayerResourceChangeType.Debug); });
        menu.insert("+100 Seasonal Points", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SeasonalPoints, 100, PlayerResourceChangeType.Debug); });
        menu.insert("+1000 Seasonal Points", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SeasonalPoints, 1000, PlayerResourceChangeType.Debug); });
        menu.insert("+15000 Seasonal Points", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SeasonalPoints, 15000, PlayerResourceChangeType.Debug); });
        // Reads the balance at press time and removes all of it, leaving zero points.
        menu.insert("Set 0 Seasonal Points", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.SeasonalPoints, MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.SeasonalPoints), PlayerResourceChangeType.Debug); });
        
        open_sub_menu(menu, true);
    }
    
    private void spin_wheel_menu()
    {
        FunctionMenu menu = new FunctionMenu(spin_wheel_menu);
        
        menu.insert("Show Screen", () => { MonoBehaviourSingleton<SpinWheelManager>.Instance.on_show_spin_wheel_screen_receiver(); });
        menu.insert("Reset Video Limit", () => { });
        menu.insert("+1 Spin", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SpinWheelSpins, 1, PlayerResourceChangeType.Debug); });
        menu.insert("+10 Spins", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SpinWheelSpins, 10, PlayerResourceChangeType.Debug); });
        // Same pattern for spins: the whole balance read at press time is removed.
        menu.insert("Set 0 Spins", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.SpinWheelSpins, MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.SpinWheelSpins), PlayerResourceChangeType.Debug); });
        menu.insert("[Simulate Spins]", simulate_spins_menu);
        menu.insert("[Force Spin]", force_spin_menu);
        
        open_sub_menu(menu, true);
    }
    
    private void simulate_spins_menu()
    {
        FunctionMenu menu = new FunctionMenu(simulate_spins_menu, 0.25f);
        menu.insert("Spin 10000x",
                    () =>
                    {
                    });
        
        // Counts are listed only when SimulatedSpins is non-null and non-empty, one row per reward
        // keyed by its LeanplumID.
        if (MonoBehaviourSingleton<SpinWheelManager>.Instance.SimulatedSpins != null && MonoBehaviourSingleton<SpinWheelManager>.Instance.SimulatedSpins.Count > 0)
        {
            foreach (var pair in MonoBehaviourSingleton<SpinWheelManager>.Instance.SimulatedSpins)
            {
                var wheel_reward = pair.Key;
                menu.insert($"{wheel_reward.LeanplumID}: {pair.Value}");
            }
        }
        open_sub_menu(menu, true);
    }

    private void force_spin_menu()
    {
        FunctionMenu menu = new FunctionMenu(force_spin_menu);
        // One entry per spin reward, labelled with its LeanplumID and reward name.
        for(int i = 0; i < MonoBehaviourSingleton<SpinWheelManager>.Instance.SpinRewards.Length; i++)
        {
            SpinWheelReward reward = MonoBehaviourSingleton<SpinWheelManager>.Instance.SpinRewards[i];
            menu.insert($"{reward.LeanplumID}: {reward.RewardName}", () =>
            {
            });
        }
        
        open_sub_menu(menu, true);
    }
    
    private void daily_quests_menu()
    {
        FunctionMenu menu = new FunctionMenu(daily_quests_menu);
        
        menu.insert("Show Screen", () => { MonoBehaviourSingleton<DailyQuestManager>.Instance.on_show_daily_quest_screen_receiver(); });
        menu.insert("Current Tokens: " + MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.QuestTokens));
        menu.insert("+1 Token", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.QuestTokens, 1, PlayerResourceChangeType.Debug); });
        menu.insert("+3 Tokens", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.QuestTokens, 3, PlayerResourceChangeType.Debug); });
        // Removes the whole quest token balance read at press time.
        menu.insert("Set 0 Tokens", () => { MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.QuestTokens, MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.QuestTokens), PlayerResourceChangeType.Debug); });
        menu.insert("Skip FTUE rewards", () => { });
        menu.insert("Set Expire Timer to 1 min", () => { });
        menu.insert("Set Expire Timer to 5 min", () => { });
        menu.insert("Set Active Day to 1", () => { });
        
        open_sub_menu(menu, true);
    }

    private void gc_automation_menu()
    {
        FunctionMenu menu = new FunctionMenu(gc_automation_menu);
        // Shows whether Automation is enabled.
        menu.insert("GCAutomation enabled: " + Automation.Instance.IsEnabled);
        menu.insert("Log GCAutomation filepath", () => { });
        open_sub_menu(menu, true);
    }

    private void on_leanplum_menu()
    {
        FunctionMenu menu = new FunctionMenu(on_leanplum_menu);
        menu.insert("Variables...", on_leanplum_vars_menu);
        // The dashboard export uses the default arguments; the local export passes an empty string
        // and asks for Local values.
        menu.insert("Export Dashboard Variable State", () => { ABVariableFileOverrides.Instance.export_variable_state(); });
        menu.insert("Export Local Variable State", () => { ABVariableFileOverrides.Instance.export_variable_state(string.Empty, ABTestManager.VariableValueType.Local); });
        open_sub_menu(menu, true);
    }

    private void on_leanplum_vars_menu()
    {
        FunctionMenu menu = new FunctionMenu(on_leanplum_vars_menu);
        // The grouping is built once per widget instance. Later visits reuse it, so variables
        // registered afterwards do not appear.
        if (m_ab_variables == null)
        {
            m_ab_variables = new Dictionary<string, List<ABTestManager.ABVariableData>>(100);

            List<ABTestManager.ABVariableData> all_ab_variable_data = ABTestManager.all_ab_variable_data;
            // Sorts the list it receives by LeanplumName with string.CompareTo, a
            // culture-sensitive comparison.
            all_ab_variable_data.Sort((x, y) => { return x.LeanplumName.CompareTo(y.LeanplumName); });
            for (int i = 0; i < all_ab_variable_data.Count; i++)
            {
                var data = all_ab_variable_data[i];

                // Add variable namespaces
                string group = data.LeanplumName;
                // The group is the text before the first '.'. A name without a dot, or one whose
                // dot is at index 0, keeps its full text; "Shop.Discount" becomes group "Shop".
                int index = group.IndexOf('.');
                if (index > 0)
                {
                    group = group.Substring(0, index);
                }

                List<ABTestManager.ABVariableData> list = null;
                // Creates the group's list on first sight; the add below then goes through the
                // indexer for both new and existing groups.
                if (!m_ab_variables.TryGetValue(group, out list))
                {
                    m_ab_variables[group] = new List<ABTestManager.ABVariableData>(5);
                }

                m_ab_variables[group].Add(all_ab_variable_data[i]);
            }
        }
             
        foreach (var variables in m_ab_variables)
        {
            var all_vars = variables.Value;
            // A group holding one variable opens that variable directly. Larger groups get a "..."
            // entry that opens the list.
            if (all_vars.Count == 1)
            {
                // Only one? Death to the sub-menu!
                menu.insert(variables.Key, () => { on_leanplum_variable_menu(all_vars[0]); });
            }
            else
            {
                menu.insert(variables.Key + "...", () => { on_leanplum_list_menu(all_vars); });
            }
        }

        open_sub_menu(menu, true);
    }
    
    private void on_leanplum_list_menu(List<ABTestManager.ABVariableData> list)
    {
        FunctionMenu menu = new FunctionMenu(() => on_leanplum_list_menu(list));
        for (int i = 0; i < list.Count; ++i)
        {
            var variable_data = list[i];
            // Shows the text after the first dot. With no dot, IndexOf gives -1, plus one is 0, so
            // the full name is shown.
            var display = variable_data.LeanplumName.Substring(variable_data.LeanplumName.IndexOf('.') + 1);
            menu.insert(display, () => on_leanplum_variable_menu(variable_data));
        }
        open_sub_menu(menu, true);
    }

    private void on_leanplum_variable_menu(ABTestManager.ABVariableData variable_data)
    {
        var menu = new FunctionMenu(() => on_leanplum_variable_menu(variable_data));

        menu.insert(variable_data.LocalName);
        menu.insert(variable_data.LeanplumName);

        // The dashboard raw value is printed first, through print_data, with its prefix.
        print_data(menu, variable_data.RawValue, "DashboardValue: ");

        // The variable is looked up by LeanplumName. When it is not found, only the names and the
        // dashboard value appear.
        ABVariableBase ab_variable = ABVariableBase.find(variable_data.LeanplumName);
        if (ab_variable != null)
        {
            menu.insert(SEPARATOR);
            if (ab_variable is ABVariableString)
            {
                var ab_string = ab_variable as ABVariableString;
                // COLOR_ACTIVE is prepended only while an override is enabled, so an unprefixed
                // value is not overridden.
                menu.insert($"Value: {(ab_string.OverrideEnabled ? COLOR_ACTIVE : string.Empty)}{ab_string.Value.ToString()}");
            }
            else if (ab_variable is ABVariableBool)
            {
                var ab_bool = ab_variable as ABVariableBool;
                menu.insert($"Value: {(ab_bool.OverrideEnabled ? COLOR_ACTIVE : string.Empty)}{ab_bool.Value.ToString()}", 
                    () =>
                    {
                        // The bool entry's callback only refreshes the menu.
                        refresh_menu();
                    });
            }
            else if (ab_variable is ABVariableInt)
            {
                var ab_int = ab_variable as ABVariableInt;
                // "N0" adds group separators and no decimals in the current culture, so 1234567
                // shows as 1,234,567 in English cultures.
                menu.insert($"Value: {(ab_int.OverrideEnabled ? COLOR_ACTIVE : string.Empty)}{ab_int.Value.ToString("N0")}");
            }
            else if (ab_variable is ABVariableFloat)
            {
                var ab_float = ab_variable as ABVariableFloat;
                // The float value is also formatted with "N0", so it is rounded to a whole number:
                // 0.75 shows as 1.
                menu.insert($"Value: {(ab_float.OverrideEnabled ? COLOR_ACTIVE : string.Empty)}{ab_float.Value.ToString("N0")}");
            }
        }

        open_sub_menu(menu, true);
    }

    private void print_data(FunctionMenu menu, object raw_data, string prefix = "")
    {
        // A string is split on newlines, giving one row per line with the prefix on each. An
        // object[] gives one row per element, and any other value gives a single ToString row.
        if (raw_data is string)
        {
            var sr = new StringBuilder(raw_data as string);
            var split_string = sr.ToString().Split('\n');
            for (int i = 0; i < split_string.Length; i++)
            {
                menu.insert(prefix + split_string[i]);
            }
        }
        else if (raw_data is object[])
        {
            var array = raw_data as object[];
            for (int i = 0; i < array.Length; i++)
            {
                menu.insert(prefix + array[i].ToString());
            }
        }
        else
        {
            // Raw value is another type (bool, int, or float). Probably pretty already...
            menu.insert(prefix + raw_data.ToString());
        }
    }

    private void spawn_premium_currency_coin()
    {
        GameObject coin = null;
        // Pirates spawns the "Gem" coin prefab; every other platform uses "Dollar" with
        // "DozerDollar". The chosen prefab is converted with the DEBUG spawn type.
        if(Platforms.IsPirates)
        {
            coin = MachineProxy.CurrentMachine.get_coin_prefab_from_type("Gem", null);
        }
        else
        {
            coin = MachineProxy.CurrentMachine.get_coin_prefab_from_type("Dollar", "DozerDollar");
        }
        
        CoinConverter.convert_random_coin_to_specific_special(coin, true, Coin.CoinSpawnType.DEBUG);
    }

    private void reset_menu()
    {
        FunctionMenu menu = new FunctionMenu(reset_menu);
        // Basic Coins always appears. A layout entry appears only when its data set is non-null
        // and holds save data.
        menu.insert("Basic Coins", () => reset_field_basic_coins());
        
        for (int i = 0; i < MachineProxy.CurrentMachine.VariableLayoutDataSets.Count; i++)
        {
            ItemCollectableSaveDataCollection layout = MachineProxy.CurrentMachine.VariableLayoutDataSets[i];
            if (layout != null && layout.CollectableSaveData != null && layout.CollectableSaveData.Length > 0)
            {
                // The label uses i at build time; the callback needs its own copy, because the
                // for-loop variable is shared across iterations.
                int layout_index = i;
                menu.insert("Layout " + i,
                    () =>
                    {
                        reset_field_layout(layout_index);
                    });
            }
        }

        open_sub_menu(menu, true);
    }

    private void reset_field_basic_coins()
    {
        // Passing true sets up the board with basic coins; reset_field_layout passes false plus a
        // layout index instead.
        MachineProxy.CurrentMachine.setup_game_board(true);
    }

    private void reset_field_layout(int index)
    {
        MachineProxy.CurrentMachine.setup_game_board(false, index);
    }

    private void enable_random_auto_coin_drop()
    {
        // The debug menu is closed first, and only then is the machine's auto drop mode set.
        close_menu();
        MachineProxy.CurrentMachine.AutodropMode = AutoCoinDropper.DropMode.Random;
    }

    private void enable_intelligent_auto_coin_drop()
    {
        close_menu();
        MachineProxy.CurrentMachine.AutodropMode = AutoCoinDropper.DropMode.Intelligent;
    }

    private void disable_auto_coin_drop()
    {
        close_menu();
        MachineProxy.CurrentMachine.AutodropMode = AutoCoinDropper.DropMode.Off;
    }

    private void toggle_machine_unlock()
    {
        // Flips the static flag that forces machines to show as unlocked.
        MachineSelectButton.ForceUnlockedMachines = !MachineSelectButton.ForceUnlockedMachines;
    }

    private void award_slot_machine_prize(string reward)
    {
        // Queues one forced reward for the minigame, then awards one consumable for it, so the two
        // are added together.
        MonoBehaviourSingleton<MiniGameManager>.Instance.enqueue_forced_reward("SlotMachine", 1, reward);
        MonoBehaviourSingleton<MiniGameManager>.Instance.award_mini_game_consumable("SlotMachine", 1);
    }

    private void award_chance_chip_reward(string reward)
    {
        MonoBehaviourSingleton<MiniGameManager>.Instance.enqueue_forced_reward("ChanceChip", 1, reward);
        MonoBehaviourSingleton<MiniGameManager>.Instance.award_mini_game_consumable("ChanceChip", 1);
    }

    private void show_video_ad_coins(IncentVideoPlacement placement)
    {
        // Requests an incentivized video for the placement, rewarding coins.
        MonoBehaviourSingleton<IncentiveManager>.Instance.show_incentivized(placement, IncentiveRewardType.AddCoins);
    }

    private void apply_remove_ads_effect_debug()
    {
        // Does nothing outside debug builds; Debug.isDebugBuild is true in the editor and in
        // development builds.
        if (!Debug.isDebugBuild)
        {
            return;
        }

        IAPOfferActionRemoveAds.unlock();
    }

    private void show_bonus_button(string button_identifier, string premium_item_name)
    {
        var button = MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.get_button_by_name(button_identifier);
        // The button is shown only when it is not already active, with the premium item the
        // current machine returns for that name.
        bool was_active = button.Active;
        if (!was_active)
        {
            MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.show_bonus_button(button_identifier, MachineProxy.CurrentMachine.get_premium_item(premium_item_name));
        }
    }
    
    private void increment_puzzle_spawn_counters_debug()
    {
        // Asks PuzzleManager to try a counter-driven spawn.
        MonoBehaviourSingleton<PuzzleManager>.Instance.try_to_spawn_item_via_counter();
    }

    private void award_offerwall_coins(int amount)
    {
        // Finds the object named "AdSystem" and, if it exists, sends it a JSON message shaped like
        // an offerwall reward: provider, placement alias, amount as a string and empty extra data.
        // With DontRequireReceiver, a missing listener method raises no error. Without that object
        // nothing happens.
        var dozer_ABP = GameObject.Find("AdSystem");
        if (dozer_ABP != null)
        {
            var dictionary = new Dictionary<string, string>();
            dictionary.Add("GC_PROVIDER_NAME", "Tapjoy");
            dictionary.Add("GC_PLACEMENT_ALIAS", "offer_wall_debug");
            dictionary.Add("REWARD_AMOUNT", amount.ToString());
            dictionary.Add("ADDITIONAL_DATA", string.Empty);
            dozer_ABP.SendMessage("incentivized_reward_granted_listener", dictionary.to_json(), SendMessageOptions.DontRequireReceiver);
        }
    }
}
