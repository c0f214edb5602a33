/*
 * Backs the Google Play Games buttons of the UI. Awake registers five handlers under string keys
 * with the default callback registry, and UI elements that name those keys reach them. Every
 * handler first requires a network connection and otherwise shows a three-second notice. Then,
 * depending on login state, a handler opens the main dialog, shows achievements or leaderboards
 * through named adapters, starts a login, or logs out. The sign-out button only opens a
 * confirmation dialog, and the confirmation handler performs the logout.
 */
using UnityEngine;

public class GooglePlayGamesManager : MonoBehaviour
{
	[SerializeField]
	private ResourceID m_google_play_games_dialog_resource_id;

	[SerializeField]
	private ResourceID m_sign_out_dialog_resource_id;

	private void Awake()
	{
		// The key strings must match the ones the UI refers to; renaming a method does not change
		// its key.
		DefaultCallbackRegistry.Instance.register_callback("GooglePlayGamesManager.gpg_button_pressed_receiver", gpg_button_pressed_receiver);
		DefaultCallbackRegistry.Instance.register_callback("GooglePlayGamesManager.sign_out_button_pressed_receiver", sign_out_button_pressed_receiver);
		DefaultCallbackRegistry.Instance.register_callback("GooglePlayGamesManager.achievements_button_pressed_receiver", achievements_button_pressed_receiver);
		DefaultCallbackRegistry.Instance.register_callback("GooglePlayGamesManager.leaderboards_button_pressed_receiver", leaderboards_button_pressed_receiver);
		DefaultCallbackRegistry.Instance.register_callback("GooglePlayGamesManager.sign_out_confirmation_button_pressed_receiver", sign_out_confirmation_button_pressed_receiver);
	}

	private void gpg_button_pressed_receiver(int index_in, GameObject object_in)
	{
		if(!NetworkStateManager.isConnected)
		{
			StatusMessage.show_message("Internet Connection Required", 3.0f, false, false);
			return;
		}
		
		if(GCGooglePlayGamesManager.Instance.IsLoggedIn)
		{
			MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_google_play_games_dialog_resource_id, null);
		}
		else
		{
			// When logged out, the same button starts a login instead of opening the dialog.
			GCGooglePlayGamesManager.Instance.login(true);
		}
	}
	
	private void sign_out_button_pressed_receiver(int index_in, GameObject object_in)
	{
		if(!NetworkStateManager.isConnected)
		{			
			StatusMessage.show_message("Internet Connection Required", 3.0f, false, false);
			return;
		}
		
		if(GCGooglePlayGamesManager.Instance.IsLoggedIn)
		{
			// Opens only a confirmation dialog; the logout itself happens in
			// sign_out_confirmation_button_pressed_receiver. Logged-out players get no feedback
			// here.
			MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_sign_out_dialog_resource_id, null);
		}
	}
	
	private void achievements_button_pressed_receiver(int index_in, GameObject object_in)
	{
		if(!NetworkStateManager.isConnected)
		{
			StatusMessage.show_message("Internet Connection Required", 3.0f, false, false);
			return;
		}
		
		if(GCGooglePlayGamesManager.Instance.IsLoggedIn)
		{
			// The adapter is picked by its name string, which has to match a name
			// AchievementsManager recognises.
			Singleton<AchievementsManager>.Instance.show_achievements("GooglePlayGamesAchievementsAdapter");
		}
		else
		{
			StatusMessage.show_message("Unable to connect to Google Play Games.", 3.0f, false, false);
		}
	}
	
	private void leaderboards_button_pressed_receiver(int index_in, GameObject object_in)
	{
		if(!NetworkStateManager.isConnected)
		{
			StatusMessage.show_message("Internet Connection Required", 3.0f, false, false);
			return;
		}
		
		if(GCGooglePlayGamesManager.Instance.IsLoggedIn)
		{
			LeaderboardsManager.show_leaderboards("GooglePlayGamesLeaderboardsAdapter", null);
		}
		else
		{
			StatusMessage.show_message("Unable to connect to Google Play Games.", 3.0f, false, false);
		}
	}
	
	private void sign_out_confirmation_button_pressed_receiver(int index_in, GameObject object_in)
	{
		// The connection check comes first, so logout is refused while offline even when the
		// player is logged in.
		if(!NetworkStateManager.isConnected)
		{
			StatusMessage.show_message("Internet Connection Required", 3.0f, false, false);
			return;
		}
		
		if(GCGooglePlayGamesManager.Instance.IsLoggedIn)
		{
			GCGooglePlayGamesManager.Instance.logout();
		}
	}
}
