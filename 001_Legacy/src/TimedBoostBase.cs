/*
 * Tracks a boost's countdown with two clocks. A wall-clock end time is saved and survives
 * restarts, and an end point on Unity's unscaled time drives the countdown within a session.
 * Triggering adds the default duration. BoostManager's coroutines refresh the remaining time and
 * decide activation, then call on_activate and on_deactivate, which raise the active-changed
 * event.
 */
using System;
using UnityEngine;

public abstract class TimedBoostBase : BoostBase
{
    private static readonly DateTime DEFAULT_DATE_TIME = new DateTime();

    [SerializeField]
    private int m_sort_weight;
    [SerializeField]
    private float m_default_seconds_to_add = 60.0f;
    [SerializeField]
    private bool m_user_extendable = true;

    /// <summary>
    /// Registered in init under the prefix plus IsActive, so IsActive cannot be read before init.
    /// </summary>
    private NamedValueBool m_is_active;

    private DateTime m_end_time;
    private float m_seconds_remaining;
    private float m_end_time_relative;

    private string m_display_default_duration;

    private string m_save_key_end_time;

    protected TimedBoostBase()
    {

    }

    public event Action<bool> on_boost_active_changed_event;

    public int SortWeight { get { return m_sort_weight; } }
    public float DefaultSecondsToAdd { get { return m_default_seconds_to_add; } }
    public float SecondsRemaining { get { return m_seconds_remaining; } }

    public bool IsActive
    {
        get { return m_is_active.Value; }
        private set { m_is_active.Value = value; }
    }

    public bool UserExtendable
    {
        get { return m_user_extendable; }
        private set { m_user_extendable = value; }
    }

    public string DisplayDefaultDuration { get { return m_display_default_duration; } }

    public bool update_is_active()
    {
        // Only reads the stored remaining time, so it relies on update_seconds_remaining, load or
        // add_seconds having refreshed it.
        IsActive = m_seconds_remaining > 0;

        return IsActive;
    }

    public virtual void on_activate()
    {
        if (on_boost_active_changed_event != null)
        {
            on_boost_active_changed_event(true);
        }
    }

    public virtual void on_deactivate()
    {
        if (on_boost_active_changed_event != null)
        {
            on_boost_active_changed_event(false);
        }
    }

    public float update_seconds_remaining()
    {
        m_seconds_remaining = m_end_time_relative - Time.unscaledTime;

        return m_seconds_remaining;
    }

    public void add_seconds(float seconds)
    {
        // Example: with 30 s left, adding 60 moves all three values forward to 90 s left. Once the
        // time has run out, the count restarts from now instead of adding to the old end.
        if (m_seconds_remaining > 0.0f)
        {
            m_end_time = m_end_time.AddSeconds(seconds);

            m_seconds_remaining += seconds;
            m_end_time_relative += seconds;
        }
        else
        {
            m_end_time = DateTime.Now.AddSeconds(seconds);

            m_seconds_remaining = seconds;
            m_end_time_relative = Time.unscaledTime + seconds;
        }
    }

    public void add_time_span(TimeSpan time_span)
    {
        add_seconds((float)time_span.TotalSeconds);
    }

    public void deactivate()
    {
        // Clearing the time does not fire on_deactivate here; BoostManager's next coarse pass sees
        // zero and fires it.
        m_end_time = DEFAULT_DATE_TIME;
        m_seconds_remaining = 0.0f;
        m_end_time_relative = 0.0f;
    }

    public override void trigger()
    {
        add_seconds(m_default_seconds_to_add);
    }

    public override void init()
    {
        m_display_default_duration = DateTimeUtilities.get_formatted_time_span(m_default_seconds_to_add, true);

        m_save_key_end_time = string.Format("{0}{1}{2}", SaveKeyPrefix, DOT, "EndTime");

        m_is_active = NamedValueRegistry.Root.set_bool(string.Format("{0}{1}{2}", SaveKeyPrefix, DOT, "IsActive"), false);
    }

    public override void load()
    {
        m_end_time = SaveSystemHelper.get_date(m_save_key_end_time);
        // Wall-clock time that passed while the game was closed still counts down, and an end time
        // already in the past gives 0.
        m_seconds_remaining = Math.Max(0.0f, (float)(m_end_time - DateTime.Now).TotalSeconds);
        m_end_time_relative = Time.unscaledTime + m_seconds_remaining;
    }

    public override void save()
    {
        SaveSystemHelper.set_date(m_save_key_end_time, m_end_time);
    }
}
