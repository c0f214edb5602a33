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
            while (index < items.Count && items[index].Label != label)
            {
                index++;
            }
            Assert.True(index < items.Count, label + " is not in the menu");
            WidgetDebug.Instance.choose(index);
        }

        private static void Debug_menu_body(string build)
        {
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
            Assert.Equal(2, WidgetDebug.Instance.MenuDepth);
            int coins = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
            Choose("+100 Coin");
            Assert.Equal(coins + 100, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency));
            Choose("+100 XP");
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

        /// <summary>
        /// The jackpot machine as its scene holds it, in place of the original one: a level bonus,
        /// a coin prefab for each of its coin fields (the default coin is "Basic"), three basic
        /// coins laid on its first board, its coin dropper, plow, frictions and scratch-off loader.
        /// </summary>
        private static void Jackpot_scene()
        {
            UnityEngine.Object.FindObjectOfType<MachineOriginal>().gameObject.SetActive(false);
            GameObject machine = new GameObject("MachineJackpot");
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
            for (Type type = typeof(MachineJackpot); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.FieldType != typeof(Coin))
                    {
                        continue;
                    }
                    string group = field.Name == "m_default_coin_prefab" ? Coin.BASIC_GROUP_ID : field.Name.Replace("m_", string.Empty).Replace("_prefab", string.Empty);
                    GameObject prefab = new GameObject(group);
                    prefab.AddComponent<Rigidbody>();
                    fields[field.Name] = create_unit_test_object<Coin>(prefab, new Dictionary<string, object>
                    {
                        { "m_system_id", ItemInterface.SystemType.Coin.ToString() }, { "m_group_id", group }, { "m_item_id", string.Empty },
                    });
                    Resources.Register("Coins/" + group, prefab);
                }
            }
            GameObject basic = ((Coin)fields["m_default_coin_prefab"]).gameObject;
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
    }
}
