/*
 * Configures one coin-pusher machine: which coin prefabs it knows, how special coins are picked
 * and spawned, what happens when the player reaches the main screen, and how its walls and
 * scratch-off content are saved and torn down. init builds m_coin_list, and every later lookup
 * depends on it, because get_coin_prefab_from_type scans that list and returns null until it
 * exists. Special drops flow from spawn_special to either a prize, the next scripted FTUE coin, a
 * capped random special coin or a Silver coin. Random special picks take one of two paths: a plain
 * candidate list, or the RandomCoinSelector weights when an AB flag turns rubberbanding on. A
 * saved drop counter and the shared static Machine.s_welcome_screen_shown_during_session carry
 * state between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class MachineOriginal : Machine
{
    #region Public_Methods

    /// <summary>
    /// Must run before any coin lookup, because it fills the list that get_coin_prefab_from_type
    /// scans. The registry flag is seeded from the current level, so players already at level 25 or
    /// above start unlocked.
    /// </summary>
    public override void init(NamedValue<float> barrier_duration)
    {
        base.init(barrier_duration);

        m_can_change_machines = NamedValueRegistry.Root.set_bool("MachineUnlockEvents.CanChangeMachines", MonoBehaviourSingleton<Progression>.Instance.CurrentLevel >= 25);

        // The order of Add calls matters: lookups return the first prefab whose ids match, so an
        // entry added earlier wins over a later one with the same group and item id.
        m_coin_list = new List<Coin>();
        m_coin_list.Add(m_default_coin_prefab);
        m_coin_list.Add(m_dozer_dollar_coin_prefab);
        m_coin_list.Add(m_wall_coin_prefab);
        m_coin_list.Add(m_silver_coin_prefab);
        m_coin_list.Add(m_silver_burst_prefab);
        m_coin_list.Add(m_red_coin_prefab);
        m_coin_list.Add(m_blue_coin_prefab);
        m_coin_list.Add(m_gift_coin_prefab);
        m_coin_list.Add(m_giant_coin_prefab);
        m_coin_list.Add(m_daily_quest_coin_prefab);
        m_coin_list.Add(m_spin_wheel_coin_prefab);
        m_coin_list.Add(m_xp_15_prefab);
        m_coin_list.Add(m_xp_30_prefab);
        m_coin_list.Add(m_xp_50_prefab);
        m_coin_list.Add(m_xp_75_prefab);
        m_coin_list.Add(m_xp_100_prefab);
        m_coin_list.Add(m_xp_125_prefab);
        m_coin_list.Add(m_xp_150_prefab);
        m_coin_list.Add(m_xp_200_prefab);
        m_coin_list.Add(m_scratch_off_coin_prefab);
        m_coin_list.Add(m_seasonal_coin_prefab);
        m_coin_list.Add(m_timed_boost_multiplier_shake_points_prefab);
        m_coin_list.Add(m_timed_boost_multiplier_crafting_item_spawn_rate_prefab);
        m_coin_list.Add(m_timed_boost_multiplier_crafting_item_rare_spawn_weight_prefab);
        m_coin_list.Add(m_timed_boost_bonus_mode_prefab);
        m_coin_list.Add(m_instant_boost_speed_dozer_prefab);
        m_coin_list.Add(m_instant_boost_giant_coin_shower_prefab);
        m_coin_list.Add(m_instant_boost_mega_push_with_coin_wave_prefab);
        m_coin_list.Add(m_instant_boost_jackpot_sequence_prefab);
        // Designer-listed special coins go last, after all the fixed prefabs.
        m_coin_list.AddRange(m_special_coin_types);
        // Loaded here and unloaded in shutdown with the same resource id, so the two calls must
        // stay paired.
        ResourceLoader resourceLoader = ResourceLoader.get_loader_from_id(m_scratch_off_mini_game_resource_id);
        resourceLoader.load();
        MonoBehaviourSingleton<ScratchOffManager>.Instance.init();
        // Runs last because it enables the special coin groups added just above in the selector.
        apply_per_platform_configuration();
    }

    /// <summary>
    /// At level 25 or above the unlock toast appears only on the first crossing, while the flag is
    /// still false and level-up toasts are on. The flag is then set true whether or not the toast
    /// showed, so later level-ups never repeat it.
    /// </summary>
    protected override void on_level_changed_listener(int current_Level, int previous_level)
    {
        base.on_level_changed_listener(current_Level, previous_level);
        if (current_Level >= 25)
        {
            if (MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled)
            {
                if (m_can_change_machines.Value == false)
                {
                    ToastUnlock.enable_unlock(ToastUnlock.UnlockSystem.NewMachine);
                }
            }

            m_can_change_machines.Value = true;
        }
    }

    /// <summary>
    /// Each name reads two AB floats, for example "CoinWeights.Blue.Initial" and
    /// "CoinWeights.Blue.Max", and registers them with the selector.
    /// </summary>
    protected override void init_default_coin_weights()
    {
        string[] coin_names = new string[] { "Blue", "Dollar", "Gift", "Red", "Silver", "SilverBurst", "Speed", "Wall", "XP", "ScratchOff" };
        for (int i = 0; i < coin_names.Length; ++i)
        {
            string coin_name = coin_names[i];
            float initial_weight_value = ABVariables.get_float(string.Format("{0}.{1}.{2}", "CoinWeights", coin_name, "Initial"));
            float maximum_weight_value = ABVariables.get_float(string.Format("{0}.{1}.{2}", "CoinWeights", coin_name, "Max"));

            RandomCoinSelector.add_item(coin_name, initial_weight_value, maximum_weight_value, false);
        }
        // Dollar is enabled outright here. Wall, XP and ScratchOff are switched on or off each
        // time a rubberbanded pick is made.
        RandomCoinSelector.enable_item("Dollar", true);
        // XP starts with a zero bonus multiplier. The rubberbanded pick replaces it with the
        // number of XP coin types currently available.
        RandomCoinSelector.set_bonus_multiplier("XP", 0.0f);
    }

    /// <summary>
    /// Acts only on arrival at the Main screen, and at most one branch runs. A new player gets the
    /// coins FTUE. Otherwise the first arrival in a session diverts to the Welcome screen.
    /// Returning from Welcome, or any later arrival, may resume a scratch-off game or show a
    /// pending seasonal reward game.
    /// </summary>
    protected override void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool screen_was_forced_to_changed)
    {
        base.on_after_screen_change_listener(old_screen, new_screen, screen_was_forced_to_changed);
        if (new_screen != ScreenType.Main)
        {
            return;
        }

        if (StateScript.IsNewPlayer && !TutorialManager.IgnorePlayerRedirects)
        {
            MonoBehaviourSingleton<CoinManagerUI>.Instance.update_coin_amount();
            MonoBehaviourSingleton<HUDManager>.Instance.TapHereHidden = true;
            MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_you_have_coins_ftue, on_tutorial_dismissed_listener);
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_you_have_coins_ftue);
            // Setting the session flag here and in the next branch keeps the Welcome screen from
            // being forced again on later returns to Main.
            Machine.s_welcome_screen_shown_during_session = true;
        }
        else if (!Machine.s_welcome_screen_shown_during_session)
        {
            MonoBehaviourSingleton<RegenManager>.Instance.handle_offline_item_regen();
            // Leaving Welcome later lands back on Main with old_screen == Welcome, which is
            // handled by the following branch.
            Menus.set_screen(ScreenType.Welcome);
            Machine.s_welcome_screen_shown_during_session = true;
        }
        else if (old_screen == ScreenType.Welcome)
        {
            MonoBehaviourSingleton<CoinManagerUI>.Instance.update_coin_amount();

            // Scratch-off takes precedence over seasonal spin
            if (MonoBehaviourSingleton<ScratchOffManager>.Instance.CurrentPointsEarned > 0)
            {
                MonoBehaviourSingleton<ScratchOffManager>.Instance.resume_play_from_quit();
            }
            else if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsWaitingtoShowRewardGame == true)
            {
                MonoBehaviourSingleton<SeasonalContentManager>.Instance.show_reward_game();
            }
        }
        else if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsWaitingtoShowRewardGame == true)
        {
            MonoBehaviourSingleton<SeasonalContentManager>.Instance.show_reward_game();
        }
    }

    /// <summary>
    /// Each non-null wall saves under Identifier + '.' + the wall prefix + its index, so wall 2
    /// uses "&lt;Identifier&gt;.&lt;prefix&gt;2". Null slots are skipped, and their index has no
    /// saved key.
    /// </summary>
    public override void save_machine_info()
    {
        base.save_machine_info();

        for (int i = 0; i < m_walls.Length; ++i)
        {
            if (m_walls[i] != null)
            {
                m_walls[i].save_state(Identifier + '.' + GameSaveKeys.get_save_key(GameSaveKeys.Ids.CoinWallPrefix) + i.ToString("0"));
            }
        }
    }

    /// <summary>
    /// The base shutdown runs first. The resource loaded in init is unloaded only after
    /// ScratchOffManager has shut down.
    /// </summary>
    public override void shutdown()
    {
        base.shutdown();
        for (int i = 0; i < m_walls.Length; ++i)
        {
            if (m_walls[i] != null)
            {
                m_walls[i].shutdown();
            }
        }

        MonoBehaviourSingleton<ScratchOffManager>.Instance.shutdown();
        ResourceLoader resourceLoader = ResourceLoader.get_loader_from_id(m_scratch_off_mini_game_resource_id);
        resourceLoader.unload();
        MonoBehaviourSingleton<BonusItemsManager>.Instance.clear_items();
    }

    // Creates the initial coins near the user's eye level and a prize on the board.
    protected override void legacy_setup_board()
    {
        // Each coin is registered with ItemStorage before it is moved, and the next spawn reuses
        // the same two locals.
        ItemCollectable collectable = null;
        Transform trans = null;

        // spawn Silver Coin
        collectable = create_item("Silver");
        if (collectable != null)
        {
            MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(collectable);
            trans = collectable.transform;
            trans.position = INITIAL_SILVER_COIN_POSITION;
            trans.Rotate(INITIAL_SILVER_COIN_RX, 0f, 0f);
        }

        // spawn Red Coin
        collectable = create_item("Red");
        if (collectable != null)
        {
            MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(collectable);
            trans = collectable.transform;
            trans.position = INITIAL_RED_COIN_POSITION;
            trans.Rotate(INITIAL_RED_COIN_RX, 0f, 0f);
        }

        // spawn Blue Coin
        collectable = create_item("Blue");
        if (collectable != null)
        {
            MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(collectable);
            trans = collectable.transform;
            trans.position = INITIAL_BLUE_COIN_POSITION;
            trans.Rotate(INITIAL_BLUE_COIN_RX, 0f, 0f);
        }

        // Spawn a Prize
        collectable = MonoBehaviourSingleton<CollectionsManager>.Instance.create_item("Bear", "Pink");
        MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(collectable);
        trans = collectable.transform;
        trans.position = INITIAL_PRIZE_POSITION;
        // The prize gets a full rotation, while each coin gets an extra X-axis turn added to
        // whatever rotation it already has.
        trans.rotation = INITIAL_PRIZE_ROTATION;
    }

    #endregion //Public_Methods

    #region Private_Methods

    /// <summary>
    /// Enables every designer-listed special coin group in the weighted selector. When the selector
    /// is null, nothing happens.
    /// </summary>
    private void apply_per_platform_configuration()
    {
        if (RandomCoinSelector != null)
        {
            int special_coins_count = m_special_coin_types.Count;
            for (int i = 0; i < special_coins_count; ++i)
            {
                RandomCoinSelector.enable_item(m_special_coin_types[i].GroupId, true);
            }
        }
    }

    /// <summary>
    /// Without rubberbanding, update_weights is unused and the pick comes from a list rebuilt on
    /// every call. The list holds the special types, any XP coins that meet their prerequisites,
    /// and Silver Burst, Wall, Dozer Dollar and Scratch-off, each only when its own condition
    /// holds.
    /// </summary>
    public override GameObject get_random_special_coin_prefab(bool update_weights)
    {
        if (ABVariables.SPECIAL_COIN_RUBBERBANDING_ENABLED.Value)
        {
            return get_random_special_coin_prefab_rubberbanded(update_weights);
        }

        List<Coin> special_coins = new List<Coin>(m_special_coin_types);
        special_coins.AddRange(get_available_xp_coin_types());

        if (MonoBehaviourSingleton<BonusSystem>.Instance.SilverBurst.Level > 0)
        {
            special_coins.Add(m_silver_burst_prefab);
        }
        if (FeaturePrerequisite.are_feature_prerequisites_met(m_wall_coin_prefab.gameObject))
        {
            special_coins.Add(m_wall_coin_prefab);
        }
        if (CanSpawnPremiumCurrencyCoin)
        {
            special_coins.Add(m_dozer_dollar_coin_prefab);
        }
        if (FeaturePrerequisite.are_feature_prerequisites_met(m_scratch_off_coin_prefab.gameObject))
        {
            special_coins.Add(m_scratch_off_coin_prefab);
        }


        Coin special_coin = Machine.get_random_coin_from_list(special_coins);
        // The result can be null, and callers receive null rather than a GameObject.
        return special_coin == null
            ? null
            : special_coin.gameObject;
    }

    /// <summary>
    /// Eligibility is recomputed on every call, so prerequisites that change mid-session take
    /// effect on the next pick. The XP multiplier equals the number of available XP types, so 3
    /// available types give 3. The selector returns a group name. "XP" is resolved to a concrete XP
    /// coin from the available list, and any other name goes through the prefab lookup.
    /// </summary>
    private GameObject get_random_special_coin_prefab_rubberbanded(bool update_weights)
    {
        List<Coin> available_xp_coins = get_available_xp_coin_types();

        RandomCoinSelector.enable_item("Wall", FeaturePrerequisite.are_feature_prerequisites_met(m_wall_coin_prefab.gameObject));
        RandomCoinSelector.enable_item("XP", available_xp_coins.Count > 0);
        RandomCoinSelector.enable_item("ScratchOff", FeaturePrerequisite.are_feature_prerequisites_met(m_scratch_off_coin_prefab.gameObject));

        RandomCoinSelector.set_bonus_multiplier("XP", available_xp_coins.Count);

        string item = RandomCoinSelector.choose_item(update_weights);

        if (item == "XP")
        {
            Coin coin = Machine.get_random_coin_from_list(available_xp_coins);
            return coin == null ? null : coin.gameObject;
        }

        return get_coin_prefab_from_type(item);
    }

    /// <summary>
    /// Legacy aliases are translated first. Gold becomes Basic, Orange becomes Gift, Teal becomes
    /// Wall, and names like "XP75" become group "XP" with item "75", overriding any item_id passed
    /// in. The list is then scanned in init order. Example: ("XP", null) returns the first XP-group
    /// prefab in that order, while ("XP75") must also match ItemId "75".
    /// </summary>
    public override GameObject get_coin_prefab_from_type(string group_id, string item_id = null)
    {
        // Before init, or with an empty list, every lookup returns null.
        if (m_coin_list.is_null_or_empty())
        {
            return null;
        }

        switch (group_id)
        {
            case "Gold":
                group_id = "Basic";
                break;
            case "Orange":
                group_id = "Gift";
                break;
            case "Teal":
                group_id = "Wall";
                break;
            case "XP15":
                group_id = "XP";
                item_id = "15";
                break;
            case "XP30":
                group_id = "XP";
                item_id = "30";
                break;
            case "XP50":
                group_id = "XP";
                item_id = "50";
                break;
            case "XP75":
                group_id = "XP";
                item_id = "75";
                break;
            case "XP100":
                group_id = "XP";
                item_id = "100";
                break;
            case "XP125":
                group_id = "XP";
                item_id = "125";
                break;
            case "XP150":
                group_id = "XP";
                item_id = "150";
                break;
            case "XP200":
                group_id = "XP";
                item_id = "200";
                break;
        }

        // Ignore item Id for default coins
        if (group_id == "Basic") { item_id = null; }

        int count = m_coin_list.Count;
        Coin prefab_coin = null;

        for (int i = 0; i < count; i++)
        {
            prefab_coin = m_coin_list[i];
            if (prefab_coin.GroupId == group_id)
            {
                // Item ID not provided OR correct Item ID
                if (string.IsNullOrEmpty(item_id) || prefab_coin.ItemId == item_id)
                {
                    return prefab_coin.gameObject;
                }
            }
        }

        // Reached when no prefab matches, including unknown group names.
        return null;
    }

    /// <summary>
    /// Scans the whole coin list, including the special types appended at the end, and keeps
    /// XP-category coins whose feature prerequisites are met. The result may be empty, and in the
    /// rubberbanded pick an empty result disables the XP group.
    /// </summary>
    private List<Coin> get_available_xp_coin_types()
    {
        List<Coin> available_xp_coins = new List<Coin>();
        foreach (var coin in m_coin_list)
        {
            if (coin.IsCategoryXpCoin)
            {
                //check for feature prerequisite
                if (FeaturePrerequisite.are_feature_prerequisites_met(coin.gameObject))
                {
                    available_xp_coins.Add(coin);
                }
            }
        }
        return available_xp_coins;
    }

    protected override void on_silver_bonus_listener()
    {
        // Converts one random coin on the board into the Silver prefab.
        CoinConverter.convert_random_coin_to_specific_special(get_coin_prefab_from_type("Silver"), true, Coin.CoinSpawnType.Normal);
    }

    protected override void on_spawn_special_listener()
    {
        spawn_special();
    }

    /// <summary>
    /// Spawns at most one special item per call. A prize is tried when the saved counter is 2. If
    /// no prize comes back, the next scripted FTUE coin is used. Otherwise a random coin is
    /// converted: Red, a random special or Silver, depending on board limits. The counter advances
    /// on every call, whatever was spawned.
    /// </summary>
    public override void spawn_special()
    {
        int special_coins_on_board = 0;
        int normal_coins_on_board = 0;

        foreach (var item in MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField)
        {
            if (item.SystemId == "Coin")
            {
                // Any coin outside the Basic, Silver and Seasonal groups counts toward the special
                // cap.
                if (item.GroupId != "Basic" && item.GroupId != "Silver" && item.GroupId != "Seasonal")
                {
                    special_coins_on_board++;
                }
                // Only Red coins are counted in this tally.
                if (item.GroupId == "Red")
                {
                    normal_coins_on_board++;
                }
            }
        }

        // With an active factor of 1 the cap is 4, so a fifth non-silver special is refused and
        // Silver is spawned instead.
        bool can_spawn_more_special_coins = special_coins_on_board < (MAX_NON_SILVER_SPECIAL_COINS_IN_PLAY * Machine.s_timed_boost_bonus_mode.ActiveFactorMaxSpecialCoinsOnField);

        // An unsaved counter defaults to 2, so the very first call tries a prize.
        int special_drop_counter = SaveSystemHelper.get_int(SPECIAL_DROP_COUNTER_SAVE_KEY, 2);

        GameObject spawn_coin = null;
        if (special_drop_counter == 2)
        {
            spawn_coin = MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_random_prize_within_limits(this.Identifier, CollectionsManager.PrizeSpawnType.Normal);
        }

        if (spawn_coin == null)
        {
            // The index is read before get_next_coin is called and is passed with the conversion
            // of that coin.
            int coin_index = MonoBehaviourSingleton<FTUESpawnManager>.Instance.CurrentCoinIndex;
            FTUECoinSpawn coin_to_spawn = MonoBehaviourSingleton<FTUESpawnManager>.Instance.get_next_coin();

            if (coin_to_spawn != null && (coin_to_spawn.Coin != null))
            {
                CoinConverter.convert_closest_coin_to_specific_special(coin_to_spawn.SpawnPoint, coin_to_spawn.Coin, true, Coin.CoinSpawnType.FTUE, coin_index);
            }
            else
            {
                GameObject coin_prefab = null;

                if (can_spawn_more_special_coins)
                {
                    int coin_count_for_giant_coin = COIN_TOTAL_THRESHOLD_FOR_GIANT_COIN;
                    // With more than 60 coins on the board and no Red coin present, the Red prefab
                    // is forced instead of a random special.
                    if (MonoBehaviourSingleton<ItemStorage>.Instance.NumCoinsOnBoard > coin_count_for_giant_coin
                        && normal_coins_on_board <= 0)
                    {
                        coin_prefab = m_red_coin_prefab.gameObject;
                    }
                    else
                    {
                        // Passing true lets the rubberbanded path update its weights for this
                        // pick.
                        coin_prefab = get_random_special_coin_prefab(true);
                    }
                }
                else
                {
                    coin_prefab = get_coin_prefab_from_type("Silver");
                }
                CoinConverter.convert_random_coin_to_specific_special(coin_prefab, true, Coin.CoinSpawnType.Normal);
            }
        }

        // Increment the counter to control the trinket spawns in every TRINKET_DROP_INTERVAL normal drops
        special_drop_counter++;
        // The interval is 3, so the counter cycles 2 → 0 → 1 → 2 and a prize is attempted on every
        // third call.
        special_drop_counter = special_drop_counter % TRINKET_DROP_INTERVAL;
        SaveSystemHelper.set_int(SPECIAL_DROP_COUNTER_SAVE_KEY, special_drop_counter);
    }

    /// <summary>
    /// Returns the coin that is now on the board. Callers must use the returned coin, since a
    /// conversion to Silver replaces the landed one.
    /// </summary>
    public override Coin handle_basic_coin_landing_conversion(Coin landed_coin)
    {
        Coin replacement_coin = landed_coin;
        if (can_change_basic_to_silver_on_landing())
        {
            replacement_coin = CoinConverter.convert_coin_to_special(landed_coin, get_coin_prefab_from_type("Silver"), true, Coin.CoinSpawnType.SilverBonus);
        }
        return replacement_coin;
    }

    #endregion //Private_Methods

    #region Editor_Fields

    /// <summary>
    /// Appended to the coin list and enabled by GroupId in the selector during init. Entries also
    /// join the plain random special pool.
    /// </summary>
    [SerializeField] private List<Coin> m_special_coin_types = null;
    [SerializeField] private Coin m_dozer_dollar_coin_prefab = null;
    [SerializeField] private Coin m_wall_coin_prefab = null;
    [SerializeField] private Coin m_silver_coin_prefab = null;
    [SerializeField] private Coin m_silver_burst_prefab = null;
    [SerializeField] private Coin m_red_coin_prefab = null;
    [SerializeField] private Coin m_blue_coin_prefab = null;
    [SerializeField] private Coin m_gift_coin_prefab = null;
    [SerializeField] private Coin m_giant_coin_prefab = null;
    [SerializeField] private Coin m_daily_quest_coin_prefab = null;
    [SerializeField] private Coin m_spin_wheel_coin_prefab = null;
    [SerializeField] private Coin m_scratch_off_coin_prefab = null;
    [SerializeField] private Coin m_xp_15_prefab = null;
    [SerializeField] private Coin m_xp_30_prefab = null;
    [SerializeField] private Coin m_xp_50_prefab = null;
    [SerializeField] private Coin m_xp_75_prefab = null;
    [SerializeField] private Coin m_xp_100_prefab = null;
    [SerializeField] private Coin m_xp_125_prefab = null;
    [SerializeField] private Coin m_xp_150_prefab = null;
    [SerializeField] private Coin m_xp_200_prefab = null;
    [SerializeField] private Coin m_seasonal_coin_prefab = null;
    [SerializeField] private Coin m_timed_boost_multiplier_shake_points_prefab = null;
    [SerializeField] private Coin m_timed_boost_multiplier_crafting_item_spawn_rate_prefab = null;
    [SerializeField] private Coin m_timed_boost_multiplier_crafting_item_rare_spawn_weight_prefab = null;
    [SerializeField] private Coin m_timed_boost_bonus_mode_prefab = null;
    [SerializeField] private Coin m_instant_boost_speed_dozer_prefab = null;
    [SerializeField] private Coin m_instant_boost_giant_coin_shower_prefab = null;
    [SerializeField] private Coin m_instant_boost_mega_push_with_coin_wave_prefab = null;
    [SerializeField] private Coin m_instant_boost_jackpot_sequence_prefab = null;
    [SerializeField] private ResourceID m_scratch_off_mini_game_resource_id;

    #endregion //Editor_Fields

    #region Private_Constants

    private static readonly Vector3 INITIAL_SILVER_COIN_POSITION = new Vector3(x: -0.1732925f, y: 0.1675164f, z: -1.738722f);
    private static readonly Vector3 INITIAL_RED_COIN_POSITION = new Vector3(x: -0.3827879f, y: 0.1675164f, z: -1.062207f);
    private static readonly Vector3 INITIAL_BLUE_COIN_POSITION = new Vector3(x: 0.4126971f, y: 0.1675164f, z: -0.4546311f);
    private static readonly Vector3 INITIAL_PRIZE_POSITION = new Vector3(x: 0.1865917f, y: 0.2784545f, z: -1.350929f);

    private static readonly Quaternion INITIAL_PRIZE_ROTATION = Quaternion.Euler(270, 52.85173f, 0);

    private const float INITIAL_SILVER_COIN_RX = 90f; //up vertical angle of coin
    private const float INITIAL_RED_COIN_RX = 90f;
    private const float INITIAL_BLUE_COIN_RX = 90f;

    /// <summary>
    /// Multiplied by the timed bonus mode factor in spawn_special to give the live cap.
    /// </summary>
    private const int MAX_NON_SILVER_SPECIAL_COINS_IN_PLAY = 4;
    /// <summary>
    /// Modulus for the saved drop counter, which sets how often a prize is attempted.
    /// </summary>
    private const int TRINKET_DROP_INTERVAL = 3;

    /// <summary>
    /// The total coins on the board must exceed this before spawn_special forces a Red coin.
    /// </summary>
    private const int COIN_TOTAL_THRESHOLD_FOR_GIANT_COIN = 60;
    private const string SPECIAL_DROP_COUNTER_SAVE_KEY = "special_drop_counter";

    #endregion //Private_Constants

    /// <summary>
    /// A bool in the root registry under "MachineUnlockEvents.CanChangeMachines". It is set in init
    /// from the level and only ever set true on later level changes.
    /// </summary>
    private NamedValueBool m_can_change_machines;
}
