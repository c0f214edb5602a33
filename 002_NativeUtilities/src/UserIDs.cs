using System;

/// <summary>
/// The player's own ids, made the first time one is asked for and saved, so they stay the same on
/// every later start.
/// </summary>
public static class UserIDs
{
	private const string SAVE_KEY_PREFIX = "UserIDs.";

	public static string get_user_id(UserIDType type)
	{
		string key = SAVE_KEY_PREFIX + type;
		string id = SaveSystemHelper.get_string(key, null);
		if (string.IsNullOrEmpty(id))
		{
			id = Guid.NewGuid().ToString();
			SaveSystemHelper.set_string(key, id);
		}
		return id;
	}
}
