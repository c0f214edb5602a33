/*
 * Handles the crafting screen's reactions to crafting events. It publishes its inspector rarity
 * sprite names through static properties, blocks input while a purchased chest is revealed, and
 * shows an insufficient-resources fly-off with a sound when a trade, chest or boost is tapped
 * without enough to pay. The six event subscriptions made in Awake are undone in OnDestroy. Of the
 * dialog callbacks, only on_hidden acts, telling CraftingManager that the screen has closed.
 */
using System.Collections.Generic;

using UnityEngine;

public sealed class ScreenCrafting : MonoBehaviour, IDialogCallbacks
{
	public static string SpriteNameCommon { get; private set; }
	public static string SpriteNameUncommon { get; private set; }
	public static string SpriteNameRare { get; private set; }
	public static string SpriteNameSuperRare { get; private set; }

	[SerializeField]
	private string m_sprite_name_common;

	[SerializeField]
	private string m_sprite_name_uncommon;

	[SerializeField]
	private string m_sprite_name_rare;

	[SerializeField]
	private string m_sprite_name_super_rare;

	[SerializeField]
	private GameObject m_input_blocker;

	[SerializeField]
	private ResourceID m_flyoff_insufficient_resources;

	/// <summary>
	/// Each instance that wakes overwrites the static sprite names, so the most recent instance's
	/// values apply to every reader.
	/// </summary>
	private void Awake()
	{
		SpriteNameCommon = m_sprite_name_common;
		SpriteNameUncommon = m_sprite_name_uncommon;
		SpriteNameRare = m_sprite_name_rare;
		SpriteNameSuperRare = m_sprite_name_super_rare;

		CraftingChestManager.on_chest_purchased_event += on_chest_purchased_listener;
		CraftingChestManager.on_chest_shown_event += on_chest_shown_listener;
		CraftingChestManager.on_chest_claimed_event += on_chest_claimed_listener;
        CraftingManager.on_trade_gacha_tap_with_insufficient_resources_event += on_trade_gacha_tap_with_insufficient_resources_listener;
        CraftingChestManager.on_chest_tap_with_insufficient_resources_event += on_chest_tap_with_insufficient_resources_listener;
        CraftingBoostOfTheDay.on_boost_tap_with_insufficient_resources_event += on_boost_tap_with_insufficient_resources_listener;
    }

    private void OnDestroy()
	{
		CraftingChestManager.on_chest_purchased_event -= on_chest_purchased_listener;
		CraftingChestManager.on_chest_shown_event -= on_chest_shown_listener;
		CraftingChestManager.on_chest_claimed_event -= on_chest_claimed_listener;
        CraftingManager.on_trade_gacha_tap_with_insufficient_resources_event -= on_trade_gacha_tap_with_insufficient_resources_listener;
        CraftingChestManager.on_chest_tap_with_insufficient_resources_event -= on_chest_tap_with_insufficient_resources_listener;
        CraftingBoostOfTheDay.on_boost_tap_with_insufficient_resources_event -= on_boost_tap_with_insufficient_resources_listener;
    }

    /// <summary>
    /// Purchase, show and claim form a sequence. Purchase turns on the input blocker and disables
    /// hardware buttons, show removes the blocker, and only claim re-enables the hardware buttons,
    /// so they stay off while a shown chest waits to be claimed.
    /// </summary>
    private void on_chest_purchased_listener( CraftingChestManager.CraftingChestType chest_type )
	{
		m_input_blocker.SetActive( true );
		MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.AreHardwareButtonsEnabled = false;
	}

	private void on_chest_shown_listener( CraftingChestManager.CraftingChestType chest_type )
	{
		m_input_blocker.SetActive( false );
	}

	private void on_chest_claimed_listener( CraftingChestManager.CraftingChestType chest_type )
	{
		MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.AreHardwareButtonsEnabled = true;
	}

    private void on_trade_gacha_tap_with_insufficient_resources_listener()
    {
        show_insufficient_resources_flyoff( "Need More Goblets" );
    }

    private void on_chest_tap_with_insufficient_resources_listener( CraftingChestManager.CraftingChestType chest_type )
    {
        // A GachaKeyChest tap reports missing goblets; every other chest type reports missing
        // keys.
        if( chest_type == CraftingChestManager.CraftingChestType.GachaKeyChest )
            show_insufficient_resources_flyoff( "Need More Goblets" );
        else
            show_insufficient_resources_flyoff( "Need More Keys" );
    }

    private void on_boost_tap_with_insufficient_resources_listener()
    {
        show_insufficient_resources_flyoff( "Need More Keys" );
    }

    /// <summary>
    /// Every fly-off uses the same inspector-assigned resource and differs only in its text, and
    /// the CannotSell sound plays with each one.
    /// </summary>
    private void show_insufficient_resources_flyoff( string text )
    {
        Choreography.Options flyoff_options = new Choreography.Options
        {
            Text = text
        };

        MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff( m_flyoff_insufficient_resources, flyoff_options );
        MonoBehaviourSingleton<Sound>.Instance.play_sfx( Sound.SoundFX.CannotSell );
    }

	#region IDialogCallback implementation

	public void on_parameters( Dictionary<DialogParamType, object> param_list )
	{
		// Intentionally left blank
	}

	public void on_create()
	{
		// Intentionally left blank
	}

	public void on_destroy()
	{
		// Intentionally left blank
	}

	public void on_enable()
	{
		// Intentionally left blank
	}

	public void on_disable()
	{
		// Intentionally left blank
	}

	public void on_showing()
	{
		// Intentionally left blank
	}

	public void on_shown()
	{
		// Intentionally left blank
	}

	public void on_covering()
	{
		// Intentionally left blank
	}

	public void on_covered()
	{
		// Intentionally left blank
	}

	public void on_uncovering()
	{
		// Intentionally left blank
	}

	public void on_uncovered()
	{
		// Intentionally left blank
	}

	public void on_hiding()
	{
		// Intentionally left blank
	}

	/// <summary>
	/// This is the only dialog callback with behavior: once the dialog is fully hidden, the closing
	/// of the crafting screen is reported to CraftingManager.
	/// </summary>
	public void on_hidden()
	{
		CraftingManager.on_crafting_screen_closed();
	}

	#endregion
}
