/*
 * Offer pack that is only shown within a fixed date window read from two A/B string variables at
 * init. Activation needs the base requirements, that date window, and the seasonal content manager
 * reporting content ready for the active range. The time left until the window's end is cached and
 * refreshed on init, on activate and on each read of TimeRemainingText. DefaultDuration hands that
 * cached value to the base pack, and deactivation resets the pack.
 */
using System;
using UnityEngine;

public class SeasonalEventPack : OfferPackBase
{
    /// <summary>
    /// Keys looked up through ABVariables.get_string in init; each value must parse as a DateTime.
    /// </summary>
    [SerializeField] private string m_seasonal_event_start_date_leanplum_id;
    [SerializeField] private string m_seasonal_event_end_date_leanplum_id;

    private TimeSpan m_time_left_in_seasonal_event = TimeSpan.Zero;

    /// <summary>
    /// Both stay DateTime.MinValue if parsing fails, and with an end of MinValue the window check
    /// can never be true, so the pack cannot activate.
    /// </summary>
    private DateTime m_fixed_start_date = DateTime.MinValue;
    private DateTime m_fixed_end_date = DateTime.MinValue;

    public override string Title
    {
        get
        {
            // Falls back to a generic title when no seasonal content is current; otherwise a
            // HolidayName of X gives "X Pack".
            if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent == null)
            {
                return "Holiday Pack";
            }

            return string.Format("{0} Pack", MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent.HolidayName);
        }
    }

    public override bool IsActivationRequirementMet
    {
        get
        {
            return base.IsActivationRequirementMet && IsActivationRequirementDateMet && MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsContentReadyForActiveDateRange;
        }
    }

    public override string[] RequirementsDebugInfo
    {
        get
        {
            string[] arr = {
                string.Format("Date Req Met: {0}", IsActivationRequirementDateMet ? "T" : "F"),
                string.Format("IsContentReady: {0}", MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsContentReadyForActiveDateRange ? "T" : "F"),
                string.Format("IsReadyRequirementMet: {0}", IsReadyRequirementMet ? "T" : "F"),
                string.Format("Fixed Start Date: {0}", m_fixed_start_date),
                string.Format("Fixed End Date: {0}", m_fixed_end_date)
            };

            return arr;
        }
    }

    private bool IsActivationRequirementDateMet
    {
        get
        {
            // Half-open window: true from the start instant up to, but not including, the end
            // instant.
            return m_fixed_start_date <= DateTime.Now && DateTime.Now < m_fixed_end_date;
        }
    }

    public override TimeSpan DefaultDuration
    {
        get
        {
            if (IsWaitingForActivation)
            {
                return TimeSpan.Zero;
            }

            return m_time_left_in_seasonal_event;
        }
    }

    public override string TimeRemainingText
    {
        get
        {
            // Reading the text also refreshes the cached time left, so DefaultDuration follows the
            // clock each time this is read.
            m_time_left_in_seasonal_event = get_time_left_in_seasonal_event();

            // Hours are not capped at 24: 1 day 2 h 3 min 4 s gives TotalHours 26.05, floored to
            // 26, so the text is 26:03:04.
            return string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(m_time_left_in_seasonal_event.TotalHours), m_time_left_in_seasonal_event.Minutes, m_time_left_in_seasonal_event.Seconds);
        }
    }

    public override bool IsEnabled
    {
        get
        {
            return MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsEnabled;
        }
    }

    public override DateTime NextActivationDate
    { 
        get { return m_fixed_start_date; }
    }

    public override void init()
    {
        //Load the time range for showing the seasonal event pack
        string start_date_str = ABVariables.get_string(m_seasonal_event_start_date_leanplum_id, new DateTime().ToString());
        string end_date_str = ABVariables.get_string(m_seasonal_event_end_date_leanplum_id, new DateTime().ToString());
        DateTime.TryParse(start_date_str, out m_fixed_start_date);
        DateTime.TryParse(end_date_str, out m_fixed_end_date);

        //Initialize, duration, and register events
        m_time_left_in_seasonal_event = get_time_left_in_seasonal_event();

        base.init();

        SeasonalContentManager.on_phase_changed_event += on_seasonal_content_phase_changed_listener;

        //If the pack is not waiting for activation but its timer has already expired, reset to get the pack in the correct state.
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
        m_time_left_in_seasonal_event = get_time_left_in_seasonal_event();
    }

    public override void deactivate()
    {
        base.deactivate();

        reset();
    }

    private TimeSpan get_time_left_in_seasonal_event()
    {
        if (IsActivationRequirementDateMet)
        {
            return m_fixed_end_date - DateTime.Now;
        }

        return TimeSpan.Zero;
    }
}
