/// <summary>
/// The device's local notifications: whether the player lets the game send them (saved).
/// </summary>
public class NotificationsManager : Singleton<NotificationsManager>
{
	private const string NOTIFICATIONS_ENABLED_SAVE_KEY = "NotificationsManager.NotificationsEnabled";

	public bool NotificationsEnabled
	{
		get { return SaveSystemHelper.load_bool(NOTIFICATIONS_ENABLED_SAVE_KEY, true); }
		set { SaveSystemHelper.save_bool(NOTIFICATIONS_ENABLED_SAVE_KEY, value); }
	}
}
