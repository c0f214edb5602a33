using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ABVariableTests : EngineTest
    {
        private void StartABTesting(string overrides_json)
        {
            if (overrides_json != null)
                File.WriteAllText(Path.Combine(DataPath, ABVariableFileOverrides.OVERRIDES_FILE_NAME), overrides_json);
            // Cleared so that initialize runs after the override file has been written, which is
            // when the overrides below are expected to take effect.
            ABTestManager.Instance = null;
            ABTestManager.Instance.initialize("player-1", new Dictionary<string, object> { { "NewLeanplumConversion", "False" } });
        }

        public override void Dispose()
        {
            ABVariableFileOverrides.Instance.load_overrides();
            base.Dispose();
        }

        [Fact]
        public void Variables_read_by_name_give_their_defaults_until_the_override_file_replaces_them_within_min_and_max()
        {
            Assert.Equal(10, ABVariables.get_int("SeasonalContent.Details.Theme"));
            Assert.Equal(25f, ABVariables.get_float("CoinWeights.Dollar.Initial"));
            Assert.True(ABVariables.get_bool("DailyGift.Enabled"));
            Assert.Equal("offer.sale.pack.one", ABVariables.get_string("StarterPackSystem.DefaultSalePack.ProductID"));
            Assert.Equal(new[] { 0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24 }, ABVariables.get_int_array("Regen.MachineTwo.CoinRegenLimit"));

            bool downloaded = false;
            ABTestManager.OnDownloadsFinished += () => downloaded = true;
            // Expected results: Theme 40 is clamped to 12 and the modifier -50 to -30. The string
            // "12.5" still reads as the float 12.5. The array replaces the default in full.
            StartABTesting("{\"SeasonalContent.Details.Theme\": 40, \"CoinWeights.Dollar.Initial\": \"12.5\", \"DailyGift.Enabled\": false,"
                + " \"GameBalance.CoinBoxColliderChanceModifier\": -50, \"Regen.MachineTwo.CoinRegenLimit\": [1, 2]}");

            Assert.True(downloaded);
            Assert.Equal(12, ABVariables.get_int("SeasonalContent.Details.Theme"));
            Assert.Equal(12.5f, ABVariables.get_float("CoinWeights.Dollar.Initial"));
            Assert.False(ABVariables.get_bool("DailyGift.Enabled"));
            Assert.Equal(-30f, ABVariables.get_float("GameBalance.CoinBoxColliderChanceModifier"));
            Assert.Equal(new[] { 1, 2 }, ABVariables.BONUS_COIN_REGEN_LIMIT_TWO.Value);
            Assert.True(ABVariables.DAILY_GIFT_ENABLED.OverrideEnabled);
        }

        [Fact]
        public void Unknown_names_and_mismatched_types_give_the_callers_fallback()
        {
            Assert.Null(ABVariableBase.find(null));
            Assert.Null(ABVariables.find("No.Such.Variable"));
            Assert.Equal(5, ABVariables.get_int("No.Such.Variable", 5));
            // A float variable read as an int gives 0, the int default, not its value of 25.
            Assert.Equal(0, ABVariables.get_int("CoinWeights.Dollar.Initial"));
            Assert.Equal("fallback", ABVariables.get_string("DailyGift.Enabled", "fallback"));
        }

        [Fact]
        public void An_override_of_the_wrong_type_is_ignored_and_the_attributes_are_kept()
        {
            // "eleven" is not an int, so the override is dropped: the default of 10 stays and
            // OverrideEnabled is false.
            StartABTesting("{\"SeasonalContent.Details.Theme\": \"eleven\"}");
            // Attributes set after initialize are expected to be added to those given to
            // initialize, not to replace them.
            ABTestManager.Instance.user_attributes = new Dictionary<string, object> { { "PlayerCoins", 120 } };

            Assert.Equal(10, ABVariables.get_int("SeasonalContent.Details.Theme"));
            Assert.False(ABVariables.SEASONAL_CONTENT_DETAILS_THEME.OverrideEnabled);
            Assert.Equal(120, Leanplum.LeanplumClient.UserAttributes["PlayerCoins"]);
            Assert.Equal("False", Leanplum.LeanplumClient.UserAttributes["NewLeanplumConversion"]);
        }
    }
}
