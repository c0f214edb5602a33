/*
 * Exercises the UI layer under the engine test harness. It covers dialogs opened from resource ids
 * through DialogManager, screen changes through Menus and ScreenResourceLoader, status messages
 * and popups, and components bound to named values. Dialog prefabs are built in code with
 * create_unit_test_object, which fills the named fields, then registered under a resource path so
 * the managers load them like assets. DialogPhaseRecorder sits on each prefab and logs every phase
 * callback in order for the dialog tests to compare. Time passes only through Engine.RunSeconds
 * and Engine.Step.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using static UnitTest.UnityUnitTestHelper;

namespace Game.Tests
{
    /// <summary>Records the phases DialogManager and DialogBase send to a dialog's components.</summary>
    public class DialogPhaseRecorder : MonoBehaviour, IDialogCallbacks
    {
        /// <summary>
        /// Filled in call order; the tests read it by position and by its last entries.
        /// </summary>
        public readonly List<string> Phases = new List<string>();
        /// <summary>
        /// Reads the Title entry directly, so a dictionary without Title would throw
        /// KeyNotFoundException; the shop dialog is opened with Title "Coins", logging "parameters
        /// Coins".
        /// </summary>
        public void on_parameters(Dictionary<DialogParamType, object> param_list) { Phases.Add("parameters " + param_list[DialogParamType.Title]); }
        public void on_create() { Phases.Add("create"); }
        public void on_destroy() { Phases.Add("destroy"); }
        public void on_enable() { Phases.Add("enable"); }
        public void on_disable() { Phases.Add("disable"); }
        public void on_showing() { Phases.Add("showing"); }
        public void on_shown() { Phases.Add("shown"); }
        public void on_covering() { Phases.Add("covering"); }
        public void on_covered() { Phases.Add("covered"); }
        public void on_uncovering() { Phases.Add("uncovering"); }
        public void on_uncovered() { Phases.Add("uncovered"); }
        public void on_hiding() { Phases.Add("hiding"); }
        public void on_hidden() { Phases.Add("hidden"); }
    }

    public class DialogTests : EngineTest
    {
        /// <summary>A dialog prefab as the game's are built: DialogBase with its serialized fields, and a recorder.</summary>
        internal static void RegisterDialog(string path, string name, bool with_transition)
        {
            GameObject prefab = create_unit_test_object<DialogBase>(null, new Dictionary<string, object>
            {
                { "m_name", name },
                { "m_additional_prefabs", new GameObject[0] },
                { "m_on_create_resource_ids", new ResourceID[0] },
            }).gameObject;
            prefab.name = name;
            prefab.AddComponent<DialogPhaseRecorder>();
            if (with_transition) prefab.AddComponent<DialogTransition>();
            // Registered under path, which open_from_id later reaches through a ResourceID of the
            // same path.
            Resources.Register(path, prefab);
        }

        [Fact]
        public void A_dialog_opened_from_its_resource_id_runs_its_phases_covers_the_one_below_and_is_destroyed_on_close()
        {
            RegisterDialog("Dialogs/Shop", "Shop", true);
            RegisterDialog("Dialogs/Confirm", "Confirm", false);
            List<string> opened = new List<string>();
            // The handler stays attached; it collects each opened dialog's name in opening order.
            DialogManager.on_dialog_opened_event += opened.Add;
            DialogManager manager = MonoBehaviourSingleton<DialogManager>.Instance;

            // Opening runs four phases at once: parameters, create, enable, showing. "shown" comes
            // only after engine time passes.
            GameObject shop = manager.open_from_id(new ResourceID("Dialogs/Shop"), new Dictionary<DialogParamType, object> { { DialogParamType.Title, "Coins" } });
            DialogPhaseRecorder shop_phases = shop.GetComponent<DialogPhaseRecorder>();
            Assert.Equal(new[] { "parameters Coins", "create", "enable", "showing" }, shop_phases.Phases);
            Engine.RunSeconds(0.5f);
            Assert.Equal("shown", shop_phases.Phases[^1]);
            Assert.Equal(Vector3.one, shop.transform.localScale);

            // The newest dialog is at index 0, so get_dialog counts from the top of the stack.
            GameObject confirm = manager.open_from_id(new ResourceID("Dialogs/Confirm"));
            Assert.Equal(2, manager.NumDialogs);
            Assert.Same(confirm.GetComponent<DialogBase>(), manager.get_dialog(0));
            Engine.RunSeconds(0.5f);
            Assert.Contains("covered", shop_phases.Phases);

            // Closing destroys the dialog's object. Unity's overloaded == makes a destroyed object
            // compare equal to null, which is why the test uses == and not Assert.Null.
            manager.close(confirm);
            Engine.RunSeconds(0.5f);
            Assert.True(confirm == null);
            Assert.Equal(1, manager.NumDialogs);
            Assert.Equal("uncovered", shop_phases.Phases[^1]);
            Assert.True(shop.activeSelf);

            // The last dialog tears down as hiding, disable, hidden, destroy; GetRange takes the
            // final four entries, from Count - 4.
            manager.close(shop);
            Engine.RunSeconds(0.5f);
            Assert.Equal(new[] { "hiding", "disable", "hidden", "destroy" }, shop_phases.Phases.GetRange(shop_phases.Phases.Count - 4, 4));
            Assert.True(shop == null);
            Assert.Equal(0, manager.NumDialogs);
            Assert.Equal(new[] { "Shop", "Confirm" }, opened);
        }

        [Fact]
        public void A_unique_dialog_opens_once_and_the_back_button_closes_the_top_dialog()
        {
            // Built without RegisterDialog, so it has no recorder; m_is_unique makes the second
            // open return the first object.
            GameObject prefab = create_unit_test_object<DialogBase>(null, new Dictionary<string, object>
            {
                { "m_name", "Settings" }, { "m_is_unique", true },
                { "m_additional_prefabs", new GameObject[0] }, { "m_on_create_resource_ids", new ResourceID[0] },
            }).gameObject;
            Resources.Register("Dialogs/Settings", prefab);
            DialogManager manager = MonoBehaviourSingleton<DialogManager>.Instance;
            manager.init();

            GameObject first = manager.open_from_id(new ResourceID("Dialogs/Settings"));
            GameObject second = manager.open_from_id(new ResourceID("Dialogs/Settings"));
            Assert.Same(first, second);
            Assert.Equal(1, manager.NumDialogs);

            // Escape closes only the top dialog; with one open, the count drops to 0 and the
            // object is destroyed.
            Input.PressKey(KeyCode.Escape);
            Engine.Step();
            Input.ReleaseKey(KeyCode.Escape);
            Engine.Step();
            Assert.Equal(0, manager.NumDialogs);
            Assert.True(first == null);
        }

        [Fact]
        public void Closing_all_dialogs_closes_every_open_one()
        {
            RegisterDialog("Dialogs/Shop", "Shop", true);
            RegisterDialog("Dialogs/Confirm", "Confirm", false);
            DialogManager manager = MonoBehaviourSingleton<DialogManager>.Instance;
            manager.open_from_id(new ResourceID("Dialogs/Shop"));
            manager.open_from_id(new ResourceID("Dialogs/Confirm"));

            // The count is checked only after a second of engine time, since closing runs over
            // frames, as in the first test.
            manager.close_all_dialogs();
            Engine.RunSeconds(1f);
            Assert.Equal(0, manager.NumDialogs);
        }

        [Fact]
        public void The_older_resource_ids_reach_their_dialog_through_the_legacy_paths()
        {
            RegisterDialog("Dialogs/VideoNotReadyDialog", "VideoNotReady", false);
            // The legacy VideoNotReady id has to lead to the path the dialog was registered under,
            // Dialogs/VideoNotReadyDialog.
            GameObject dialog = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(Legacy.ResourceManager.ResourceId.VideoNotReady, null);
            Assert.Equal("VideoNotReady", dialog.GetComponent<DialogBase>().Name);
        }
    }

    public class ScreenTests : EngineTest
    {
        private static ScreenResourceLoader.ScreenResourceData ScreenData(ScreenType screen, ResourceLoader loader, bool is_dialog)
        {
            // The data object is made without running a constructor, and its private fields are
            // set by reflection; fields not set here keep their defaults.
            var data = (ScreenResourceLoader.ScreenResourceData)RuntimeHelpers.GetUninitializedObject(typeof(ScreenResourceLoader.ScreenResourceData));
            void Set(string field, object value) => typeof(ScreenResourceLoader.ScreenResourceData).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(data, value);
            Set("m_screen", screen);
            Set("m_or_resource_loader", loader);
            Set("m_machine_id", string.Empty);
            Set("m_is_dialog", is_dialog);
            return data;
        }

        private static ResourceLoader Loader(string path)
        {
            // The loader's resource id goes in m_resource_id; its CachedResource is empty until
            // its screen is shown.
            return create_unit_test_object<ResourceLoader>(null, new Dictionary<string, object> { { "m_resource_id", new ResourceID(path) } });
        }

        [Fact]
        public void Changing_screens_raises_both_events_and_loads_the_new_screens_resource_and_unloads_the_old()
        {
            DialogTests.RegisterDialog("Screens/WelcomeDialog", "Welcome", false);
            ResourceLoader prizes = Loader("Screens/PrizeScreen");
            ResourceLoader welcome = Loader("Screens/WelcomeDialog");
            GameObject background = new GameObject("background");
            // Prize maps to the prize loader and Welcome, marked as a dialog, to the welcome
            // loader; only Prize uses the default background.
            create_unit_test_object<ScreenResourceLoader>(null, new Dictionary<string, object>
            {
                { "m_screen_resource_data", new[] { ScreenData(ScreenType.Prize, prizes, false), ScreenData(ScreenType.Welcome, welcome, true) } },
                { "m_default_screen_background", background },
                { "m_default_background_screens", new[] { ScreenType.Prize } },
            });
            List<string> changes = new List<string>();
            // Each handler logs from, to and the forced flag, so every change adds a before entry
            // and then an after entry.
            Menus.on_before_screen_change_event += (from, to, forced) => changes.Add("before " + from + ">" + to + " " + forced);
            Menus.on_after_screen_change_event += (from, to, forced) => changes.Add("after " + from + ">" + to + " " + forced);
            Menus.Instance.init();

            // Gives the first two entries: Invalid to Main, forced True.
            Menus.Instance.show_first_player_interaction();
            // The prize button's callback changes Main to Prize, not forced, which loads the prize
            // resource and turns the background on.
            DefaultCallbackRegistry.Instance.call("Menus.prizes_button_clicked_receiver", 0, null);
            Assert.Equal(ScreenType.Prize, Menus.CurrentScreen);
            Assert.NotNull(prizes.CachedResource);
            Assert.Equal("PrizeScreen", prizes.CachedResource.name);
            Assert.True(background.activeSelf);

            // Leaving Prize unloads its resource and hides the background; Welcome is a dialog
            // screen, so one dialog opens.
            Menus.set_screen(ScreenType.Welcome);
            Assert.Null(prizes.CachedResource);
            Assert.False(background.activeSelf);
            Assert.Equal(1, MonoBehaviourSingleton<DialogManager>.Instance.NumDialogs);

            // The expected list records this change as forced True. After one step the Welcome
            // dialog is gone.
            Menus.set_screen(ScreenType.Main, false);
            Engine.Step();
            Assert.Equal(0, MonoBehaviourSingleton<DialogManager>.Instance.NumDialogs);
            Assert.Equal(new[]
            {
                "before Invalid>Main True", "after Invalid>Main True", "before Main>Prize False", "after Main>Prize False",
                "before Prize>Welcome False", "after Prize>Welcome False", "before Welcome>Main True", "after Welcome>Main True",
            }, changes);
        }
    }

    public class MessageTests : EngineTest
    {
        [Fact]
        public void A_status_message_shows_its_text_for_its_time_and_the_next_one_waits()
        {
            // The first message lasts 3 seconds; the second, with default arguments, waits behind
            // it rather than replacing it.
            StatusMessage.show_message("Internet Connection Required", 3f, true, false);
            StatusMessage.show_message("Still Fetching Data...", 1f);
            UILabel label = StatusMessage.Instance.Label;
            Assert.Equal("Internet Connection Required", label.text);

            // 3.1 seconds passes the first message's 3; the next 1.1 passes the second's 1,
            // leaving an empty label and nothing showing.
            Engine.RunSeconds(3.1f);
            Assert.Equal("Still Fetching Data...", label.text);
            Engine.RunSeconds(1.1f);
            Assert.Equal(string.Empty, label.text);
            Assert.False(StatusMessage.Instance.IsShowing);

            StatusMessage.show_message("first", 3f);
            // With false as the third argument the new message replaces the one showing at once.
            StatusMessage.show_message("replaces it", 3f, false);
            Assert.Equal("replaces it", label.text);
        }

        [Fact]
        public void Requested_popups_show_one_at_a_time_and_none_while_disabled()
        {
            List<string> completed = new List<string>();
            // The handler stays attached; it collects each finished popup's name in completion
            // order.
            PopupManager.on_popup_complete_event += completed.Add;
            PopupManager popups = PopupManager.Instance;
            popups.init();

            // The first request shows at once and the second waits, so one is showing and one is
            // pending; 4.2 seconds lets both finish in order.
            popups.request_popup(false, PopupManager.PopupLocations.Center, "PlusOneRegenLimit", "Generic");
            popups.request_popup(true, PopupManager.PopupLocations.BottomLeft, "CoinShower", "OriginalMachine");
            Assert.True(popups.IsPopupShowing);
            Assert.Equal(1, popups.NumPendingPopups);
            Engine.RunSeconds(4.2f);
            Assert.Equal(new[] { "PlusOneRegenLimit", "CoinShower" }, completed);
            Assert.False(popups.IsPopupShowing);

            // While popups are disabled a request is held, not shown; enabling shows it right
            // away.
            popups.disable_popups();
            popups.request_popup(false, PopupManager.PopupLocations.Center, "Later", "Generic");
            Assert.False(popups.IsPopupShowing);
            popups.enable_popups();
            Assert.True(popups.IsPopupShowing);
        }
    }

    public class BindingTests : EngineTest
    {
        [Fact]
        public void A_leanplum_enable_binding_follows_its_variable_each_time_it_is_enabled()
        {
            // The overrides file in the test data path sets DailyGift.Enabled to false, so the
            // binding sees false when it is created and leaves the button inactive.
            string overrides = Path.Combine(DataPath, ABVariableFileOverrides.OVERRIDES_FILE_NAME);
            File.WriteAllText(overrides, "{\"DailyGift.Enabled\": false}");
            ABVariableFileOverrides.Instance.load_overrides();
            GameObject daily_gift_button = new GameObject("daily gift button");
            try
            {
                LeanplumEnableBinding binding = create_unit_test_object<LeanplumEnableBinding>(null, new Dictionary<string, object>
                {
                    { "m_leanplum_value", "DailyGift.Enabled" },
                    { "m_behaviors_to_enable", new Behaviour[0] },
                    { "m_game_objects_to_show", new GameObject[0] },
                    { "m_game_objects_to_activate", new[] { daily_gift_button } },
                    { "m_game_objects_to_deactivate", new GameObject[0] },
                });
                Assert.False(daily_gift_button.activeSelf);

                // Deleting the file and reloading drops the override. The binding is toggled off
                // and on because it reads its value when enabled.
                File.Delete(overrides);
                ABVariableFileOverrides.Instance.load_overrides();
                binding.gameObject.SetActive(false);
                binding.gameObject.SetActive(true);
                Assert.True(daily_gift_button.activeSelf);
            }
            finally
            {
                // The finally block removes the file and reloads, so no later test sees the false
                // value; File.Delete does nothing when the file is already gone.
                File.Delete(overrides);
                ABVariableFileOverrides.Instance.load_overrides();
            }
        }

        [Fact]
        public void A_bool_binding_follows_the_value_menus_publishes()
        {
            // Menus is initialised so its named value exists; one step passes before the first
            // read.
            Menus.Instance.init();
            CDValueBoolBinding binding = create_unit_test_object<CDValueBoolBinding>(null, new Dictionary<string, object> { { "m_named_value", "Menus.DisableHUDSparkles" } });
            Engine.Step();
            Assert.False(binding.calc_parameter_state());

            // Setting the property reaches the binding without another step.
            Menus.Instance.DisableHUDSparkles = true;
            Assert.True(binding.calc_parameter_state());
        }

        [Fact]
        public void A_color_binding_follows_the_ui_override_color_it_is_bound_to()
        {
            // The colour is set before the binding exists; the binding's name addresses screen
            // Shop, type Color, key Title, the same value fetched below.
            UIOverrideManager.Instance.set_color("Shop", "Title", Color.black);
            NamedValueBase prize_color = UIOverrideManager.Instance.get_named_value("Shop", UIOverrideManager.UIOverrideType.Color, "Title");
            CDValueColorBinding binding = create_unit_test_object<CDValueColorBinding>(null, new Dictionary<string, object> { { "m_named_value", "UIOverride.Shop.Color.Title" } });
            UIWidget widget = binding.GetComponent<UIWidget>();
            widget.color = Color.white;

            // After one step the widget turns black; later set_color calls reach it at once.
            Engine.Step();
            Assert.Equal(Color.black, widget.color);
            UIOverrideManager.Instance.set_color("Shop", "Title", Color.red);
            Assert.Equal(Color.red, widget.color);

            // Disconnecting the named value fetched earlier stops updates, so blue never arrives
            // and red stays.
            prize_color.disconnect();
            UIOverrideManager.Instance.set_color("Shop", "Title", Color.blue);
            Assert.Equal(Color.red, widget.color);
        }
    }
}
