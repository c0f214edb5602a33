/*
 * Polls reachability on the unscaled clock and raises the event only when the state flips.
 */
using System;
using UnityEngine;

/// <summary>
/// Whether the device is online; OnConnectedEvent is raised when that changes (checked once a second).
/// </summary>
public class NetworkStateManager : MonoBehaviourSingleton<NetworkStateManager> {

	private const float CHECK_INTERVAL_SECONDS = 1f;

	private static Action<bool> s_on_connected_event;
	private bool m_was_connected;
	private float m_next_check_time;

	public static bool isConnected {
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	public static event Action<bool> OnConnectedEvent {
		add {
			// Reading Instance creates the component if the scene has none, so Update runs and the
			// event can fire.
			SessionManager.listen_for_application_events(Instance);
			s_on_connected_event += value;
		}
		remove {
			s_on_connected_event -= value;
		}
	}

	private void Awake() {
		Instance = this;
		// This sets the baseline, so start-up raises no event.
		m_was_connected = isConnected;
	}

	private void Update() {
		// Unscaled time keeps the checks going while Time.timeScale is 0.
		if (Time.unscaledTime < m_next_check_time) {
			return;
		}
		m_next_check_time = Time.unscaledTime + CHECK_INTERVAL_SECONDS;
		bool connected = isConnected;
		if (connected != m_was_connected) {
			m_was_connected = connected;
			if (s_on_connected_event != null) {
				s_on_connected_event(connected);
			}
		}
	}
}
