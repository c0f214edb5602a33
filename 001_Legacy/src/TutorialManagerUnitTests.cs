/*
 * Tests TutorialManager through its singleton instance: adding tutorials with tutorials enabled
 * and disabled, showing and dismissing them, and backing out with the hardware back button.
 * class_setup creates the ResourceManager and TutorialManager test instances once and calls init.
 * Before each test, setup clears the shared callback flag, and after each test, shutdown dismisses
 * every tutorial, so each test starts with nothing showing.
 */
using UnityEngine;
using UnitTest;
using System;

public class TutorialManagerUnitTests : TestCase
{
    private static TutorialManager s_tutorial_manager;
    private static ResourceManager s_resource_manager;
    /// <summary>
    /// Static because the listener is static; the listener sets it to true and setup resets it to
    /// false before every test.
    /// </summary>
    private static bool m_call_back_executed = false;

    public TutorialManagerUnitTests() : base() {}

    public override void class_setup()
    {
        s_resource_manager = MonoBehaviourSingleton<ResourceManager>.create_unit_test_instance(null, null);
        s_resource_manager.gameObject.SetActive(true);

        s_tutorial_manager = MonoBehaviourSingleton<TutorialManager>.create_unit_test_instance(null, null);
        s_tutorial_manager.gameObject.SetActive(true);

        // The manager is initialised only here, once for the class, after both objects have been
        // activated.
        MonoBehaviourSingleton<TutorialManager>.Instance.init();
    }

    public override void class_shutdown()
    {
        GameObject.Destroy(s_tutorial_manager.gameObject);
        GameObject.Destroy(s_resource_manager.gameObject);
    }

    public override void setup()
    {
        m_call_back_executed = false;
    }

    public override void shutdown()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.dismiss_all_tutorials();
    }

    [UnitTestMethod]
    public void initialize()
    {
        Assert.isTrue(TutorialManager.TutorialsEnabled);   // Enabled by default
    }

    [UnitTestMethod]
    public void test_add_tutorial()
    {
        // TutorialsEnabled is static, so this test turns it back on before it ends; otherwise
        // later tests could not queue tutorials.
        TutorialManager.TutorialsEnabled = false;

        TutorialPrompt test_tutorial = new TutorialPrompt();
        test_tutorial.ResourceId = UnitTestRunner.TestResourceID;

        // With tutorials disabled, the add is expected to leave the pending queue empty.
        MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(test_tutorial, null);
        Assert.isEqual(0, MonoBehaviourSingleton<TutorialManager>.Instance.NumPendingTutorials); 
        Assert.isNull(test_tutorial.on_dismiss_callback);
        Assert.isFalse(TutorialManager.TutorialsEnabled);

        TutorialManager.TutorialsEnabled = true;
        Assert.isTrue(TutorialManager.TutorialsEnabled);

        MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(test_tutorial, on_test_tutorial_dismiss_callback_listener);
        Assert.isEqual(1, MonoBehaviourSingleton<TutorialManager>.Instance.NumPendingTutorials); 

        // Confirms that add_tutorial subscribed the listener to the prompt's on_dismiss_callback
        // event, which is how dismissal reaches m_call_back_executed.
        bool has_subscriber = CheckEventSubscriber.IsSubscribed<TutorialPrompt, Action>("on_dismiss_callback", on_test_tutorial_dismiss_callback_listener, test_tutorial);
        Assert.isTrue(has_subscriber);

        // Adding a tutorial does not mark it shown, and a null prompt reports false.
        Assert.isFalse(MonoBehaviourSingleton<TutorialManager>.Instance.get_has_been_shown(null));
        Assert.isFalse(MonoBehaviourSingleton<TutorialManager>.Instance.get_has_been_shown(test_tutorial));
    }

    [UnitTestMethod]
    public TestCasePhase test_show_and_dismiss_tutorial()
    {
        TutorialPrompt test_tutorial = new TutorialPrompt();
        test_tutorial.AllowHardwareButtonsWhenShown = true;
        test_tutorial.Pause = false;
        test_tutorial.ClearAndDisablePopups = false;
        test_tutorial.ResourceId = UnitTestRunner.TestResourceID;

        MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(test_tutorial, on_test_tutorial_dismiss_callback_listener);
        MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(test_tutorial);

        Assert.isEqual(MonoBehaviourSingleton<TutorialManager>.Instance.CurrentTutorial, test_tutorial);
        Assert.isTrue(MonoBehaviourSingleton<TutorialManager>.Instance.IsTutorialShowing);

        // Dismissal is expected to mark the prompt shown, run its callback and clear the current
        // tutorial.
        MonoBehaviourSingleton<TutorialManager>.Instance.dismiss_all_tutorials();
        Assert.isTrue(MonoBehaviourSingleton<TutorialManager>.Instance.get_has_been_shown(test_tutorial));
        Assert.isTrue(m_call_back_executed);
        Assert.isNull(MonoBehaviourSingleton<TutorialManager>.Instance.CurrentTutorial);
        Assert.isFalse(MonoBehaviourSingleton<TutorialManager>.Instance.IsTutorialShowing);

        // Resets the shown flag so the prompt reports as not shown again.
        MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(test_tutorial, false);
        Assert.isFalse(MonoBehaviourSingleton<TutorialManager>.Instance.get_has_been_shown(test_tutorial));

        return new TestCasePhase(null, 1.0f);
    }

    [UnitTestMethod]
    public TestCasePhase test_show_and_back_out_of_tutorial()
    {
        TutorialPrompt test_tutorial = new TutorialPrompt();
        test_tutorial.AllowHardwareButtonsWhenShown = true;
        test_tutorial.Pause = false;
        test_tutorial.ClearAndDisablePopups = false;
        test_tutorial.ResourceId = UnitTestRunner.TestResourceID;

        MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(test_tutorial, on_test_tutorial_dismiss_callback_listener);
        MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(test_tutorial);

        // The next phase is named by a string, so this text must stay identical to the method name
        // below; the back-button check runs in that later call rather than right after showing.
        return new TestCasePhase("test_show_and_back_out_of_tutorial_phase_2", 1.0f);
    }

    /// <summary>
    /// This method is not marked as a test method, so it runs only as the phase chained from the
    /// test above.
    /// </summary>
    public TestCasePhase test_show_and_back_out_of_tutorial_phase_2()
    {
        Assert.isTrue(MonoBehaviourSingleton<TutorialManager>.Instance.IsTutorialShowing);
        // AllowHardwareButtonsWhenShown was set to true, so the back button is expected to dismiss
        // the prompt and fire the listener.
        MonoBehaviourSingleton<TutorialManager>.Instance.hardware_back_button_up();
        Assert.isTrue(m_call_back_executed);

        return null;
    }

    // Listeners
    private static void on_test_tutorial_dismiss_callback_listener()
    {
        m_call_back_executed = true;
    }
}
