using System;

/// <summary>
/// A named countdown on the device clock, kept by TimerManager: it raises its alert when the warning
/// time is left and finishes at zero.
/// </summary>
public class TimerStopwatch {

	public static event Action<string> on_timer_finished_event;
	public static event Action<string> on_timer_alert_reached_event;

	private readonly string m_identifier;
	private readonly TimeSpan m_duration;
	private readonly TimeSpan m_alert_time;
	private DateTime m_end_time;
	private bool m_running = false;
	private bool m_alert_raised = false;

	public TimerStopwatch(string identifier, TimeSpan duration, TimeSpan alert_time, bool show_alert_color) {
		m_identifier = identifier;
		m_duration = duration;
		m_alert_time = alert_time;
		ShowAlertColor = show_alert_color;
	}

	public string Identifier { get { return m_identifier; } }

	public bool ShowAlertColor { get; private set; }

	public bool IsRunning { get { return m_running; } }

	public TimeSpan TimeRemaining {
		get {
			// Before start, and again after finishing, the full duration is reported.
			if (!m_running) {
				return m_duration;
			}
			// Read from the device's local clock, so changing that clock moves the time left.
			TimeSpan remaining = m_end_time - DateTime.Now;
			return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
		}
	}

	/// <summary>
	/// Starts the full duration again.
	/// </summary>
	public void reset() {
		start(m_duration);
	}

	internal void start(TimeSpan remaining) {
		m_end_time = DateTime.Now + remaining;
		m_running = true;
		// A timer started inside the warning time counts its alert as raised, and the alert never
		// fires. For example, 10 seconds left with a 30 second warning gives no alert.
		m_alert_raised = remaining <= m_alert_time;
	}

	internal void update() {
		if (!m_running) {
			return;
		}
		TimeSpan remaining = TimeRemaining;
		if (!m_alert_raised && remaining <= m_alert_time) {
			m_alert_raised = true;
			if (on_timer_alert_reached_event != null) {
				on_timer_alert_reached_event(m_identifier);
			}
		}
		// The alert check comes first, so an update that finds zero left raises the alert before
		// finishing.
		if (remaining <= TimeSpan.Zero) {
			m_running = false;
			if (on_timer_finished_event != null) {
				on_timer_finished_event(m_identifier);
			}
		}
	}
}
