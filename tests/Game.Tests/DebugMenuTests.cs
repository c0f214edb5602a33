/*
 * Tests that start a game through Run. They check that the debug menu exists only in development
 * builds and opens with D, that its entries run and Escape closes it one level at a time, and that
 * "Delete Data & Quit" leaves a new player's first start. Jackpot_scene swaps the original machine
 * for a jackpot machine built in the scene, with a prefab and a registered resource for each of
 * its Coin fields. The jackpot tests then check its start-up, die payout, letter drops and slot
 * payouts under A/B overrides.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.FreshGame;
using static UnitTest.UnityUnitTestHelper;

namespace Game.Tests
{
    /// <summary>
    /// The development build's debug menu and the jackpot machine, on games started as the Player
    /// starts them.
    /// </summary>
    public class DebugMenuTests
    {
        private static void Press(KeyCode key)
        {
            // The key is held for one frame and released on the next, so code watching for a
            // key-down sees one press.
            Input.PressKey(key);
            Engine.Step();
            Input.ReleaseKey(key);
            Engine.Step();
        }

        /// <summary>The row of the menu showing, chosen by its label, as a tap on it.</summary>
        private static void Choose(string label)
        {
            IList<FunctionMenu.Item> items = WidgetDebug.Instance.CurrentMenu.Items;
            int index = 0;
            // Rows are searched by exact label, and the first match wins.
            while (index < items.Count && items[index].Label != label)
            {
                index++;
            }
            Assert.True(index < items.Count, label + " is not in the menu");
            WidgetDebug.Instance.choose(index);
        }

        private static void Debug_menu_body(string build)
        {
            // The build flag is set before StartGame, because the test expects the menu to be
            // available or not from the start.
            Debug.isDebugBuild = build == "development";
            StartGame();
            TapPrompt();
            Engine.RunSeconds(2f);
            Press(KeyCode.D);
            if (build != "development")
            {
                Assert.False(WidgetDebug.Instance.IsOpen);
                Assert.Null(WidgetDebug.Instance.CurrentMenu);
                return;
            }

            Assert.True(WidgetDebug.Instance.IsOpen);
            Assert.Equal("[Machine]", WidgetDebug.Instance.CurrentMenu.Items[0].Label);
            Choose("[Resources]");
            // Choosing a submenu row opens one more level; choosing a plain entry, as the later
            // checks show, keeps the depth at 2.
            Assert.Equal(2, WidgetDebug.Instance.MenuDepth);
            int coins = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
            Choose("+100 Coin");
            Assert.Equal(coins + 100, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency));
            Choose("+100 XP");
            // A started game has 0 XP, so after one "+100 XP" entry the XP is exactly 100.
            Assert.Equal(100, Progression.Instance.CurrentXP);
            Assert.Equal(2, WidgetDebug.Instance.MenuDepth);

            Press(KeyCode.Escape);
            Assert.Equal(1, WidgetDebug.Instance.MenuDepth);
            Assert.True(WidgetDebug.Instance.IsOpen);
            Press(KeyCode.Escape);
            Assert.False(WidgetDebug.Instance.IsOpen);
        }

        [Fact]
        public void A_development_builds_debug_menu_opens_with_its_key_runs_the_chosen_entries_and_closes_level_by_level()
        {
            Run(typeof(DebugMenuTests), nameof(Debug_menu_body), "development");
        }

        [Fact]
        public void A_release_build_has_no_debug_menu()
        {
            Run(typeof(DebugMenuTests), nameof(Debug_menu_body), "release");
        }

        private static void Data_wipe_body(string data_path, string stage)
        {
            // Debug build is forced in both stages so the menu is there for the first one.
            Debug.isDebugBuild = true;
            StartGame(data_path: data_path);
            if (stage == "second start")
            {
                Assert.True(StateScript.IsNewPlayer);
                Assert.True(TutorialManager.Instance.IsTutorialShowing);
                return;
            }
            TapPrompt();
            Engine.RunSeconds(2f);
            Press(KeyCode.D);
            Choose("[System]");
            Choose("Delete Data & Quit");
            Engine.Step();
            // One step after choosing the entry, the saved PlayerPrefs file no longer contains the
            // logoff_time key.
            Assert.DoesNotContain("logoff_time", System.IO.File.ReadAllText(System.IO.Path.Combine(data_path, "PlayerPrefs.json")));
        }

        [Fact]
        public void Delete_data_and_quit_leaves_a_new_players_first_start()
        {
            string data_path = NewDataPath();
            Run(typeof(DebugMenuTests), nameof(Data_wipe_body), data_path, "first start");
            Run(typeof(DebugMenuTests), nameof(Data_wipe_body), data_path, "second start");
        }

        /// <summary>
        /// The jackpot machine as its scene holds it, in place of the original one: a level bonus,
        /// a coin prefab for each of its coin fields (the default coin is "Basic"), three basic
        /// coins laid on its first board, its coin dropper, plow, frictions and scratch-off loader.
        /// </summary>
        private static void Jackpot_scene()
        {
            // The original machine is turned off so that only the jackpot machine can become the
            // current machine.
            UnityEngine.Object.FindObjectOfType<MachineOriginal>().gameObject.SetActive(false);
            GameObject machine = new GameObject("MachineJackpot");
            // The machine stays inactive while its components are added and filled, so Unity runs
            // their Awake and OnEnable only once it is turned on at the end.
            machine.SetActive(false);
            GameObject bonus = new GameObject("LevelBonus");
            bonus.transform.SetParent(machine.transform);
            LevelBonus level_bonus = create_unit_test_object<LevelBonus>(bonus, new Dictionary<string, object> { { "m_bonus_type", LevelBonus.LevelBonusType.GiftCoin } });
            create_unit_test_object<RewardGiftCoin>(bonus, null);
            Dictionary<string, object> fields = new Dictionary<string, object>
            {
                { "m_identifier", "Jackpot" },
                { "m_machine_type", MachineType.First },
                { "m_available_premium_powers", new PremiumItem[0] },
                { "m_mini_games", new MiniGame[0] },
                { "m_ordered_level_up_bonuses", new List<LevelBonus> { level_bonus } },
                { "m_variable_layout_data_sets", new List<ItemCollectableSaveDataCollection>() },
                { "m_renderers_machine", new Renderer[0] },
                { "m_renderers_lights", new Renderer[0] },
                { "m_special_coin_types", new List<Coin>() },
                { "m_scratch_off_mini_game_resource_id", new ResourceID("MiniGames/JackpotScratchOff") },
                { "m_you_have_coins_ftue", new TutorialPrompt { ResourceId = new ResourceID("Tutorials/YouHaveCoins"), SaveKey = "Tutorial.YouHaveCoins" } },
            };
            // The walk starts at MachineJackpot and goes up through each base type, stopping
            // before MonoBehaviour. DeclaredOnly makes each field appear once, from the type that
            // declares it.
            for (Type type = typeof(MachineJackpot); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.FieldType != typeof(Coin))
                    {
                        continue;
                    }
                    // m_default_coin_prefab becomes the Basic group. Any other field named
                    // m_<name>_prefab becomes the group <name>, with every "m_" and "_prefab"
                    // removed.
                    string group = field.Name == "m_default_coin_prefab" ? Coin.BASIC_GROUP_ID : field.Name.Replace("m_", string.Empty).Replace("_prefab", string.Empty);
                    Coin prefab = CoinCollectionTests.CoinPrefab(group, group);
                    fields[field.Name] = prefab;
                    Resources.Register("Coins/" + group, prefab.gameObject);
                }
            }
            // This needs a Coin field named m_default_coin_prefab somewhere in the walked types,
            // or the lookup throws.
            GameObject basic = ((Coin)fields["m_default_coin_prefab"]).gameObject;
            // Three entries of the default coin give the three basic coins that Jackpot_body
            // counts on the first board.
            fields["m_basic_coin_layout_data"] = new[]
            {
                new ItemCollectableSaveData(basic.GetComponent<Coin>()),
                new ItemCollectableSaveData(basic.GetComponent<Coin>()),
                new ItemCollectableSaveData(basic.GetComponent<Coin>()),
            };
            create_unit_test_object<MachineJackpot>(machine, fields);
            foreach (Type part in new[] { typeof(AutoCoinDropper), typeof(Plow), typeof(CoinDropButton), typeof(FloorFriction), typeof(CoinFriction), typeof(ResourceLoader) })
            {
                GameObject child = new GameObject(part.Name);
                child.transform.SetParent(machine.transform);
                Component component = child.AddComponent(part);
                if (component is ResourceLoader)
                {
                    // The loader gets the same scratch-off resource id as the machine's own field.
                    set_field(component, "m_resource_id", new ResourceID("MiniGames/JackpotScratchOff"));
                }
            }
            machine.SetActive(true);
        }

        private static void Jackpot_body()
        {
            StartGame(Jackpot_scene);
            Assert.Equal("Jackpot", MachineProxy.CurrentMachineIdentifier);
            Assert.IsType<MachineJackpot>(MachineProxy.CurrentMachine);
            Assert.Equal(3, ItemStorage.Instance.count_items(ItemInterface.SystemType.Coin.ToString(), Coin.BASIC_GROUP_ID));
            Assert.True(ScratchOffManager.Initialized);
            Assert.Equal('J', JackpotLetterManager.Instance.NextLetter);
            Assert.Equal(0, JackpotSlotMachine.Instance.SpinCount);
            Assert.Equal(0, NamedValueRegistry.Root.get_int("JackpotSlotMachineUI.Spins"));
        }

        [Fact]
        public void A_scene_holding_the_jackpot_machine_starts_it_lays_its_first_board_and_initialises_its_managers()
        {
            Run(typeof(DebugMenuTests), nameof(Jackpot_body));
        }

        private static void Tap(int times)
        {
            for (int i = 0; i < times; i++)
            {
                // Each tap is a new touch at half the screen width and a quarter of its height,
                // one touch per frame.
                Input.AddTouch(new Vector2(Screen.width * 0.5f, Screen.height * 0.25f), TouchPhase.Began);
                Engine.Step();
            }
        }

        private static ItemCollectable[] Letters()
        {
            // The collectables are copied into a new list before filtering, and only items in the
            // letter group are kept.
            return new List<ItemCollectable>(ItemStorage.Instance.CollectablesOnField).FindAll(item => item.GroupId == JackpotLetterManager.LETTER_GROUP_ID).ToArray();
        }

        /// <summary>
        /// The jackpot machine with its letters, one prefab a letter, its die (worth no coins of its
        /// own) and a slot machine whose only payout always wins 10 coins; the A/B variables aim at an
        /// average win of 40 and recalibrate every 3 spins, and a die pays 9 coins.
        /// </summary>
        private static void Jackpot_tuning_body()
        {
            StartGame(() =>
            {
                Jackpot_scene();
                ItemCollectable[] letters = Array.ConvertAll(JackpotSlotMachine.LETTERS.ToCharArray(),
                    letter => (ItemCollectable)CoinCollectionTests.CoinPrefab("Letter" + letter, JackpotLetterManager.LETTER_GROUP_ID, letter.ToString()));
                create_unit_test_object<JackpotLetterManager>(null, new Dictionary<string, object> { { "m_letter_prefabs", letters } });
                Coin die = CoinCollectionTests.CoinPrefab(DiceManager.DIE_GROUP_ID, DiceManager.DIE_GROUP_ID);
                // The die's own value is 0, so the 9 coins asserted later can only come from the
                // die reward override.
                set_field(die, "m_value", 0);
                create_unit_test_object<DiceManager>(null, new Dictionary<string, object> { { "m_die_prefab", die } });
                JackpotSlotMachinePayout payout = new JackpotSlotMachinePayout();
                // Gives the payout its id, which the A/B overrides are keyed to.
                set_field(payout, "m_leanplum_id", "Jackpot.SlotMachine.Payouts.Plum");
                create_unit_test_object<JackpotSlotMachine>(null, new Dictionary<string, object> { { "m_payouts", new[] { payout } } });
            }, ab_variable_overrides: "{\"Jackpot.SlotMachine.DesiredWinValueAverage\": 40, \"Jackpot.SlotMachine.RecalibrationFrequency\": 3, \"Jackpot.Die.RewardPrimaryCurrency\": 9}");
            List<PlayerResourceChangeType> changes = new List<PlayerResourceChangeType>();
            // Only the change type of each resource change is recorded.
            PlayerResource.on_player_resource_changed_event += (type, amount, delta, change_type, source, id) => changes.Add(change_type);
            int coins = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
            CoinCollectionTests.Fall<DetectorCollection>(DiceManager.Instance.spawn_die().GetComponent<Coin>());
            Assert.Equal(coins + 9, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency));
            // The die makes exactly one resource change, and its type is JackpotDice.
            Assert.Equal(new[] { PlayerResourceChangeType.JackpotDice }, changes);
            Assert.Equal(0, JackpotSlotMachine.Instance.Spins);

            Tap(9);
            Assert.Empty(Letters());
            Tap(1);
            // Nine taps drop nothing and the tenth drops the single letter J, the manager's first
            // letter.
            Assert.Equal("J", Assert.Single(Letters()).ItemId);
            CoinCollectionTests.Fall<DetectorCollection>(Letters());
            // Collecting the letter grants exactly one slot spin.
            Assert.Equal(1, JackpotSlotMachine.Instance.Spins);
            Tap(10);
            Assert.Empty(Letters());
            Tap(1);
            // After the first letter, ten more taps drop nothing and the eleventh drops A.
            Assert.Equal("A", Assert.Single(Letters()).ItemId);

            // This spin uses the spin granted by the letter and is not measured. The four added
            // spins are then measured one at a time.
            JackpotSlotMachine.Instance.spin();
            JackpotSlotMachine.Instance.add_spins(4);
            List<int> wins = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                coins = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
                JackpotSlotMachine.Instance.spin();
                wins.Add(PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency) - coins);
            }
            // The measured spins pay 10, 10, 10 and then 20, twice the payout's own 10, with the
            // average of 40 and recalibration every 3 spins set above.
            Assert.Equal(new[] { 10, 10, 10, 20 }, wins);
        }

        [Fact]
        public void The_jackpot_machine_pays_dice_drops_letters_and_tunes_its_slot_machine_by_its_ab_variables()
        {
            Run(typeof(DebugMenuTests), nameof(Jackpot_tuning_body));
        }
    }
}
