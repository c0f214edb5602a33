using System;
using UnityEngine;

/// <summary>
/// The current screen and the menu buttons. set_screen raises on_before_screen_change_event, makes
/// the new screen current, then raises on_after_screen_change_event, each with the old and the new
/// screen and whether the change was forced (made without its transition). A change asked for
/// during a change is made after it. The menu buttons reach
/// their events through the default callback registry.
/// </summary>
public class Menus : MonoBehaviourSingleton<Menus>
{
	public delegate void ScreenChangeAction(ScreenType old_screen, ScreenType new_screen, bool forced_transition);

	public static event ScreenChangeAction on_before_screen_change_event;
	public static event ScreenChangeAction on_after_screen_change_event;

	public static event Action on_settings_button_clicked_event;
	public static event Action on_free_coins_button_clicked_event;
	public static event Action on_free_premium_currency_button_clicked_event;
	public static event Action on_boosts_button_clicked_event;
	public static event Action on_puzzle_and_prizes_back_button_clicked_event;

	private static NamedValueInt s_current_screen = null;
	private static ScreenType? s_next_screen = null;
	private static bool s_next_screen_animate = true;
	private NamedValueBool m_disable_hud_sparkles = null;

	public static ScreenType CurrentScreen
	{
		get { return s_current_screen == null ? ScreenType.Invalid : (ScreenType)s_current_screen.Value; }
	}

	/// <summary>
	/// Set while a flow that owns the whole screen is open; the systems that change screens check it.
	/// </summary>
	public static bool IsScreenLocked { get; set; }

	public static bool IsScreenChanging { get; private set; }

	public static bool FreeCoinsButtonClickedThisSession { get; private set; }

	public bool DisableHUDSparkles
	{
		get { return m_disable_hud_sparkles != null && m_disable_hud_sparkles.Value; }
		set { NamedValueRegistry.Root.set_bool("Menus.DisableHUDSparkles", value); }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		s_current_screen = NamedValueRegistry.Root.set_int("Menus.CurrentScreen", (int)ScreenType.Invalid);
		m_disable_hud_sparkles = NamedValueRegistry.Root.set_bool("Menus.DisableHUDSparkles", false);
		FreeCoinsButtonClickedThisSession = false;

		DefaultCallbackRegistry registry = DefaultCallbackRegistry.Instance;
		registry.register_callback("Menus.settings_button_clicked_receiver", (index, button) => raise(on_settings_button_clicked_event));
		registry.register_callback("Menus.free_coins_button_clicked_receiver", free_coins_button_clicked_receiver);
		registry.register_callback("Menus.free_premium_currency_button_clicked_receiver", (index, button) => raise(on_free_premium_currency_button_clicked_event));
		registry.register_callback("Menus.boosts_button_clicked_receiver", (index, button) => raise(on_boosts_button_clicked_event));
		registry.register_callback("Menus.prizes_button_clicked_receiver", (index, button) => open_prizes_screen());
		registry.register_callback("Menus.puzzle_and_prizes_back_button_clicked_receiver", puzzle_and_prizes_back_button_clicked_receiver);
	}

	/// <summary>
	/// The first screen the player sees and plays on.
	/// </summary>
	public void show_first_player_interaction()
	{
		set_screen(ScreenType.Main, false);
	}

	public void open_prizes_screen()
	{
		set_screen(ScreenType.Prize);
	}

	public static void set_screen(ScreenType new_screen, bool animate = true)
	{
		if (IsScreenChanging)
		{
			// Asked for during a change: made once the current change is over.
			s_next_screen = new_screen;
			s_next_screen_animate = animate;
			return;
		}
		ScreenType old_screen = CurrentScreen;
		if (new_screen == old_screen)
		{
			return;
		}
		if (s_current_screen == null)
		{
			s_current_screen = NamedValueRegistry.Root.set_int("Menus.CurrentScreen", (int)ScreenType.Invalid);
		}
		bool forced_transition = !animate;
		IsScreenChanging = true;
		try
		{
			if (on_before_screen_change_event != null)
			{
				on_before_screen_change_event(old_screen, new_screen, forced_transition);
			}
			s_current_screen.Value = (int)new_screen;
			if (on_after_screen_change_event != null)
			{
				on_after_screen_change_event(old_screen, new_screen, forced_transition);
			}
		}
		finally
		{
			IsScreenChanging = false;
		}
		if (s_next_screen != null)
		{
			ScreenType next_screen = s_next_screen.Value;
			s_next_screen = null;
			set_screen(next_screen, s_next_screen_animate);
		}
	}

	private void free_coins_button_clicked_receiver(int index, GameObject button)
	{
		FreeCoinsButtonClickedThisSession = true;
		raise(on_free_coins_button_clicked_event);
	}

	private void puzzle_and_prizes_back_button_clicked_receiver(int index, GameObject button)
	{
		raise(on_puzzle_and_prizes_back_button_clicked_event);
		set_screen(ScreenType.Main);
	}

	private static void raise(Action button_event)
	{
		if (button_event != null)
		{
			button_event();
		}
	}
}
