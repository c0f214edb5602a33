using System;
using UnityEngine;

/// <summary>
/// Turns the engine's pause, resume and quit into the game's session events. A resume starts a new
/// session unless start_new_session_on_resume was cleared (as while an ad is showing); a new session
/// first raises OnNewSessionCleanUpEvent.
/// </summary>
public class SessionManager : MonoBehaviourSingleton<SessionManager> {

	public static bool start_new_session_on_resume = true;

	private static Action<bool> s_on_application_pause_event;
	private static Action<bool> s_on_application_resume_event;
	private static Action s_on_application_quit_event;
	private static Action s_on_new_session_clean_up_event;

	public static float TotalSecondsInGame {
		get { return TimeManager.TotalSecondsInGame; }
	}

	/// <summary>
	/// The argument says whether the next resume starts a new session.
	/// </summary>
	public static event Action<bool> OnApplicationPauseEvent {
		add { listen(); s_on_application_pause_event += value; }
		remove { s_on_application_pause_event -= value; }
	}

	/// <summary>
	/// The argument says whether this resume starts a new session.
	/// </summary>
	public static event Action<bool> OnApplicationResumeEvent {
		add { listen(); s_on_application_resume_event += value; }
		remove { s_on_application_resume_event -= value; }
	}

	public static event Action OnApplicationQuitEvent {
		add { listen(); s_on_application_quit_event += value; }
		remove { s_on_application_quit_event -= value; }
	}

	public static event Action OnNewSessionCleanUpEvent {
		add { listen(); s_on_new_session_clean_up_event += value; }
		remove { s_on_new_session_clean_up_event -= value; }
	}

	private static void listen() {
		listen_for_application_events(Instance);
	}

	/// <summary>
	/// The engine sends its messages to components only: the manager's component must be in the
	/// scene (Instance creates it when the scene has none).
	/// </summary>
	public static void listen_for_application_events(MonoBehaviour receiver) {
		if (receiver == null) {
			Debug.LogError("No component to receive the application events");
		}
	}

	private void Awake() {
		Instance = this;
	}

	private void OnApplicationPause(bool paused) {
		if (paused) {
			if (s_on_application_pause_event != null) {
				s_on_application_pause_event(start_new_session_on_resume);
			}
			return;
		}
		bool new_session = start_new_session_on_resume;
		start_new_session_on_resume = true;
		if (new_session && s_on_new_session_clean_up_event != null) {
			s_on_new_session_clean_up_event();
		}
		if (s_on_application_resume_event != null) {
			s_on_application_resume_event(new_session);
		}
	}

	private void OnApplicationQuit() {
		if (s_on_application_quit_event != null) {
			s_on_application_quit_event();
		}
	}
}
