/*
 * Checks the game's outside services by launching it through FreshGame's Run and StartGame, each
 * launch given a static body method by name plus its arguments. The leaderboard tests check failed
 * and refused score posts. Sharing one data path across launches lets a later launch see what an
 * earlier one saved. The heartbeat test runs a local HttpListener, reads its queue of received
 * bodies between launches, and changes its answer to turn refused posts into taken ones.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using static Game.Tests.FreshGame;

namespace Game.Tests
{
    /// <summary>
    /// The outside services the game talks to, on a game started as the Player starts it: the
    /// sign-in stand-in never signs in, and web requests go to a listener the test runs here.
    /// </summary>
    public class ServiceTests
    {
        private static void Leaderboards_body()
        {
            List<string> failed_posts = new List<string>();
            StartGame(() =>
            {
                // The handler and the manager object are added inside the StartGame callback. The
                // assertion right after StartGame expects the failure already recorded, so the
                // boot post happens during start, after this callback.
                LeaderboardsManager.s_post_fail_event += (adapter, error) => failed_posts.Add(adapter + ": " + error);
                new GameObject("GooglePlayGamesManager").AddComponent<GooglePlayGamesManager>();
            });
            // Exactly one failure is expected, in the handler's own format: adapter name, colon,
            // then the not-signed-in error.
            Assert.Equal(new[] { GooglePlayGamesLeaderboardsAdapter.ADAPTER_NAME + ": " + GCGooglePlayGamesManager.NOT_SIGNED_IN }, failed_posts);

            // Presses the leaderboards button by calling its registered callback by name; while
            // signed out the status label shows the connection failure.
            DefaultCallbackRegistry.Instance.call("GooglePlayGamesManager.leaderboards_button_pressed_receiver", 0, null);
            Assert.Equal("Unable to connect to Google Play Games.", StatusMessage.Instance.Label.text);
        }

        [Fact]
        public void The_boot_score_post_is_reported_failed_and_the_leaderboards_button_says_so_while_signed_out()
        {
            Run(typeof(ServiceTests), nameof(Leaderboards_body));
        }

        /// <summary>The scores posted to the leaderboards from here on, as the sign-in service logs them.</summary>
        private static List<string> Posts()
        {
            List<string> posts = new List<string>();
            // The handler is never removed in this method, so it keeps collecting for the rest of
            // the launch; only lines with the score prefix are kept.
            Application.logMessageReceived += (text, stack, type) =>
            {
                if (text.StartsWith("Google Play Games: score "))
                {
                    posts.Add(text);
                }
            };
            return posts;
        }

        /// <summary>
        /// Runs as one of two stages on the same data path. "collect" taps past the prompt and
        /// drops two prizes and one puzzle piece, so the total is 2 + 1 = 3, and checks the last
        /// post. "restart" only checks that the boot post already carries 3.
        /// </summary>
        private static void Leaderboard_totals_body(string data_path, string stage)
        {
            List<string> posts = null;
            // The log handler is attached in the StartGame callback so the boot post is caught; at
            // restart it is posts[0].
            StartGame(() => posts = Posts(), data_path: data_path);
            if (stage == "restart")
            {
                Assert.Equal("Google Play Games: score 3 for " + Leaderboards.LEADERBOARD_TOTAL_PRIZES_AND_PUZZLE_PIECES + " refused", posts[0]);
                return;
            }
            TapPrompt();
            foreach (string colour in new[] { "Pink", "Blue" })
            {
                ItemCollectable prize = CollectionsManager.Instance.create_item("Bear", colour);
                ItemStorage.Instance.add_item_collectable(prize);
                // Each item goes through the collection detector as a dropped item would.
                CoinCollectionTests.Fall<DetectorCollection>(prize);
            }
            ItemCollectable piece = ItemCollector.Instance.create_item(PuzzleManager.ITEM_SYSTEM_IDENTIFIER, "Castle", "Left", false);
            ItemStorage.Instance.add_item_collectable(piece);
            CoinCollectionTests.Fall<DetectorCollection>(piece);
            // Only the last logged post is checked; after both prizes and the piece it must carry
            // the full total of 3.
            Assert.EndsWith("score 3 for " + Leaderboards.LEADERBOARD_TOTAL_PRIZES_AND_PUZZLE_PIECES + " refused", posts[posts.Count - 1]);
            Engine.Quit();
        }

        [Fact]
        public void The_boot_score_post_after_a_restart_sends_the_saved_prize_and_puzzle_piece_totals()
        {
            // Both stages share this path, so the restart stage reads what the collect stage
            // saved.
            string data_path = NewDataPath();
            Run(typeof(ServiceTests), nameof(Leaderboard_totals_body), data_path, "collect");
            Run(typeof(ServiceTests), nameof(Leaderboard_totals_body), data_path, "restart");
        }

        /// <summary>
        /// The heartbeat server: answers each post with the next answer given (the last one
        /// repeats) and keeps the bodies it was sent.
        /// </summary>
        private sealed class HeartbeatServer : IDisposable
        {
            private readonly HttpListener m_listener = new HttpListener();
            /// <summary>
            /// Filled on the serving thread as requests arrive, so the test can wait on it with a
            /// timeout.
            /// </summary>
            public readonly BlockingCollection<string> Posts = new BlockingCollection<string>();
            /// <summary>
            /// Written by the test and read by the serving thread on every request, so a change
            /// applies to later posts.
            /// </summary>
            public string Answer = "0";
            public readonly int Port;

            public HeartbeatServer()
            {
                // Next's upper bound is exclusive, so the port is 20000 to 39999; the prefix binds
                // only the loopback address.
                Port = new System.Random().Next(20000, 40000);
                m_listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                m_listener.Start();
                // A background thread, so a GetContext still blocked does not keep the process
                // alive.
                new Thread(serve) { IsBackground = true }.Start();
            }

            private void serve()
            {
                while (m_listener.IsListening)
                {
                    HttpListenerContext context;
                    // Once Dispose stops the listener, a GetContext that throws
                    // HttpListenerException ends the loop.
                    try { context = m_listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    // The whole request body is read and queued before the answer is written.
                    Posts.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
                    byte[] answer = System.Text.Encoding.UTF8.GetBytes(Answer);
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            }

            public void Dispose() { m_listener.Stop(); }
        }

        /// <summary>
        /// The game runs for the seconds given (its own time runs at its game speed), its heartbeat
        /// answered as they come.
        /// </summary>
        private static void Play(float seconds)
        {
            // Advances the engine in half-second steps until the total reaches the given seconds;
            // 75 seconds is 150 steps. The short sleep between steps lets the serving thread
            // answer as posts come.
            for (float played = 0f; played < seconds; played += 0.5f)
            {
                Engine.RunSeconds(0.5f);
                Thread.Sleep(10);
            }
        }

        private static void Heartbeat_body(string data_path, int port, float seconds)
        {
            // Sends the game's web requests to the local server's port.
            UnityWebRequest.RedirectPort = port;
            // The heartbeat stays off unless this override turns its flag on.
            StartGame(data_path: data_path, ab_variable_overrides: "{\"CoreTech.Metrics.HeartbeatEnabled\": true}");
            TapPrompt();
            Play(seconds);
            Engine.Quit();
        }

        [Fact]
        public void With_its_flag_on_the_heartbeat_posts_every_30_seconds_and_keeps_its_failures_until_a_post_is_taken()
        {
            string data_path = NewDataPath();
            using (HeartbeatServer server = new HeartbeatServer())
            {
                // First launch: 75 seconds with the answer "0". The first refused post carries no
                // failure record, the second carries the first failure, and the third reports two
                // kept failures as hb_count 2.
                Run(typeof(ServiceTests), nameof(Heartbeat_body), data_path, server.Port, 75f);
                // GetConsumingEnumerable blocks for each item. The 10-second token bounds the
                // wait, and the Take extension stops after 3 items.
                List<string> refused = new List<string>(server.Posts.GetConsumingEnumerable(new CancellationTokenSource(10000).Token).GetEnumerator().Take(3));
                Assert.DoesNotContain("hb_fail_first", refused[0]);
                Assert.Contains("hb_fail_first", refused[1]);
                Assert.Contains("\"hb_count\":2", refused[2].Replace(" ", ""));

                // From here each post is answered "1", which the game treats as taken.
                server.Answer = "1";
                Run(typeof(ServiceTests), nameof(Heartbeat_body), data_path, server.Port, 40f);
                // The first post of the second launch still carries the failures kept from the
                // first launch. Its time field must be at least 75, the seconds the first launch
                // ran. After that post is taken, the next post carries none.
                List<string> taken = new List<string>(server.Posts.GetConsumingEnumerable(new CancellationTokenSource(10000).Token).GetEnumerator().Take(2));
                Assert.Contains("hb_fail_first", taken[0]);
                Assert.True(float.Parse(System.Text.RegularExpressions.Regex.Match(taken[0], "\"time\":\\s*([0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) >= 75f, taken[0]);
                Assert.DoesNotContain("hb_fail_first", taken[1]);

                // The failures a taken post cleared stay cleared on the next start.
                while (server.Posts.TryTake(out _)) { }
                // The queue is drained first, so the single Take below gets this third launch's
                // first post.
                Run(typeof(ServiceTests), nameof(Heartbeat_body), data_path, server.Port, 5f);
                Assert.DoesNotContain("hb_fail_first", server.Posts.Take(new CancellationTokenSource(10000).Token));
            }
        }
    }

    /// <summary>
    /// Takes up to count items from an enumerator, pulling lazily so a blocking enumerator is
    /// advanced no further than needed; fewer come back if it ends first.
    /// </summary>
    internal static class EnumeratorExtensions
    {
        public static IEnumerable<T> Take<T>(this IEnumerator<T> items, int count)
        {
            for (int i = 0; i < count && items.MoveNext(); i++)
            {
                yield return items.Current;
            }
        }
    }
}
