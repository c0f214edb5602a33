/*
 * Shows a centered popup when the regen limit bonus rises and re-raises that popup's completion as
 * a static event, both only while the level-up toast is disabled. init must run first, to hook
 * both listeners and to create the shared named quantity value.
 */
using System;
using UnityEngine;

public class LevelBonusManagerUI : MonoBehaviourSingleton<LevelBonusManagerUI>
{
	public const string PLUS_ONE_REGEN_POPUP = "PlusOneRegenLimit";

	public static event Action on_plus_one_regen_popup_complete_event;

	private NamedValueInt m_level_regen_quantity = null;

	public void init()
	{
		StopwatchHelper.Start();
		m_level_regen_quantity = NamedValueRegistry.Root.set_int("LevelRegenPopUp.Quantity", 1);
		LevelBonusManager.on_regen_limit_bonus_increase_event += on_regen_limit_bonus_increase_listener;
		PopupManager.on_popup_complete_event += popup_complete_listener;
		StopwatchHelper.Stop();
	}

	/// <summary>
	/// The current and previous bonus values passed in are not used; only the fact of an increase
	/// matters.
	/// </summary>
	private void on_regen_limit_bonus_increase_listener(int current_regen_limit_bonus, int previous_regen_limit_bonus)
	{
		// Show the popup.
		if (!MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled)
		{
			m_level_regen_quantity.Value = 1; // This popup is for a one increase only. 
			MonoBehaviourSingleton<PopupManager>.Instance.request_popup(false, PopupManager.PopupLocations.Center, PLUS_ONE_REGEN_POPUP, "Generic");
		}
	}

	private void popup_complete_listener(string popup_id)
	{
		// Mirrors the check in the increase listener, so the completion event fires only in the
		// mode where this class could have requested the popup.
		if (MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled)
		{
			return;
		}
		
		// Completions of any other popup id are ignored.
		if (popup_id == PLUS_ONE_REGEN_POPUP && on_plus_one_regen_popup_complete_event != null)
		{
			on_plus_one_regen_popup_complete_event();
		}
	}

	void Awake()
	{
		Instance = this;
	}
}
