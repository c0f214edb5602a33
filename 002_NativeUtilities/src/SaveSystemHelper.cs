using System;
using System.Globalization;

/// <summary>
/// Typed save helpers over SaveSystem: ints, floats, strings, bools, dates and enums under a key, each
/// read back with the caller's default when the key is missing.
/// </summary>
public static class SaveSystemHelper {

	public static bool has_key(string key) { return SaveSystem.has_key(key); }
	public static void delete_key(string key) { SaveSystem.delete_key(key); }

	public static int get_int(string key, int default_value = 0) { return SaveSystem.get_int(key, default_value); }
	public static void set_int(string key, int value) { SaveSystem.set_int(key, value); }

	public static float get_float(string key, float default_value = 0f) { return SaveSystem.get_float(key, default_value); }
	public static void set_float(string key, float value) { SaveSystem.set_float(key, value); }

	public static string get_string(string key, string default_value = "") { return SaveSystem.get_string(key, default_value); }
	public static void set_string(string key, string value) { SaveSystem.set_string(key, value); }

	public static bool load_bool(string key, bool default_value = false) { return SaveSystem.get_bool(key, default_value); }
	public static void save_bool(string key, bool value) { SaveSystem.set_bool(key, value); }

	/// <summary>
	/// Dates are kept as round-trip text; text written by DateTime.ToString() reads back too.
	/// </summary>
	public static DateTime get_date(string key, DateTime default_value = default(DateTime)) {
		DateTime date;
		string text = SaveSystem.get_string(key);
		if (text != null && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date)) {
			return date;
		}
		if (text != null && DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)) {
			return date;
		}
		return default_value;
	}

	public static void set_date(string key, DateTime value) { SaveSystem.set_string(key, value.ToString("o", CultureInfo.InvariantCulture)); }

	public static T get_enum<T>(string key, T default_value) where T : struct {
		T value;
		return Enum.TryParse(SaveSystem.get_string(key), out value) ? value : default_value;
	}

	public static void set_enum<T>(string key, T value) where T : struct { SaveSystem.set_string(key, value.ToString()); }
}
