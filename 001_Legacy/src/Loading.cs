/*
 * Runs the boot screen. It first walks a queue of Android permissions, asking for one at a time.
 * Coarse location is skipped once the user has refused it twice. When no permission is left to ask
 * for, it starts three polling coroutines: an animated "Loading" label, a timeout watchdog, and a
 * waiter that reports timing metrics once the A/B test variables arrive. The waiter and the
 * watchdog share static flags and both end in load_scene. A guard flag there makes only the first
 * caller switch to the main scene.
 */
using CoreTech;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using System.Threading;

public class Loading : MonoBehaviour
{
    /// <summary>
    /// Save key that holds, across launches, how many times the coarse location request was
    /// refused.
    /// </summary>
    private const string USER_DENIED_PERMISSION_ACCESS_COARSE_LOCATION_COUNT_KEY = "Loading::UserDeniedPermissionAccessCoarseLocationCount";
    
    private const string LOADING_TEXT               = "Loading";
    private const string LOADING_TEXT_APPENDIX      = ".";
    private const int NUM_LOADING_APPENDIX          = 3;
    private const float APPENDIX_WAIT_TIME          = 0.3f;
    
    /// <summary>
    /// Time from s_started_at until ABTestManager raised OnDownloadsFinished; set once in
    /// variable_downloads_complete.
    /// </summary>
    public static TimeSpan VariableDownloadTime { get; private set; }
    
    private const int USER_DENIED_PERMISSION_ACCESS_COARSE_LOCATION_LIMIT = 2; // it's 2 because we won't even prompt for permission again if the user refuses twice

    [SerializeField]
    private string              m_scene_to_load     = "Main";

    [SerializeField]
    private int                 m_var_loaded_timeout = 15;

    [SerializeField]
    private TextMesh            m_loading_text;

    /// <summary>
    /// These statics are shared by the instance coroutines and the static download callback, which
    /// has no instance to reach.
    /// </summary>
    private static bool         s_timeout_called = false;
    private static bool         s_metric_called = false;

    private static bool         s_downloads_finished = false;

    private static DateTime     s_started_at;
    private static DateTime     s_ended_at;

    private static bool         s_main_scene_loaded = false;

    private static Thread s_main_thread;
    private static Thread s_downloads_thread;

    [SerializeField]
    private GameObject[] m_seasonal_content_themes;
    
    /// <summary>
    /// Static copy of the serialized themes, filled in Awake, so the static
    /// turn_on_seasonal_graphics can reach them.
    /// </summary>
    private static GameObject[] s_static_seasonal_content_themes;

    private static int s_user_denied_permission_access_coarse_location_count;

    /// <summary>
    /// Permissions still to request, in order; the head is dequeued when its request is sent.
    /// </summary>
    private Queue<NativeUtilities.AndroidDangerousPermissions> m_pending_android_permissions = new Queue<NativeUtilities.AndroidDangerousPermissions>();

