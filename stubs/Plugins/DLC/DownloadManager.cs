// Stand-in for the DLC download client and the content server behind it. There is no content server
// here: the manifest never arrives, so initialize reports that the system failed to start, no bundle
// is available, and a download fails as not found. Bundles are files in the cache folder
// (DLC/<bundle id> in the data folder): one there counts as downloaded, loads, and can be deleted;
// a purge empties the folder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DownloadManager : MonoBehaviour
{
    public enum ErrorStatus
    {
        UNKNOWN_ERROR,
        ASSET_BUNDLE_NOT_FOUND,
        IO_ERROR,
        DISK_FULL,
        VERSION_NUMBER_MISMATCH
    }

    public static event Action on_new_manifest_downloaded_event;
    public static event Action on_system_ready_event;
    public static event Action on_system_init_failed_event;
    public static event Action<string> on_bundle_download_succeeded_event;
    public static event Action<string, ErrorStatus> on_bundle_download_failed_event;
    public static event Action<string, AssetBundle> on_bundle_load_succeeded_event;
    public static event Action<string> on_bundle_load_failed_event;

    private static DownloadManager s_instance;
    private readonly Dictionary<string, AssetBundle> m_loaded = new Dictionary<string, AssetBundle>();

    public static DownloadManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject host = new GameObject("DownloadManager");
                DontDestroyOnLoad(host);
                s_instance = host.AddComponent<DownloadManager>();
            }
            return s_instance;
        }
    }

    private static string CachePath { get { return Path.Combine(Application.persistentDataPath, "DLC"); } }

    public bool IsSystemReady { get { return false; } }

    /// <summary>The bundles the manifest offers: none, as no manifest arrives.</summary>
    public List<string> available_bundle_ids { get { return new List<string>(); } }

    public List<string> cached_bundle_ids
    {
        get
        {
            List<string> ids = new List<string>();
            if (Directory.Exists(CachePath))
            {
                foreach (string file in Directory.GetFiles(CachePath)) ids.Add(Path.GetFileName(file));
            }
            return ids;
        }
    }

    public void initialize(bool purge_cache)
    {
        if (purge_cache && Directory.Exists(CachePath)) Directory.Delete(CachePath, true);
        on_system_init_failed_event?.Invoke();
    }

    public bool is_bundle_downloaded(string bundle_id) { return File.Exists(Path.Combine(CachePath, bundle_id)); }

    public bool is_bundle_download_active_or_queued(string bundle_id) { return false; }

    public bool has_new_version(string bundle_id) { return false; }

    public float get_download_progress(string bundle_id) { return is_bundle_downloaded(bundle_id) ? 1f : 0f; }

    public void download_bundle(string bundle_id, bool wifi_only, bool overwrite, bool async, int retry_count, Action<string> on_succeeded, Action<string, ErrorStatus> on_failed, Action<string, float> on_progress, object user_data)
    {
        on_failed?.Invoke(bundle_id, ErrorStatus.ASSET_BUNDLE_NOT_FOUND);
        on_bundle_download_failed_event?.Invoke(bundle_id, ErrorStatus.ASSET_BUNDLE_NOT_FOUND);
    }

    public void delete_bundle(string bundle_id)
    {
        string file = Path.Combine(CachePath, bundle_id);
        if (File.Exists(file)) File.Delete(file);
    }

    public bool is_bundle_loaded(string bundle_id) { return m_loaded.ContainsKey(bundle_id); }

    public AssetBundle get_loaded_bundle(string bundle_id)
    {
        m_loaded.TryGetValue(bundle_id, out AssetBundle bundle);
        return bundle;
    }

    public void load_bundle(string bundle_id)
    {
        AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(CachePath, bundle_id));
        if (bundle == null)
        {
            on_bundle_load_failed_event?.Invoke(bundle_id);
            return;
        }
        m_loaded[bundle_id] = bundle;
        on_bundle_load_succeeded_event?.Invoke(bundle_id, bundle);
    }

    /// <summary>Loading takes no time here, so it finishes at once.</summary>
    public void load_bundle_async(string bundle_id) { load_bundle(bundle_id); }

    public void unload_bundle(string bundle_id, bool unload_all_loaded_objects) { m_loaded.Remove(bundle_id); }
}
