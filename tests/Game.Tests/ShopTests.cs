/*
 * Exercises the store, sales, packs, ads and crafting keys, each body running in a freshly loaded
 * copy of the game through Run. StartGame adds offers and components to the Main scene. Offers
 * builds IAPOffer children under an IAPManager from compact name=actions strings. Every purchase
 * meant to pay is preceded by AppStore.approve_next_purchase_for_test, and an unapproved pack
 * purchase pays nothing. The video reward and remove-ads tests run their body twice on one data
 * folder, the second start checking what the first left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.FreshGame;
using static UnitTest.UnityUnitTestHelper;

namespace Game.Tests
{
    /// <summary>
    /// The shop, its sales and packs, and the ads, on a game started as the Player starts it. The
    /// store stand-in pays a purchase only after the test's own approval.
    /// </summary>
    public class ShopTests
    {
        /// <summary>The offers on sale in the store, as IAPManager's scene holds them.</summary>
        private static void Offers(params string[] offers)
        {
            IAPManager iap = create_unit_test_object<IAPManager>(null, null);
            foreach (string offer in offers)
            {
                // Each offer is a name or name=actions, with actions split on ';', and only the
                // first two '='-parts are read. For example,
                // bonus.mode=TimedBoost:TimedBoostBonusMode,1 makes offer bonus.mode with the
                // single action TimedBoost:TimedBoostBonusMode,1.
                string[] parts = offer.Split('=');
                GameObject child = new GameObject(parts[0]);
                child.transform.SetParent(iap.transform);
                // The offer's name doubles as its store product id.
                create_unit_test_object<IAPOffer>(child, new Dictionary<string, object>
                {
                    { "m_name", parts[0] },
                    { "m_product_id", parts[0] },
                    { "m_actions", parts.Length > 1 ? parts[1].Split(';') : new string[0] },
                });
            }
        }

        private static int Amount(PlayerResourceType type)
        {
            return PlayerResourceManager.Instance.get_amount(type);
        }

        private static void Themed_sale_body()
        {
            // Override dates open the themed sale a day ago and close it a day from now, so the
            // sale is running at start.
            string overrides = string.Format("{{\"Shop.ThemedSales.Details.StartDate\": \"{0:s}\", \"Shop.ThemedSales.Details.EndDate\": \"{1:s}\"}}", DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));
            StartGame(() =>
            {
                Offers("coins.small", "coins.small.sale", "offer.sale.pack.one");
                GameObject shop = new GameObject("ShopDialog");
                // Coin product whose normal offer is worth 100 and whose sale offer is worth 250.
                create_unit_test_object<ShopProductPrimaryCurrency>(shop, new Dictionary<string, object>
                {
                    { "m_offer_name", "coins.small" }, { "m_sale_offer_name", "coins.small.sale" }, { "m_value", 100 }, { "m_sale_value", 250 },
                });
                GameObject packs = new GameObject("OfferPacks");
                packs.transform.SetParent(OfferPackManager.Instance.transform);
                // The pack sits under OfferPackManager's object and names the ids of its product
                // and of its two currency amounts.
                create_unit_test_object<DefaultSalePack>(packs, new Dictionary<string, object>
                {
                    { "m_save_key", "DefaultSalePack" },
                    { "m_offer_name_leanplum_id", "StarterPackSystem.DefaultSalePack.ProductID" },
                    { "m_primary_currency_leanplum_id", "StarterPackSystem.DefaultSalePack.PrimaryCurrency" },
                    { "m_premium_currency_leanplum_id", "StarterPackSystem.DefaultSalePack.PremiumCurrency" },
                });
            }, ab_variable_overrides: overrides);
            TapPrompt();
            Engine.RunSeconds(2f);
            Assert.True(ShopManager.Instance.IsSaleEnabled);

            int coins = Amount(PlayerResourceType.PrimaryCurrency);
            // Approved once, so this one purchase pays; during the sale the coins rise by the sale
            // value 250, not 100.
            AppStore.approve_next_purchase_for_test();
            DefaultCallbackRegistry.Instance.call("ShopProduct.coins.small.on_attempt_purchase", 0, null);
            Assert.Equal(coins + 250, Amount(PlayerResourceType.PrimaryCurrency));

            Assert.IsType<DefaultSalePack>(OfferPackManager.Instance.CurrentPack);
            Assert.True(ShopManager.Instance.IsOfferPackAvailable);
            Assert.True(create_unit_test_object<BonusTestSpecialOffer>(null, null).conditions_are_met());
            coins = Amount(PlayerResourceType.PrimaryCurrency);
            int premium = Amount(PlayerResourceType.PremiumCurrency);
            // Without approval this pack purchase leaves coins unchanged; the approved second one
            // adds 1000 coins and 100 premium currency.
            OfferPackManager.Instance.purchase_current_pack(IAPPurchaseSource.ShopScreen);
            Assert.Equal(coins, Amount(PlayerResourceType.PrimaryCurrency));
            AppStore.approve_next_purchase_for_test();
            OfferPackManager.Instance.purchase_current_pack(IAPPurchaseSource.ShopScreen);
            Assert.Equal(coins + 1000, Amount(PlayerResourceType.PrimaryCurrency));
            Assert.Equal(premium + 100, Amount(PlayerResourceType.PremiumCurrency));
        }

        [Fact]
        public void A_running_themed_sale_sells_the_sale_offer_and_makes_the_default_sale_pack_current_and_buyable()
        {
            Run(typeof(ShopTests), nameof(Themed_sale_body));
        }

        private static void Bonus_mode_offer_body()
        {
            StartGame(() =>
            {
                Offers("bonus.mode=TimedBoost:TimedBoostBonusMode,1");
                // The offer dialog is registered under the interstitial's resource id, which the
                // buy offer uses.
                DialogTests.RegisterDialog("Dialogs/BonusModeOffer", "BonusModeOffer", true);
                create_unit_test_object<InternalInterstitialIAPSerialData>(new GameObject("BonusModeOffer"), new Dictionary<string, object>
                {
                    { "m_identifier", "BonusMode" }, { "m_interstitial_resource_id", new ResourceID("Dialogs/BonusModeOffer") }, { "m_offer_name", "bonus.mode" },
                });
            });
            TapPrompt();
            Engine.RunSeconds(1f);
            // The machine runs before the offer shows, and the open offer pauses it.
            Assert.False(MachineProxy.CurrentMachine.IsPaused);

            new InternalInterstitialIAPBonusMode().show("idle", "idle");
            // One engine step lets the offer dialog open.
            Engine.Step();
            Assert.True(MachineProxy.CurrentMachine.IsPaused);
            AppStore.approve_next_purchase_for_test();
            // The approved buy applies the offer's TimedBoost action, closes the dialog and lets
            // the machine run again.
            DefaultCallbackRegistry.Instance.call("InternalInterstitial.BonusMode.Buy", 0, null);
            Engine.RunSeconds(1f);
            Assert.Equal(0, DialogManager.Instance.NumDialogs);
            Assert.True(BoostManager.get<TimedBoostBonusMode>().SecondsRemaining > 0);
            Assert.False(MachineProxy.CurrentMachine.IsPaused);
        }

        [Fact]
        public void The_bonus_mode_offer_bought_closes_and_the_machine_runs_again()
        {
            Run(typeof(ShopTests), nameof(Bonus_mode_offer_body));
        }
    
        private static void Out_of_coins_body()
        {
            StartGame(() => DialogTests.RegisterDialog("Dialogs/OutOfCoins", "OutOfCoins", false));
            TapPrompt();
            // The out-of-coins behaviour is added to the registered prefab before the dialog is
            // opened from it.
            Resources.Load<GameObject>("Dialogs/OutOfCoins").AddComponent<DialogOutOfCoins>();
            DialogManager.Instance.open_from_id(new ResourceID("Dialogs/OutOfCoins"));
            Engine.RunSeconds(1f);
            Assert.Equal(1, DialogManager.Instance.NumDialogs);

            // Twenty coins given as a reward close the open dialog within a second.
            PlayerResourceManager.Instance.add_amount(PlayerResourceType.PrimaryCurrency, 20, PlayerResourceChangeType.Reward);
            Engine.RunSeconds(1f);
            Assert.Equal(0, DialogManager.Instance.NumDialogs);
        }

        [Fact]
        public void Coins_from_a_reward_close_the_out_of_coins_dialog()
        {
            Run(typeof(ShopTests), nameof(Out_of_coins_body));
        }

        private static void Video_reward_body(string data_path, string stage)
        {
            StartGame(() =>
            {
                GameObject incentives = new GameObject("IncentiveManager");
                // The premium currency incentive is a child of the IncentiveManager object, added
                // before the manager component.
                create_unit_test_object<IncentiveRewardDozerDollars>(new GameObject("PremiumCurrency"), null).transform.SetParent(incentives.transform);
                create_unit_test_object<IncentiveManager>(incentives, null);
            }, data_path: data_path);
            // The amount at this start: the starting amount on a new folder, or on the restart
            // whatever the first start left.
            int dozer_dollars = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PremiumCurrency);
            if (stage == "restart")
            {
                // The restart must find the starting amount plus two video rewards, so the first
                // start's currency was kept.
                Assert.Equal(ABVariables.PREMIUM_CURRENCY_STARTING_AMOUNT.Value + 2 * ABVariables.DOZER_DOLLAR_VIDEO_ADS_REWARD.Value, dozer_dollars);
                return;
            }
            int earned = Statistics.DozerDollarsEarnedLifetime;
            // Each video selects the premium currency incentive again, then reports success for
            // the bonus dialog placement.
            for (int video = 0; video < 2; video++)
            {
                IncentiveManager.Instance.set_current_incentive(IncentiveRewardType.PremiumCurrency);
                RewardInfo info = new RewardInfo(AdSystem.PROVIDER, IncentVideoPlacement.BonusDialog.ToString(), string.Empty, false, 1, string.Empty, string.Empty);
                IncentiveManager.Instance.on_video_success(ref info);
            }
            // Both the balance and the lifetime earned statistic grow by two video rewards.
            Assert.Equal(dozer_dollars + 2 * ABVariables.DOZER_DOLLAR_VIDEO_ADS_REWARD.Value, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PremiumCurrency));
            Assert.Equal(earned + 2 * ABVariables.DOZER_DOLLAR_VIDEO_ADS_REWARD.Value, Statistics.DozerDollarsEarnedLifetime);
            Assert.Equal(1, IncentiveRewardDozerDollars.num_videos_watched_for_current_date());
            Engine.Quit();
        }

        [Fact]
        public void The_premium_currency_video_reward_adds_its_amount_to_the_players_premium_currency_kept_after_a_restart_and_counts_the_days_videos()
        {
            // Both starts use the same folder, so the restart sees the currency saved by the
            // first.
            string data_path = NewDataPath();
            Run(typeof(ShopTests), nameof(Video_reward_body), data_path, "videos");
            Run(typeof(ShopTests), nameof(Video_reward_body), data_path, "restart");
        }

        private static void Remove_ads_body(string data_path, string purchase)
        {
            StartGame(() => Offers("remove.ads=RemoveAds"), data_path: data_path);
            TapPrompt();
            Engine.RunSeconds(2f);
            List<string> interstitials = new List<string>();
            // Failed and displayed interstitials are both recorded, so any interstitial asked for
            // is caught whether it shows or not.
            AdSystem.OnInterstitialFailedEvent += (provider, placement) => interstitials.Add(placement);
            AdSystem.OnInterstitialDisplayedEvent += (provider, placement) => interstitials.Add(placement);
            if (purchase == "buy")
            {
                // Before the purchase an interstitial is asked for, which shows that the listeners
                // catch it.
                AdSystemCoinDozer.Instance.show_interstitial("idle");
                Assert.Equal(new[] { "idle" }, interstitials);
                interstitials.Clear();
                AppStore.approve_next_purchase_for_test();
                ShopManager.Instance.attempt_purchase_by_name("remove.ads", "Test");
            }
            // In both stages remove.ads has been bought, now or at the earlier start, so no
            // interstitial is asked for and the ad profile ends in .NoAds.
            AdSystemCoinDozer.Instance.show_interstitial("idle");
            Assert.Empty(interstitials);
            Assert.EndsWith(".NoAds", AdSystem.Profile);
            Engine.Quit();
        }

        private static void Crafting_keys_body()
        {
            // The common crafting keys, a resource of the player's as the scene holds it.
            StartGame(() =>
            {
                // The common crafting key resource, added under PlayerResourceManager's object.
                GameObject keys_resource = new GameObject("CraftingItemCommon");
                keys_resource.transform.SetParent(UnityEngine.Object.FindObjectOfType<PlayerResourceManager>().transform);
                create_unit_test_object<PlayerResource>(keys_resource, new Dictionary<string, object>
                {
                    { "m_identifier", "CraftingItemCommon" }, { "m_player_resource_type", PlayerResourceType.CraftingItemCommon },
                });
            });
            TapPrompt();
            CraftingKeysDisplay display = create_unit_test_object<CraftingKeysDisplay>(null, new Dictionary<string, object> { { "m_flyoff_resource_id", new ResourceID("Flyoffs/CraftingKeys") } });
            int cost = CraftingManager.Instance.PremiumCostCommon;
            int premium = Amount(PlayerResourceType.PremiumCurrency);
            // The player starts short of the cost, and adding exactly the cost makes the keys
            // affordable. For example, with premium 50 and cost 100 the balance is 150 before the
            // buy and 50 after it.
            Assert.True(premium < cost);
            PlayerResourceManager.Instance.add_amount(PlayerResourceType.PremiumCurrency, cost, PlayerResourceChangeType.IncentiveAd);
            Assert.True(NamedValueRegistry.Root.get_bool("CraftingManager.Keys.PurchaseIndividual.Common.IsAffordable"));
            int keys = Amount(PlayerResourceType.CraftingItemCommon);
            // Buying through the callback with the display's object as sender spends the cost and
            // adds the common key reward.
            Assert.True(DefaultCallbackRegistry.Instance.call("CraftingManager.Keys.purchase_keys_receiver", (int)PlayerResourceType.CraftingItemCommon, display.gameObject));
            Assert.Equal(premium, Amount(PlayerResourceType.PremiumCurrency));
            Assert.Equal(keys + CraftingManager.Instance.PremiumRewardCommon, Amount(PlayerResourceType.CraftingItemCommon));
            Assert.False(NamedValueRegistry.Root.get_bool("CraftingManager.Keys.PurchaseIndividual.Common.IsAffordable"));

            // The display closed: its button and currency listener go with it.
            UnityEngine.Object.Destroy(display.gameObject);
            // Destroy takes effect at the end of a frame, so a step is needed before the display's
            // button and currency listener are gone.
            Engine.Step();
            // After that, affordability no longer updates and the purchase callback is not
            // handled, so the added premium stays.
            PlayerResourceManager.Instance.add_amount(PlayerResourceType.PremiumCurrency, cost, PlayerResourceChangeType.IncentiveAd);
            Assert.False(NamedValueRegistry.Root.get_bool("CraftingManager.Keys.PurchaseIndividual.Common.IsAffordable"));
            Assert.False(DefaultCallbackRegistry.Instance.call("CraftingManager.Keys.purchase_keys_receiver", (int)PlayerResourceType.CraftingItemCommon, null));
            Assert.Equal(premium + cost, Amount(PlayerResourceType.PremiumCurrency));
        }

        [Fact]
        public void The_crafting_keys_display_sells_keys_for_dozer_dollars_until_it_is_closed()
        {
            Run(typeof(ShopTests), nameof(Crafting_keys_body));
        }

        [Fact]
        public void After_ads_are_removed_no_interstitial_is_asked_for_even_after_a_restart()
        {
            string data_path = NewDataPath();
            // Buys remove.ads, then a second start on the same folder checks the result without
            // buying.
            Run(typeof(ShopTests), nameof(Remove_ads_body), data_path, "buy");
            Run(typeof(ShopTests), nameof(Remove_ads_body), data_path, "restart");
        }
    }
}
