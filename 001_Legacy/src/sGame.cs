/*
 * Game-wide singleton that logs start-up information and tracks app version changes across
 * sessions. The current version and version text come from an AppInfo asset in Resources, and the
 * previous version comes from a saved float. Comparing the two sets flags for a first session
 * after an update or a first session since version saving began. Version data loads once, either
 * lazily from any version property or from init, and the current version is saved back straight
 * away. Both flags are cleared on the session manager's new-session cleanup event.
 */
using UnityEngine;
using System;

public class sGame : MonoBehaviourSingleton<sGame>
{
    // CONSTANTS //
    public const string DEFAULT_GAME_OBJECT_TAG = "Untagged";

    private const string APP_INFO_RESOURCE_PATH_NAME = "AppInfo";
    /// <summary>
    /// Save key that holds the version from the last run as a float.
    /// </summary>
    private const string VERSION_NUMBER_SAVE_KEY = "Version";

    // static members //
    private static float s_previous_version = 0;
    /// <summary>
    /// Versions are compared as floats; for example, a saved 1.5 against a current 1.6 marks a new
    /// update.
    /// </summary>
    private static float s_current_version = 0;

    private static bool s_first_session_since_versioning = false;
    private static bool s_first_session_with_new_update = false;

    private static AppInfo s_app_info = null;
    private static NamedValueString s_version_string;

    // methods //
    #region Version

    public static string VersionString
    {
        get
        {
            return s_version_string.Value;
        }
        private set
        {
            s_version_string.Value = value;
        }
    }
    
    public static float CurrentVersion
    {
        get
        {
            if (!s_loaded_version)
            {
                load_version_data();
            }

            return s_current_version;
        }
    }

    public static float PreviousVersion
    {
        get
        {
            if (!s_loaded_version)
            {
                load_version_data();
            }

            return s_previous_version;
        }
    }

    public static bool IsVersioningSystemNew
    {
        get
        {
            if (!s_loaded_version)
            {
                load_version_data();
            }

            return s_first_session_since_versioning;
        }
    }

    public static bool IsNewVersion
    {
        get
        {
            if (!s_loaded_version)
            {
                load_version_data();
            }

            return s_first_session_with_new_update;
        }
    }

    #endregion

    // delegates //////////
    void Awake()
    {
        Instance = this;

        // The handle is registered empty here and load_version_data writes the text through it, so
        // no version property may be read before this Awake.
        s_version_string = NamedValueRegistry.Root.set_string("sGame.VersionString", string.Empty);
    }

    public void init()
    {
        StopwatchHelper.Start(string.Empty);

        ////// Initialize subsystems ////////

        SessionManager.OnNewSessionCleanUpEvent += on_new_session_clean_up_listener;
        
        // Runs even if a property has already loaded version data. The version number and text are
        // read again, while the update check returns early.
        load_version_data();

        string platform_string = "Free ";
        if (Platforms.platform == Platform.Android)
        {
            // On Android the store name is logged instead of the platform name.
            platform_string += (Platforms.IsAmazon)
                ? "Amazon"
                : "Google Play";
        }
        else
        {
            platform_string += Platforms.platform.ToString();
        }

        Debug.Log("Coin Dozer " + platform_string + ", " + sGame.VersionString, this);
        Debug.Log("Device: " + SystemInfo.deviceModel, this);
        Debug.Log("Resolution: " + Screen.width + "x" + Screen.height, this);

        // The log call is deferred with zero delay, so it reports the real time since startup at
        // the moment the deferred call runs.
        GameHelper.wait_to_call(this, delegate()
        {
            Debug.Log("Load Time: Game Load Complete: " + Time.realtimeSinceStartup, this);
        }, 0f, false);

        string aspect_ratio = AspectRatios.GetAspectRatio().ToString();
        // Every letter a and every underscore is removed from the enum name, so a name such as
        // a4_3 would print as 43.
        aspect_ratio        = aspect_ratio.Replace("a", string.Empty);
        aspect_ratio        = aspect_ratio.Replace("_", string.Empty);
        Debug.Log("Aspect Ratio: " + aspect_ratio, this);

        StopwatchHelper.Stop(string.Empty);
    }
    
    ///// methods /////
    
    private static AppInfo get_app_info()
    {
        // The asset is loaded from Resources on first use and cached in the static field for later
        // calls.
        if (s_app_info == null)
        {
            s_app_info = Resources.Load(APP_INFO_RESOURCE_PATH_NAME, typeof(AppInfo)) as AppInfo;
        }
        return s_app_info;
    }

    /// <summary>
    /// Set only by calculate_version_update_data; it guards both the lazy loads and save_version.
    /// </summary>
    private static bool s_loaded_version = false;

    private static void load_version_data()
    {
        AppInfo app_info = get_app_info();

        s_current_version = app_info.Version;
        VersionString = "Version " + app_info.VersionString + "." + app_info.RevisionString;

        calculate_version_update_data();
    }

    private static void save_version()
    {
        // Nothing is saved until the comparison has run, otherwise the stored previous version
        // would be overwritten before it was read.
        if (!s_loaded_version)
        {
            return;
        }

        SaveSystemHelper.set_float(VERSION_NUMBER_SAVE_KEY, s_current_version);
    }

    private static void calculate_version_update_data()
    {
        if (s_loaded_version)
        {
            return;
        }

        // With a saved version, a lower saved value marks a new update and records the update
        // time; an equal or higher value changes nothing.
        if (SaveSystemHelper.has_key(VERSION_NUMBER_SAVE_KEY))
        {
            s_previous_version = SaveSystemHelper.get_float(VERSION_NUMBER_SAVE_KEY, s_current_version);

            if (s_previous_version < s_current_version)
            {
                s_first_session_with_new_update = true;

                // Save the time when game is updated
                TimeUtility.save_date_with_key("Game::UpdateTime", DateTime.Now);
            }
        }
        else
        {
            // New players will have no version number, just set them to the current and assume they had the just-new update
            if (!StateScript.IsNewPlayer)
            {
                // Old players will have no version key and are not new players
                s_first_session_since_versioning = true;   
            }

            // With no saved version, previous equals current, so IsNewVersion stays false for both
            // new and returning players.
            s_previous_version = s_current_version;
        }

        s_loaded_version = true;

        // Saving right away means the next launch compares against this version.
        save_version();
    }

    #region Delegates

    private void on_new_session_clean_up_listener()
    {
        // After a new-session cleanup both flags read false, while the version numbers stay as
        // loaded.
        s_first_session_since_versioning = false;
        s_first_session_with_new_update = false;
    }

    #endregion
}
