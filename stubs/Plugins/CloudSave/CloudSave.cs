// Stand-in for the cloud save service (CloudSaveHandler and the native GCCloudSaveManager under it).
// There is no cloud here and the player is never signed in: there is no cloud data, a fetch finds
// no save headers, a load fails and a post is refused.
using System;
using System.Collections.Generic;

/// <summary>The cloud save service's address (no request is made here).</summary>
public static class CloudSaveApiRelay
{
    public static string Url { get; set; } = "gcs://cloud-save.example/V1/cloudsave.php";
}

/// <summary>A save's header in the cloud.</summary>
public class CloudSaveInfo
{
    public long Timestamp;
    public string SaveId;
    public string AppVersion;
}

public static class GCCloudSaveManager
{
    /// <summary>The save headers fetched, by save name: none, as there is no cloud data.</summary>
    public static readonly Dictionary<string, List<CloudSaveInfo>> header = new Dictionary<string, List<CloudSaveInfo>>();

    public static event Action OnSaveStatePostSuccessEvent;
    public static event Action<string> OnSaveStatePostFailedEvent;

    internal static void refuse_post() { OnSaveStatePostFailedEvent?.Invoke("Not signed in to a cloud save service"); }
}

public static class CloudSaveHandler
{
    public static event Action on_cloud_data_available_event;
    public static event Action<int> on_header_load_finished_event;
    public static event Action on_load_complete_event;
    public static event Action on_cloud_data_load_failed_event;

    public static bool HasCloudData { get { return false; } }

    // Never signed in: nothing can be fetched, nothing is pending and nothing is posted on its own.
    public static bool CanFetchData { get { return false; } }
    public static bool PendingPost { get { return false; } }
    public static bool IsRequestingHeader { get { return false; } }
    public static bool IsAutoPostActive { get { return false; } }
    public static bool IsAutoPostSafe { get { return false; } }
    public static float HeartbeatTimeRemaining { get { return 0f; } }
    public static float CloudDataSecondsInGame { get { return 0f; } }
    public static string CloudDataVersion { get { return string.Empty; } }

    public static int CloudDataPlayerXP { get { return 0; } }

    public static DateTime CloudDataSaveDate { get { return DateTime.MinValue; } }

    public static void setup() { }

    public static void fetch_new_cloud_data() { on_header_load_finished_event?.Invoke(0); }

    public static void load() { on_cloud_data_load_failed_event?.Invoke(); }

    public static void post(byte[] data, bool notify = false) { GCCloudSaveManager.refuse_post(); }
}
