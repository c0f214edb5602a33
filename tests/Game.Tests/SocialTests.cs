/*
 * Presses the achievements button on GooglePlayGamesManager the way an animation event would,
 * through a callback-registry receiver. While offline it asks for an internet connection. Online,
 * with no sign-in, it reports that it cannot connect.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SocialTests : EngineTest
    {
        [Fact]
        public void The_google_play_games_buttons_ask_for_a_connection_then_for_a_sign_in()
        {
            new GameObject("menu").AddComponent<GooglePlayGamesManager>();
            // With the default registry on, the receiver's event name reaches the manager's
            // callback.
            CallbackRegistryAnimationEventReceiver button = UnitTest.UnityUnitTestHelper.create_unit_test_object<CallbackRegistryAnimationEventReceiver>(null, new Dictionary<string, object>
            {
                { "m_use_default_registry", true },
            });
            // Reachability is restored in finally so later tests are not left offline.
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                button.on_animation_event_receiver("GooglePlayGamesManager.achievements_button_pressed_receiver");
                Assert.Equal("Internet Connection Required", StatusMessage.Instance.Label.text);
            }
            finally
            {
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }

            // Online, but the service never signs the player in.
            button.on_animation_event_receiver("GooglePlayGamesManager.achievements_button_pressed_receiver");
            Assert.Equal("Unable to connect to Google Play Games.", StatusMessage.Instance.Label.text);
        }
    }
}
