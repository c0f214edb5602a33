/*
 * Loads the selected shake prompt prefab and activates the first starting prompt found among its
 * children, including inactive ones. Once a starting prompt is activated, m_has_activated blocks
 * any later load, and deactivate unloads the prefab without clearing that flag.
 */
using UnityEngine;

public class ShakePromptParent : MonoBehaviour
{
	[SerializeField] private LeanplumResourceSelector m_shake_resource_selector;

	private bool m_has_activated = false;

	public void activate()
	{
		// Show the prompt.
		if (m_shake_resource_selector != null && !m_has_activated)
		{
			GameObject prompt = m_shake_resource_selector.Loader.load();
			ShakePromptBinding[] prompts = prompt.GetComponentsInChildren<ShakePromptBinding>(true); 
			for (int i = 0; i < prompts.Length; i++)
			{
				if (prompts[i].IsStartingPrompt)
				{
					// Set only when a starting prompt is found, so a prefab without one is loaded
					// again on the next call.
					m_has_activated = true;
					prompts[i].activate();
					break;
				}
			}
		}

	}

	public void deactivate()
	{
		if (m_shake_resource_selector != null)
		{
			m_shake_resource_selector.Loader.unload();
		}
	}
}
