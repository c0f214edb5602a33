/*
 * Starts the Player as a separate dotnet process on the test's data folder and checks its printed
 * output over several starts; it also runs an offline boost check inside fresh games via
 * FreshGame. RunPlayer passes the frame count, tap count, data folder, -automation and any extra
 * arguments, and fails the test on a nonzero exit. Runs of one test on the same DataPath continue
 * the same save. LeaveForTenHours edits the saved logoff time between runs.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>The host example, started in its own process as a player starts the app.</summary>
    public class PlayerTests : EngineTest
    {
        private string RunPlayer(int taps, params string[] more_args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            // Player.dll is taken from the test output folder, and every run in one test gets the
            // same DataPath.
            foreach (string arg in new[] { Path.Combine(System.AppContext.BaseDirectory, "Player.dll"), "--frames", "1200", "--taps", taps.ToString(), "--data", DataPath, "-automation" })
            {
                start.ArgumentList.Add(arg);
            }
            foreach (string arg in more_args)
            {
                start.ArgumentList.Add(arg);
            }
            using (Process player = Process.Start(start))
            {
                // Standard output and standard error are joined so that the assertions search
                // both.
                string output = player.StandardOutput.ReadToEnd() + player.StandardError.ReadToEnd();
                player.WaitForExit();
                Assert.Equal(0, player.ExitCode);
                return output;
            }
        }

        /// <summary>The saved logoff time moves ten hours back, as if the player had been away that long.</summary>
        private static void LeaveForTenHours(string data_path)
        {
            string prefs = Path.Combine(data_path, "PlayerPrefs.json");
            string saved = File.ReadAllText(prefs);
            // The logoff time is found by its stored JSON form, a type tag and a value in a
            // two-element array; Groups[1] is the value text.
            string logoff = Regex.Match(saved, "\"logoff_time\":\\[\"string\",\"([^\"]*)\"").Groups[1].Value;
            // Each occurrence of that text is replaced by the time ten hours ago, written in
            // round-trip format.
            File.WriteAllText(prefs, saved.Replace(logoff, DateTime.Now.AddHours(-10).ToString("o")));
        }

        [Fact]
        public void The_game_starts_on_the_original_machine_and_each_tap_drops_a_coin_for_one_of_the_players_and_the_board_is_kept_for_the_next_start()
        {
            string first = RunPlayer(15);
            Assert.DoesNotContain("Exception", first);
            Assert.DoesNotContain("Error", first);
            Assert.Contains("----- Main init finished -----", first);
            Assert.Contains("After 1200 frames: machine RedBrick, 18 coins on the board, 25 coins to drop", first);

            // The second run makes no taps and still reports the same board, so the board was
            // saved by the first run.
            string second = RunPlayer(0);
            Assert.DoesNotContain("Exception", second);
            Assert.Contains("After 1200 frames: machine RedBrick, 18 coins on the board, 25 coins to drop", second);
        }

        [Fact]
        public void A_returning_player_is_welcomed_back_with_the_regen_paid_and_the_deferred_systems_start_and_closing_it_resumes_the_machine()
        {
            string first = RunPlayer(5);
            Assert.Contains("Screen Main, 0 dialogs open, machine running", first);
            Assert.Contains("Automation: --- Deferred Initializations End ---", first);

            LeaveForTenHours(DataPath);

            string second = RunPlayer(0);
            Assert.DoesNotContain("Exception", second);
            Assert.Contains("Automation: --- Deferred Initializations End ---", second);
            // After ten hours away there are 40 coins to drop, and the Welcome dialog is open with
            // the machine paused.
            Assert.Contains("40 coins to drop", second);
            Assert.Contains("Screen Welcome, 1 dialogs open, machine paused", second);

            // The third run presses the Welcome dialog's close button through --press, which
            // brings back the Main screen with the machine running.
            string third = RunPlayer(0, "--press", "WelcomeBack.on_close_click@10");
            Assert.Contains("Screen Main, 0 dialogs open, machine running", third);
        }

        /// <summary>
        /// Runs inside FreshGame.Run, so each stage gets newly loaded game assemblies: stage leave
        /// plays and quits, and stage back moves the logoff time back and then checks the result.
        /// </summary>
        private static void Offline_boost_body(string data_path, string stage)
        {
            if (stage == "back")
            {
                LeaveForTenHours(data_path);
            }
            FreshGame.StartGame(data_path: data_path);
            if (stage == "leave")
            {
                FreshGame.TapPrompt();
                // The boost gets 20 hours, more than the 10 hours away, so time is still left on
                // it when the player returns.
                BoostManager.get<TimedBoostOfflineRegen>().add_seconds(20 * 3600);
                UnityEngine.Engine.RunSeconds(2f);
                // Quit ends this game before the second Run starts another game on the same
                // folder.
                UnityEngine.Engine.Quit();
                return;
            }
            Assert.True(BoostManager.get<TimedBoostOfflineRegen>().SecondsRemaining > 0);
            // The coins equal the regen limit exactly: the offline regen filled up to the limit
            // and not beyond it.
            Assert.Equal(RegenManager.Instance.RegenLimit, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency));
        }

        [Fact]
        public void A_player_back_while_the_offline_regen_boost_still_runs_has_regenerated_up_to_the_boosted_limit_once()
        {
            string data_path = FreshGame.NewDataPath();
            // Both runs get the same data path, so stage back continues the save made by stage
            // leave.
            FreshGame.Run(typeof(PlayerTests), nameof(Offline_boost_body), data_path, "leave");
            FreshGame.Run(typeof(PlayerTests), nameof(Offline_boost_body), data_path, "back");
        }
    }
}
