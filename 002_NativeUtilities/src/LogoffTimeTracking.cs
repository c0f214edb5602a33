using System;

/// <summary>
/// When the player last left the game: saved under "logoff_time" each time the app is paused or
/// quit, and read back when it resumes or starts again.
/// </summary>
public class LogoffTimeTracking : Singleton<LogoffTimeTracking> {

	public const string LOGOFF_TIME_SAVE_KEY = "logoff_time";

	private bool m_initialized = false;

	public DateTime LogoffTime { get; private set; }

	public void init() {
		LogoffTime = TimeUtility.get_date_from_key(LOGOFF_TIME_SAVE_KEY, DateTime.Now);
		if (m_initialized) {
			return;
		}
		m_initialized = true;
		SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
		SessionManager.OnApplicationQuitEvent += save_logoff_time;
		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
	}

	private void on_application_pause_listener(bool start_new_session_on_resume) {
		save_logoff_time();
	}

	private void on_application_resume_listener(bool start_new_session) {
		LogoffTime = TimeUtility.get_date_from_key(LOGOFF_TIME_SAVE_KEY, DateTime.Now);
	}

	private void save_logoff_time() {
		TimeUtility.save_date_with_key(LOGOFF_TIME_SAVE_KEY, DateTime.Now);
	}
}
