/*
 * Runs the game's in-game test runner from a UnitTestRunner object and reads its summary from the
 * Unity log. SwitchableSuite adds one suite whose method has two phases: the first asks for
 * checked_after_the_wait after half a second, and that check fails when the static Fail is set.
 * RunTheInGameTests hooks the log, lets five seconds pass, and returns the summary line for the
 * tests to compare with their pass and fail counts.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A suite the runner finds beside the game's own; it fails when told to.</summary>
    public class SwitchableSuite : UnitTest.TestCase
    {
        /// <summary>
        /// Static, so it outlives each test; the failing test sets it back in finally.
        /// </summary>
        public static bool Fail;

        [UnitTest.UnitTestMethod]
        public UnitTest.TestCasePhase waits_then_checks()
        {
            return new UnitTest.TestCasePhase("checked_after_the_wait", 0.5f);
        }

        public void checked_after_the_wait()
        {
            UnitTest.Assert.isFalse(Fail);
        }
    }

    public class UnitTestRunnerTests : EngineTest
    {
        private readonly List<string> m_log = new List<string>();

        private void OnLog(string condition, string stack_trace, LogType type) { m_log.Add(condition); }

        private string RunTheInGameTests()
        {
            // The game runs its suites once per launch; CollectionUnitTests leaves its static prefab
            // array null after its class shutdown, so a second run in this process gets a new one.
            typeof(CollectionUnitTests).GetField("s_item_prefabs", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new ItemTypePrize[4]);
            Application.logMessageReceived += OnLog;
            try
            {
                UnitTest.UnityUnitTestHelper.create_unit_test_object<UnitTestRunner>(null, new Dictionary<string, object>
                {
                    { "m_empty_valid_test_resource", new ResourceID("UnitTestObjects/Empty") },
                });
                Assert.Equal("UnitTestObjects/Empty", UnitTestRunner.TestResourceID.ResourcePath);
                Engine.RunSeconds(5f);
            }
            finally
            {
                Application.logMessageReceived -= OnLog;
            }
            // The summary is the last logged line ending in " failed"; FindLast returns null if
            // there is none.
            return m_log.FindLast(line => line.EndsWith(" failed"));
        }

        [Fact]
        public void The_runner_object_runs_the_games_suites_and_reports_all_passed()
        {
            SwitchableSuite.Fail = false;
            // The totals include SwitchableSuite; setting Fail moves one test from passed to
            // failed, 32 to 31 and 0 to 1.
            Assert.Equal("32 passed, 0 failed", RunTheInGameTests());
        }

        [Fact]
        public void A_suite_whose_assert_fails_is_reported_failed()
        {
            SwitchableSuite.Fail = true;
            try
            {
                Assert.Equal("31 passed, 1 failed", RunTheInGameTests());
                Assert.Contains(m_log, line => line.StartsWith("UnitTest failed: SwitchableSuite.waits_then_checks"));
            }
            finally
            {
                SwitchableSuite.Fail = false;
            }
        }
    }
}
