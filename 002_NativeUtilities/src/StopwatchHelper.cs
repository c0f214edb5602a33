using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Times labelled sections of the start-up; with logging enabled, Stop logs how long the section took.
/// </summary>
public static class StopwatchHelper {

	private static readonly Dictionary<string, Stopwatch> s_stopwatches = new Dictionary<string, Stopwatch>();

	public static bool IsStopwatchLoggingEnabled { get; set; }

	public static void Start(string label = "") {
		s_stopwatches[label] = Stopwatch.StartNew();
	}

	public static long Stop(string label = "") {
		Stopwatch stopwatch;
		if (!s_stopwatches.TryGetValue(label, out stopwatch)) {
			return 0;
		}
		stopwatch.Stop();
		s_stopwatches.Remove(label);
		if (IsStopwatchLoggingEnabled) {
			UnityEngine.Debug.Log(string.Format("Stopwatch {0}: {1} ms", label, stopwatch.ElapsedMilliseconds));
		}
		return stopwatch.ElapsedMilliseconds;
	}
}
