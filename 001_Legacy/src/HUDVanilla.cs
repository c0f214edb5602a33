using UnityEngine;

public class HUDVanilla : MonoBehaviour
{
	private void Awake()
	{
		HUDManager.on_menu_screen_changed_event += on_menu_screen_changed_listener;
		
		load_hud();
	}

	private void OnDestroy()
	{
		HUDManager.on_menu_screen_changed_event -= on_menu_screen_changed_listener;
	}
	
	private void load_hud()
	{
		// If the loader returns null, the previous HUD has already been destroyed, so nothing is
		// shown and the indicator flag keeps its old value.
		m_current_hud = m_hud_layout_new_menu_and_dual_toast_loader.load();
		if (m_current_hud == null)
		{
			return;
		}
		
		CoinDropIndicatorConfig config = m_current_hud.GetComponent<CoinDropIndicatorConfig>();
		// False when the layout has no CoinDropIndicatorConfig.
		NamedValueRegistry.Root.set_bool("HUDVanilla.HasCoinDropIndicator", config != null && config.HasCoinDropLimiter);
	}
	
	// if we ever change the HUD layout, this is where we want to recreate it and make any necessary changes to it
	private void on_menu_screen_changed_listener()
	{
		Destroy(m_current_hud);
		// Reloading is deferred because Destroy only takes effect at the end of the frame.
		GameHelper.wait_to_call(this, load_hud, 0f);
	}

	[SerializeField] private ResourceLoader m_hud_layout_new_menu_and_dual_toast_loader = null;
	
	private GameObject m_current_hud;
}
