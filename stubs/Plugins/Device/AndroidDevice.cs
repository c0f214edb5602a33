// Stand-in for the Android device under the game's native-utilities plug-in: its runtime permissions,
// its ids and its local notifications. There is no Android here: a permission request is answered at once from this device's
// settings (the user declines unless the host or a test says otherwise), and the advertising and
// vendor ids are made once and kept in the data folder, like an installed app's. Local notifications
// are kept as scheduled; none is ever shown, so the app is opened from one only when the host or a
// test says so (LaunchNotification).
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

        /// <summary>The local notifications scheduled and not cancelled, as the plug-in's JSON.</summary>
        public static readonly List<string> ScheduledNotifications = new List<string>();

        /// <summary>The notification (its JSON) the app was opened from, if any.</summary>
        public static string LaunchNotification { get; set; }

        public static void schedule_local_notification(string notification_json) { ScheduledNotifications.Add(notification_json); }

        public static void cancel_all_local_notifications() { ScheduledNotifications.Clear(); }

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
