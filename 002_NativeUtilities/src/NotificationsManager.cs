using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The device's local notifications. While the player allows them (saved), each notification in
/// the scene that can be scheduled is handed to the device when the app goes to the background;
/// they are cancelled when it comes back, and the one the app was opened from, if any, processes
/// its data.
/// </summary>
public class NotificationsManager : Singleton<NotificationsManager>
{
	private const string NOTIFICATIONS_ENABLED_SAVE_KEY = "NotificationsManager.NotificationsEnabled";

	public NotificationsManager()
	{
		SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
	}

	public bool NotificationsEnabled
	{
		get { return SaveSystemHelper.load_bool(NOTIFICATIONS_ENABLED_SAVE_KEY, true); }
		set { SaveSystemHelper.save_bool(NOTIFICATIONS_ENABLED_SAVE_KEY, value); }
	}

	private void on_application_pause_listener(bool start_new_session_on_next_resume)
	{
		if (!NotificationsEnabled)
		{
			return;
		}
		foreach (Notification notification in UnityEngine.Object.FindObjectsOfType<Notification>())
		{
			if (!notification.Schedulable || notification.FireTime <= DateTime.Now)
			{
				continue;
			}
			Hashtable user_info = notification.CustomData ?? new Hashtable();
			user_info[Notification.PARAM_ALERT_TYPE_ID] = notification.AlertTypeId;
			LocalNotificationAndroid local_notification = new LocalNotificationAndroid
			{
				FireDate = notification.FireTime,
				AlertTypeId = notification.AlertTypeId,
				TickerText = notification.TickerText,
				AlertTitle = notification.AlertTitleText,
				AlertBody = notification.AlertBodyText,
				IconName = notification.IconName,
				UserInfo = user_info,
			};
			Device.AndroidDevice.schedule_local_notification(local_notification.to_json());
		}
	}

	private void on_application_resume_listener(bool should_start_new_session)
	{
		Device.AndroidDevice.cancel_all_local_notifications();
		string launch = Device.AndroidDevice.LaunchNotification;
		Device.AndroidDevice.LaunchNotification = null;
		if (string.IsNullOrEmpty(launch))
		{
			return;
		}
		LocalNotificationAndroid opened = new LocalNotificationAndroid(launch);
		foreach (Notification notification in UnityEngine.Object.FindObjectsOfType<Notification>())
		{
			if (notification.AlertTypeId == opened.AlertTypeId)
			{
				notification.process_notification(opened.UserInfo);
			}
		}
	}
}
