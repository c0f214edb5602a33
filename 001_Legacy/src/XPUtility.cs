using UnityEngine;

/// <summary>
/// Reports save data that the current version can't restore (an item group that no longer exists,
/// for example), so the fault shows in the log without stopping the load.
/// </summary>
public static class XPUtility
{
	public static void save_compatibility_error(string message)
	{
		Debug.LogWarning("Save compatibility: " + message);
	}
}
