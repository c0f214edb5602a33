/*
 * Checks that slot-machine rewards queued by the casino survive a save and a restart and are then
 * paid in queue order. BuildSlotMachine makes a resource manager with the two currencies and a
 * slot mini game holding two rewards, and gives that game to the mini game manager. The test
 * builds the machine, queues the rewards, saves, restarts the engine on the same data folder,
 * builds the machine again and spins twice.
 */
using System.Collections.Generic;
using CoreTech;
using UnityEngine;
using Xunit;
using static UnitTest.UnityUnitTestHelper;

namespace Game.Tests
{
    public class MachineTests : EngineTest
    {
        /// <summary>
        /// The casino's slot machine as its scene holds it, with a coin reward and a premium one; the
        /// coins are never drawn by weight, so only the queue pays them.
        /// </summary>
        private static MiniGame BuildSlotMachine()
        {
            PlayerResourceManager resources = create_unit_test_object<PlayerResourceManager>(null, null);
            // Each currency is a child object of the manager, with its identifier set to the
            // enum's name; init is called only once both children are in place.
            foreach (PlayerResourceType type in new[] { PlayerResourceType.PrimaryCurrency, PlayerResourceType.PremiumCurrency })
            {
                GameObject child = new GameObject(type.ToString());
                child.transform.SetParent(resources.transform);
                create_unit_test_object<PlayerResource>(child, new Dictionary<string, object> { { "m_identifier", type.ToString() }, { "m_player_resource_type", type } });
            }
            resources.init();

            GameObject slots = new GameObject(MachineCasino.SLOT_GAME_NAME);
            MiniGameSlots game = create_unit_test_object<MiniGameSlots>(slots, new Dictionary<string, object> { { "m_name", MachineCasino.SLOT_GAME_NAME } });
            // Coins weigh 0 and prizes weigh 1, so a weighted draw would pick prizes; a first spin
            // that pays 100 coins can only have come from the queue.
            AddReward<RewardCoin>(slots, "Coins", 100, 0f);
            AddReward<RewardDozerDollar>(slots, "Prizes", 5, 1f);
            MiniGameManager.Instance.set_mini_games(null, new MiniGame[] { game });
            return game;
        }

        internal static void AddReward<T>(GameObject slots, string identifier, int amount, float weight) where T : RewardBase
        {
            GameObject reward = new GameObject(identifier);
            reward.transform.SetParent(slots.transform);
            // The amount is set as a one-element per-level array holding the given amount.
            create_unit_test_object<T>(reward, new Dictionary<string, object> { { "m_identifier", identifier }, { "m_amount_per_level", new[] { amount } } });
            create_unit_test_object<MiniGameReward>(reward, new Dictionary<string, object> { { "m_weight", weight } });
        }

        [Fact]
        public void The_slot_machine_pays_the_rewards_the_casino_queues_for_its_first_spins_in_order_even_after_a_restart()
        {
            BuildSlotMachine();
            foreach (string reward in new[] { "Coins", "Prizes" })
            {
                // Coins is queued before Prizes, and that order is the one the two spins below
                // must pay in.
                MiniGameManager.Instance.enqueue_forced_reward(MachineCasino.SLOT_GAME_NAME, 1, reward);
            }
            // The queue is saved before Restart, so after the restart the rewards can only come
            // from the saved state.
            SaveSystem.save_game_state("CoinDozerCasinoSave", true);
            Restart();

            BuildSlotMachine();
            // Two consumables allow the two spins that follow.
            MiniGameManager.Instance.award_mini_game_consumable(MachineCasino.SLOT_GAME_NAME, 2);
            MiniGameManager.Instance.activate_mini_game(MachineCasino.SLOT_GAME_NAME);
            Engine.Step();
            // After the first spin only the coin reward has been paid: 100 primary and still 0
            // premium.
            Assert.Equal(100, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency));
            Assert.Equal(0, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PremiumCurrency));

            MiniGameManager.Instance.activate_mini_game(MachineCasino.SLOT_GAME_NAME);
            Engine.Step();
            Assert.Equal(5, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PremiumCurrency));
            // Both queued rewards have been paid, so the queue is now empty.
            Assert.Null(MiniGameManager.Instance.dequeue_forced_reward(MachineCasino.SLOT_GAME_NAME));
        }
    }
}
