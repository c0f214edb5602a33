/*
 * Offer pack tied to one seasonal content theme: it can only activate while that theme is active,
 * and its duration is the time left until the seasonal content's end date. That remaining time is
 * cached in a field, and DefaultDuration returns the cache. The cache is refreshed at init, on
 * activation and whenever the countdown text is read. A named bool in the registry mirrors whether
 * the offer is active and is rewritten after each activate and deactivate.
 */
using UnityEngine;
using System;

public class LifeCycleEventPack : OfferPackBase
{
    // properties //////
    public override string Title
    {
        get { return "Special Event Pack"; }
    }

    public override bool IsActivationRequirementMet
    {
        get
        {
            return base.IsActivationRequirementMet &&
                   (SeasonalContentManager.Instance.ActiveTheme == SeasonalContentThemeType.Theme13);
        }
    }

    public override string[] RequirementsDebugInfo
    {
        get
        {
            return new string[]
            {
                string.Format("Active Theme Req Met: {0}", SeasonalContentManager.Instance.ActiveTheme == SeasonalContentThemeType.Theme13 ? "T" : "F"),
                string.Format("IsContentReady: {0}", SeasonalContentManager.Instance.IsContentReadyForActiveDateRange ? "T" : "F"),
                string.Format("IsReadyRequirementMet: {0}", IsReadyRequirementMet ? "T" : "F"),
            };
        }
    }

    public override TimeSpan DefaultDuration 
    { 
        get 
        {
            // A pack still waiting for activation has no duration. Otherwise the cached time left
            // is returned, which is zero if the theme was not active at the last refresh.
            if (IsWaitingForActivation)
            {
                return TimeSpan.Zero;
            }
            else
            {
                return m_time_left_in_event;
            }
        } 
    }

    public override string TimeRemainingText
    {
        get
        {
            // Reading the text also refreshes the cache that DefaultDuration returns. Hours are
            // floored from the total, so 1 day, 2 h, 5 min and 9 s shows as 26:05:09.
            m_time_left_in_event = get_time_left_in_event();

            return string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(m_time_left_in_event.TotalHours), m_time_left_in_event.Minutes, m_time_left_in_event.Seconds);
        }
    }

    public override bool IsEnabled { get { return SeasonalContentManager.Instance.IsEnabled; } }

    public override System.DateTime NextActivationDate { get { return SeasonalContentManager.Instance.StartDate; } }

    private NamedValueBool m_life_cycle_event_pack_active;

    /// <summary>
    /// Cached result of get_time_left_in_event, read by DefaultDuration.
    /// </summary>
    private TimeSpan m_time_left_in_event = TimeSpan.Zero;

    // methods //////
    public override void init()
    {
        // The cache is filled before base.init, so DefaultDuration already holds the event's
        // remaining time if it is read during base start-up.
        m_time_left_in_event = get_time_left_in_event();

        base.init();

        // Publishes the active state under a fixed registry name and keeps the returned handle so
        // that activate and deactivate can update it.
        m_life_cycle_event_pack_active = NamedValueRegistry.Root.set_bool("LifeCycleEventPack.IsActive", IsOfferActive);
        SeasonalContentManager.on_phase_changed_event += on_seasonal_content_phase_changed_listener;
        
        if (!IsWaitingForActivation && IsTimerExpired)
        {
            reset();
        }
    }

    private void on_seasonal_content_phase_changed_listener()
    {
    }

    public override void activate()
    {
        base.activate();
        // Written after base.activate so that the flag records the state once activation has
        // finished.
        m_life_cycle_event_pack_active.Value = IsOfferActive;

        m_time_left_in_event = get_time_left_in_event();
    }

    public override void deactivate()
    {
        base.deactivate();
        // Written after base.deactivate and before reset, so the flag reflects the deactivated
        // state.
        m_life_cycle_event_pack_active.Value = IsOfferActive;

        reset();
    }

    private TimeSpan get_time_left_in_event()
    {
        // Outside the theme the result is zero. Inside it, the result is a plain subtraction, so
        // it turns negative once the end date has passed.
        if (SeasonalContentManager.Instance.ActiveTheme == SeasonalContentThemeType.Theme13)
        {
            // Find the time left in the offer
            return SeasonalContentManager.Instance.EndDate - System.DateTime.Now;
        }

        return TimeSpan.Zero;
    }
}