    private void Awake()
    {
        StopwatchHelper.Start("Total time to first draw call");
        
        if (Debug.isDebugBuild)
        {
            DebugManager.LogLevel = LogLevel.Removed;
            ErrorDisplay.Instance.initialize();
        }

        // Records the thread Awake runs on, so leanplum_waiter can compare it with the thread the
        // download callback ran on.
        s_main_thread = Thread.CurrentThread;
        s_static_seasonal_content_themes = m_seasonal_content_themes;
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void validity_checks()
    {
        if (m_loading_text == null)
        {
            Debug.LogError("TextMesh not hooked up!", this);
        }
        
        if (m_seasonal_content_themes == null)
        {
            Debug.LogError("No seasonal content graphics hooked up!", this);
        }
    }

    private void Start()
    {
        m_loading_text.text = LOADING_TEXT;

        // Debug builds ask for storage access before location; release builds ask only for
        // location.
        if (Debug.isDebugBuild)
        {
            m_pending_android_permissions.Enqueue(NativeUtilities.AndroidDangerousPermissions.WRITE_EXTERNAL_STORAGE);
        }
        m_pending_android_permissions.Enqueue(NativeUtilities.AndroidDangerousPermissions.ACCESS_COARSE_LOCATION);
        request_pending_android_permission();
    }

    private void request_pending_android_permission()
    {
        // Unsubscribing first stops the handlers from piling up, since this method runs again from
        // each permission result.
        NativeUtilitiesCallbackManager.OnRequestPermissionsResultGranted -= on_request_permissions_result_granted_listener;
        NativeUtilitiesCallbackManager.OnRequestPermissionsResultDenied -= on_request_permissions_result_denied_listener;

        // Drops permissions from the head that need no prompt and stops at the first one that
        // does. For example, with location refused twice the saved count is 2, which meets the
        // limit of 2, so location is dropped and loading starts without a prompt.
        while (m_pending_android_permissions.Count > 0)
        {
            NativeUtilities.AndroidDangerousPermissions pending_android_permissions = m_pending_android_permissions.Peek();
            if (DeviceUtilities.is_permission_granted(pending_android_permissions))
            {
                m_pending_android_permissions.Dequeue();
            }
            else if (pending_android_permissions == NativeUtilities.AndroidDangerousPermissions.ACCESS_COARSE_LOCATION)
            {
                s_user_denied_permission_access_coarse_location_count = SaveSystemHelper.get_int(USER_DENIED_PERMISSION_ACCESS_COARSE_LOCATION_COUNT_KEY, 0);
                if (s_user_denied_permission_access_coarse_location_count >= USER_DENIED_PERMISSION_ACCESS_COARSE_LOCATION_LIMIT)
                {
                    m_pending_android_permissions.Dequeue();
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        if (m_pending_android_permissions.Count > 0)
        {
            NativeUtilitiesCallbackManager.OnRequestPermissionsResultGranted += on_request_permissions_result_granted_listener;
            NativeUtilitiesCallbackManager.OnRequestPermissionsResultDenied += on_request_permissions_result_denied_listener;
            // Only one request is in flight at a time; its result callback calls back into this
            // method to handle the rest of the queue.
            DeviceUtilities.check_and_request_permission(m_pending_android_permissions.Dequeue());
        }
        else
        {
            start_loading();
        }
    }

    private void on_request_permissions_result_granted_listener(NativeUtilities.AndroidDangerousPermissions permission)
    {
        request_pending_android_permission();
    }

    private void on_request_permissions_result_denied_listener(NativeUtilities.AndroidDangerousPermissions permission)
    {
        if (permission == NativeUtilities.AndroidDangerousPermissions.ACCESS_COARSE_LOCATION)
        {
            // The count was loaded from the save in request_pending_android_permission just before
            // this prompt, so this adds to the stored value.
            s_user_denied_permission_access_coarse_location_count++;
            SaveSystemHelper.set_int(USER_DENIED_PERMISSION_ACCESS_COARSE_LOCATION_COUNT_KEY, s_user_denied_permission_access_coarse_location_count);
        }

        // Loading goes on whether the permission was granted or refused.
        request_pending_android_permission();
    }

    private void start_loading()
    {
        StopwatchHelper.Start();
        
        s_started_at = DateTime.UtcNow;

        // Each coroutine runs until its own exit condition; load_scene handles the case where both
        // try to change scene.
        CoroutineManager.Instance.start_coroutine(new object(), "loading_coroutine", loading_coroutine());
        CoroutineManager.Instance.start_coroutine(new object(), "timeout_leanplum_call", timeout_leanplum_call());
        ABTestManager.OnDownloadsFinished += variable_downloads_complete;

        // Loading the A/B test variables can only begin once the advertiser ID is known, and the
        // variables are keyed by it.
        DeviceUtilities.OnAdvertiserIDObtained += delegate (string id)
        {
            bool is_existing_player = false;
            // The first run stores whether this is an existing player. Later runs read the stored
            // 1 or 0, so NewLeanplumConversion stays the same even after StateScript.IsNewPlayer
            // changes.
            if (SaveSystemHelper.has_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.LeanplumConvert)))
            {
                is_existing_player = SaveSystemHelper.get_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.LeanplumConvert), 0) == 1;
            }
            else
            {
                is_existing_player = !StateScript.IsNewPlayer;
                SaveSystemHelper.set_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.LeanplumConvert), is_existing_player ? 1 : 0);
            }

            Dictionary<string, object> user_attributes = new Dictionary<string, object>()
            {
                {"NewLeanplumConversion", is_existing_player.ToString()}
            };

            StopwatchHelper.Start("Loading LeanPlum variables");
            ABTestManager.Instance.initialize(id, user_attributes);

