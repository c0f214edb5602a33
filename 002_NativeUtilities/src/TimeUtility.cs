using System;

/// <summary>
/// Dates saved under a key, as SaveSystemHelper keeps them.
/// </summary>
public static class TimeUtility {

	public static bool has_date_with_key(string key) { return SaveSystemHelper.has_key(key); }

	public static DateTime get_date_from_key(string key, DateTime default_value = default(DateTime)) {
		return SaveSystemHelper.get_date(key, default_value);
	}

	public static void save_date_with_key(string key, DateTime date) { SaveSystemHelper.set_date(key, date); }
}
