/*
 * Drives the progression singleton directly: a listener on its static level-change event records
 * each change, then init and a 100 XP gain run. The test checks that one change was reported, and
 * checks the level and XP as published through the named-value registry and the save system.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class ProgressionTests : EngineTest
    {
        [Fact]
        public void Xp_past_the_requirement_levels_up_once_per_threshold_and_is_saved()
        {
            var changes = new List<(int, int)>();
            System.Action<int, int> listener = (level, previous) => changes.Add((level, previous));
            // The event is static, so the finally block removes the listener; otherwise it would
            // outlive this test.
            Progression.on_level_change_event += listener;
            try
            {
                Progression.Instance.init();
                Progression.Instance.add_xp(100, false);
            }
            finally
            {
                Progression.on_level_change_event -= listener;
            }

            // 40 XP reach level 2 and 60 more level 3.
            Assert.Equal(new[] { (3, 1) }, changes);
            Assert.Equal(3, NamedValueRegistry.Root.get_int("Progression.CurrentLevel"));
            Assert.Equal(3, SaveSystemHelper.get_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.PlayerLevel)));
            Assert.Equal(100, SaveSystemHelper.get_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.PlayerXp)));
        }
    }
}
