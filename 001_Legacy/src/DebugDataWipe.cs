using UnityEngine;

/// <summary>
/// Deletes the player's saved game and quits, as it starts (the debug menu's "Delete Data & Quit"):
/// saving is stopped first, so the quit does not write the game back.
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
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Application.Quit();
	}
}
