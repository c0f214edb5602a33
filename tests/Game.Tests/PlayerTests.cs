using System.Diagnostics;
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>The host example, started in its own process as a player starts the app.</summary>
    public class PlayerTests : EngineTest
    {
        private string RunPlayer()
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            foreach (string arg in new[] { Path.Combine(System.AppContext.BaseDirectory, "Player.dll"), "--frames", "600", "--data", DataPath })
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
        public void The_game_starts_on_the_original_machine_lays_its_first_board_once_and_keeps_it_for_the_next_start()
        {
            string first = RunPlayer();
            Assert.DoesNotContain("Exception", first);
            Assert.DoesNotContain("Error", first);
            Assert.Contains("----- Main init finished -----", first);
            Assert.Contains("After 600 frames: machine RedBrick, 3 coins on the board, 40 coins to drop", first);

            string second = RunPlayer();
            Assert.DoesNotContain("Exception", second);
            Assert.Contains("After 600 frames: machine RedBrick, 3 coins on the board, 40 coins to drop", second);
        }
    }
}
