/*
 * Tests for the shared library. They cover saved values across a restart, saving only when
 * something changed, frame-driven one-shot and repeating timers, callback lookup from a UI element
 * outward through registries, and JSON encoding and decoding. Timers advance only through update
 * calls hooked to the Unity update event; the engine steps at 60 frames a second, as the 28f / 60f
 * check shows. ScreenRegistry gives a GameObject its own registry by passing both interface
 * methods to a CallbackRegistry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using CoreTech;
using Xunit;

namespace Game.Tests
{
    public class SaveTests : EngineTest
    {
        [Fact]
        public void Saved_values_are_there_after_a_restart_and_missing_keys_give_the_callers_default()
        {
            DateTime install = new DateTime(2026, 3, 1, 10, 30, 0, DateTimeKind.Local);
            SaveSystemHelper.set_int("Coins", 1250);
            SaveSystemHelper.save_bool("Tutorial.Done", true);
            SaveSystemHelper.set_string("Name", "dozer");
            TimeUtility.save_date_with_key("Install", install);
            SaveSystem.set_double("Cooldown", 12.5);
            // A forced save writes the state before Restart, and every value checked afterwards
            // must come from that saved state.
            SaveSystem.save_game_state("CoinDozerCasinoSave", true);

            Restart();

            Assert.Equal(1250, SaveSystemHelper.get_int("Coins"));
            Assert.True(SaveSystemHelper.load_bool("Tutorial.Done", false));
            Assert.Equal("dozer", SaveSystemHelper.get_string("Name"));
            Assert.Equal(install, TimeUtility.get_date_from_key("Install"));
            Assert.Equal(12.5, SaveSystem.get_double("Cooldown"));
            // Keys never written give back exactly the default the caller passes, including null
            // for a string.
            Assert.Equal(7, SaveSystemHelper.get_int("Missing", 7));
            Assert.True(SaveSystemHelper.load_bool("Missing", true));
            Assert.Null(SaveSystemHelper.get_string("Missing", null));
            Assert.Equal(DateTime.MaxValue, TimeUtility.get_date_from_key("Missing", DateTime.MaxValue));
        }

        [Fact]
        public void A_save_returns_the_state_only_when_something_changed_or_it_is_forced()
        {
            SaveSystemHelper.set_int("Level", 4);
            // Level has just changed, so an unforced save returns the state, and its JSON holds
            // "Level":4.
            byte[] first = SaveSystem.save_game_state("Slot", false);
            Assert.Contains("\"Level\":4", Encoding.UTF8.GetString(first));

            // Nothing has changed since the last save, so an unforced save returns null; a forced
            // one returns the state anyway.
            Assert.Null(SaveSystem.save_game_state("Slot", false));
            Assert.NotNull(SaveSystem.save_game_state("Slot", true));
        }

        [Fact]
        public void A_date_saved_as_plain_text_reads_back()
        {
            DateTime when = new DateTime(2026, 5, 6, 7, 8, 9);
            // The date is written with the culture's plain ToString, which has no fraction of a
            // second, so it reads back equal.
            SaveSystemHelper.set_string("Stats.Date", when.ToString());
            Assert.Equal(when, SaveSystemHelper.get_date("Stats.Date"));
        }
    }

    public class TimerTests : EngineTest
    {
        [Fact]
        public void A_one_shot_timer_fires_once_at_its_time_and_a_repeating_one_each_interval()
        {
            int one_shot = 0, repeating = 0;
            Timer once = new Timer(null, null);
            once.init_one_shot_timer(0.5f, () => one_shot++);
            Timer every = new Timer(null, null);
            every.init_repeating_timer(1.0f, () => repeating++);
            UnityEventManager.Instance.on_unity_update_event += delta_time => once.update();
            UnityEventManager.Instance.on_unity_update_event += delta_time => every.update();

            // 28 frames at 60 per second are about 0.467 seconds, which leaves about 0.033 seconds
            // on the 0.5-second timer, checked to 3 decimals.
            Engine.RunFrames(28);
            Assert.Equal(0, one_shot);
            Assert.Equal(0.5f - 28f / 60f, once.get_remaining_time(), 3);

            // Three more frames bring the total to 31 frames, about 0.517 seconds, which passes
            // 0.5, so the one-shot timer fires once and stays expired.
            Engine.RunFrames(3);
            Assert.Equal(1, one_shot);
            Assert.True(once.is_expired());

            // About 3.12 seconds have passed in all, so the 1-second repeating timer has fired 3
            // times and the one-shot timer has not fired again.
            Engine.RunSeconds(2.6f);
            Assert.Equal(1, one_shot);
            Assert.Equal(3, repeating);
        }

        [Fact]
        public void Reset_restarts_the_time_and_forcing_expiration_fires_at_the_next_update()
        {
            int fired = 0;
            Timer timer = new Timer();
            timer.init_one_shot_timer(10f, () => fired++);
            UnityEventManager.Instance.on_unity_update_event += delta_time => timer.update();

            Engine.RunSeconds(6f);
            timer.reset();
            // Without the reset, the 12 seconds would pass the 10-second timer; after it, only 6
            // seconds count.
            Engine.RunSeconds(6f);
            Assert.Equal(0, fired);

            timer.force_expiration_of_one_shot_timer();
            // Forcing expiration fires the callback only on the next update call, which this step
            // drives.
            Engine.Step();
            Assert.Equal(1, fired);

        }
    }

    /// <summary>A UI element's own registry, as screens implement ICallbackRegistry.</summary>
    public class ScreenRegistry : MonoBehaviour, ICallbackRegistry
    {
        public readonly CallbackRegistry Callbacks = new CallbackRegistry();
        public void register_callback(string name, CallbackRegistryDelegate callback) { Callbacks.register_callback(name, callback); }
        /// <summary>
        /// Returns the inner registry's result for the name.
        /// </summary>
        public bool call(string name, int index, GameObject game_object) { return Callbacks.call(name, index, game_object); }
    }

    public class CallbackTests : EngineTest
    {
        /// <summary>
        /// use_default_registry chooses DefaultCallbackRegistry over the nearest registry found
        /// from the host outward, and parameter is the index every call passes, as the 3 recorded
        /// below shows.
        /// </summary>
        private static CallbackRegistryAnimationEventReceiver CreateReceiver(GameObject host, bool use_default_registry, int parameter)
        {
            return UnitTest.UnityUnitTestHelper.create_unit_test_object<CallbackRegistryAnimationEventReceiver>(host, new Dictionary<string, object>
            {
                { "m_use_default_registry", use_default_registry },
                { "m_callback_parameter", parameter },
            });
        }

        [Fact]
        public void A_name_registered_with_the_default_registry_is_called_by_a_ui_element_until_unregistered()
        {
            List<int> calls = new List<int>();
            DefaultCallbackRegistry.Instance.register_callback("Shop.open_receiver", (index, game_object) => calls.Add(index));
            CallbackRegistryAnimationEventReceiver button = CreateReceiver(null, true, 3);

            button.on_animation_event_receiver("Shop.open_receiver");
            Assert.Equal(new[] { 3 }, calls);

            DefaultCallbackRegistry.Instance.unregister_callback("Shop.open_receiver");
            button.on_animation_event_receiver("Shop.open_receiver");
            // After unregistering, the same event adds nothing, so the list still holds only the
            // first call.
            Assert.Single(calls);
        }

        [Fact]
        public void An_element_calls_the_nearest_registry_that_knows_the_name_outward_from_itself()
        {
            List<string> calls = new List<string>();
            GameObject dialog = new GameObject("dialog");
            ScreenRegistry outer = dialog.AddComponent<ScreenRegistry>();
            outer.register_callback("close", (i, go) => calls.Add("outer close"));
            outer.register_callback("sell", (i, go) => calls.Add("outer sell"));
            GameObject panel = new GameObject("panel");
            panel.transform.SetParent(dialog.transform);
            // The inner registry on the panel knows only "sell", so "close" has to go on to the
            // dialog's registry.
            panel.AddComponent<ScreenRegistry>().register_callback("sell", (i, go) => calls.Add("inner sell"));
            GameObject button = new GameObject("button");
            button.transform.SetParent(panel.transform);
            CallbackRegistryAnimationEventReceiver receiver = CreateReceiver(button, false, 0);

            receiver.on_animation_event_receiver("sell");
            receiver.on_animation_event_receiver("close");
            receiver.on_animation_event_receiver("unknown");

            // "sell" reaches the inner registry as the nearest one, "close" reaches the outer one,
            // and "unknown" reaches none, with nothing recorded and nothing thrown.
            Assert.Equal(new[] { "inner sell", "outer close" }, calls);
        }
    }

    public class JsonTests : EngineTest
    {
        [Fact]
        public void The_json_suite_of_the_game_passes()
        {
            UnitTest.TestRunner runner = new UnitTest.TestRunner();
            CoroutineManager.Instance.start_coroutine(this, "json", runner.run_test_case(typeof(JSONUtility_UnitTest)));
            // The suite runs as a coroutine and has finished after two frames; it must report 0
            // failures and exactly 12 passes.
            Engine.RunFrames(2);

            Assert.Equal(0, runner.Failed);
            Assert.Equal(12, runner.Passed);
        }

        [Fact]
        public void A_notification_read_back_from_its_json_has_the_same_fields()
        {
            LocalNotificationAndroid sent = new LocalNotificationAndroid
            {
                AlertTypeId = "daily", TickerText = "Coins!", AlertTitle = "Title \"quoted\"", AlertBody = "Body\nline",
                IconName = "icon", UserInfo = new Hashtable { { "day", 3 } },
                FireDate = new DateTime(2026, 12, 24, 9, 0, 0, DateTimeKind.Utc),
            };

            LocalNotificationAndroid received = new LocalNotificationAndroid(sent.to_json());

            Assert.Equal(sent.AlertTitle, received.AlertTitle);
            Assert.Equal(sent.AlertBody, received.AlertBody);
            // Whole numbers read back from JSON come back as long, so the value 3 is compared as
            // 3L.
            Assert.Equal(3L, received.UserInfo["day"]);
            // Encoding the decoded notification again gives the same JSON, including the quote and
            // the line break in the title and body.
            Assert.Equal(sent.to_json(), received.to_json());
        }

        [Fact]
        public void Text_that_is_not_json_decodes_to_null()
        {
            // Truncated JSON and an empty string each decode to null rather than throwing.
            Assert.Null("{\"a\":".dictionary_from_json());
            Assert.Null("[1, 2".list_from_json());
            Assert.Null("".hash_table_from_json());
        }
    }
}
