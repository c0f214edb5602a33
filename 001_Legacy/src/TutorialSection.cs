/*
 * Runs an ordered list of tutorial screens one at a time, each described by a TutorialDescription
 * that sets when the screen appears and what dismisses it. play_next_tutorial_in_section either
 * shows the current screen at once or waits for a coin landing, coin collection or prize
 * collection, and then subscribes the listener for its close event. Closing goes through
 * tutorial_screen_finished, which pays coins, advances the index and plays the next screen. The
 * static loader and named object map are shared by all sections and need set_handlers to have run
 * first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TutorialSection : MonoBehaviour
{
	[SerializeField] private TutorialDescription[] m_tutorial_objects;
	[SerializeField] private bool m_do_not_reload_if_quit_early;
	[SerializeField] private GameObject[] m_common_objects;

	[SerializeField] private GameObject[] m_non_ipad_objects;
	[SerializeField] private GameObject[] m_ipad_objects;

	[System.Serializable]
	private class TutorialDescription
	{
		public GameObject m_tutorial_screen_object;
		public bool m_pause_while_active;
		public bool m_disable_scrolling_while_active;
		public bool m_disable_hardware_back_button_while_active;
		public bool m_spin_prizes;
		public bool m_close_after_coin_drop;
		/// <summary>
		/// ScreenType.None means no screen-change close trigger.
		/// </summary>
		public ScreenType m_close_after_change_to_screen;
		public string m_close_after_dialog_opened = string.Empty;
		public bool m_activate_after_coin_land;
		public bool m_activate_after_coin_collected;
		public bool m_activate_after_prize_collected;
		public string m_collection_to_scroll_to_on_activate = string.Empty;
		public bool m_go_to_main_after_dismiss;
		/// <summary>
		/// Zero or less pays nothing on dismiss.
		/// </summary>
		public int m_coins_gained_on_dismiss;
		/// <summary>
		/// Names are looked up in the shared map, and names missing from it are skipped; both
		/// arrays are iterated without null checks, so they must exist, even if empty.
		/// </summary>
		public string[] m_additional_objects_to_enable;
		public string[] m_additional_objects_to_disable;
	}

	/// <summary>
	/// Iterated without a null check when the section deactivates and in the drop and screen-change
	/// listeners, so set_handlers must supply it before any section plays.
	/// </summary>
	private static Dictionary<string, GameObject> s_additional_tutorial_objects_mapping;
	private static ResourceLoader s_prizes_screen_loader = null;

	/// <summary>
	/// Static, so a subscriber hears screen activations from every section.
	/// </summary>
	public static event System.Action s_current_selection_activated_event;
	public event System.Action m_tutorial_section_complete_event;

	/// <summary>
	/// Static copy of the current screen's m_spin_prizes; cleared whenever the section deactivates.
	/// </summary>
	public static bool IsPrizeRotating { get; private set; }

	private int m_current_tutorial_index = 0;
	/// <summary>
	/// False from each play call until the screen really shows; while it is false the screen and
	/// dialog listeners ignore events, so nothing fired during a delayed activation closes the
	/// screen early.
	/// </summary>
	private bool m_screen_activated = false;

	public bool IsTutorialScreenShowing
	{
		get { return m_screen_activated; }
	}

	public bool DontReloadIfQuitEarly
	{
		get { return m_do_not_reload_if_quit_early; }
	}

	public static void set_handlers(ResourceLoader prizes_screen_loader, 
		Dictionary<string, GameObject> additional_tutorial_objects)
	{
		s_prizes_screen_loader = prizes_screen_loader;
		s_additional_tutorial_objects_mapping = additional_tutorial_objects;
	}

	// Returns false when all tutorials in the section are done
	public bool play_next_tutorial_in_section()
	{
		// This check runs first because deactivation and activation both pause or unpause the
		// current machine.
		if (!MachineProxy.HasCurrentMachine)
		{
			// Can't do anything without a machine. Return false to dismiss this section early.
			return false;
		}

		// When tutorial_screen_finished has stepped past the last entry, the else branch below
		// ends the section.
		if (m_tutorial_objects.is_index_valid(m_current_tutorial_index))
		{
			var current_tutorial = m_tutorial_objects[m_current_tutorial_index];
			
			m_screen_activated = false;
			set_ipad_objects_active();
			
			if (current_tutorial.m_activate_after_coin_land)
			{
				// Enabling tutorial after this event
				CoinLandingTrigger.on_coin_landed_event += on_coin_landed_listener;
				// While it waits for the trigger, everything is hidden and unpaused; the listener
				// unsubscribes on its first event and then shows the screen.
				deactivate_tutorials_in_section();
			}
			else if (current_tutorial.m_activate_after_coin_collected)
			{
				// Enabling tutorial after this event
				CoinManager.on_coin_collected_event += coin_collected_event_listener;
				deactivate_tutorials_in_section();
			}
			else if (current_tutorial.m_activate_after_prize_collected)
			{
				// Enabling tutorial after this event
				CollectionsManager.on_prize_collected_event += prize_collected_event_listener;
				deactivate_tutorials_in_section();
			}
			else
			{
				// Start displaying the screen immediately.
				activate_tutorial_in_section();
			}

			// Detecting what event will dismiss the tutorial
			if (current_tutorial.m_close_after_coin_drop)
			{
				// Coin drop close: hides the tap hint and tracks screen changes, so the blinking
				// objects hide on the quit screen until a coin drops.
				MonoBehaviourSingleton<HUDManager>.Instance.TapHereHidden = true;
				Menus.on_before_screen_change_event += on_before_screen_change_listener;
				CoinDropSystem.coin_drop_event += coin_drop_event_listener;
			}
			else if (current_tutorial.m_close_after_change_to_screen != ScreenType.None)
			{
				// Fires on every screen change, but the listener acts only on the configured
				// screen.
				Menus.on_after_screen_change_event += on_after_screen_change_listener;
			}
			else if (!string.IsNullOrEmpty(current_tutorial.m_close_after_dialog_opened))
			{
				DialogManager.on_dialog_opened_event += on_after_dialog_opened_listener;
			}
			
			// Success
			return true;
		}
		else
		{
			// All Done
			deactivate_tutorials_in_section();
			// Fires once, after everything is hidden, when the index has run past the end.
			if (m_tutorial_section_complete_event != null)
			{
				m_tutorial_section_complete_event();
			}
			return false;
		}		
	}

	// Enable and Disable the objects specified to be enabled or disabeld
	private void enable_and_disable_objects_for_current_tutorial(TutorialDescription current_tutorial)
	{
		foreach (var enable in current_tutorial.m_additional_objects_to_enable)
		{
			GameObject obj = null;
			if (s_additional_tutorial_objects_mapping.TryGetValue(enable, out obj))
			{
				obj.SetActive(true);
			}
		}
		
		foreach (var disable in current_tutorial.m_additional_objects_to_disable)
		{
			GameObject obj = null;
			if (s_additional_tutorial_objects_mapping.TryGetValue(disable, out obj))
			{
				obj.SetActive(false);
			}
		}
	}
	
	// Returns the next tutorial. Returns false when we are at the last one.
	public bool tutorial_screen_finished()
	{
		// Reads the entry at the current index before advancing, so call this only while a screen
		// is current; for example, at index 2 of 3 it pays that entry's coins, moves to 3, and the
		// play call ends the section.
		if (m_tutorial_objects[m_current_tutorial_index].m_coins_gained_on_dismiss > 0)
		{
			MonoBehaviourSingleton<CoinManager>.Instance.add_coin_to_player(m_tutorial_objects[m_current_tutorial_index].m_coins_gained_on_dismiss, PlayerResourceChangeSource.Tutorial);
		}

		if (m_tutorial_objects[m_current_tutorial_index].m_go_to_main_after_dismiss)
		{
			// Switches to Main without animation before the next screen is chosen.
			Menus.set_screen(ScreenType.Main, animate:false);	
		}

		m_current_tutorial_index++;
		return play_next_tutorial_in_section();
	}

	private void deactivate_tutorials_in_section()
	{
		// Undoes what activation may have set: game speed, scrolling, back button, every screen
		// and shared object, prize spin and machine pause.
		MonoBehaviourSingleton<Main>.Instance.GameSpeed.resume_default_game_speed();
		ScrollingPanel.IsScrollingDisabled = false;
		MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.IsBackButtonEnabled = true;

		for (int i = 0; i < m_tutorial_objects.Length; i++)
		{
			m_tutorial_objects[i].m_tutorial_screen_object.SetActive(false);	
		}

		foreach (var kvp in s_additional_tutorial_objects_mapping)
		{
			kvp.Value.SetActive(false);	
		}
		
		IsPrizeRotating = false;
		MachineProxy.CurrentMachine.pause(false);
		set_common_objects_active(false);
	}

	private void activate_tutorial_in_section()
	{
		gameObject.SetActive(true);

		if (m_tutorial_objects[m_current_tutorial_index].m_pause_while_active)
		{
			// Freezes scaled time while the screen is up.
			Time.timeScale = 0;
		}

		if (m_tutorial_objects[m_current_tutorial_index].m_disable_scrolling_while_active)
		{
			ScrollingPanel.IsScrollingDisabled = true;
		}

		// Always written, so a screen without the flag turns the back button back on.
		MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.IsBackButtonEnabled = !m_tutorial_objects[m_current_tutorial_index].m_disable_hardware_back_button_while_active;

		IsPrizeRotating = m_tutorial_objects[m_current_tutorial_index].m_spin_prizes;
		
		for (int i = 0; i < m_tutorial_objects.Length; i++)
		{
			// Shows only the current screen and hides the others.
			m_tutorial_objects[i].m_tutorial_screen_object.SetActive(i == m_current_tutorial_index);	
		}

		if (!string.IsNullOrEmpty(m_tutorial_objects[m_current_tutorial_index].m_collection_to_scroll_to_on_activate))
		{
			var scrolling_panel = s_prizes_screen_loader.GetComponentInChildren<ScrollingPanel>();
			// A missing panel silently skips the scroll.
			if (scrolling_panel != null)
			{
				scrolling_panel.move_to_target(m_tutorial_objects[m_current_tutorial_index].m_collection_to_scroll_to_on_activate);
			}
		}

		MachineProxy.CurrentMachine.pause();
		set_common_objects_active(true);

		enable_and_disable_objects_for_current_tutorial(m_tutorial_objects[m_current_tutorial_index]);

		// Set only after setup, so the close listeners act only once the screen is fully shown.
		m_screen_activated = true;

		if (s_current_selection_activated_event != null)
		{
			s_current_selection_activated_event();
		}
	}

	// We start displaying the current tutorial after this event.
	private void on_coin_landed_listener()
	{
		// Unsubscribing before activating makes the listener run once per screen.
		CoinLandingTrigger.on_coin_landed_event -= on_coin_landed_listener;
		activate_tutorial_in_section();
	}

	// We start displaying the current tutorial after this event.
	private void coin_collected_event_listener(Coin arg1, int arg2, bool arg3)
	{
		CoinManager.on_coin_collected_event -= coin_collected_event_listener;
		activate_tutorial_in_section();
	}

	// We start displaying the current tutorial after this event.
	private void prize_collected_event_listener(ItemCollectable prize, int xp_earned, bool rescued_from_gutter)
	{
		CollectionsManager.on_prize_collected_event -= prize_collected_event_listener;
		activate_tutorial_in_section();
	}
	
	// Listener for coin drop. Dismisses the current tutorial.
	private void coin_drop_event_listener(Coin coin)
	{
		CoinDropSystem.coin_drop_event -= coin_drop_event_listener;
		
		// Stops the blink on every shared object that has one before the screen finishes.
		foreach (var kvp in s_additional_tutorial_objects_mapping)
		{
			BlinkPulseOnEnable blink_pulse = kvp.Value.GetComponent<BlinkPulseOnEnable>();
			if (blink_pulse != null)
			{
				blink_pulse.disable();
			}
		}

		// The quit-screen hiding is only needed until the drop, so it is removed here too.
		Menus.on_before_screen_change_event -= on_before_screen_change_listener;
		
		tutorial_screen_finished();
	}

	// Listener that handles hidding and showing additional
	private void on_before_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool screen_was_forced_to_changed)
	{
		// Entering the quit screen hides the blinking objects and leaving it shows them again;
		// other screen changes do nothing.
		if (new_screen == ScreenType.Quit)
		{
			foreach (var kvp in s_additional_tutorial_objects_mapping)
			{
				BlinkPulseOnEnable blink_pulse = kvp.Value.GetComponent<BlinkPulseOnEnable>();
				if (blink_pulse != null)
				{
					blink_pulse.hide(true);
				}
			}
		}
		
		if (old_screen == ScreenType.Quit)
		{
			foreach (var kvp in s_additional_tutorial_objects_mapping)
			{
				BlinkPulseOnEnable blink_pulse = kvp.Value.GetComponent<BlinkPulseOnEnable>();
				if (blink_pulse != null)
				{
					blink_pulse.hide(false);
				}
			}
		}
	}
	
	// Listener that dimisses current tutorial on after the screen specified changes to another screen
	private void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool forced)
	{
		if (!m_screen_activated)
		{
			return;
		}

		// Changes to other screens are ignored, and the listener stays subscribed until the
		// configured screen is reached.
		if (m_tutorial_objects[m_current_tutorial_index].m_close_after_change_to_screen == new_screen)
		{
			Menus.on_after_screen_change_event -= on_after_screen_change_listener;
			tutorial_screen_finished();
		}
	}

	private void on_after_dialog_opened_listener(string dialog_name)
	{
		if (!m_screen_activated)
		{
			return;
		}

		// Other dialogs are ignored; the match is an exact name comparison.
		if (m_tutorial_objects[m_current_tutorial_index].m_close_after_dialog_opened == dialog_name)
		{
			DialogManager.on_dialog_opened_event -= on_after_dialog_opened_listener;
			tutorial_screen_finished();
		}
	}
	
	private void set_common_objects_active(bool active)
	{
		for (int i = 0; i < m_common_objects.Length; i++)
		{
			m_common_objects[i].SetActive(active);
		}
	}
	
	private void set_ipad_objects_active()
	{
		// Both IPad and TouchHD select the iPad objects; null slots are skipped.
		bool is_ipad = Platforms.platform == Platform.IPad || Platforms.platform == Platform.TouchHD;

		for (int i = 0; i < m_non_ipad_objects.Length; i++)
		{
			if (m_non_ipad_objects[i] != null)
			{
				m_non_ipad_objects[i].SetActive(!is_ipad);
			}
		}

		for (int i = 0; i < m_ipad_objects.Length; i++)
		{
			if (m_ipad_objects[i] != null)
			{
				m_ipad_objects[i].SetActive(is_ipad);
			}
			
		}
	}
}
