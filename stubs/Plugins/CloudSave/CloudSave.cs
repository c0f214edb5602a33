// Stand-in for the cloud save service (CloudSaveHandler and the native GCCloudSaveManager under it).
// There is no cloud here and the player is never signed in: there is no cloud data, a fetch finds
// no save headers, a load fails and a post is refused.
using System;

public static class GCCloudSaveManager
{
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

    public static int CloudDataPlayerXP { get { return 0; } }

    public static DateTime CloudDataSaveDate { get { return DateTime.MinValue; } }

    public static void setup() { }

    public static void fetch_new_cloud_data() { on_header_load_finished_event?.Invoke(0); }

    public static void load() { on_cloud_data_load_failed_event?.Invoke(); }

    public static void post(byte[] data, bool notify = false) { GCCloudSaveManager.refuse_post(); }
}
