using UnityEngine;

/// <summary>
/// The game's log filter: messages below LogLevel are dropped.
/// </summary>
public static class DebugManager {

	public static LogLevel LogLevel { get; set; } = LogLevel.Info;

	public static void log(string message, LogLevel level = LogLevel.Info) {
		if (level < LogLevel || LogLevel == LogLevel.Removed) {
			return;
		}
		switch (level) {
			case LogLevel.Error:
				Debug.LogError(message);
				break;
			case LogLevel.Warning:
				Debug.LogWarning(message);
				break;
			default:
				Debug.Log(message);
				break;
		}
	}
}
