/*
 * Keeps registry values about coin regeneration up to date for display: the offline and online
 * regen rates, the regen limit, coins gained while away, seconds until the next regen, and a
 * projected balance at the offline regen cap. init creates the registry entries and then
 * subscribes to regen, resource, dialog and boost events, and each handler rewrites only the
 * values it affects. The projection is recomputed when the primary currency changes, the offline
 * regen boost toggles or the exit dialog opens. The offline summary also switches the menus to the
 * Welcome screen when coins were actually gained.
 */
using System;

using UnityEngine;

public class RegenManagerUI : MonoBehaviourSingleton<RegenManagerUI>
{
	/// <summary>
	/// Reads the registry handle that init creates, so this is only usable after init has run.
	/// </summary>
	public int CoinRegenAmount
	{
		get
		{
			return m_coin_regen_amount.Value;
		}
	}

	private NamedValueInt m_coin_regen_amount;
	private NamedValueString m_regen_limit_text;
	private NamedValueString m_offline_regen_rate_text;
	private NamedValueString m_expected_regen_time_text;
	private NamedValueInt m_coin_regen_seconds_remaining;
	private NamedValueString m_online_regen_rate_text;
	private NamedValueString m_coins_regenerated_text;

	#region RegenManagerUIPublicFunctions

	/// <summary>
	/// The registry handles must exist before the event subscriptions below, because every handler
	/// writes through them.
	/// </summary>
	public void init()
	{
		StopwatchHelper.Start( string.Empty );

		m_coin_regen_amount = NamedValueRegistry.Root.set_int( "RegenManagerUI.CoinRegenAmount", 0 );
		m_coin_regen_seconds_remaining = NamedValueRegistry.Root.set_int( "RegenManagerUI.CoinRegenSecondsRemaining", 0 );
		m_expected_regen_time_text = NamedValueRegistry.Root.set_string( "RegenManagerUI.ExpectedRegenTimeText", string.Empty );
		m_regen_limit_text = NamedValueRegistry.Root.set_string( "RegenManagerUI.RegenLimitText", string.Empty );
		m_offline_regen_rate_text = NamedValueRegistry.Root.set_string( "RegenManagerUI.OfflineRegenRateText", string.Empty );
		m_online_regen_rate_text = NamedValueRegistry.Root.set_string( "RegenManagerUI.OnlineRegenRateText", string.Empty );
		m_coins_regenerated_text = NamedValueRegistry.Root.set_string( "RegenManagerUI.CoinsRegeneratedText", string.Empty );

		RegenManager.on_offline_regen_event += update_regen_while_offline_info;
		PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
		RegenManager.on_regen_timer_update_event += update_regen_timer;
		DialogManager.on_dialog_opened_event += on_dialog_opened_listener;

		// When BoostManager returns no offline regen boost, this subscription is skipped and the
		// projection is refreshed only by the other events.
		TimedBoostOfflineRegen offline_regen_boost = BoostManager.get<TimedBoostOfflineRegen>();

		if( offline_regen_boost != null )
			offline_regen_boost.on_boost_active_changed_event += on_boost_active_changed_listener;

		update_offline_time_to_regen_info();

		StopwatchHelper.Stop( string.Empty );
	}

	#endregion

	#region RegenManagerUIMessageListeners

	private void update_regen_timer( int time )
	{
		m_coin_regen_seconds_remaining.Value = time;
	}

	private void on_player_resource_changed_listener( PlayerResourceType resource_type, int amount, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id )
	{
		if( resource_type != PlayerResourceType.PrimaryCurrency )
			return;

		update_offline_time_to_regen_info();
	}

	private void on_boost_active_changed_listener( bool active )
	{
		update_offline_time_to_regen_info();
	}

	private void on_dialog_opened_listener( string dialog_name )
	{
		if( dialog_name == "ExitDialog" )
			update_offline_time_to_regen_info();
	}

	#endregion

	/// <summary>
	/// If at least one coin remains before the regen cap, asks RegenManager when the cap is reached
	/// offline and how many coins arrive by then, and adds those coins to the current balance. For
	/// example, a balance of 40, 10 coins to come and a cap time of 15:05 give You will have / 50
	/// Coins / at 3:05 PM on three lines. If nothing is left to regenerate, the text is cleared.
	/// </summary>
	private void update_offline_time_to_regen_info()
	{
		if( MonoBehaviourSingleton<RegenManager>.Instance.CoinsToMaxRegen < 1 )
		{
			m_expected_regen_time_text.Value = string.Empty;

			return;
		}

		int max_regen_coins = 0;
		DateTime max_time = MonoBehaviourSingleton<RegenManager>.Instance.time_to_max_regen_offline( out max_regen_coins );
		m_expected_regen_time_text.Value = "You will have\n" + ( MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount( PlayerResourceType.PrimaryCurrency ) + max_regen_coins ) + " Coins\nat " + max_time.ToString( "h:mm tt" );
	}

	public void update_regen_while_offline_info( int regened_coins )
	{
		// Rates above 60 seconds are shown in minutes, so 120 becomes 2 Minutes, while exactly 60
		// stays 60 Seconds.
		if( MonoBehaviourSingleton<RegenManager>.Instance.OfflineRegenRate > 60.0f )
			m_offline_regen_rate_text.Value = ( MonoBehaviourSingleton<RegenManager>.Instance.OfflineRegenRate / 60.0f ).ToString() + " Minutes";
		else
			m_offline_regen_rate_text.Value = MonoBehaviourSingleton<RegenManager>.Instance.OfflineRegenRate.ToString() + " Seconds";

		m_online_regen_rate_text.Value = MonoBehaviourSingleton<RegenManager>.Instance.OnlineRegenRate.ToString() + " Seconds";
		m_regen_limit_text.Value = MonoBehaviourSingleton<RegenManager>.Instance.RegenLimit.ToString() + ( MonoBehaviourSingleton<RegenManager>.Instance.RegenLimit == 1 ? " Coin" : " Coins" );
		m_coin_regen_amount.Value = regened_coins;

		// The limit message appears only when nothing was gained and the balance already meets the
		// limit; zero coins with a balance below the limit still reads gained 0 Coins.
		if( regened_coins == 0 && MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount( PlayerResourceType.PrimaryCurrency ) >= MonoBehaviourSingleton<RegenManager>.Instance.RegenLimit )
			m_coins_regenerated_text.Value = "You already have\nmore coins than the Coin\nRegeneration Limit.";
		else
		{
			m_coins_regenerated_text.Value = "While you were offline\nyou gained " + regened_coins;
			m_coins_regenerated_text.Value += regened_coins == 1 ? " Coin." : " Coins.";
		}

		// The Welcome screen opens only for a real gain and only while Time.timeScale is not
		// approximately zero.
		if( regened_coins > 0 && !Mathf.Approximately( Time.timeScale, 0 ) )
			Menus.set_screen( ScreenType.Welcome, false );
	}

	/// <summary>
	/// Only assigns the singleton instance; init must still run before the registry values exist.
	/// </summary>
	private void Awake()
	{
		Instance = this;
	}
}
