using System;
using UnityEngine;

/// <summary>
/// One tutorial prompt for TutorialManager: the prefab it shows, the key that remembers it was shown
/// (none: remembered for the session only), and what the game stops while it shows.
/// </summary>
[Serializable]
public class TutorialPrompt
{
	[SerializeField] private ResourceID m_resource_id = new ResourceID();
	[SerializeField] private string m_save_key = string.Empty;
	[SerializeField] private bool m_pause = true;
	[SerializeField] private bool m_clear_and_disable_popups = true;
	[SerializeField] private bool m_turn_off_ads_while_shown = false;
	[SerializeField] private bool m_allow_hardware_buttons_when_shown = false;
	[SerializeField] private bool m_main_screen_no_dialogs_only = false;

	public Action on_dismiss_callback;

	public ResourceID ResourceId
	{
		get { return m_resource_id; }
		set { m_resource_id = value; }
	}

	public string SaveKey
	{
		get { return m_save_key; }
		set { m_save_key = value; }
	}

	public bool Pause
	{
		get { return m_pause; }
		set { m_pause = value; }
	}

	public bool ClearAndDisablePopups
	{
		get { return m_clear_and_disable_popups; }
		set { m_clear_and_disable_popups = value; }
	}

	public bool TurnOffAdsWhileShown
	{
		get { return m_turn_off_ads_while_shown; }
		set { m_turn_off_ads_while_shown = value; }
	}

	public bool AllowHardwareButtonsWhenShown
	{
		get { return m_allow_hardware_buttons_when_shown; }
		set { m_allow_hardware_buttons_when_shown = value; }
	}

	public bool MainScreenNoDialogsOnly
	{
		get { return m_main_screen_no_dialogs_only; }
		set { m_main_screen_no_dialogs_only = value; }
	}

	/// <summary>
	/// Set when the game asks for the prompt; it is shown once the player is ready.
	/// </summary>
	public bool ShowIfReady { get; set; }
}
