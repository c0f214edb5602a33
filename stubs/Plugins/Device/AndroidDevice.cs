// Stand-in for the Android device under the game's native-utilities plug-in: its runtime permissions
// and its ids. There is no Android here: a permission request is answered at once from this device's
// settings (the user declines unless the host or a test says otherwise), and the advertising and
// vendor ids are made once and kept in the data folder, like an installed app's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Device
{
    public static class AndroidDevice
    {
        private const string IDS_FILE_NAME = "AndroidDevice.json";
        private static readonly HashSet<string> s_granted = new HashSet<string>();

        /// <summary>How the user answers a permission dialog.</summary>
        public static bool UserGrantsRequests { get; set; }

        /// <summary>Every permission dialog shown, in order.</summary>
        public static readonly List<string> RequestedPermissions = new List<string>();

        public static bool is_permission_granted(string manifest_permission)
        {
            return s_granted.Contains(manifest_permission);
        }

        /// <summary>Shows the permission dialog; the answer comes back with the request's code.</summary>
        public static void request_permission(string manifest_permission, int request_code, Action<int, bool> on_result)
        {
            RequestedPermissions.Add(manifest_permission);
            bool granted = UserGrantsRequests;
            if (granted) s_granted.Add(manifest_permission);
            on_result(request_code, granted);
        }

        public static string AdvertisingId { get { return Ids()["advertising_id"]; } }

        public static string VendorId { get { return Ids()["vendor_id"]; } }

        private static Dictionary<string, string> Ids()
        {
            string path = Path.Combine(Application.persistentDataPath, IDS_FILE_NAME);
            if (File.Exists(path)) return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
            Dictionary<string, string> ids = new Dictionary<string, string>
            {
                { "advertising_id", Guid.NewGuid().ToString() },
                { "vendor_id", Guid.NewGuid().ToString("N") },
            };
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, JsonSerializer.Serialize(ids));
            return ids;
        }
    }
}
