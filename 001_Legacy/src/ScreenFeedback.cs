/*
 * Runs a feedback form that sends the player's subject, email and message with a large diagnostic
 * report, and reports the outcome through shared registry values. Each time the screen wakes, it
 * resets the inputs and overlays, forces a game save and registers its send and error-close
 * handlers by name. A send click subscribes for one completion, shows a processing overlay with a
 * spinner, and passes the trimmed fields and assembled body to UserFeedback. The completion
 * handler maps the result code to a message and then either closes all dialogs, hides the overlay
 * after a delay, or shows an indexed error display.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class ScreenFeedback : MonoBehaviour
{
	/// <summary>
	/// Marks success; it is cast to the enum type so it can key the message table alongside the
	/// real error codes.
	/// </summary>
	private const int SUCCESSFUL_ERROR_CODE = -1;

	private readonly Dictionary<UserFeedback.ErrorCodes, string> SEND_RESULT_TEXT_VALUES = new Dictionary<UserFeedback.ErrorCodes, string>
	{
		{ ( UserFeedback.ErrorCodes )SUCCESSFUL_ERROR_CODE, "Thank you for the feedback" },
		{ UserFeedback.ErrorCodes.INVALID_SUBJECT, "Invalid Subject.\nPlease try again." },
		{ UserFeedback.ErrorCodes.INVALID_EMAIL, "Invalid Email Address.\nPlease try again." },
		{ UserFeedback.ErrorCodes.INVALID_MESSAGE, "Invalid Message.\nPlease try again." },
		{ UserFeedback.ErrorCodes.HTTP_FAILURE, "Feedback failed to be sent.\nPlease try again later." }
	};

	private const string PROCESSING_DISPLAY_MESSAGE = "Please wait...\n\nGathering game state info to help our teams solve your concerns!";

	/// <summary>
	/// Seconds to wait before hiding the overlay after an HTTP failure, and before hiding it and
	/// closing all dialogs after a success.
	/// </summary>
	private const float FAILED_DISMISS_PROCESSING_DELAY = 2.0f;
	private const float COMPLETED_DISMISS_DELAY = 3.0f;

	[SerializeField]
	private UIInput m_input_body;

	[SerializeField]
	private UIInput m_input_email;

	[SerializeField]
	private UIInput m_input_subject;

	/// <summary>
	/// True from Awake until OnDestroy, and readable by other code without a reference to the
	/// screen.
	/// </summary>
	public static bool IsShowing { get; private set; }

	private bool s_inited = false;

	private static NamedValueBool s_processing_display_enabled = null;
	private static NamedValueBool s_spinner_enabled;
	private static NamedValueBool s_error_display_enabled;
	private static NamedValueInt s_error_position_index;
	private static NamedValueString s_display_message;

	#region Publics

	private void Awake()
	{
		// The registry entries and input placeholder texts are set up only on the first pass
		// through this guard, while the resets below run on every Awake.
		if( !s_inited )
		{
			s_processing_display_enabled = NamedValueRegistry.Root.set_bool( "ScreenFeedback.ProcessingDisplayEnabled", false );
			s_spinner_enabled = NamedValueRegistry.Root.set_bool( "ScreenFeedback.SpinnerEnabled", false );
			s_error_display_enabled = NamedValueRegistry.Root.set_bool( "ScreenFeedback.ErrorDisplayEnabled", false );
			s_error_position_index = NamedValueRegistry.Root.set_int( "ScreenFeedback.ErrorDisplayIndex", 0 );
			s_display_message = NamedValueRegistry.Root.set_string( "ScreenFeedback.DisplayMessage", string.Empty );

			m_input_subject.defaultText = "Game Feedback";
			m_input_email.defaultText = "user@mail.com";
			m_input_body.defaultText = "Type feedback here...";

			s_inited = true;
		}

		s_error_display_enabled.Value = false;
		s_processing_display_enabled.Value = false;

		m_input_subject.value = string.Empty;
		m_input_email.value = string.Empty;
		m_input_body.value = string.Empty;

		MonoBehaviourSingleton<Main>.Instance.save_game( force_write: true );

		DefaultCallbackRegistry.Instance.register_callback( "ScreenFeedback.SendClicked", on_send_clicked_listener );
		DefaultCallbackRegistry.Instance.register_callback( "ScreenFeedback.ErrorClicked", on_error_message_clicked_listener );

		IsShowing = true;
	}

	private void OnDestroy()
	{
		IsShowing = false;
	}

	#endregion

	private void on_send_complete_listener( UserFeedback.ErrorCodes error_code )
	{
		// Unsubscribing first means each send click receives only one completion.
		UserFeedback.on_send_complete_event -= on_send_complete_listener;

		// A code missing from the table leaves the current message, the processing text, in place.
		if( SEND_RESULT_TEXT_VALUES.TryGetValue( error_code, out string display_message ) )
			s_display_message.Value = display_message;

		if( ( int )error_code == SUCCESSFUL_ERROR_CODE )
		{
			s_spinner_enabled.Value = false;
			GameHelper.wait_to_call( this, () =>
			{
				s_processing_display_enabled.Value = false;
				MonoBehaviourSingleton<DialogManager>.Instance.close_all_dialogs();
			}, COMPLETED_DISMISS_DELAY );
		}
		else if( error_code == UserFeedback.ErrorCodes.HTTP_FAILURE )
		{
			s_spinner_enabled.Value = false;
			GameHelper.wait_to_call( this, () =>
			{
				s_processing_display_enabled.Value = false;
			}, FAILED_DISMISS_PROCESSING_DELAY );
		}
		else
		{
			// Any other code hides the processing overlay at once, stores the code's integer value
			// as the error position index, and then shows the error display.
			s_processing_display_enabled.Value = false;
			s_error_position_index.Value = ( int )error_code;
			s_error_display_enabled.Value = true;
		}
	}

	private void on_send_clicked_listener( int index_in, GameObject object_in )
	{
		UserFeedback.on_send_complete_event += on_send_complete_listener;

		s_processing_display_enabled.Value = true;
		s_spinner_enabled.Value = true;
		s_display_message.Value = PROCESSING_DISPLAY_MESSAGE;

		// The email is trimmed and has every space removed, so " jo e " is sent as "joe", while
		// the subject is only trimmed.
		Singleton<UserFeedback>.Instance.send_feedback( m_input_email.value.Trim().Replace( " ", string.Empty ), m_input_subject.value.Trim(), fetch_body_text(), null );
	}

	private void on_error_message_clicked_listener( int index_in, GameObject object_in )
	{
		s_error_display_enabled.Value = false;
	}

	/// <summary>
	/// An empty message returns an empty body with no diagnostics. Otherwise the message is
	/// followed, each after a dashed divider, by the email, the global metrics JSON, game info,
	/// premium currency history, IAP history and the progression snapshot JSON, with both JSON
	/// blocks indented by four spaces.
	/// </summary>
	private string fetch_body_text()
	{
		if( string.IsNullOrEmpty( m_input_body.value ) )
			return string.Empty;

		StringBuilder sb = new StringBuilder( 8192 );
		sb.Append( m_input_body.value.Trim() );

		sb.Append( "\n\n--------------------\n\n" );
		sb.Append( "Email: " + m_input_email.value.Trim() );

		sb.Append( "\n\n--------------------\n\n" );
		sb.AppendLine( "Global Data:" );
		sb.Append( JSONFormatter.format( Singleton<Metrics>.Instance.GlobalEventDataJsonString, "    " ) );

		sb.Append( "\n\n--------------------\n\n" );
		sb.Append( fetch_game_info() );

		sb.Append( "\n\n--------------------\n\n" );
		sb.Append( fetch_currency_premium_history() );

		sb.Append( "\n\n--------------------\n\n" );
		sb.Append( fetch_iap_history() );

		sb.Append( "\n\n--------------------\n\n" );
		sb.Append( JSONFormatter.format( CoinDozerMetricsHandler.build_progression_snapshot()[ "ProgressionSnapshot" ], "    " ) );

		return sb.ToString().Trim();
	}

	private string fetch_game_info()
	{
		StringBuilder sb = new StringBuilder( 1024 );

		sb.Append( "\nCollection Info:" );
		Collection[] collections = MonoBehaviourSingleton<CollectionsManager>.Instance.Collections;
		for( int i = 0; i < collections.Length; i++ )
		{
			Collection current_collection = collections[ i ];
			sb.AppendLine( $"\n{current_collection.MachineName}-{current_collection.DisplayName} - {current_collection.Tier}/{current_collection.TierLimit}, " );
			// Only the first four prize items of each collection are listed, each as item id and
			// prize count.
			for( int j = 0; j < 4; j++ )
			{
				sb.AppendFormat( "   {0}: {1}", current_collection.ItemPrefabs[ j ].ItemId, current_collection.get_prize_count( j ) );
			}
		}

		sb.AppendLine( "\n\nDaily Quest History:" );
		sb.AppendLine( "Active Tier: " + MonoBehaviourSingleton<DailyQuestManager>.Instance.ActiveTier );
		sb.AppendLine( "Reward Claimed: " + MonoBehaviourSingleton<DailyQuestManager>.Instance.AreRewardsClaimed );
		// The expiry is written as day.month.year with a 24-hour time.
		sb.AppendLine( string.Format( "Expire Date: {0:dd.MM.yyyy HH:mm:ss}", MonoBehaviourSingleton<DailyQuestManager>.Instance.ExpiryDate ) );

		string[] history = MonoBehaviourSingleton<DailyQuestManager>.Instance.DailyQuestHistory;
		for( int i = 0; i < history.Length; i++ )
		{
			// Empty history entries are skipped, here and in the two history helpers below.
			if( !string.IsNullOrEmpty( history[ i ] ) )
				sb.AppendLine( history[ i ] );
		}

		return sb.ToString().Trim();
	}

	private string fetch_currency_premium_history()
	{
		StringBuilder sb = new StringBuilder( 1024 );

		sb.AppendLine( "Currency Premium History:" );

		string[] history = Statistics.PremiumCurrencyHistory;
		for( int i = 0; i < history.Length; i++ )
		{
			if( !string.IsNullOrEmpty( history[ i ] ) )
				sb.AppendLine( history[ i ] );
		}

		return sb.ToString().Trim();
	}

	private string fetch_iap_history()
	{
		StringBuilder sb = new StringBuilder( 1024 );

		sb.AppendLine( "IAP History:" );

		string[] history = Statistics.IAPHistory;
		for( int i = 0; i < history.Length; i++ )
		{
			if( !string.IsNullOrEmpty( history[ i ] ) )
				sb.AppendLine( history[ i ] );
		}

		return sb.ToString().Trim();
	}
}
