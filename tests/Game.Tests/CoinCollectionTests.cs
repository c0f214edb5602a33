/*
 * Tests that start a game through Run, drop spawned coins onto a collection or gutter detector by
 * sending it OnTriggerEnter and stepping one frame, then check currencies, progression,
 * scratch-off, shake and quest state. CoinPrefab builds a coin prefab with a Rigidbody and its
 * system, group and item ids. Spawn uses the current machine's prefab for a group and otherwise
 * builds one and registers it under "Coins/" plus the group. Fall makes a new detector on each
 * call, so detectors keep no state between calls. Tests with two stages pass the same data path to
 * both Run calls, so the second start reads what the first one left.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.FreshGame;
using static UnitTest.UnityUnitTestHelper;

namespace Game.Tests
{
    /// <summary>
    /// Coins reaching the tray or the gutter, on a game started as the Player starts it: the test
    /// calls the detectors' OnTriggerEnter where the physics engine would.
    /// </summary>
    public class CoinCollectionTests
    {
        /// <summary>A coin prefab as a scene holds one: its body, and its coin of the group and item.</summary>
        internal static Coin CoinPrefab(string name, string group, string item = "")
        {
            GameObject prefab = new GameObject(name);
            prefab.AddComponent<Rigidbody>();
            // The ids are written into the coin's fields by name; the system id is always the Coin
            // system type's name, and the item id defaults to an empty string.
            return create_unit_test_object<Coin>(prefab, new Dictionary<string, object>
            {
                { "m_system_id", ItemInterface.SystemType.Coin.ToString() },
                { "m_group_id", group },
                { "m_item_id", item },
            });
        }

        /// <summary>A coin of the group, from the machine's prefab or, for a group it lacks, one made as its scene would hold it.</summary>
        internal static Coin Spawn(string group, string item = "")
        {
            GameObject prefab = MachineProxy.CurrentMachine.get_coin_prefab_from_type(group, item);
            // A null prefab means the machine has none for this group and item pair, so one is
            // built with the group as both its name and its group.
            if (prefab == null)
            {
                prefab = CoinPrefab(group, group, item).gameObject;
                Resources.Register("Coins/" + group, prefab);
            }
            // Each coin spawns at the origin with no rotation and the Normal spawn type.
            return Coin.spawn(prefab, Vector3.zero, Quaternion.identity, Coin.CoinSpawnType.Normal);
        }

        /// <summary>The coins fall into the detector's trigger; the next frame handles them.</summary>
        internal static void Fall<T>(params ItemCollectable[] coins) where T : MonoBehaviour
        {
            // The detector object is named after the detector type.
            GameObject detector = new GameObject(typeof(T).Name);
            detector.AddComponent<T>();
            foreach (ItemCollectable coin in coins)
            {
                // OnTriggerEnter needs a Collider, so a coin without one gets a BoxCollider added.
                Collider collider = coin.GetComponent<Collider>() ?? coin.gameObject.AddComponent<BoxCollider>();
                // RequireReceiver makes Unity log an error when no component handles the message,
                // so a detector type without OnTriggerEnter does not pass unnoticed.
                detector.SendMessage("OnTriggerEnter", collider, SendMessageOptions.RequireReceiver);
            }
            // All coins are sent before the single step, so they are all handled in the same
            // frame.
            Engine.Step();
        }

        private static int Amount(PlayerResourceType type)
        {
            return PlayerResourceManager.Instance.get_amount(type);
        }

        /// <summary>
        /// Sets up a slot mini-game whose reward pays 100 coins, then checks that each special coin
        /// gives its own reward and adds no primary currency of its own.
        /// </summary>
        private static void Special_coins_body()
        {
            StartGame();
            // The starting coins are read first, so the later checks can add the slot's 100 and
            // the basic coin's 1 to this value.
            int coins = Amount(PlayerResourceType.PrimaryCurrency);
            GameObject slots = new GameObject(MachineCasino.SLOT_GAME_NAME);
            MiniGame slot_game = create_unit_test_object<MiniGameSlots>(slots, new Dictionary<string, object> { { "m_name", MachineCasino.SLOT_GAME_NAME } });
            MachineTests.AddReward<RewardCoin>(slots, "Coins", 100, 1f);
            MiniGameManager.Instance.set_mini_games(MachineProxy.CurrentMachine, new MiniGame[] { slot_game });

            // The XP coin's item id "50" gives exactly 50 XP, which the assertions expect to bring
            // the player to level 2.
            Fall<DetectorCollection>(Spawn("XP", "50"));
            Assert.Equal(50, Progression.Instance.CurrentXP);
            Assert.Equal(2, Progression.Instance.CurrentLevel);

            int premium = Amount(PlayerResourceType.PremiumCurrency);
            // Dollar adds one premium currency, SpinWheel adds one wheel spin, Slots plays the
            // slot game, and the boost coin starts the timed boost.
            Fall<DetectorCollection>(Spawn("Dollar"), Spawn("SpinWheel"), Spawn("Slots"), Spawn(TimedBoostBonusMode.SAVE_KEY_PREFIX));
            Assert.Equal(premium + 1, Amount(PlayerResourceType.PremiumCurrency));
            Assert.Equal(1, Amount(PlayerResourceType.SpinWheelSpins));
            // The slot game's 100-coin reward and the running boost are only checked after 1.5
            // seconds of play.
            Engine.RunSeconds(1.5f);
            Assert.True(BoostManager.get<TimedBoostBonusMode>().SecondsRemaining > 0);
            Assert.Equal(coins + 100, Amount(PlayerResourceType.PrimaryCurrency));

            // A basic coin adds one coin, so the total is the starting amount plus 101 (100 from
            // the slot and 1 from this coin).
            Fall<DetectorCollection>(Spawn(Coin.BASIC_GROUP_ID));
            Assert.Equal(coins + 101, Amount(PlayerResourceType.PrimaryCurrency));
        }

        [Fact]
        public void Each_special_coin_collected_gives_what_it_is_for_in_place_of_coins()
        {
            // Run receives the body by class and method name; the other tests in this class pass
            // any string arguments after the name.
            Run(typeof(CoinCollectionTests), nameof(Special_coins_body));
        }

        /// <summary>
        /// The original machine's scratch-off chest of the first tier (one guaranteed gift coin and
        /// three coins), a spawn point for what it pays, and the rewarded chest dialog, as the scene
        /// holds them.
        /// </summary>
        private static void Scratch_off_chest_scene()
        {
            // This runs as StartGame's scene callback, so the machine, the RedBrickChests object
            // and the RewardedChestManager must already be in the scene; GameObject.Find returning
            // null would throw at .transform.
            MachineOriginal machine = Object.FindObjectOfType<MachineOriginal>();
            GameObject spawn_point = new GameObject("CoinSpawn");
            spawn_point.transform.SetParent(machine.transform);
            // The spawn point is registered by name and added to the random transform list, which
            // gives chest payouts a place to appear.
            create_unit_test_object<NamedTransform>(spawn_point, new Dictionary<string, object> { { "m_name", "CoinSpawn" }, { "m_add_to_random_transform_list", true } });
            GameObject chest = new GameObject("ScratchOffTier1");
            chest.transform.SetParent(GameObject.Find("RedBrickChests").transform);
            create_unit_test_object<Chest>(chest, new Dictionary<string, object>
            {
                { "m_identifier", "ScratchOffTier1" }, { "m_source", RewardedChestSource.ScratchOff }, { "m_chest_type", "Tier1" },
                { "m_num_rewards", 1 }, { "m_min_coins", 3 }, { "m_max_coins", 3 },
            });
            create_unit_test_object<ChestReward>(new GameObject("GiftCoin"), new Dictionary<string, object>
            {
                { "m_reward", CoinPrefab("Gift", "Gift") },
                { "m_guaranteed_spawn", true },
            }).transform.SetParent(chest.transform);

            GameObject dialog = create_unit_test_object<DialogBase>(new GameObject("RewardedChest"), new Dictionary<string, object>
            {
                { "m_name", "RewardedChest" }, { "m_additional_prefabs", new GameObject[0] }, { "m_on_create_resource_ids", new ResourceID[0] },
            }).gameObject;
            // Seven clips are made. The range 0..5 takes indexes 0 to 4 as the open clips, index 5
            // is the idle clip and index 6 is the chest-open clip.
            AnimationClip[] clips = System.Array.ConvertAll(new[] { "Open1", "Open2", "Open3", "Open4", "Open5", "ChestIdle", "ChestOpen" }, name => new AnimationClip { name = name });
            Animation animation = create_unit_test_object<Animation>(dialog, new Dictionary<string, object> { { "m_animations", clips } });
            create_unit_test_object<RewardedChestDialogUI>(dialog, new Dictionary<string, object>
            {
                { "m_open_animation", animation }, { "m_open_animation_clips", clips[0..5] }, { "m_chest_idle_animation", clips[5] }, { "m_chest_open_animation", clips[6] },
            });
            Resources.Register("Dialogs/RewardedChest", dialog);
            // The manager's private screen id is pointed at the dialog registered just above.
            set_field(Object.FindObjectOfType<RewardedChestManager>(), "m_reward_screen_id", new ResourceID("Dialogs/RewardedChest"));
        }

        private static int Count(string group)
        {
            return ItemStorage.Instance.count_items(ItemInterface.SystemType.Coin.ToString(), group);
        }

        /// <summary>
        /// Runs in one of two stages. "play" collects scratch-off coins through two chests and then
        /// leaves a one-point game unplayed. "next start" checks that this game comes back.
        /// </summary>
        private static void Scratch_off_body(string data_path, string stage)
        {
            // The A/B overrides set the point requirement to 2 for Tier1 and 3 for Tier2, and the
            // numbers asserted below follow from these values.
            StartGame(Scratch_off_chest_scene, ab_variable_overrides: "{\"ScratchOff.ChestRequirements.Tier1\": 2, \"ScratchOff.ChestRequirements.Tier2\": 3}", data_path: data_path);
            if (stage == "next start")
            {
                // The player closes the welcome-back dialog once its close button shows.
                Engine.RunSeconds(7f);
                // The callback is called by name with index 0 and no object, as a button press
                // would call it.
                DefaultCallbackRegistry.Instance.call("WelcomeBack.on_close_click", 0, null);
                Engine.RunSeconds(1f);
                Assert.True(ScratchOffManager.IsGameShowing);
                Assert.Equal(1, ScratchOffManager.Instance.CurrentPointsEarned);
                return;
            }
            TapPrompt();
            List<bool> games = new List<bool>();
            List<int> chests = new List<int>();
            // The lists record every played and chest-collected event in the order they fire.
            ScratchOffManager.on_scratch_off_played_event += games.Add;
            ScratchOffManager.on_scratch_off_chest_collected_event += chests.Add;

            Fall<DetectorCollection>(Spawn("ScratchOff"));
            Assert.Equal(1, ScratchOffManager.Instance.CurrentPointsEarned);
            Assert.True(ScratchOffManager.IsGameShowing);
            Assert.Equal(1, Statistics.ScratchOffCoinsCollectedLifetime);
            // Leaving the game keeps its point, so the next coin adds to it.
            DefaultCallbackRegistry.Instance.call("ScratchOff.on_leave_receiver", 0, null);
            Assert.False(ScratchOffManager.IsGameShowing);
            Assert.Equal(1, ScratchOffManager.Instance.CurrentPointsEarned);

            // This second coin brings the points to 2, which meets Tier1. The played event has now
            // fired twice, first with true and then with false.
            Fall<DetectorCollection>(Spawn("ScratchOff"));
            Assert.Equal(new[] { true, false }, games);
            // Collecting at 2 points reports chest index 0 and resets the points to 0; the chest
            // dialog then opens and pauses the machine.
            DefaultCallbackRegistry.Instance.call("ScratchOff.on_collect_receiver", 0, null);
            Assert.False(ScratchOffManager.IsGameShowing);
            Assert.Equal(0, ScratchOffManager.Instance.CurrentPointsEarned);
            Assert.Equal(new[] { 0 }, chests);
            Assert.Equal(1, DialogManager.Instance.NumDialogs);
            Assert.True(MachineProxy.CurrentMachine.IsPaused);

            // The basic coin count is read before claiming, so the three coins the chest pays can
            // be checked against it.
            int basic_coins = Count(Coin.BASIC_GROUP_ID);
            DefaultCallbackRegistry.Instance.call("RewardedChest.OnOpenBoxButtonClicked", 0, null);
            DefaultCallbackRegistry.Instance.call("RewardedChest.on_claim_rewards_button_clicked", 0, null);
            Engine.RunSeconds(2f);
            Assert.Equal(0, DialogManager.Instance.NumDialogs);
            Assert.False(MachineProxy.CurrentMachine.IsPaused);
            // Tier1's chest pays exactly 3 basic coins (minimum and maximum are both 3) plus its
            // one guaranteed gift coin.
            Assert.Equal(basic_coins + 3, Count(Coin.BASIC_GROUP_ID));
            Assert.Equal(1, Count("Gift"));

            // Tier2 has no chest in the scene: the game ends with the machine running again.
            Fall<DetectorCollection>(Spawn("ScratchOff"), Spawn("ScratchOff"), Spawn("ScratchOff"));
            DefaultCallbackRegistry.Instance.call("ScratchOff.on_collect_receiver", 0, null);
            // Three coins give 3 points, which meets Tier2, so chest index 1 is reported even
            // though nothing is shown for it.
            Assert.Equal(new[] { 0, 1 }, chests);
            Assert.False(MachineProxy.CurrentMachine.IsPaused);

            // One point is left in a game the player leaves. Engine.Quit ends this start, and the
            // "next start" stage expects to find that point.
            Fall<DetectorCollection>(Spawn("ScratchOff"));
            DefaultCallbackRegistry.Instance.call("ScratchOff.on_leave_receiver", 0, null);
            Engine.Quit();
        }

        [Fact]
        public void Scratch_off_coins_open_the_game_which_ends_with_the_chest_its_points_reach_or_none_and_a_game_left_resumes_on_the_next_start()
        {
            // Both stages share this data path; the second stage depends on state that only the
            // first one creates.
            string data_path = NewDataPath();
            Run(typeof(CoinCollectionTests), nameof(Scratch_off_body), data_path, "play");
            Run(typeof(CoinCollectionTests), nameof(Scratch_off_body), data_path, "next start");
        }

        private static void Gutter_body()
        {
            StartGame();
            List<ShakeSystem.ShakeLevel> shakes = new List<ShakeSystem.ShakeLevel>();
            ShakeSystem.on_shake_applied_event += shakes.Add;
            DefaultCallbackRegistry.Instance.call("OnShakeButtonClicked", 0, null);
            // With no shake points, the click applies no shake and fires no event.
            Assert.Empty(shakes);

            // 325 basic coins, each worth one shake point in the gutter, give the 325 points
            // asserted below.
            Coin[] coins = new Coin[325];
            for (int i = 0; i < coins.Length; i++)
            {
                coins[i] = Spawn(Coin.BASIC_GROUP_ID);
            }
            Fall<DetectorGutter>(coins);
            Assert.Equal(325, NamedValueRegistry.Root.get_int("CurrentShakePoints"));
            Assert.Equal(ShakeSystem.ShakeLevel.Small, ShakeSystem.Instance.CurrentShakeLevel);

            DefaultCallbackRegistry.Instance.call("OnShakeButtonClicked", 0, null);
            Assert.Equal(new[] { ShakeSystem.ShakeLevel.Small }, shakes);
            // The shake spends every point, bringing the count back to 0.
            Assert.Equal(0, NamedValueRegistry.Root.get_int("CurrentShakePoints"));
        }

        [Fact]
        public void Coins_lost_in_the_gutter_earn_shake_points_that_buy_a_shake()
        {
            Run(typeof(CoinCollectionTests), nameof(Gutter_body));
        }

        /// <summary>
        /// quest_types lists one quest per comma-separated QuestType name, and coin_groups lists
        /// the groups of coins that fall together in one frame.
        /// </summary>
        private static void Quests_body(string quest_types, string coin_groups)
        {
            StartGame(() =>
            {
                DialogTests.RegisterDialog("Dialogs/DailyQuests", "DailyQuests", false);
                // This flag is saved before the manager is created, so the manager starts with the
                // quest data given here.
                SaveSystemHelper.save_bool("Dailyquest::GeneratedFTUEQuests", true);
                create_unit_test_object<DailyQuestManager>(null, new Dictionary<string, object>
                {
                    { "m_daily_quest_screen_id", new ResourceID("Dialogs/DailyQuests") },
                    { "m_quest_data", System.Array.ConvertAll(quest_types.Split(','), type => new QuestData { QuestType = System.Enum.Parse<QuestType>(type) }) },
                });
            });
            // A slot mini-game is installed so that a Slots coin has a game to spin.
            MiniGameManager.Instance.set_mini_games(MachineProxy.CurrentMachine, new MiniGame[]
            {
                create_unit_test_object<MiniGameSlots>(new GameObject(MachineCasino.SLOT_GAME_NAME), new Dictionary<string, object> { { "m_name", MachineCasino.SLOT_GAME_NAME } }),
            });
            DefaultCallbackRegistry.Instance.call("DailyQuests.on_show_daily_quest_screen_receiver", 0, null);

            Fall<DetectorCollection>(System.Array.ConvertAll(coin_groups.Split(','), group => Spawn(group)));
            // Only quests 0 to 2 are checked, so each call must list at least three quest types.
            // Each quest must show one step of progress, written as "1/" followed by its target.
            for (int i = 0; i < 3; i++)
            {
                Assert.StartsWith("1/", NamedValueRegistry.Root.get_string(string.Format("DailyQuests.Quest{0}.FillString", i)));
            }
        }

        [Fact]
        public void A_boost_a_slot_spin_a_ghost_coin_and_a_scratch_off_coin_each_count_for_their_quest()
        {
            // The first run has four coins for three quests, with an extra Basic coin. The second
            // run uses different coins, ScratchOff and TimedBoostBonusMode, to fill the Boost and
            // scratch-off quests.
            Run(typeof(CoinCollectionTests), nameof(Quests_body), "Boost,SpinSlotMachine,CollectGhostCoins", "InstantBoostSpeedDozer,Slots,Ghost,Basic");
            Run(typeof(CoinCollectionTests), nameof(Quests_body), "CollectScratchOffCoins,Boost,SpinSlotMachine", "ScratchOff,TimedBoostBonusMode,Slots");
        }

        private static void Ghost_box_body()
        {
            StartGame(() =>
            {
                MachineOriginal machine = Object.FindObjectOfType<MachineOriginal>();
                Coin ghost_coin = CoinPrefab("Ghost", "Ghost");
                GhostCoinBoxPremiumItem box = create_unit_test_object<GhostCoinBoxPremiumItem>(new GameObject("GhostCoinBox"), new Dictionary<string, object> { { "m_identifier", "GhostCoinBox" } });
                box.transform.SetParent(machine.transform);
                GameObject spawn_point = new GameObject("CoinSpawn");
                spawn_point.transform.SetParent(machine.transform);
                create_unit_test_object<NamedTransform>(spawn_point, new Dictionary<string, object> { { "m_name", "CoinSpawn" }, { "m_add_to_random_transform_list", true } });
                // Reflection sets each field on the type named here, because non-public instance
                // lookups do not search base types for private fields.
                typeof(MachineOriginal).GetField("m_special_coin_types", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(machine, new List<Coin> { ghost_coin });
                typeof(Machine).GetField("m_available_premium_powers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(machine, new PremiumItem[] { box });
            });

            TapPrompt();
            // purchase_item must return true. Its second argument is the source passed for the
            // purchase.
            Assert.True(BonusItemsManager.Instance.purchase_item("GhostCoinBox", "Test"));
            Engine.RunSeconds(2f);
            // The name check leaves out the prefab itself, which is named "Ghost", so only ghost
            // coins dropped by the box are counted.
            Assert.Equal(10, System.Array.FindAll(Object.FindObjectsOfType<Coin>(), coin => coin.GroupId == "Ghost" && coin.name != "Ghost").Length);
        }

        [Fact]
        public void The_ghost_coin_box_drops_the_machines_ghost_coins()
        {
            Run(typeof(CoinCollectionTests), nameof(Ghost_box_body));
        }
    }
}
