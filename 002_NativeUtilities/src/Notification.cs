using System.Collections;
using UnityEngine;

/// <summary>
/// A local notification the game can schedule (a comeback reminder, a sale ending...): when it
/// fires, what it says, its icon, the data it carries back, and whether it should be scheduled at
/// all. NotificationsManager schedules the scene's notifications when the app goes to the
/// background, and calls process_notification on the one the app was opened from.
/// </summary>
public abstract class Notification : MonoBehaviour
{
	public const string PARAM_ALERT_TYPE_ID = "AlertTypeId";

	public abstract string Name { get; }
	public abstract System.DateTime FireTime { get; }
	public abstract string AlertTypeId { get; }
	public abstract string AlertActionText { get; }
	public abstract string AlertBodyText { get; }
	public abstract string AlertTitleText { get; }
	public abstract string TickerText { get; }
	public abstract string IconName { get; }
	public abstract string MetricId { get; }
	public abstract bool Schedulable { get; }
	public abstract Hashtable CustomData { get; }

	/// <summary>
	/// The app was opened from this notification: the opening is recorded.
	/// </summary>
	/// <summary>
	/// iOS reads an alert's text as a format string: a percent sign is written twice to show.
	/// </summary>
	public static string convert_string_for_ios(string text)
	{
		return text.Replace("%", "%%");
	}

	public virtual void process_notification(Hashtable custom_data)
	{
		Debug.Log("Notification opened: " + MetricId);
	}
}
