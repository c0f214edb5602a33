// Stand-in for the Google Play Games sign-in service and the achievements and leaderboards shown
// through it. There is no service here: the player is never signed in, so a login is refused (no
// login completes), a score post is refused (and logged with its score) and there are no achievements
// or leaderboards to show.
using System;
using UnityEngine;

public class GCGooglePlayGamesManager
{
    public static event Action on_login_complete_event;

    public static GCGooglePlayGamesManager Instance { get; } = new GCGooglePlayGamesManager();

    public bool IsLoggedIn { get { return false; } }

    public void login(bool show_ui) { Debug.Log("Google Play Games: sign-in is not available"); }

    public void logout() { }

    public const string NOT_SIGNED_IN = "Not signed in to Google Play Games";

    /// <summary>Posts a score to a leaderboard; on_result gets whether it was taken, and else why.</summary>
    public void submit_score(string leaderboard_id, long score, Action<bool, string> on_result)
    {
        Debug.Log("Google Play Games: score " + score + " for " + leaderboard_id + " refused");
        on_result(false, NOT_SIGNED_IN);
    }

    /// <summary>Shows the leaderboard (all of them for none); false when it can't be shown.</summary>
    public bool show_leaderboard_ui(string leaderboard_id)
    {
        Debug.Log("Google Play Games: leaderboards can't be shown, " + NOT_SIGNED_IN);
        return false;
    }
}

public class AchievementsManager
{
    public void show_achievements(string adapter_name) { Debug.Log("Achievements: " + adapter_name + " is not signed in"); }
}
