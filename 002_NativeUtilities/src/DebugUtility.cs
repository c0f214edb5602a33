using UnityEngine;

/// <summary>
/// Logging shorthands for setup checks.
/// </summary>
public static class DebugUtility
{
	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}
