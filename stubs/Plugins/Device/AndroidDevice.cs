// Stand-in for the Android device under the game's native-utilities plug-in: its runtime permissions,
// its ids and its local notifications. The plug-in answers through the callback objects the game
// hands it (AndroidJavaProxy), as Java calls them. There is no Android here: a permission request is answered at once from this device's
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

        /// <summary>Shows the permission dialog; the plug-in calls back on_granted or on_denied (invoke, with no argument).</summary>
        public static void request_permission(string manifest_permission, AndroidJavaProxy on_granted, AndroidJavaProxy on_denied)
        {
            RequestedPermissions.Add(manifest_permission);
            bool granted = UserGrantsRequests;
            if (granted) s_granted.Add(manifest_permission);
            (granted ? on_granted : on_denied).Invoke("invoke", new object[0]);
        }

        /// <summary>Looks up the advertising id; the plug-in calls back on_obtained (invoke, with the id).</summary>
        public static void request_advertising_id(AndroidJavaProxy on_obtained)
        {
            on_obtained.Invoke("invoke", new object[] { AdvertisingId });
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
