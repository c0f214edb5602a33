/*
 * Runs three checks, each as a static body inside FreshGame.Run, so each body starts a game with
 * fresh static state through StartGame; the Fact methods only name the body to run. The lambdas
 * given to StartGame change objects in the Main scene as it is built, using set_field, before the
 * game's first seconds run. After TapPrompt, each body drops items into a DetectorCollection
 * through CoinCollectionTests.Fall, or calls a row's button, and checks the results: a prize line
 * tier and its bonus, a puzzle board's rewards, and the rows of the collections list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.FreshGame;
using static UnitTest.UnityUnitTestHelper;

namespace Game.Tests
{
    /// <summary>
    /// Prize lines and puzzle boards on a game started as the Player starts it.
    /// </summary>
    public class PrizeTests
    {
        private static void Prize_line_body()
        {
            // The bear line is the one whose bonus is the rare key spawn chance.
            StartGame(() => set_field(Object.FindObjectOfType<Collection>(), "m_bonus_identifier", "RareKeySpawnChance"));
            // The prompt is tapped away before any prize is dropped, as in each body below.
            TapPrompt();
            Assert.False(CraftingManager.Instance.SuperRareUnlocked);

            // All four colours of the bear line are added to storage and dropped; completing the
            // set raises the line to tier 1.
            foreach (string colour in new[] { "Pink", "Blue", "Red", "Yellow" })
            {
                ItemCollectable prize = CollectionsManager.Instance.create_item("Bear", colour);
                ItemStorage.Instance.add_item_collectable(prize);
                CoinCollectionTests.Fall<DetectorCollection>(prize);
            }
            Assert.Equal(1, CollectionsManager.Instance.find_collection_by_identifier("Bear").Tier);
            Assert.Equal(1, BonusSystem.Instance.RareKeySpawnChance.Level);
            // The super rare unlock was false before the drops and is true after the bonus level
            // rises.
            Assert.True(CraftingManager.Instance.SuperRareUnlocked);
        }

        [Fact]
        public void Completing_a_prize_lines_tier_raises_its_bonus_and_the_key_unlock_that_waits_on_it()
        {
            Run(typeof(PrizeTests), nameof(Prize_line_body));
        }

        private static void Puzzle_body()
        {
            StartGame(() =>
            {
                // The board comes from the RedBrick puzzle resource, and its rewards are set to
                // 100 coins, 30 XP and 5 dozer dollars for the check below.
                PuzzleBoard board = Resources.Load<GameObject>("Puzzles/RedBrick").GetComponentInChildren<PuzzleBoard>();
                set_field(board, "m_reward_coins", 100);
                set_field(board, "m_reward_xp", 30);
                set_field(board, "m_reward_dozer_dollars", 5);
            });
            TapPrompt();
            // The balances are read after the prompt, so the check measures only what the puzzle
            // adds.
            int coins = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
            int premium = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PremiumCurrency);
            int xp = Progression.Instance.CurrentXP;

            foreach (string piece in new[] { "Left", "Right" })
            {
                // Left and Right are the two pieces of the Castle board.
                ItemCollectable item = ItemCollector.Instance.create_item(PuzzleManager.ITEM_SYSTEM_IDENTIFIER, "Castle", piece, false);
                ItemStorage.Instance.add_item_collectable(item);
                CoinCollectionTests.Fall<DetectorCollection>(item);
            }
            // Completing the board adds exactly its rewards: coins + 100, premium + 5 and xp + 30.
            Assert.Equal(coins + 100, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency));
            Assert.Equal(premium + 5, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PremiumCurrency));
            Assert.Equal(xp + 30, Progression.Instance.CurrentXP);
        }

        [Fact]
        public void A_completed_puzzle_board_pays_its_coins_xp_and_dozer_dollars()
        {
            Run(typeof(PrizeTests), nameof(Puzzle_body));
        }

        private static void Rows_body()
        {
            StartGame(() =>
            {
                Collection bear = Object.FindObjectOfType<Collection>();
                // The bear's display prefabs are set from its item prefabs before it is cloned, so
                // the duck copy has them too.
                bear.GetComponent<CollectionDisplayInfo>().display_prefabs = System.Array.ConvertAll(bear.ItemPrefabs, prize => prize.gameObject);
                // The clone sits beside the bear under the same parent and gets its own prize line
                // and bonus identifiers, which gives two lines.
                GameObject duck = Object.Instantiate(bear.gameObject);
                duck.transform.SetParent(bear.transform.parent);
                set_field(duck.GetComponent<Collection>(), "m_prize_line_identifier", "Duck");
                set_field(duck.GetComponent<Collection>(), "m_bonus_identifier", "Duck");
                bear.GetComponent<CollectionDisplayInfo>().collection_name = "Bears";
                duck.GetComponent<CollectionDisplayInfo>().collection_name = "Ducks";
            });
            GameObject row = new GameObject("PrizeLine");
            create_unit_test_object<WidgetCollectionsPrizeLine>(row, new Dictionary<string, object> { { "m_widget_identifier", "PrizeLine" } });
            // The row object is registered as the Screens/PrizeLine resource and is also given to
            // the list as its widget prefab.
            Resources.Register("Screens/PrizeLine", row);
            GameObject screen = new GameObject("CollectionsManagerDialog");
            GameObject info = new GameObject("CollectionInfoWidget");
            info.transform.SetParent(screen.transform);
            create_unit_test_object<CollectionInfoWidget>(info, new Dictionary<string, object> { { "m_spawn_point_transform", info.transform } });
            UIScrollableBase list = create_unit_test_object<UIScrollableBase>(screen, new Dictionary<string, object> { { "m_widget_prefab", row.GetComponent<WidgetScrollable>() } });
            // After init, each row's values are read from the root registry under the
            // PrizeScreen.PrizeLine1 and PrizeScreen.PrizeLine2 names.
            create_unit_test_object<CollectionsManagerDialog>(screen, new Dictionary<string, object> { { "m_scrollable_base", list } }).init();

            // Row 0 is the list's marker; the lines follow it.
            List<string> names = new List<string>
            {
                NamedValueRegistry.Root.get_string("PrizeScreen.PrizeLine1.CollectionName"),
                NamedValueRegistry.Root.get_string("PrizeScreen.PrizeLine2.CollectionName"),
            };
            // The names are sorted because the test does not fix which line lands in which row.
            names.Sort();
            Assert.Equal(new[] { "Bears", "Ducks" }, names);

            // Selecting prize 3 on row 2 sets only that row's selection, while row 1 stays at -1.
            DefaultCallbackRegistry.Instance.call("PrizeScreen.PrizeLine2.on_select_prize_button_clicked", 3, null);
            Assert.Equal(3, NamedValueRegistry.Root.get_int("PrizeScreen.PrizeLine2.CurrentSelection"));
            Assert.Equal(-1, NamedValueRegistry.Root.get_int("PrizeScreen.PrizeLine1.CurrentSelection"));
        }

        [Fact]
        public void Each_row_of_the_collections_list_shows_its_own_line_and_its_buttons_act_on_it()
        {
            Run(typeof(PrizeTests), nameof(Rows_body));
        }
    }
}
