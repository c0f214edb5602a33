// Stand-in for the ad mediation SDK (AdSystem with its adapter interfaces and reward record). At
// initialize it creates and initializes the app's adapters (every AdWrapperBase class beside it)
// and answers cache, has-cached and show calls through them. There is no ad network here, so the
// adapters never hold an ad: a show request raises its failed event at once, no reward is granted,
// no banner is drawn, and quitting through the exit ad just quits. The profile the app requests is
// kept: under a ".NoAds" profile no interstitial or banner is asked for or shown.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;

public delegate void RewardEventHandler(ref RewardInfo info);

public struct RewardInfo
{
    public string m_provider_name;
    public string m_placement_alias;
    public string m_placement_id;
    public bool m_is_offerwall;
    public int m_reward_amount;
    public string m_message;
    public string m_currency;

    public RewardInfo(string provider_name, string placement_alias, string placement_id, bool is_offerwall, int reward_amount, string message, string currency)
    {
        m_provider_name = provider_name;
        m_placement_alias = placement_alias;
        m_placement_id = placement_id;
        m_is_offerwall = is_offerwall;
        m_reward_amount = reward_amount;
        m_message = message;
        m_currency = currency;
    }
}

public enum AdSystemBannerPosition { Top, Bottom }

public class AdSystem : MonoBehaviour
{
    public const string PROVIDER = "AdSystem";

    public static event Action<string, string> OnIncentivizedLoadedEvent;
    public static event Action<string, string> OnIncentivizedDisplayedEvent;
    public static event Action<string, string> OnIncentivizedDismissedEvent;
    public static event Action<string, string> OnIncentivizedFailedEvent;
    public static event Action<string, string> OnInterstitialDisplayedEvent;
    public static event Action<string, string> OnInterstitialDismissedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action OnInterstitialQuitCancelledEvent;
    public static event Action OnBannerClickedEvent;
    public static event RewardEventHandler OnRewardGrantedEvent;
    public static event RewardEventHandler OnRewardFailedToGrantEvent;

    public static bool DebugFailIncentivized;
    public static string quit_interstitial_placement;

    private const string NO_ADS_PROFILE_SUFFIX = ".NoAds";
    private const int BANNER_REFRESH_SECONDS = 30;

    private static readonly List<AdWrapperBase> s_adapters = new List<AdWrapperBase>();

    /// <summary>The ad profile the app asked for last.</summary>
    public static string Profile { get; private set; } = string.Empty;

    private static bool AreAdsRemoved { get { return Profile.EndsWith(NO_ADS_PROFILE_SUFFIX); } }

    /// <summary>Creates and initializes the app's adapters, once.</summary>
    public static void initialize()
    {
        if (s_adapters.Count > 0) return;
        foreach (Assembly assembly in AssemblyLoadContext.GetLoadContext(typeof(AdSystem).Assembly).Assemblies)
        {
            if (Array.Exists(assembly.GetReferencedAssemblies(), name => name.Name == typeof(AdSystem).Assembly.GetName().Name))
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (!type.IsAbstract && typeof(AdWrapperBase).IsAssignableFrom(type)) s_adapters.Add((AdWrapperBase)Activator.CreateInstance(type));
                }
            }
        }
        foreach (AdWrapperBase adapter in s_adapters) adapter.initialize(PROVIDER);
    }

    public static void request_profile(string profile) { Profile = profile ?? string.Empty; }

    public static void cache_interstitial(string placement)
    {
        if (AreAdsRemoved) return;
        foreach (IInterstitial adapter in adapters<IInterstitial>()) adapter.cache(placement, placement);
    }

    public static bool is_interstitial_active() { return false; }

    public static bool has_cached_incentivized(string placement)
    {
        return adapters<IIncentivized>().Exists(adapter => adapter.has_cached(placement));
    }

    public static void show_interstitial(string placement, Dictionary<string, string> content)
    {
        if (AreAdsRemoved) return;
        IInterstitial cached = adapters<IInterstitial>().Find(adapter => adapter.has_cached(placement));
        if (cached != null) cached.show(placement, placement);
        else OnInterstitialFailedEvent?.Invoke(PROVIDER, placement);
    }

    public static void show_incentivized(string placement, Dictionary<string, string> data)
    {
        IIncentivized cached = adapters<IIncentivized>().Find(adapter => adapter.has_cached(placement));
        if (cached != null) cached.show(placement, placement);
        else OnIncentivizedFailedEvent?.Invoke(PROVIDER, placement);
    }

    // Banners: the adapters are asked for them (nothing is drawn), unless ads are removed.
    public static void enable_banner(string placement, string parameters)
    {
        if (AreAdsRemoved) return;
        foreach (IBanner adapter in adapters<IBanner>()) adapter.enable(BANNER_REFRESH_SECONDS, AdSystemBannerPosition.Bottom, parameters);
    }

    public static void show_banner()
    {
        if (AreAdsRemoved) return;
        foreach (IBanner adapter in adapters<IBanner>()) adapter.show();
    }

    public static void hide_banner()
    {
        foreach (IBanner adapter in adapters<IBanner>()) adapter.hide();
    }

    public static void next_banner()
    {
        if (AreAdsRemoved) return;
        foreach (IBanner adapter in adapters<IBanner>()) adapter.next();
    }

    private static List<T> adapters<T>() where T : class
    {
        return s_adapters.FindAll(adapter => adapter is T).ConvertAll(adapter => adapter as T);
    }

    /// <summary>No exit ad can show, so the app quits at once.</summary>
    public static void quit_game() { Application.Quit(); }

    public static void automation_log_ad_info(string provider, string placement, string ad_event, string ad_type)
    {
        Debug.Log("AdSystem: " + ad_type + " " + ad_event + " " + placement + " " + provider);
    }
}

/// <summary>An ad network behind the mediation layer.</summary>
public abstract class AdWrapperBase
{
    public abstract string get_identity();
    public abstract void initialize(string callback_handler);
    public abstract void shutdown();
    public abstract void enable_test_mode();
    public abstract void create_platform_interstitial(Dictionary<string, object> value_table);
    public abstract void create_platform_banner(Dictionary<string, object> value_table);
    public virtual void create_platform_incentivized(Dictionary<string, object> value_table) { }
}

public interface IInterstitial
{
    void show(string placement_alias, string placement_id);
    void cache(string placement_alias, string placement_id);
    bool has_cached(string placement_id);
    void on_pause();
    void on_unpause();
    void on_quit();
}

public interface IIncentivized
{
    void show(string placement_alias, string placement_id);
    void cache(string placement_alias, string placement_id);
    bool has_cached(string placement_id);
    void on_pause();
    void on_unpause();
    void on_quit();
}

public interface IBanner
{
    bool enable(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in);
    void disable();
    void show();
    void hide();
    void next();
}

/// <summary>The Tapjoy offer wall SDK: a completed action is reported to Tapjoy's server, which isn't here, so it is only logged.</summary>
public static class TapjoyAdapter
{
    public static void action_complete(string action_id) { Debug.Log("Tapjoy: action complete " + action_id); }
}
