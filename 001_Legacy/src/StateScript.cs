/*
 * Holds app-wide startup and new-player state in statics. A player counts as new, and the session
 * as first, when the save has no "logoff_time" key. This check runs once, either lazily from
 * IsNewPlayer or from init. init also restores the startup date, and the date is refreshed on each
 * resume.
 */
using System;

public class StateScript : MonoBehaviourSingleton<StateScript>
{
    /// <summary>
    /// Public, so it can be written directly, bypassing the private setter of IsFirstAppSession.
    /// </summary>
    public static bool s_is_first_app_session = false;
    private static bool s_are_new_player_values_loaded = false;
    private static bool s_is_new_player = false;

    public static DateTime StartupTime { get; private set; }
    public static bool IsFirstAppSession
    {
        get
        {
            return s_is_first_app_session;
        }
        private set
        {
            s_is_first_app_session = value;
        }
    }
    public static bool IsNewPlayer
    {
        get 
        {
            // Loads lazily, so reading before init still gives the correct answer.
            if (!s_are_new_player_values_loaded)
            {
                load_new_player_values();
            }

            return s_is_new_player;
        }
        private set
        {
            s_is_new_player = value;
        }
    }

    public void init()
    {
        StopwatchHelper.Start(string.Empty);

        load_new_player_values();

        load_state();

        update_and_save_startup_time();

        Main.on_before_save_event += on_before_save_listener;

        SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
        SessionManager.OnNewSessionCleanUpEvent += on_new_session_clean_up_listener;

        StopwatchHelper.Stop(string.Empty);
    }

    private void load_state()
    {
        StartupTime = TimeUtility.get_date_from_key("startup_date");
    }

    private static void load_new_player_values()
    {
        if (s_are_new_player_values_loaded)
        {
            return;
        }

        // Set before the key check, so the check runs once per process.
        s_are_new_player_values_loaded = true;

        if (!SaveSystemHelper.has_key("logoff_time"))
        {
            IsNewPlayer = true;
            IsFirstAppSession = true;
        }
    }

    private void on_before_save_listener()
    {
        save();
    }

    private static void on_application_resume_listener(bool start_new_session)
    {
        update_and_save_startup_time();
    }

    private static void on_new_session_clean_up_listener()
    {
        // A new session clears the new-player flag but leaves IsFirstAppSession as it was.
        IsNewPlayer = false;
    }

    private static void save()
    {
    }

    private static void update_and_save_startup_time()
    {
        // Compares calendar dates only. A startup yesterday at 23:00 is replaced on a resume
        // today, while a resume later the same day keeps it.
        if (StartupTime.Date != DateTime.Today)
        {
            StartupTime = DateTime.Now;
            TimeUtility.save_date_with_key("startup_date", StartupTime);
        }
    }

    public static bool get_spending_quota_complete()
    {
        // The quota counts as complete after any purchase ever made.
        return IAPManager.Instance.MadePurchaseEver;
    }

    private void Awake()
    {
        Instance = this;
    }
}
