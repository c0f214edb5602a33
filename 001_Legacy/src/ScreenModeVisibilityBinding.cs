/*
 * Shows this object's hierarchy only while the menus are on one configured screen, by enabling or
 * disabling every UIPanel, Renderer and Collider in it after each screen change. The game objects
 * themselves stay active, so this listener keeps receiving screen changes while hidden.
 */
using UnityEngine;

public class ScreenModeVisibilityBinding : MonoBehaviour
{
	[SerializeField]
	private ScreenType m_screen_mode;

	#region Callbacks

	private void Awake()
	{
		Menus.on_after_screen_change_event += on_screen_change_listener;
	}

	private void on_screen_change_listener( ScreenType old_screen, ScreenType new_screen, bool screen_was_forced_to_changed )
	{
		set_visible( new_screen == m_screen_mode );
	}

	#endregion

	private void set_visible( bool is_visible )
	{
		set_visible( gameObject, is_visible );
	}

	/// <summary>
	/// Walks depth-first, handling the object's own components before each child's subtree.
	/// </summary>
	private void set_visible( GameObject game_object, bool is_visible )
	{
		set_renderer_visible( game_object, is_visible );

		for( int i = 0; i < game_object.transform.childCount; ++i )
			set_visible( game_object.transform.GetChild( i ).gameObject, is_visible );
	}

	private static void set_renderer_visible( GameObject game_object, bool is_visible )
	{
		UIPanel[] ui_panels = game_object.GetComponents<UIPanel>();
		for( int i = 0; i < ui_panels.Length; ++i )
			ui_panels[ i ].enabled = is_visible;

		Renderer[] renderers = game_object.GetComponents<Renderer>();
		for( int i = 0; i < renderers.Length; ++i )
			renderers[ i ].enabled = is_visible;

		Collider[] colliders = game_object.GetComponents<Collider>();
		for( int i = 0; i < colliders.Length; ++i )
			colliders[ i ].enabled = is_visible;
	}
}
