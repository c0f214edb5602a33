/*
 * Base for interstitials that each sell one IAP offer. The constructor looks up serial data by
 * Identifier, registers the Buy and Back callbacks, and binds the offer's purchase event. When the
 * configured dismiss time is positive, it also creates a stopped stopwatch and subscribes to the
 * timer and per-frame update events. show resets the countdown, opens the dialog and starts a
 * coroutine that enables Back five seconds later. The dialog closes on Back once enabled, on a
 * successful purchase or when the timer finishes, and on_destroy_listener then clears the timer
 * and calls dismiss.
 */
using CoreTech;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class InternalInterstitialIAP : InternalInterstitialBase
{
    /// <summary>
    /// Member names match the Identifier strings returned by the six subclasses.
    /// </summary>
    public enum InterstitialType
    {
        BonusMode,
        ChestPackOne,
        ChestPackTwo,
        OfflineRegenBoost,
        PuzzleSpawn,
        RarePrizeChest
    }

    /// <summary>
    /// Format strings filled with Identifier, so "BonusMode" gives
    /// "InternalInterstitial.BonusMode.DismissTimer"; that one name keys both the stopwatch and the
    /// countdown named value.
    /// </summary>
    private const string DISMISS_TIMER_IDENTIFIER = "InternalInterstitial.{0}.DismissTimer";
    private const string DISMISS_BUTTON_ACTIVE_IDENTIFIER = "InternalInterstitial.{0}.DismissButtonActive";
    private const string BUY_BUTTON_IDENTIFIER = "InternalInterstitial.{0}.Buy";
    private const string BACK_BUTTON_IDENTIFIER = "InternalInterstitial.{0}.Back";
    /// <summary>
    /// One static five-second wait, reused by every show of every instance, before Back is allowed
    /// to close the dialog.
    /// </summary>
    private static readonly WaitForSeconds DISMISS_BUTTON_DELAY = new WaitForSeconds(5f);

    private ResourceID m_interstitial_resource_id;
    private string m_offer_name;

    private NamedValueBool m_dismiss_button_active;
    private NamedValueInt m_time_remaining;

    private IAPOffer m_iap_offer;
    private TimerStopwatch m_dismiss_timer;
    private DialogBase m_idle_interstitial_dialog;

    private object m_coroutine_object;

    public InternalInterstitialIAP() : base()
    {
        m_offer_name = string.Empty;
        m_coroutine_object = new object();

        // Identifier is read in the base constructor before the subclass constructor body runs;
        // the overrides return constants, so the value is already correct. Missing serial data
        // leaves every handle null and registers nothing.
        InternalInterstitialIAPSerialData serial_data = InternalInterstitialIAPSerialData.get_serial_data(Identifier);
        if (serial_data == null)
        {
            return;
        }

        m_interstitial_resource_id = serial_data.InterstitialResourceId;
        m_offer_name = serial_data.OfferName;
        m_ab_variable_name = serial_data.AbVariableName;

        DefaultCallbackRegistry.Instance.register_callback(String.Format(BUY_BUTTON_IDENTIFIER, Identifier), on_buy_clicked);
        DefaultCallbackRegistry.Instance.register_callback(String.Format(BACK_BUTTON_IDENTIFIER, Identifier), on_back_clicked);

        m_dismiss_button_active = NamedValueRegistry.Root.set_bool(String.Format(DISMISS_BUTTON_ACTIVE_IDENTIFIER, Identifier), false);

        // A missing offer stops setup here, so there is no purchase listener and no dismiss timer,
        // and show reports failure.
        m_iap_offer = IAPManager.Instance.get_offer_by_name(m_offer_name);
        if (m_iap_offer == null)
        {
            return;
        }
        m_iap_offer.on_purchase_successful_event += on_purchase_successful_listener;

        // A dismiss time of zero or less creates no countdown; m_dismiss_timer and
        // m_time_remaining stay null and the dialog waits for Back or a purchase.
        if (serial_data.DismissTime > 0f)
        {
            m_time_remaining = NamedValueRegistry.Root.set_int(String.Format(DISMISS_TIMER_IDENTIFIER, Identifier), 0);
            // These timer events are static and fire for every timer, so the listeners compare the
            // identifier against this instance's timer name.
            TimerStopwatch.on_timer_finished_event += on_timer_finished_listener;
            TimerStopwatch.on_timer_alert_reached_event += on_timer_alert_reached_listener;
            UnityEventManager.Instance.on_unity_update_event += on_unity_update_listener;

            // Created stopped; show calls reset on it each time the dialog opens.
            m_dismiss_timer = TimerManager.add_stopwatch_timer(
                String.Format(DISMISS_TIMER_IDENTIFIER, Identifier),
                TimeSpan.FromSeconds(serial_data.DismissTime),
                TimeSpan.FromSeconds(serial_data.DismissWarningTime),
                autostart: false,
                show_alert_color: true
            );
        }
    }

    /// <summary>
    /// Adds two checks to the base ones, a network connection and a store ready for purchases; in
    /// the editor only the store-readiness check is skipped.
    /// </summary>
    public override bool can_show()
    {
        if (!base.can_show())
        {
            return false;
        }

        if (!NetworkStateManager.isConnected)
        {
            return false;
        }

        if (!(IAPManager.Instance.ReadyForPurchases || Application.isEditor))
        {
            return false;
        }

        return true;
    }

    public override void show(string placement_alias, string placement_id)
    {
        // Reached when serial data or the named offer was missing at construction; reports failure
        // without opening a dialog.
        if (m_iap_offer == null)
        {
            on_fail(placement_alias, placement_id);
            return;
        }

        // A previous show may have left the button enabled, so it is hidden again before the delay
        // restarts.
        m_dismiss_button_active.Value = false;
        if (m_dismiss_timer != null)
        {
            m_dismiss_timer.reset();
            // Seeds the displayed seconds at once; the int cast truncates, so 29.6 seconds shows
            // as 29.
            m_time_remaining.set_time_tracked_value((int)m_dismiss_timer.TimeRemaining.TotalSeconds);
        }

        m_idle_interstitial_dialog = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_interstitial_resource_id).GetComponent<DialogBase>();
        if (m_idle_interstitial_dialog != null)
        {
            // Ties cleanup to the dialog's destruction, whichever path closed it.
            m_idle_interstitial_dialog.on_destroy_event += on_destroy_listener;
        }

        CoroutineManager.Instance.start_coroutine(m_coroutine_object, "display_dismiss_button_coroutine", display_dismiss_button_coroutine());
        base.show(placement_alias, placement_id);
    }

    private IEnumerator display_dismiss_button_coroutine()
    {
        yield return DISMISS_BUTTON_DELAY;

        m_dismiss_button_active.Value = true;
    }

    public void on_back_clicked(int index, GameObject button)
    {
        if (m_dismiss_button_active == null)
        {
            return;
        }

        if (m_idle_interstitial_dialog == null)
        {
            return;
        }

        // Back does nothing until display_dismiss_button_coroutine sets the flag, five seconds
        // after show.
        if (m_dismiss_button_active.Value)
        {
            MonoBehaviourSingleton<DialogManager>.Instance.close(m_idle_interstitial_dialog.gameObject);
            return;
        }
    }

    private void on_buy_clicked(int index, GameObject button)
    {
        on_click(BUY_BUTTON_IDENTIFIER);
        // The dialog stays open while the purchase runs; on_purchase_successful_listener closes it
        // when the offer reports success.
        MonoBehaviourSingleton<ShopManager>.Instance.attempt_purchase(m_iap_offer, "InternalInterstitial");
    }

    private void on_purchase_successful_listener(IAPOffer offer)
    {
        if (m_idle_interstitial_dialog != null)
        {
            MonoBehaviourSingleton<DialogManager>.Instance.close(m_idle_interstitial_dialog.gameObject);
        }
    }

    private void on_unity_update_listener(float delta_time)
    {
        if (m_time_remaining != null && m_dismiss_timer != null && m_idle_interstitial_dialog != null)
        {
            // Throttles the refresh by SecondsSinceLastChange, so the shown whole seconds update
            // about once per second rather than every frame.
            if (m_time_remaining.SecondsSinceLastChange >= 1f)
            {
                m_time_remaining.set_time_tracked_value((int)m_dismiss_timer.TimeRemaining.TotalSeconds);
            }
        }
    }

    private void on_timer_alert_reached_listener(string identifier)
    {
        if (m_idle_interstitial_dialog == null)
        {
            return;
        }

        if (String.Format(DISMISS_TIMER_IDENTIFIER, Identifier) != identifier)
        {
            return;
        }
    }

    private void on_timer_finished_listener(string identifier)
    {
        if (m_idle_interstitial_dialog == null)
        {
            return;
        }

        if (String.Format(DISMISS_TIMER_IDENTIFIER, Identifier) != identifier)
        {
            return;
        }

        // Expiry of the countdown closes the dialog even if Back never became active.
        MonoBehaviourSingleton<DialogManager>.Instance.close(m_idle_interstitial_dialog.gameObject);
    }

    private void on_destroy_listener(DialogBase obj)
    {
        if (m_dismiss_timer != null)
        {
            // Stops the countdown by clearing the named timer, then ends the interstitial through
            // dismiss.
            TimerManager.clear_timer(String.Format(DISMISS_TIMER_IDENTIFIER, Identifier));
        }

        dismiss();
    }
}
