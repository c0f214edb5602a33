using System;
using UnityEngine;

/// <summary>
/// Marks milestones for an automated test run: with the app started with "-automation", each
/// milestone is logged with the "Automation:" prefix the test harness reads.
/// </summary>
public class Automation : Singleton<Automation> {

	public bool IsEnabled { get; set; } = Array.IndexOf(Environment.GetCommandLineArgs(), "-automation") >= 0;

	public static void log(string message) {
		if (Instance.IsEnabled) {
			Debug.Log("Automation: " + message);
		}
	}
}
