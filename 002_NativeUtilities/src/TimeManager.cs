using System;
using UnityEngine;

/// <summary>
/// The game's clock: the device time, the install date (kept from the first start) and the seconds
/// played, this session and in all.
/// </summary>
public class TimeManager : Singleton<TimeManager> {

	private const string INSTALL_DATE_SAVE_KEY = "TimeManager.InstallDate";
	private const string TOTAL_SECONDS_SAVE_KEY = "TimeManager.TotalSecondsInGame";

	private static float s_session_start_time = 0f;
	private static double s_saved_seconds_in_game = 0d;

	public static DateTime DeviceDate { get { return DateTime.UtcNow; } }

	/// <summary>
	/// The device's time in seconds since 1970 (UTC).
	/// </summary>
	public static double DeviceCurrentTime { get { return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds; } }

	public static DateTime InstallDate { get { return SaveSystemHelper.get_date(INSTALL_DATE_SAVE_KEY, DateTime.Now); } }

	public static float SecondsCurrentSession { get { return Time.realtimeSinceStartup - s_session_start_time; } }

	public static float TotalSecondsInGame { get { return (float)s_saved_seconds_in_game + SecondsCurrentSession; } }

	public static float SecondsInGame { get { return (float)(DateTime.Now - InstallDate).TotalSeconds; } }

	public static float SecondsUntilMidnight { get { return (float)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds; } }

	public void initialize() {
		if (!SaveSystemHelper.has_key(INSTALL_DATE_SAVE_KEY)) {
			SaveSystemHelper.set_date(INSTALL_DATE_SAVE_KEY, DateTime.Now);
		}
		s_saved_seconds_in_game = SaveSystem.get_double(TOTAL_SECONDS_SAVE_KEY);
		s_session_start_time = Time.realtimeSinceStartup;
	}

	public void save() {
		s_saved_seconds_in_game = TotalSecondsInGame;
		s_session_start_time = Time.realtimeSinceStartup;
		SaveSystem.set_double(TOTAL_SECONDS_SAVE_KEY, s_saved_seconds_in_game);
	}
}
