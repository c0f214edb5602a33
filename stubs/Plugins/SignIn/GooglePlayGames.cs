// Stand-in for the Google Play Games sign-in service and the achievements shown through it. There
// is no service here: the player is never signed in, so a login is refused (no login completes)
// and there are no achievements to show.
using System;
using UnityEngine;

public class GCGooglePlayGamesManager
{
    public static event Action on_login_complete_event;

    public static GCGooglePlayGamesManager Instance { get; } = new GCGooglePlayGamesManager();

    public bool IsLoggedIn { get { return false; } }

    public void login(bool show_ui) { Debug.Log("Google Play Games: sign-in is not available"); }

    public void logout() { }
}

public class AchievementsManager
{
    public void show_achievements(string adapter_name) { Debug.Log("Achievements: " + adapter_name + " is not signed in"); }
}