            Metrics.initialize(id, StateScript.IsNewPlayer);
        };

        
        CoroutineManager.Instance.start_coroutine(new object(), "leanplum_waiter", leanplum_waiter());

        StopwatchHelper.Stop();
    }

    private IEnumerator loading_coroutine()
    {
        // Each pass adds one dot every 0.3 s, giving "Loading." then "Loading.." then
        // "Loading...", and resets to "Loading" after 0.9 s. It stops once the scene load has
        // begun.
        while(!s_main_scene_loaded)
        {
            for(int i = 0; i < NUM_LOADING_APPENDIX; ++i)
            {
                yield return new WaitForSeconds(APPENDIX_WAIT_TIME);
                if (m_loading_text != null)
                {
                    m_loading_text.text = m_loading_text.text + LOADING_TEXT_APPENDIX;
                }
            }

            if (m_loading_text != null)
            {
                m_loading_text.text = LOADING_TEXT;
            }
        }
    }

    private void load_scene()
    {
        StopwatchHelper.Start();
        
        // Reached from both leanplum_waiter and timeout_leanplum_call; the flag makes only the
        // first call load the scene.
        if (!s_main_scene_loaded)
        {
            s_main_scene_loaded = true;
            SceneManager.LoadScene(m_scene_to_load);
        }
        
        StopwatchHelper.Stop();
    }

    private IEnumerator leanplum_waiter()
    {
        // Checks once a second; the metrics are sent once, then the loop exits.
        while(!s_metric_called)
        {
            if(s_downloads_finished && !s_metric_called)
            {
                s_metric_called = true;

                s_ended_at = DateTime.UtcNow;

                TimeSpan loading_time = s_ended_at.Subtract(s_started_at);

                Dictionary<string, string> event_data = new Dictionary<string, string>()
                {
                    {  "Source", "LeanPlum" }
                };

                event_data["Type"] = "VariableDownloadComplete";
                // Count holds the download time, while the later events report the full time from
                // s_started_at to now.
                event_data["Count"] = VariableDownloadTime.TotalSeconds.ToString();
                Metrics.track_event(new MetricEventData("Plugins", "Performance", event_data));
                
                // Reports when the download callback ran on a different thread from Awake.
                if (s_main_thread != s_downloads_thread)
                {
                    event_data["Type"] = "VariableDownloadThreadError";
                    event_data["Count"] = loading_time.TotalSeconds.ToString();
                    Metrics.track_event(new MetricEventData("Plugins", "Performance", event_data));
                }

                event_data["Type"] = "FullBootupComplete";
                event_data["Count"] = loading_time.TotalSeconds.ToString();
                Metrics.track_event(new MetricEventData("Plugins", "Performance", event_data));

                StopwatchHelper.Stop("Loading LeanPlum variables");
                load_scene();

                
            }
            yield return new WaitForSeconds(1f);
        }
    }

    static void variable_downloads_complete()
    {
        // Measured from s_started_at, so it includes the wait for the advertiser ID.
        VariableDownloadTime = DateTime.UtcNow.Subtract(s_started_at);
        
        Debug.Log($"Load Time: Leanplum Download Complete: {VariableDownloadTime}");
        s_downloads_thread = Thread.CurrentThread;
        // Unsubscribes itself, so this handler runs at most once per subscription.
        ABTestManager.OnDownloadsFinished -= variable_downloads_complete;
        s_downloads_finished = true;
        
        turn_on_seasonal_graphics();
    }
    
    private static void turn_on_seasonal_graphics()
    {
        if (!ABVariables.SEASONAL_CONTENT_ENABLED.Value
            || s_static_seasonal_content_themes == null)
        {
            return;
        }
        
        // Theme index chosen by the A/B variable; index 0 is never switched on.
        int active_theme = ABVariables.SEASONAL_CONTENT_DETAILS_THEME.Value;
        // A date that fails to parse stays DateTime.MinValue. A bad start date therefore passes
        // the start check, while a bad end date fails the end check and no theme is shown.
        if (!DateTime.TryParse(ABVariables.SEASONAL_CONTENT_DETAILS_START_DATE.Value, out DateTime start_date))
        {
            // ignored
        }
            
        if (!DateTime.TryParse(ABVariables.SEASONAL_CONTENT_DETAILS_END_DATE.Value, out DateTime end_date))
        {
            // ignored
        }
        
        // With 3 themes and a theme value of 2, element 2 is switched on if now is within the
        // dates. A value of 3 is out of range and nothing changes.
        if (s_static_seasonal_content_themes.Length > active_theme
            && active_theme != 0 // don't ever turn on the first one
            && DateTime.Now >= start_date
            && DateTime.Now <= end_date)
        {
            GameObject go = s_static_seasonal_content_themes[active_theme];
            if (go != null)
            {
                go.SetActive(true);
            }
        }
    }

    private IEnumerator timeout_leanplum_call()
    {
        // The loop ends either when the downloads finish or after the timeout. At the default of
        // 15 it fires on the first check past 15 seconds, about 16 seconds after start.
        while(!s_downloads_finished && !s_timeout_called)
        {
            DateTime current_time = DateTime.UtcNow;
            TimeSpan seconds = current_time.Subtract(s_started_at);
            
            if(seconds.TotalSeconds > m_var_loaded_timeout)
            {
                s_ended_at = current_time;
                s_timeout_called = true;
                
                Metrics.track_event(new MetricEventData("VariableDownloadTimeout", "Performance", "LeanPlum", new Dictionary<string, string>()
                {
                    { "Count", seconds.TotalSeconds.ToString() }
                }));
            }
            else
            {
                yield return new WaitForSeconds(1.0f);
            }
        }
        
        // Reached on both exits. If the downloads finished first, load_scene may already have run,
        // and its guard makes this call do nothing.
        load_scene();
    }
}
