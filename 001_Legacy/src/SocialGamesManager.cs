/*
 * Drives social sign-in (Game Center on iOS, Google Play Games elsewhere, no sign-in on Amazon)
 * and the manual and automatic cloud save and load flows. init must run before use: it subscribes
 * to account, menu and cloud-save events, registers button receivers under string keys in
 * DefaultCallbackRegistry, and publishes its state as named values in NamedValueRegistry.Root.
 * Button receivers set mode flags and open dialogs by ResourceID. Confirming a dialog starts a
 * save or load, whose completion handlers unsubscribe themselves and open a result dialog. A
 * successful load quits the application once that dialog is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

public class SocialGamesManager : MonoBehaviourSingleton<SocialGamesManager>
{
	public SocialGamesManager()
	{
	}

	static SocialGamesManager()
	{
	}

	/// <summary>
	/// Raised at most once per instance, just before on_cloud_data_available_listener starts the
	/// automatic cloud-load prompt.
	/// </summary>
	public static event System.Action on_cloud_load_requested_event;

	public string SocialLoginState
	{
		get
		{
			// Names the action the button would perform, not the current state. On iOS while
			// logged in it reads "Game Center Log-Out"; on any other platform while logged out it
			// reads "Google Play Log-In".
			return string.Format("{0} Log-{1}", (!Platforms.IsiOS) ? "Google Play" : "Game Center", (!Singleton<AccountsManager>.Instance.IsLoggedIn) ? "In" : "Out");
		}
	}

	private void Awake()
	{
		// Makes this component reachable through
		// MonoBehaviourSingleton<SocialGamesManager>.Instance as soon as Unity wakes it.
		MonoBehaviourSingleton<SocialGamesManager>.Instance = this;
	}

	public void init()
	{
		StopwatchHelper.Start(string.Empty);
		// These static-event subscriptions are never removed in this class, so init should run
		// only once per instance; a second call would deliver every event to these listeners
		// twice.
		Menus.on_settings_button_clicked_event += this.on_settings_button_clicked_listener;
		AccountsManager.on_account_login_event += this.on_account_login_listener;
		AccountsManager.on_accounts_logout_event += this.on_accounts_logout_listener;
		CloudSaveHandler.on_cloud_data_available_event += this.on_cloud_data_available_listener;
		CloudSaveHandler.on_header_load_finished_event += this.on_header_load_finished_listener;
		// Each receiver is looked up by its string key, so a caller must use exactly the key
		// registered here.
		DefaultCallbackRegistry.Instance.register_callback("SocialGamesManager.settings_social_loginout_button_pressed_receiver", new CallbackRegistryDelegate(this.settings_social_loginout_button_pressed_receiver));
		DefaultCallbackRegistry.Instance.register_callback("SocialGamesManager.sign_out_confirmation_button_pressed_receiver", new CallbackRegistryDelegate(this.sign_out_confirmation_button_pressed_receiver));
		DefaultCallbackRegistry.Instance.register_callback("SocialGamesManager.settings_cloud_save_button_pressed_receiver", new CallbackRegistryDelegate(this.settings_cloud_save_button_pressed_receiver));
		DefaultCallbackRegistry.Instance.register_callback("SocialGamesManager.settings_cloud_load_button_pressed_receiver", new CallbackRegistryDelegate(this.settings_cloud_load_button_pressed_receiver));
		DefaultCallbackRegistry.Instance.register_callback("SocialGamesManager.save_to_cloud_pressed_receiver", new CallbackRegistryDelegate(this.save_to_cloud_pressed_receiver));
		DefaultCallbackRegistry.Instance.register_callback("SocialGamesManager.load_from_cloud_pressed_receiver", new CallbackRegistryDelegate(this.load_from_cloud_pressed_receiver));
		DefaultCallbackRegistry.Instance.register_callback("SocialGamesManager.load_from_device_pressed_receiver", new CallbackRegistryDelegate(this.load_from_device_pressed_receiver));
		DefaultCallbackRegistry.Instance.register_callback("SocialGamesManager.confirmation_yes_button_pressed_receiver", new CallbackRegistryDelegate(this.confirmation_yes_button_pressed_receiver));
		DefaultCallbackRegistry.Instance.register_callback("SocialGamesManager.cloud_fail_retry_button_pressed_receiver", new CallbackRegistryDelegate(this.on_cloud_fail_retry_button_pressed));
		// Each set_* call returns a handle that is kept in a field; every later update in this
		// class goes through that handle's Value.
		this.m_settings_login_logout_button_text = NamedValueRegistry.Root.set_string("SocialGamesManager.settings_loginout_button_text", this.SocialLoginState);
		this.m_device_last_save_time_value = NamedValueRegistry.Root.set_string("SocialGamesManager.device_last_save_time_value", string.Empty);
		this.m_cloud_last_save_time_value = NamedValueRegistry.Root.set_string("SocialGamesManager.cloud_last_save_time_value", string.Empty);
		this.m_confirmation_header_text = NamedValueRegistry.Root.set_string("SocialGamesManager.confirmation_header", "Confirm Cloud Load");
		this.m_device_last_xp_value = NamedValueRegistry.Root.set_int("SocialGamesManager.device_last_xp_value", 0);
		this.m_cloud_last_xp_value = NamedValueRegistry.Root.set_int("SocialGamesManager.cloud_last_xp_value", 0);
		this.m_logged_in = NamedValueRegistry.Root.set_bool("SocialGamesManager.logged_in", false);
		this.m_cloud_data_available = NamedValueRegistry.Root.set_bool("SocialGamsManager.cloud_data_available", false);
		this.m_is_fetching_header = NamedValueRegistry.Root.set_bool("SocialGamesManager.IsFetchingHeader", false);
		this.m_cloud_is_higher_level = NamedValueRegistry.Root.set_bool("SocialGamesManager.CloudIsHigherLevel", false);
		this.m_save_to_cloud_mode = NamedValueRegistry.Root.set_bool("SocialGamesManager.save_to_cloud_mode", false);
		this.m_keep_device_data_mode = NamedValueRegistry.Root.set_bool("SocialGamesManager.keep_device_data_mode", false);
		this.m_cloud_action_succeeded = NamedValueRegistry.Root.set_bool("SocialGamesManager.cloud_action_succeeded", false);
		// Automatic sign-in at startup is skipped in the editor and when the player is already
		// logged in; Amazon devices get no attempt at all.
		if (!Singleton<AccountsManager>.Instance.IsLoggedIn && !Application.isEditor)
		{
			if (Platforms.IsiOS)
			{
				this.login_social("GameCenter");
			}
			else if (!Platforms.IsAmazon)
			{
				this.login_social("GooglePlayGames");
			}
		}
		StopwatchHelper.Stop(string.Empty);
	}

	private void update_login_visuals()
	{
		this.m_settings_login_logout_button_text.Value = this.SocialLoginState;
		this.m_logged_in.Value = Singleton<AccountsManager>.Instance.IsLoggedIn;
		this.m_cloud_data_available.Value = CloudSaveHandler.HasCloudData;
	}

	private void on_settings_button_clicked_listener()
	{
		this.update_login_visuals();
	}

	private void on_header_load_finished_listener(int num_headers_loaded)
	{
		// Only a load that found no headers is handled here: it ends the fetch and refreshes the
		// shown values. A non-zero count is ignored, and in that case the fetching flag is cleared
		// by on_cloud_data_available_listener instead.
		if (num_headers_loaded == 0)
		{
			this.m_is_fetching_header.Value = false;
			this.update_login_visuals();
			this.update_displayed_save_data();
		}
	}

	public void settings_social_loginout_button_pressed_receiver(int index_in, GameObject object_in)
	{
		// The checks run in order: Amazon, then connectivity, then login state. An offline player
		// who is logged in therefore sees the connection message rather than the sign-out dialog.
		if (Platforms.IsAmazon)
		{
			StatusMessage.show_message("Social login not supported on this device.", 3f, false, false);
		}
		else if (!NetworkStateManager.isConnected)
		{
			StatusMessage.show_message("Internet Connection Required", 3f, false, false);
		}
		else if (Singleton<AccountsManager>.Instance.IsLoggedIn)
		{
			// A logged-in player gets a sign-out dialog instead of an immediate logout.
			MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(this.m_sign_out_dialog_resource_id, null);
		}
		else if (Platforms.IsiOS)
		{
			this.login_social("GameCenter");
		}
		else
		{
			this.login_social("GooglePlayGames");
		}
	}

	private void login_social(string social_type)
	{
		// The network name is kept so on_account_login_listener can call create_account on the
		// same network.
		this.m_last_social_network_type = social_type;
		Singleton<AccountsManager>.Instance.login(this.m_last_social_network_type, string.Empty, string.Empty);
	}

	private void sign_out_confirmation_button_pressed_receiver(int index_in, GameObject object_in)
	{
		// Login state is checked again when the player confirms, so a player who is already logged
		// out triggers no logout call; the login values are refreshed by
		// on_accounts_logout_listener.
		if (Singleton<AccountsManager>.Instance.IsLoggedIn)
		{
			if (Platforms.IsiOS)
			{
				Singleton<AccountsManager>.Instance.logout("GameCenter");
			}
			else
			{
				Singleton<AccountsManager>.Instance.logout("GooglePlayGames");
			}
		}
	}

	private void on_account_login_listener(AccountResponseInfo info)
	{
		// Error code 15 makes this handler create an account on the network last used by
		// login_social instead of refreshing. Any other result, success or error, clears the
		// stored network and refreshes the login values.
		if (info.ErrorCode == 15)
		{
			Singleton<AccountsManager>.Instance.create_account(this.m_last_social_network_type, string.Empty, string.Empty);
		}
		else
		{
			this.m_last_social_network_type = string.Empty;
			this.update_login_visuals();
		}
	}

	private void on_accounts_logout_listener(bool succeeded)
	{
		this.update_login_visuals();
	}

	private void on_cloud_data_available_listener()
	{
		this.m_is_fetching_header.Value = false;
		this.update_displayed_save_data();
		this.update_login_visuals();
		// Prompts at most once per instance, and only when cloud XP is strictly higher. For
		// example, cloud 1200 against device 800 starts the prompt, while equal XP does not.
		if (!this.m_has_started_coroutine && CloudSaveHandler.CloudDataPlayerXP > MonoBehaviourSingleton<Progression>.Instance.CurrentXP)
		{
			this.m_has_started_coroutine = true;
			if (SocialGamesManager.on_cloud_load_requested_event != null)
			{
				SocialGamesManager.on_cloud_load_requested_event();
			}
			// The coroutine belongs to this MonoBehaviour, so deactivating or destroying its
			// object stops it.
			base.StartCoroutine(this.show_first_cloud_load_coroutine());
		}
	}

	private IEnumerator show_first_cloud_load_coroutine()
	{
		// One WaitForSeconds instance is reused, so the conditions are checked once per second.
		YieldInstruction yield_wait = new WaitForSeconds(1f);
		// The loop also ends if show_manual_cloud_save_load_dialog has already set the seen flag.
		while (!this.m_has_cloud_load_ever_been_seen)
		{
			if (CloudSaveHandler.HasCloudData && Menus.CurrentScreen == ScreenType.Main && MonoBehaviourSingleton<DialogManager>.Instance.NumDialogs == 0 && !Menus.IsScreenLocked)
			{
				// fetch_data is false because the cloud data is already present. The loop breaks
				// after this one attempt even if the call only shows a connection or login
				// message.
				this.show_manual_cloud_save_load_dialog(false);
				break;
			}
			yield return yield_wait;
		}
		yield break;
	}

	private void update_displayed_save_data()
	{
		// Both timestamps are shown in local time using the current culture's default DateTime
		// format.
		this.m_device_last_save_time_value.Value = TimeManager.DeviceDate.ToLocalTime().ToString();
		this.m_cloud_last_save_time_value.Value = CloudSaveHandler.CloudDataSaveDate.ToLocalTime().ToString();
		this.m_device_last_xp_value.Value = MonoBehaviourSingleton<Progression>.Instance.CurrentXP;
		this.m_cloud_last_xp_value.Value = CloudSaveHandler.CloudDataPlayerXP;
		// The comparison is strict, so equal XP leaves the flag false.
		this.m_cloud_is_higher_level.Value = (CloudSaveHandler.CloudDataPlayerXP > MonoBehaviourSingleton<Progression>.Instance.CurrentXP);
	}

	private void settings_cloud_save_button_pressed_receiver(int index_in, GameObject object_in)
	{
		this.m_save_to_cloud_mode.Value = true;
		this.show_manual_cloud_save_load_dialog(true);
	}

	private void settings_cloud_load_button_pressed_receiver(int index_in, GameObject object_in)
	{
		this.m_save_to_cloud_mode.Value = false;
		this.show_manual_cloud_save_load_dialog(true);
	}

	private void show_save_load_confirmation_dialog(string header, bool save_to_cloud, bool keep_device_data)
	{
		// confirmation_yes_button_pressed_receiver reads these flags later to choose between save,
		// load or nothing.
		this.m_save_to_cloud_mode.Value = save_to_cloud;
		this.m_keep_device_data_mode.Value = keep_device_data;
		this.m_confirmation_header_text.Value = header;
		MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(this.m_save_load_confirmation_dialog_resource_id, null);
	}

	private void save_to_cloud_pressed_receiver(int index_in, GameObject object_in)
	{
		this.show_save_load_confirmation_dialog("Confirm Cloud Save", true, false);
	}

	private void load_from_cloud_pressed_receiver(int index_in, GameObject object_in)
	{
		// With no cloud data, the message depends on whether a fetch started by
		// show_manual_cloud_save_load_dialog is still running.
		if (CloudSaveHandler.HasCloudData)
		{
			this.show_save_load_confirmation_dialog("Confirm Cloud Load", false, false);
		}
		else if (this.m_is_fetching_header.Value)
		{
			StatusMessage.show_message("Still Fetching Data...", 3f, false, false);
		}
		else
		{
			StatusMessage.show_message("No Cloud Data Available", 3f, false, false);
		}
	}

	private void load_from_device_pressed_receiver(int index_in, GameObject object_in)
	{
		this.show_save_load_confirmation_dialog("Confirm Keep Device Data", false, true);
	}

	private void confirmation_yes_button_pressed_receiver(int index_in, GameObject object_in)
	{
		// Keep-device-data mode falls through both branches, so confirming it performs no cloud
		// action.
		if (this.m_save_to_cloud_mode.Value)
		{
			this.perform_cloud_save();
		}
		else if (!this.m_keep_device_data_mode.Value)
		{
			this.perform_cloud_load();
		}
	}

	private void show_manual_cloud_save_load_dialog(bool fetch_data = true)
	{
		// Both connectivity and login are required. Failing either shows a status message and
		// leaves the seen flag unset.
		if (!NetworkStateManager.isConnected)
		{
			StatusMessage.show_message("Internet Connection Required", 3f, false, false);
		}
		else if (!Singleton<AccountsManager>.Instance.IsLoggedIn)
		{
			if (Platforms.IsiOS)
			{
				StatusMessage.show_message("Log into GameCenter", 3f, false, false);
			}
			else
			{
				StatusMessage.show_message("Log into GooglePlayGames", 3f, false, false);
			}
		}
		else
		{
			// Setting this flag before the dialog opens makes a pending
			// show_first_cloud_load_coroutine stop at its next check.
			this.m_has_cloud_load_ever_been_seen = true;
			if (fetch_data)
			{
				// The fetching flag stays true until on_cloud_data_available_listener or a
				// zero-header on_header_load_finished_listener clears it; the dialog opens without
				// waiting for the fetch.
				this.m_is_fetching_header.Value = true;
				CloudSaveHandler.fetch_new_cloud_data();
			}
			MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(this.m_manual_cloud_save_load_dialog_resource_id, null);
		}
	}

	private void perform_cloud_save()
	{
		// Handlers are attached before posting so that a result raised during the post is not
		// missed. Each handler removes both, so every attempt, including a retry, subscribes
		// again.
		GCCloudSaveManager.OnSaveStatePostSuccessEvent += this.on_cloud_save_complete_listener;
		GCCloudSaveManager.OnSaveStatePostFailedEvent += this.on_cloud_save_fail_listener;
		byte[] data = MonoBehaviourSingleton<Main>.Instance.save_game(true);
		CloudSaveHandler.post(data, true);
		// show_success_fail_dialog clears the loading screen flag on either outcome.
		MonoBehaviourSingleton<IncentiveManager>.Instance.IsVideoLoadingScreenDisplayed = true;
	}

	private void perform_cloud_load()
	{
		CloudSaveHandler.on_load_complete_event += this.on_cloud_load_complete_listener;
		CloudSaveHandler.on_cloud_data_load_failed_event += this.on_cloud_load_fail_listener;
		// Saving stays off for the whole load. Only the failure path turns it back on; on success
		// the app quits once the result dialog is destroyed.
		MonoBehaviourSingleton<Main>.Instance.EnableSaving = false;
		CloudSaveHandler.load();
		MonoBehaviourSingleton<IncentiveManager>.Instance.IsVideoLoadingScreenDisplayed = true;
	}

	private void on_cloud_load_complete_listener()
	{
		CloudSaveHandler.on_load_complete_event -= this.on_cloud_load_complete_listener;
		CloudSaveHandler.on_cloud_data_load_failed_event -= this.on_cloud_load_fail_listener;
		this.show_success_fail_dialog(true, false);
	}

	private void on_cloud_load_fail_listener()
	{
		CloudSaveHandler.on_load_complete_event -= this.on_cloud_load_complete_listener;
		CloudSaveHandler.on_cloud_data_load_failed_event -= this.on_cloud_load_fail_listener;
		MonoBehaviourSingleton<Main>.Instance.EnableSaving = true;
		this.show_success_fail_dialog(false, false);
	}

	private void on_cloud_save_complete_listener()
	{
		GCCloudSaveManager.OnSaveStatePostSuccessEvent -= this.on_cloud_save_complete_listener;
		GCCloudSaveManager.OnSaveStatePostFailedEvent -= this.on_cloud_save_fail_listener;
		this.show_success_fail_dialog(true, true);
	}

	private void on_cloud_save_fail_listener(string error_msg)
	{
		GCCloudSaveManager.OnSaveStatePostSuccessEvent -= this.on_cloud_save_complete_listener;
		GCCloudSaveManager.OnSaveStatePostFailedEvent -= this.on_cloud_save_fail_listener;
		this.show_success_fail_dialog(false, true);
	}

	private void show_success_fail_dialog(bool success, bool save_mode)
	{
		this.m_cloud_action_succeeded.Value = success;
		// Overwriting the mode here lets on_cloud_fail_retry_button_pressed repeat the same
		// operation and lets the dismissal handler tell a load from a save.
		this.m_save_to_cloud_mode.Value = save_mode;
		this.m_keep_device_data_mode.Value = false;
		// Clearing the loading screen is scheduled through GameHelper.wait_to_call with a zero
		// delay instead of being done inline.
		GameHelper.wait_to_call(this, delegate
		{
			MonoBehaviourSingleton<IncentiveManager>.Instance.IsVideoLoadingScreenDisplayed = false;
		}, 0f, true);
		GameObject gameObject = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(this.m_cloud_success_fail_dialog_resource_id, null);
		// The opened dialog must carry a DialogBase; its destroy event triggers the quit check.
		DialogBase component = gameObject.GetComponent<DialogBase>();
		component.on_destroy_event += this.on_success_fail_dialog_dismissed_listener;
	}

	private void on_success_fail_dialog_dismissed_listener(DialogBase dialog)
	{
		dialog.on_destroy_event -= this.on_success_fail_dialog_dismissed_listener;
		// Only a successful load quits the application; saves and failures leave it running.
		if (!this.m_save_to_cloud_mode.Value && this.m_cloud_action_succeeded.Value)
		{
			Application.Quit();
		}
	}

	private void on_cloud_fail_retry_button_pressed(int index_in, GameObject object_in)
	{
		// Retries whichever operation show_success_fail_dialog recorded in the save mode flag.
		if (this.m_save_to_cloud_mode.Value)
		{
			this.perform_cloud_save();
		}
		else
		{
			this.perform_cloud_load();
		}
	}

	/// <summary>
	/// Dialog prefabs opened through DialogManager.open_from_id and assigned in the inspector.
	/// </summary>
	[SerializeField]
	private ResourceID m_sign_out_dialog_resource_id;

	[SerializeField]
	private ResourceID m_manual_cloud_save_load_dialog_resource_id;

	[SerializeField]
	private ResourceID m_save_load_confirmation_dialog_resource_id;

	[SerializeField]
	private ResourceID m_cloud_success_fail_dialog_resource_id;

	private NamedValueString m_settings_login_logout_button_text;

	private NamedValueString m_device_last_save_time_value;

	private NamedValueString m_cloud_last_save_time_value;

	private NamedValueString m_confirmation_header_text;

	private NamedValueInt m_device_last_xp_value;

	private NamedValueInt m_cloud_last_xp_value;

	/// <summary>
	/// Shared by the confirmation, result and retry handlers; whichever writes last decides which
	/// operation a later confirm or retry runs.
	/// </summary>
	private NamedValueBool m_save_to_cloud_mode;

	private NamedValueBool m_keep_device_data_mode;

	private NamedValueBool m_cloud_action_succeeded;

	private NamedValueBool m_logged_in;

	private NamedValueBool m_cloud_data_available;

	private NamedValueBool m_is_fetching_header;

	private NamedValueBool m_cloud_is_higher_level;

	/// <summary>
	/// Set when the automatic prompt starts and never cleared in this class, which limits the
	/// prompt to once per instance.
	/// </summary>
	private bool m_has_started_coroutine;

	/// <summary>
	/// Set by show_manual_cloud_save_load_dialog once the player passes the connection and login
	/// checks; it ends the automatic prompt loop.
	/// </summary>
	private bool m_has_cloud_load_ever_been_seen;

	/// <summary>
	/// Holds a network name only between login_social and the login result that is not error 15.
	/// </summary>
	private string m_last_social_network_type = string.Empty;
}
