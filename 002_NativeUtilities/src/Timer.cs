using System;
using UnityEngine;

/// <summary>
/// A one-shot or repeating timer that its owner ticks with update() each frame, on the real-time
/// clock; its expiration listeners run when the time is up (each interval, when repeating).
/// </summary>
public class Timer {

	private float m_duration = 0f;
	private float m_elapsed = 0f;
	private bool m_repeating = false;
	private bool m_running = false;
	private bool m_expired = false;
	private event Action m_on_expired_event;

	public Timer(string name = null, object owner = null) {
	}

	public void init_one_shot_timer(float seconds, Action on_expired_listener) {
		init(seconds, on_expired_listener, false);
	}

	public void init_repeating_timer(float seconds, Action on_expired_listener) {
		init(seconds, on_expired_listener, true);
	}

	private void init(float seconds, Action on_expired_listener, bool repeating) {
		m_on_expired_event = on_expired_listener;
		m_repeating = repeating;
		reset(seconds);
	}

	public void update() {
		if (!m_running) {
			return;
		}
		m_elapsed += Time.unscaledDeltaTime;
		if (m_elapsed < m_duration) {
			return;
		}
		if (m_repeating && m_duration > 0f) {
			m_elapsed -= m_duration;
		}
		else {
			m_running = false;
			m_expired = true;
		}
		if (m_on_expired_event != null) {
			m_on_expired_event();
		}
	}

	/// <summary>
	/// Starts the time again from zero, keeping the duration.
	/// </summary>
	public void reset() {
		reset(m_duration);
	}

	public void reset(float seconds) {
		m_duration = seconds;
		m_elapsed = 0f;
		m_expired = false;
		m_running = true;
	}

	/// <summary>
	/// Leaves only seconds_remaining on a running one-shot timer, so it expires that much later.
	/// </summary>
	public void force_expiration_of_one_shot_timer(float seconds_remaining = 0f) {
		if (m_running && !m_repeating) {
			m_elapsed = Mathf.Max(m_elapsed, m_duration - seconds_remaining);
		}
	}

	public bool is_expired() {
		return m_expired;
	}

	public float get_remaining_time() {
		return m_running ? Mathf.Max(0f, m_duration - m_elapsed) : 0f;
	}

	public void unsubscribe_expiration_listener(Action on_expired_listener) {
		m_on_expired_event -= on_expired_listener;
	}
}
