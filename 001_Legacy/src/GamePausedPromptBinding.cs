using UnityEngine;

/// <summary>
/// A tip shown while the player has stopped playing: activate records when the pause began and the
/// delay the tip waited for; the tip goes away when tapped.
/// </summary>
public class GamePausedPromptBinding : MonoBehaviour
{
	public float PauseStartTime { get; private set; }

	public float DelaySeconds { get; private set; }

	public void activate(float pause_start_time, float delay_seconds)
	{
		PauseStartTime = pause_start_time;
		DelaySeconds = delay_seconds;
		gameObject.SetActive(true);
	}

	private void OnClick()
	{
		gameObject.SetActive(false);
	}
}
