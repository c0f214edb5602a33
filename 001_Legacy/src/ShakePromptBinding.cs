/*
 * One prompt in a chain of shake prompts: activate shows it, and a click hides it and activates
 * the linked next prompt. The starting prompt shows only once, because it saves a flag the first
 * time and returns early once that flag is set.
 */
using UnityEngine;

public class ShakePromptBinding : MonoBehaviour
{
	private const string SHAKE_TUTORIAL_PLAYED_PLAYER_PREF = "shake_tutorial";
	private const int SHAKE_TUTORIAL_HAS_BEEN_DISPLAYED = 1;

	[SerializeField] private bool m_is_starting_prompt;
	[SerializeField] private ShakePromptBinding m_next_shake_prompt;
	
	public bool IsStartingPrompt
	{
		get { return m_is_starting_prompt; }
	}

	public void activate()
	{
		if (m_is_starting_prompt)
		{
			// Check if shake tutorial has been played.
			if (SaveSystemHelper.get_int(SHAKE_TUTORIAL_PLAYED_PLAYER_PREF, 0) == SHAKE_TUTORIAL_HAS_BEEN_DISPLAYED)
			{
				return;
			}
			
			// The flag is saved before the prompt is shown, so it counts as seen even if it is
			// never clicked.
			SaveSystemHelper.set_int(SHAKE_TUTORIAL_PLAYED_PLAYER_PREF, SHAKE_TUTORIAL_HAS_BEEN_DISPLAYED);
		}

		gameObject.SetActive(true);
	}

	private void OnClick()
	{
		gameObject.SetActive(false);
		
		if (m_next_shake_prompt != null)
		{
			m_next_shake_prompt.activate();
		}
	}
}
