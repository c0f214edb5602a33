using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the named stopwatch timers: ticks them each frame, and saves the time left on the running
/// ones so that they go on after a restart.
/// </summary>
public static class TimerManager {

	private const string SAVE_KEY_PREFIX = "TimerManager.";

	private static readonly Dictionary<string, TimerStopwatch> s_timers = new Dictionary<string, TimerStopwatch>();
	private static bool s_initialized = false;

	public static void init() {
		if (s_initialized) {
			return;
		}
		s_initialized = true;
		UnityEventManager.Instance.on_unity_update_event += update;
	}

	private static void update(float delta_time) {
		foreach (TimerStopwatch timer in new List<TimerStopwatch>(s_timers.Values)) {
			timer.update();
		}
	}

	public static TimerStopwatch add_stopwatch_timer(string identifier, TimeSpan duration, TimeSpan alert_time, bool autostart = true, bool show_alert_color = false) {
		TimerStopwatch timer = new TimerStopwatch(identifier, duration, alert_time, show_alert_color);
		s_timers[identifier] = timer;
		string key = SAVE_KEY_PREFIX + identifier;
		if (SaveSystemHelper.has_key(key)) {
			timer.start(TimeSpan.FromSeconds(SaveSystem.get_double(key)));
		}
		else if (autostart) {
			timer.reset();
		}
		return timer;
	}

	public static void clear_timer(string identifier) {
		s_timers.Remove(identifier);
		SaveSystemHelper.delete_key(SAVE_KEY_PREFIX + identifier);
	}

	/// <summary>
	/// Saves the running timers and deletes the saves of those that have stopped.
	/// </summary>
	public static void save_data() {
		foreach (TimerStopwatch timer in s_timers.Values) {
			string key = SAVE_KEY_PREFIX + timer.Identifier;
			if (timer.IsRunning) {
				SaveSystem.set_double(key, timer.TimeRemaining.TotalSeconds);
			}
			else if (SaveSystemHelper.has_key(key)) {
				SaveSystemHelper.delete_key(key);
			}
		}
	}
}
