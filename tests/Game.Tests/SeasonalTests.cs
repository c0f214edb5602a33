/*
 * Plays one seasonal event across three starts of the game on a single data folder. Each start
 * runs in its own freshly loaded copy of the game's assemblies, so only what the game saved to
 * that folder carries from one start to the next. Scene builds the season prefab, the objectives
 * dialog and the season manager into the Main scene. Dates writes override dates that put the
 * season in its running or claim phase. The bundle file is written into DLC/ only after the first
 * start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.FreshGame;
using static UnitTest.UnityUnitTestHelper;

namespace Game.Tests
{
    /// <summary>
    /// A season run from its downloaded bundle, on games started as the Player starts them on one
    /// data folder: the bundle's file lies in DLC/ and its season definition is registered with the
    /// engine's AssetBundle, as the bundle would hold it.
    /// </summary>
    public class SeasonalTests
    {
        /// <summary>
        /// Shared by the file written into DLC/ and the AssetBundle registration, so the two names
        /// must match.
        /// </summary>
        private const string BUNDLE = "seasonal_halloween";

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        /// <summary>
        /// Adds a reward of type T named after its host, with a one-level amount array, so level
        /// one pays amount.
        /// </summary>
        private static void Reward<T>(GameObject host, int amount) where T : RewardBase
        {
            create_unit_test_object<T>(host, new Dictionary<string, object> { { "m_identifier", host.name }, { "m_amount_per_level", new[] { amount } } });
        }

        /// <summary>
        /// Prefabs are built inactive, so nothing in them wakes until they are instantiated.
        /// The season definition: a reward hunt with two tiers, one objective each (5 and 10
        /// seasonal points), each tier paying 5 coins and each objective 2.
        /// </summary>
        private static void Season()
        {
            GameObject season = new GameObject("SeasonalHalloween");
            season.SetActive(false);
            GameObject rewards = Child(season, "Rewards");
            // Required points double per tier: Tier1's objective asks 5 and Tier2's asks 10.
            int points = 5;
            foreach (string tier_name in new[] { "Tier1", "Tier2" })
            {
                GameObject tier = Child(rewards, tier_name);
                Reward<RewardCoin>(tier, 5);
                create_unit_test_object<SeasonalContentObjectiveTier>(tier, new Dictionary<string, object> { { "m_save_key", tier_name }, { "m_title", tier_name } });
                GameObject objective = Child(tier, tier_name + "Objective");
                Reward<RewardCoin>(objective, 2);
                // Each objective carries its own 2-coin reward and saves under its object name,
                // such as Tier1Objective.
                create_unit_test_object<SeasonalContentObjective>(objective, new Dictionary<string, object> { { "m_save_key", objective.name }, { "m_display_name", objective.name }, { "m_points_req", points } });
                points *= 2;
            }
            create_unit_test_object<SeasonalContentMiniGameRewards>(rewards, new Dictionary<string, object> { { "m_event_active_minigame_rewards", new RewardBase[0] }, { "m_event_over_minigame_rewards", new RewardBase[0] } });
            // The hunt applies to the running platform's app type only, and takes its tiers from
            // the Rewards object built above.
            create_unit_test_object<SeasonalContentRewardHunt>(season, new Dictionary<string, object>
            {
                { "m_theme_type", SeasonalContentThemeType.Theme10 },
                { "m_project_types", new List<AppType> { Platforms.AppType } },
                { "m_project_reward_bases", new List<GameObject> { rewards } },
            });
            // The definition is found by bundle name and asset path, as a downloaded bundle would
            // provide it.
            AssetBundle.Register(BUNDLE, "Assets/DLC/BundleDefinitions/SeasonalHalloween.prefab", season);
            season.SetActive(true);
        }

        /// <summary>The objectives screen: a dialog listing the season's tiers, a row each.</summary>
        private static void ObjectivesScreen()
        {
            GameObject row = new GameObject("Tier");
            row.SetActive(false);
            create_unit_test_object<WidgetSeasonalContentObjectiveTier>(row, new Dictionary<string, object> { { "m_widget_identifier", "Tier" } });
            Resources.Register("Screens/SeasonalObjectiveRow", row);
            row.SetActive(true);

            GameObject screen = new GameObject("SeasonalObjectives");
            screen.SetActive(false);
            // The list builds its rows from the row template's scrollable widget component, one
            // row per tier.
            create_unit_test_object<UIScrollableBase>(screen, new Dictionary<string, object> { { "m_widget_prefab", row.GetComponent<WidgetScrollable>() } });
            create_unit_test_object<DialogBase>(screen, new Dictionary<string, object>
            {
                { "m_name", "SeasonalObjectives" }, { "m_additional_prefabs", new GameObject[0] }, { "m_on_create_resource_ids", new ResourceID[0] },
            });
            create_unit_test_object<SeasonalContentObjectivesUI>(screen, null);
            // Registered under the path that the manager's m_screen_seasonal_content_objectives
            // refers to, so opening the objectives screen loads this object.
            Resources.Register("Dialogs/SeasonalObjectives", screen);
            screen.SetActive(true);
        }

        private static void Scene()
        {
            Season();
            ObjectivesScreen();
            // Created with no host; it has no built-in event loaders, so the season can come only
            // from the bundle.
            create_unit_test_object<SeasonalContentManager>(null, new Dictionary<string, object>
            {
                { "m_screen_seasonal_content_objectives", new ResourceID("Dialogs/SeasonalObjectives") },
                { "m_seasonal_content_tutorial_prompt", new TutorialPrompt { ResourceId = new ResourceID("Tutorials/Seasonal"), SaveKey = "Tutorial.Seasonal" } },
                { "m_seasonal_content_event_over_tutorial_prompt", new TutorialPrompt { ResourceId = new ResourceID("Tutorials/SeasonalOver"), SaveKey = "Tutorial.SeasonalOver" } },
                { "m_built_in_event_resource_loaders", new ResourceLoader[0] },
            });
        }

        /// <summary>
        /// Builds override JSON with dates relative to now in the sortable s format: preview starts
        /// one day before start, and the claim end is two days after the end. Dates(-1, 1) gives
        /// preview -2, start -1, end +1 and claim end +3 days, so now falls inside the season.
        /// Dates(-3, -1) gives end -1 and claim end +1, so the season is over but still claimable.
        /// </summary>
        private static string Dates(int start_days, int end_days)
        {
            DateTime now = DateTime.Now;
            return string.Format("{{\"SeasonalContent.UnlockLevel\": 1, \"SeasonalContent.Details.PreviewStartDate\": \"{0:s}\", \"SeasonalContent.Details.StartDate\": \"{1:s}\", \"SeasonalContent.Details.EndDate\": \"{2:s}\", \"SeasonalContent.Details.ClaimEndDate\": \"{3:s}\"}}",
                now.AddDays(start_days - 1), now.AddDays(start_days), now.AddDays(end_days), now.AddDays(end_days + 2));
        }

        private static void Season_body(string data_path, string stage)
        {
            if (stage == "first start")
            {
                // Default Player scene; quitting ends this game before the next start reuses its
                // data folder.
                StartGame(data_path: data_path);
                TapPrompt();
                Engine.Quit();
                return;
            }
            if (stage == "season running")
            {
                // Runs 12 seconds instead of the default 3, with dates that put now inside the
                // season.
                StartGame(Scene, 12f, Dates(-1, 1), data_path);
                TapPrompt();
                SeasonalContentManager seasons = SeasonalContentManager.Instance;
                Assert.Equal(SeasonalContentManager.SeasonalContentPhase.Active, seasons.CurrentPhase);
                Assert.IsType<SeasonalContentRewardHunt>(seasons.CurrentSeasonalContent);

                // Seasonal coins collected earn the points the objectives ask for.
                Coin[] coins_collected = new Coin[10];
                // Ten seasonal coins give ten points, enough for Tier1's objective (5) and for
                // Tier2's (10); the claim start relies on the second.
                for (int i = 0; i < coins_collected.Length; i++)
                {
                    coins_collected[i] = CoinCollectionTests.Spawn("Seasonal");
                }
                CoinCollectionTests.Fall<DetectorCollection>(coins_collected);
                SeasonalContentObjective first = seasons.CurrentSeasonalContent.Tiers[0].Objectives[0];
                // Progress reads collected / required, and points beyond the requirement still
                // show: 10 / 5.
                Assert.Equal("10 / 5", first.Progress);
                Assert.True(first.IsClaimable);
                Assert.True(create_unit_test_object<BonusTestSeasonalRewardAvailable>(null, null).conditions_are_met());

                // Opening the screen fills each row's named values; tiers are numbered from 0 in
                // the keys, so Tier0 is Tier1.
                DefaultCallbackRegistry.Instance.call("SeasonalContent.OpenObjectivesScreen", 0, null);
                Engine.RunSeconds(1f);
                Assert.Equal("Tier1Objective", NamedValueRegistry.Root.get_string("SeasonalContentObjective.Tier0.Objective01.RewardName"));
                Assert.Equal("Tier2Objective", NamedValueRegistry.Root.get_string("SeasonalContentObjective.Tier1.Objective01.RewardName"));
                Assert.True(NamedValueRegistry.Root.get_bool("SeasonalContentObjective.Tier0.Objective01.IsClaimable"));

                // The first objective, then its tier, claimed; their coins drop once the screen closes.
                int coins = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
                // Argument 1 claims the tier's objective and 0 claims the tier itself. Expected
                // coins: objective 2 plus tier 5 gives 7.
                DefaultCallbackRegistry.Instance.call("SeasonalContentObjective.Tier0.on_claim_pressed_receiver", 1, null);
                DefaultCallbackRegistry.Instance.call("SeasonalContentObjective.Tier0.on_claim_pressed_receiver", 0, null);
                DefaultCallbackRegistry.Instance.call("SeasonalContentObjectivesUI.on_back_pressed_receiver", 0, null);
                // Five seconds let the coins dropped after the screen closes land before the total
                // is read.
                Engine.RunSeconds(5f);
                Assert.Equal(coins + 7, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency));
                Assert.True(seasons.CurrentSeasonalContent.Tiers[0].HasBeenRewarded);
                PopupManager.Instance.request_popup(false, PopupManager.PopupLocations.Center, "Tier", "Seasonal");
                Assert.True(PopupManager.Instance.IsPopupShowing);
                Engine.Quit();
                return;
            }
            // The season is over: what was earned and not claimed can still be claimed.
            StartGame(Scene, 12f, Dates(-3, -1), data_path);
            // With Dates(-3, -1) the season has ended but its claim end is a day away, so the
            // manager is in its claim phase.
            Assert.Equal(SeasonalContentManager.SeasonalContentPhase.Claim, SeasonalContentManager.Instance.CurrentPhase);
            Assert.True(TutorialManager.Instance.IsTutorialShowing);
            int coins_before = PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
            TapPrompt();
            Engine.RunSeconds(1f);
            // Tier2's objective, reached with the 10 points from the earlier start, is still
            // claimable; claiming only it pays its 2 coins, not the tier's 5.
            Assert.True(NamedValueRegistry.Root.get_bool("SeasonalContentObjective.Tier1.Objective01.IsClaimable"));
            DefaultCallbackRegistry.Instance.call("SeasonalContentObjective.Tier1.on_claim_pressed_receiver", 1, null);
            DefaultCallbackRegistry.Instance.call("SeasonalContentObjectivesUI.on_back_pressed_receiver", 0, null);
            Engine.RunSeconds(5f);
            Assert.Equal(coins_before + 2, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency));
        }

        [Fact]
        public void A_season_from_its_bundle_starts_its_points_progress_an_objective_a_completed_tier_pays_and_the_rest_is_claimed_after_it_ends()
        {
            string data_path = NewDataPath();
            // The first start runs before any bundle file exists.
            Run(typeof(SeasonalTests), nameof(Season_body), data_path, "first start");
            // The bundle's file is placed in DLC/ of the shared folder between starts; the season
            // definition itself comes from AssetBundle.Register in Season.
            Directory.CreateDirectory(Path.Combine(data_path, "DLC"));
            File.WriteAllText(Path.Combine(data_path, "DLC", BUNDLE), "bundle");
            Run(typeof(SeasonalTests), nameof(Season_body), data_path, "season running");
            Run(typeof(SeasonalTests), nameof(Season_body), data_path, "season over");
        }
    }
}
