/*
 * Shows and hides the coin count prompt by setting a named boolean in the root registry, loading
 * or unloading the selected prefab and hiding the tap-here hint while the prompt is up. Clicks
 * arrive through the callback registry under "ButtonClicked", and both a click and the hardware
 * back button go to deactivate.
 */
using UnityEngine;

public class CoinCountPromptBinding : MonoBehaviour, ICallbackRegistry
{
	[SerializeField] private LeanplumResourceSelector m_you_have_coins_resource_selector;

	private NamedValueBool m_visible;
	
	private CallbackRegistry m_callbacks = new CallbackRegistry();

	void ICallbackRegistry.register_callback(string name, CallbackRegistryDelegate callback)
	{
		m_callbacks.register_callback(name, callback);
	}

	bool ICallbackRegistry.call(string name, int index, GameObject game_object)
	{
		return m_callbacks.call(name, index, game_object);
	}

	public bool Visible
	{
		get { return m_visible.Value; }
		private set { m_visible.Value = value; }
	}
	
	private void Awake()
	{
		// Awake creates the flag as false; Visible reads and writes this same object, so Visible
		// must not be used before Awake has run.
		m_visible = NamedValueRegistry.Root.set_bool("CoinCountPrompt.Visible", false);

		m_callbacks.register_callback("ButtonClicked", button_clicked);
	}

	public void activate()
	{
		// Load the correct version of the popup.
		if (m_you_have_coins_resource_selector != null)
		{
			// Load the corret prefab (simple or super)
			m_you_have_coins_resource_selector.Loader.load();
		}
		
		// Hide please tap prompt
		MonoBehaviourSingleton<HUDManager>.Instance.TapHereHidden = true;
		
		// Set last, after the prefab is loaded and the tap hint is hidden.
		Visible = true;		
	}

	public void deactivate()
	{
		if (m_you_have_coins_resource_selector != null)
		{
			// Unload both versions.
			m_you_have_coins_resource_selector.Loader.unload();
		}

		// Show please tap prompt
		MonoBehaviourSingleton<HUDManager>.Instance.TapHereHidden = false;

		Visible = false;
	}

	/// <summary>
	/// The index and button are ignored; any registered click closes the prompt.
	/// </summary>
	private void button_clicked(int index, GameObject button)
	{
		deactivate();
	}

	public void hardware_back_button_up()
	{
		deactivate();
	}
}
