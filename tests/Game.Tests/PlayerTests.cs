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
                string output = player.StandardOutput.ReadToEnd() + player.StandardError.ReadToEnd();
                player.WaitForExit();
                Assert.Equal(0, player.ExitCode);
                return output;
            }
        }

        [Fact]
        public void The_game_starts_on_the_original_machine_and_each_tap_drops_a_coin_for_one_of_the_players_and_the_board_is_kept_for_the_next_start()
        {
            string first = RunPlayer(15);
            Assert.DoesNotContain("Exception", first);
            Assert.DoesNotContain("Error", first);
            Assert.Contains("----- Main init finished -----", first);
            Assert.Contains("After 1200 frames: machine RedBrick, 18 coins on the board, 25 coins to drop", first);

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

            string prefs = Path.Combine(DataPath, "PlayerPrefs.json");
            string saved = File.ReadAllText(prefs);
            string logoff = Regex.Match(saved, "\"logoff_time\":\\[\"string\",\"([^\"]*)\"").Groups[1].Value;
            File.WriteAllText(prefs, saved.Replace(logoff, DateTime.Now.AddHours(-10).ToString("o")));

            string second = RunPlayer(0);
            Assert.DoesNotContain("Exception", second);
            Assert.Contains("Automation: --- Deferred Initializations End ---", second);
            Assert.Contains("40 coins to drop", second);
            Assert.Contains("Screen Welcome, 1 dialogs open, machine paused", second);

            string third = RunPlayer(0, "--press", "WelcomeBack.on_close_click@10");
            Assert.Contains("Screen Main, 0 dialogs open, machine running", third);
        }
    }
}
