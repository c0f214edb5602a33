/// <summary>
/// Keeps the time played: the seconds of the session are added to the saved total whenever the app
/// is paused or quit.
/// </summary>
public static class GameTimeTracking {

	private static bool s_initialized = false;

	public static void init() {
		if (s_initialized) {
			return;
		}
		s_initialized = true;
		SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
		SessionManager.OnApplicationQuitEvent += save;
	}

	private static void on_application_pause_listener(bool start_new_session_on_resume) {
		save();
	}

	private static void save() {
		TimeManager.Instance.save();
	}
}
