using UnityEngine;

/// <summary>
/// The jackpot machine's first-time tutorial: its prompt shows when the machine starts, until the
/// player has seen it.
/// </summary>
public class JackpotTutorialManager : MonoBehaviourSingleton<JackpotTutorialManager>
{
	[SerializeField]
	private TutorialPrompt m_intro_prompt = null;

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		if (m_intro_prompt == null)
		{
			return;
		}
		MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_intro_prompt);
		MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_intro_prompt);
	}
}
