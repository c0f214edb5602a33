// Stand-ins for the native ad plug-ins the adapters call (the IronSource and MoPub bridges). There
// is no ad network here: nothing loads, so nothing is ever cached and a request brings no ad.
public static class GCIronSource
{
    public static void set_callback_handler(string callback_handler) { }
    public static void init_offerwall(string app_key, string user_id) { }
    public static void init_rewarded_video(string app_key, string user_id) { }
    public static void request_incentivized(string placement_alias, string placement_id, bool cache_only) { }
    public static bool has_cached_incentivized() { return false; }
    public static void show_offerwall(string placement_alias) { }
    public static void check_offerwall_account() { }
}

public static class GCMoPubInterstitial
{
    public static void set_callback_handler(string callback_handler) { }
    public static void init(string interstitial_id) { }
    public static void request_interstitial(string placement_alias, string interstitial_id, bool cache_only) { }
    public static bool has_cached_interstitial(string interstitial_id) { return false; }
    public static void unpaused() { }
    public static void stop() { }
    public static void destroy() { }
}

public static class GCMoPubBanner
{
    public static void set_callback_handler(string callback_handler) { }
    public static void init(string banner_id) { }
    public static void create_banner(int refresh_frequency_in_sec, AdSystemBannerPosition position) { }
    public static void show_banner() { }
    public static void hide_banner() { }
    public static void refresh_banner() { }
    public static void destroy_banner() { }
}
