using System;
using UnityEngine;

/// <summary>
/// Logging helpers for faults that a build should report with where they came from.
/// </summary>
public static class BuildUtil
{
	public static void LogErrorAndCallStack(string message)
	{
		Debug.LogError(message + "\n" + Environment.StackTrace);
	}
}
