// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FILE_NAME = "PlayerPrefs.json";
        private static Dictionary<string, object> s_values = new Dictionary<string, object>();

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

        internal static void Load()
        {
            s_values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            var stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
            foreach (var entry in stored)
            {
                string type = entry.Value[0], text = entry.Value[1];
                if (type == "int") s_values[entry.Key] = int.Parse(text, CultureInfo.InvariantCulture);
                else if (type == "float") s_values[entry.Key] = float.Parse(text, CultureInfo.InvariantCulture);
                else s_values[entry.Key] = text;
            }
        }

        /// <summary>Writes every key to the file; Unity does this on quit and on Save.</summary>
        public static void DeleteAll() { s_values.Clear(); }

        public static void Save()
        {
            var stored = new Dictionary<string, string[]>();
            foreach (var entry in s_values)
            {
                if (entry.Value is int i) stored[entry.Key] = new[] { "int", i.ToString(CultureInfo.InvariantCulture) };
                else if (entry.Value is float f) stored[entry.Key] = new[] { "float", f.ToString("R", CultureInfo.InvariantCulture) };
                else stored[entry.Key] = new[] { "string", (string)entry.Value };
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(stored));
        }

        private static T get<T>(string key, T default_value)
        {
            return s_values.TryGetValue(key, out object v) && v is T t ? t : default_value;
        }

        public static int GetInt(string key) { return get(key, 0); }
        public static int GetInt(string key, int default_value) { return get(key, default_value); }
        public static float GetFloat(string key) { return get(key, 0f); }
        public static float GetFloat(string key, float default_value) { return get(key, default_value); }
        public static string GetString(string key) { return get(key, string.Empty); }
        public static string GetString(string key, string default_value) { return get(key, default_value); }
        public static void SetInt(string key, int value) { s_values[key] = value; }
        public static void SetFloat(string key, float value) { s_values[key] = value; }
        public static void SetString(string key, string value) { s_values[key] = value ?? string.Empty; }
        public static bool HasKey(string key) { return s_values.ContainsKey(key); }
        public static void DeleteKey(string key) { s_values.Remove(key); }
    }
}
