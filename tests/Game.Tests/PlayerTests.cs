using System.Diagnostics;
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>The host example, started in its own process as a player starts the app.</summary>
    public class PlayerTests : EngineTest
    {
        private string RunPlayer(int taps)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            foreach (string arg in new[] { Path.Combine(System.AppContext.BaseDirectory, "Player.dll"), "--frames", "1200", "--taps", taps.ToString(), "--data", DataPath })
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
    }
}
