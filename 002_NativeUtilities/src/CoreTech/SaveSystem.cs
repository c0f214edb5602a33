using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CoreTech {
	/// <summary>
	/// The game's save store over PlayerPrefs. Every key written through it is remembered, so a save
	/// writes the whole game state as one slot and hands its bytes on (for the cloud save).
	/// </summary>
	public static class SaveSystem {

		private const string KEYS_SAVE_KEY = "CoreTech.SaveSystem.Keys";

		private static HashSet<string> s_keys = null;
		private static bool s_dirty = false;

		private static HashSet<string> Keys {
			get {
				if (s_keys == null) {
					s_keys = new HashSet<string>();
					foreach (object key in PlayerPrefs.GetString(KEYS_SAVE_KEY, "[]").list_from_json()) {
						s_keys.Add((string)key);
					}
				}
				return s_keys;
			}
		}

		private static void written(string key) {
			Keys.Add(key);
			s_dirty = true;
		}

		public static bool has_key(string key) { return PlayerPrefs.HasKey(key); }

		public static void delete_key(string key) {
			PlayerPrefs.DeleteKey(key);
			Keys.Remove(key);
			s_dirty = true;
		}

		public static int get_int(string key, int default_value = 0) { return PlayerPrefs.GetInt(key, default_value); }
		public static void set_int(string key, int value) { PlayerPrefs.SetInt(key, value); written(key); }

		public static float get_float(string key, float default_value = 0f) { return PlayerPrefs.GetFloat(key, default_value); }
		public static void set_float(string key, float value) { PlayerPrefs.SetFloat(key, value); written(key); }

		public static bool get_bool(string key, bool default_value = false) { return PlayerPrefs.GetInt(key, default_value ? 1 : 0) != 0; }
		public static void set_bool(string key, bool value) { set_int(key, value ? 1 : 0); }

		public static string get_string(string key, string default_value = "") { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : default_value; }
		public static void set_string(string key, string value) { PlayerPrefs.SetString(key, value); written(key); }

		/// <summary>
		/// Doubles are kept as text: PlayerPrefs holds only 32-bit floats.
		/// </summary>
		public static double get_double(string key, double default_value = 0d) {
			double value;
			return double.TryParse(get_string(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : default_value;
		}

		public static void set_double(string key, double value) { set_string(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		/// <summary>
		/// Writes every saved key to disk and returns the game state (every key and its value, as JSON)
		/// in the slot; null when nothing changed since the last save and the write is not forced.
		/// </summary>
		public static byte[] save_game_state(string slot, bool force_write = false) {
			if (!s_dirty && !force_write) {
				return null;
			}
			Dictionary<string, object> state = new Dictionary<string, object>();
			List<string> keys = new List<string>(Keys);
			keys.Sort(System.StringComparer.Ordinal);
			foreach (string key in keys) {
				if (PlayerPrefs.HasKey(key)) {
					state[key] = saved_value(key);
				}
			}
			PlayerPrefs.SetString(KEYS_SAVE_KEY, keys.to_json());
			PlayerPrefs.SetString(slot, state.to_json());
			PlayerPrefs.Save();
			s_dirty = false;
			return Encoding.UTF8.GetBytes(PlayerPrefs.GetString(slot));
		}

		private static object saved_value(string key) {
			string text = PlayerPrefs.GetString(key, null);
			if (text != null) {
				return text;
			}
			float number = PlayerPrefs.GetFloat(key, float.NaN);
			return float.IsNaN(number) ? (object)PlayerPrefs.GetInt(key) : number;
		}

		public static void save_system_log(string message, LogLevel level = LogLevel.Info) {
			DebugManager.log("SaveSystem: " + message, level);
		}
	}
}
