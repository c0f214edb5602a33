using UnityEngine;

/// <summary>
/// Deletes the player's saved game and quits, as it starts (the debug menu's "Delete Data & Quit"):
/// saving is stopped first, and the data is deleted by the last quit listener, after the others
/// (logoff and game time, the metrics heartbeat) have written theirs, so the next start is a new game.
/// </summary>
public class DebugDataWipe : MonoBehaviour
{
	private void Start()
	{
		Main main = FindObjectOfType<Main>();
		if (main != null)
		{
			main.EnableSaving = false;
		}
		SessionManager.OnApplicationQuitEvent += on_application_quit_listener;
		Application.Quit();
	}

	private void on_application_quit_listener()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
}
