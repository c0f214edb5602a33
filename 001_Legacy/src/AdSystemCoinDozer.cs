/*
 * Coordinates the game's banner, interstitial and rewarded ads on top of AdSystem. init subscribes
 * to ad, purchase, session, network and banner events, and outside the editor it also builds an ad
 * profile name, enables and shows the default banner and caches two interstitials. Display events
 * start a pause and dismiss or failure events end it: the pause stops the current machine, turns
 * off shake input, hides the banner and disables the idle placement, and the resume undoes all of
 * it once no interstitial is active. Banner visibility combines the remove-ads purchase with a
 * nesting disable counter, and every interstitial request passes through one string overload that
 * can refuse it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using UnityEngine;

/// <summary>
/// Unity adds an AdSystem component to the same GameObject if one is missing when this component is
/// added.
/// </summary>
[RequireComponent(typeof(AdSystem))]
public class AdSystemCoinDozer : MonoBehaviourSingleton<AdSystemCoinDozer>
{
    public const string DEFAULT_BANNER = "default";
    public const string PLACEMENT_GAME_LAUNCH = "LaunchInterstitial";
    public const string PLACEMENT_GAME_EXIT = "ExitInterstitial";
    public const string PLACEMENT_SHOP_EXIT = "ShopExitInterstitial";
    public const string PLACEMENT_PRIZE_TIER = "PrizeTierCompleteInterstitial";
    public const string PLACEMENT_PUZZLE_PIECE = "PuzzlePieceCollectedInterstitial";
    public const string PLACEMENT_IDLE = "IdleInterstitial";
    public const string PLACEMENT_OUT_OF_COINS = "OutofCoinsInterstitial";

    /// <summary>
    /// Shown by show_more_games as a forced show with cross promotion off.
    /// </summary>
    const string PLACEMENT_MORE_GAMES = "more_games";
    const string INTERNAL_PLACEMENT_POSTFIX = "_internal";
    /// <summary>
    /// Seconds after which IsWaitingForMoreGamesContent reports a pending request as finished.
    /// </summary>
    const float MORE_GAMES_CONTENT_REQUEST_TIMEOUT = 5f;
    /// <summary>
    /// Delay before the out-of-coins coroutine checks again whether the ad should still be shown.
    /// </summary>
    const float OUT_OF_COINS_INTERSTITIAL_WAIT_PERIOD_IN_SECONDS = 10;
    const string OUT_OF_COINS_INTERSTITIAL_DATETIME_KEY = "ooc_last_interstitial_time";

    #region Member Variables

    /// <summary>
    /// Set by set_ads_disabled; while true, refresh_ad_profile adds the ".NoAds" suffix.
    /// </summary>
    static bool s_ads_disabled = false;
    /// <summary>
    /// Holds the always_show flag of the latest request that got past the empty-ID check; while
    /// true, the displayed listener skips saving the optional interstitial time.
    /// </summary>
    static bool s_force_show_interstitial = false;

    /// <summary>
    /// Number of out-of-coins coroutines currently in their wait, so that only the last one started
    /// in an overlapping burst goes on to show the ad.
    /// </summary>
    int m_no_coins_coroutine_population;
    static float s_more_games_content_request_timestamp = -MORE_GAMES_CONTENT_REQUEST_TIMEOUT;

    static bool s_is_waiting_for_more_games_content = false;

    static bool s_internal_interstitials_enabled = false;

    /// <summary>
    /// Pairs on_before_pause with on_after_pause so each body runs once per ad, even when several
    /// display, dismiss or failure events arrive.
    /// </summary>
    bool m_is_during_pause = false;
    #endregion

    #region Properties
    public static bool IsInterstitialActive { get; private set; }

    public static bool AreBannersTempDisabled { get; private set; }
    /// <summary>
    /// Nesting count of disable_banner calls not yet matched by enable_banner;
    /// AreBannersTempDisabled stays true until this count returns to zero.
    /// </summary>
    public static int BannerDisabledCounter { get; private set; }

    public static bool IsWaitingForMoreGamesContent
    {
        get
        {
            // The pending flag expires when read: a request at Time.time 20 reads true until 25
            // and false just after 25, and the read also clears the field.
            if (s_is_waiting_for_more_games_content
                && Time.time - s_more_games_content_request_timestamp > MORE_GAMES_CONTENT_REQUEST_TIMEOUT)
            {
                s_is_waiting_for_more_games_content = false;
            }

            return s_is_waiting_for_more_games_content;
        }
        private set
        {
            s_is_waiting_for_more_games_content = value;
        }
    }

    public static string Status { get; private set; }
    public static bool InternalInterstitialsEnabled
    {
        get
        {
            s_internal_interstitials_enabled = false;
            return s_internal_interstitials_enabled;
        }
    }
    #endregion

    #region Unity Methods
    void Awake()
    {
        Instance = this;
    }
    #endregion

    #region Debug Methods
    /// <summary>
    /// Multiple Conditional attributes combine, so calls compile only when DEBUG or UNITY_EDITOR is
    /// defined; in other builds Status is never set.
    /// </summary>
    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    static void set_status(string s)
    {
        //eliminate dupes
        if (Status != null && Status.Equals(s))
        {
            return;
        }

        Status = s;
    }
    #endregion

    #region AdSystemCoinDozer Methods
    /// <summary>
    /// Builds the profile name from platform and purchase state. For example, an unlocked Amazon
    /// Android build after any purchase requests "CoinDozer.AmazonUnlocked.NoAds", while an
    /// unmatched platform keeps the bare base name plus the optional suffix.
    /// </summary>
    public void refresh_ad_profile()
    {
        const string k_coin_dozer = "CoinDozer";
        string profile = k_coin_dozer;

        if (Platforms.platform == Platform.ANDROID)
        {
            if (Platforms.IsAmazon)
            {
                profile += ".Amazon";

                if (Platforms.IsAmazonUnlocked)
                {
                    profile += "Unlocked";
                }
            }
            else
            {
                profile += ".GooglePlay";
            }
        }
        else if (Platforms.platform == Platform.STANDARD_IPHONE)
        {
            profile += ".iPhone";
        }
        else if (Platforms.platform == Platform.STANDARD_IPAD)
        {
            profile += ".iPad";
        }
        // Any past purchase, not only remove-ads, selects the no-ads profile, as does the disabled
        // flag.
        if (s_ads_disabled || IAPManager.Instance.MadePurchaseEver || IAPOfferActionRemoveAds.HasPurchased)
        {
            profile += ".NoAds";
        }

        AdSystem.request_profile(profile);
    }

    /// <summary>
    /// Rebuilds the profile on every connection event; the bool is not used.
    /// </summary>
    void on_connection_changed_listener(bool connected)
    {
        refresh_ad_profile();
    }
    
    void cache_all_interstitials()
    {
        AdSystem.cache_interstitial(InterstitialInfo.Instance.get_placement_alias(PLACEMENT_PRIZE_TIER));
        AdSystem.cache_interstitial(InterstitialInfo.Instance.get_placement_alias(PLACEMENT_GAME_EXIT));
    }

    /// <summary>
    /// Must run before the rest of the class is used so that the listeners are attached. They are
    /// subscribed before AdSystem.initialize so that events raised during setup are handled, and a
    /// second call would subscribe each listener again.
    /// </summary>
    public void init()
    {
        StopwatchHelper.Start(string.Empty);

        //inject our listeners
        AdSystem.OnIncentivizedDismissedEvent += on_incentivized_dismissed_listener;
        AdSystem.OnIncentivizedFailedEvent += on_ad_failed_listener;
        AdSystem.OnIncentivizedDisplayedEvent += on_incentivized_displayed_listener;

        AdSystem.OnInterstitialDismissedEvent += on_interstitial_dismissed_listener;
        AdSystem.OnInterstitialFailedEvent += on_ad_failed_listener;
        AdSystem.OnInterstitialDisplayedEvent += on_interstitial_displayed_listener;
        AdSystem.OnBannerClickedEvent += on_banner_clicked_listener;
        AdSystem.OnInterstitialQuitCancelledEvent += on_interstitial_canceled_listener;
        IAPOfferActionRemoveAds.on_purchased_event += on_purchase_remove_ads_listener;
        SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
        NetworkStateManager.OnConnectedEvent += on_connection_changed_listener;
        InternalBanner.OnTouchedBannerEvent += on_internal_banner_touched_listener;

        AdSystem.initialize();

        // In the editor no profile is requested, no banner is enabled or shown and nothing is
        // cached, but the listeners and the quit placement are still set.
        if (!Application.isEditor)
        {
            //create the configuration
            refresh_ad_profile();

            //request the default banner and about screen banner
            AdSystem.enable_banner(DEFAULT_BANNER, null);

            //show background images
            show_banner();

            cache_all_interstitials();
        }

        AdSystem.quit_interstitial_placement = "game_quit" + (InternalInterstitialsEnabled ? INTERNAL_PLACEMENT_POSTFIX : string.Empty);
        if (InternalInterstitialsEnabled)
        {
            initialize_internal_interstitial_placements();
        }

        StopwatchHelper.Stop(string.Empty);
    }

    static bool s_has_loaded_internal_interstitial_placements = false;
    /// <summary>
    /// Registers internal waterfalls once per run. For each placement it reads the AB string array
    /// at "InterstitialValues.&lt;VariableID&gt;.InternalWaterfall" and adds it under the placement
    /// ID, skipping placements that have none.
    /// </summary>
    static void initialize_internal_interstitial_placements()
    {
        if (s_has_loaded_internal_interstitial_placements)
        {
            return;
        }

        // Set before the loop, so every later call returns at once.
        s_has_loaded_internal_interstitial_placements = true;
        Dictionary<string, Interstitial> all_placements = InterstitialInfo.Instance.get_all_placements();
        foreach (KeyValuePair<string, Interstitial> pair in all_placements)
        {
            var interstitial_data = pair.Value;
            string[] internal_placements = ABVariables.get_string_array(string.Format("InterstitialValues.{0}.{1}", interstitial_data.VariableID, "InternalWaterfall"), null);
            if (internal_placements.is_null_or_empty())
            {
                continue;
            }

            InternalInterstitialAdapter.add_placement(interstitial_data.PlacementID, internal_placements);
        }
    }

    /// <summary>
    /// Unsubscribes itself first, so the purchase turns ads off only once.
    /// </summary>
    void on_purchase_remove_ads_listener()
    {
        IAPOfferActionRemoveAds.on_purchased_event -= on_purchase_remove_ads_listener;
        AdSystemCoinDozer.Instance.set_ads_disabled(true);
    }

    /// <summary>
    /// A failed ad may never raise a dismiss event, so this ends the pause here; if no pause began,
    /// on_after_pause returns without changes.
    /// </summary>
    void on_ad_failed_listener(string provider, string placement)
    {
        on_after_pause();
    }

    /// <summary>
    /// Sets the remove-ads banner to the opposite of the flag and rebuilds the profile so that the
    /// ".NoAds" suffix follows it.
    /// </summary>
    public void set_ads_disabled(bool status)
    {
        s_ads_disabled = status;

        RemoveAdsBanner.Enabled = !status;

        refresh_ad_profile();
    }

    public void hide_banner()
    {
        AdSystem.hide_banner();
    }

    /// <summary>
    /// Shows nothing after a remove-ads purchase or while the disable counter is above zero.
    /// </summary>
    public void show_banner()
    {
        if (should_show_banner_ads())
        {
            AdSystem.show_banner();
        }
    }

    public void next_banner()
    {
        AdSystem.next_banner();
    }

    /// <summary>
    /// Each call must be matched by one enable_banner: after two disables, the first enable only
    /// drops the counter to 1.
    /// </summary>
    public void disable_banner()
    {
        BannerDisabledCounter++;
        AreBannersTempDisabled = true;

        hide_banner();
    }

    /// <summary>
    /// Decrements first, so a surplus call that takes the counter below zero is reset to 0;
    /// force_enable clears any nesting at once.
    /// </summary>
    public void enable_banner(bool force_enable = false)
    {
        BannerDisabledCounter--;

        if (BannerDisabledCounter <= 0 || force_enable == true)
        {
            BannerDisabledCounter = 0;
            AreBannersTempDisabled = false;
            show_banner();
        }
    }

    static bool should_show_banner_ads()
    {
        //no purchases made
        if (IAPOfferActionRemoveAds.HasPurchased)
        {
            return false;
        }

        if (AreBannersTempDisabled)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stamps the time only when a request starts, and IsWaitingForMoreGamesContent measures its
    /// timeout from that stamp.
    /// </summary>
    static void set_more_games_content_request_status(bool content_request_pending)
    {
        IsWaitingForMoreGamesContent = content_request_pending;
        if (content_request_pending)
        {
            s_more_games_content_request_timestamp = Time.time;
        }
    }

    /// <summary>
    /// Records the placement as shown, by its Name, only if the string overload accepted the
    /// request.
    /// </summary>
    public void show_interstitial(Interstitial placement, bool allow_cross_promo = true, bool always_show = false)
    {
        if (show_interstitial(placement.PlacementID, allow_cross_promo, always_show))
        {
            InterstitialInfo.Instance.interstitial_shown(placement.Name);
        }
    }

    /// <summary>
    /// Returns true once the request is handed to AdSystem, not when an ad actually appears. It
    /// returns false if an interstitial is already active, if the ID is null or empty, or if a
    /// forced show has no connection.
    /// </summary>
    public bool show_interstitial(string placement_id, bool allow_cross_promo = true, bool always_show = false)
    {
        if (AdSystem.is_interstitial_active())
        {
            return false;
        }

        if (string.IsNullOrEmpty(placement_id))
        {
            return false;
        }

        // Stored before the connectivity check so the displayed listener can tell whether the ad
        // was a forced show.
        s_force_show_interstitial = always_show;

        //inform the player that this force show interstitial won't display without Internet connectivity
        if (always_show && !NetworkStateManager.isConnected)
        {
            //alert the user
            StatusMessage.show_message("Internet Connection Required", 3);
            return false;
        }

        // Marks content as pending; on_after_pause clears the flag, otherwise it expires after the
        // timeout.
        set_more_games_content_request_status(true);

        if (InternalInterstitialsEnabled)
        {
            placement_id = string.Format("{0}{1}", placement_id, INTERNAL_PLACEMENT_POSTFIX);
        }
        Dictionary<string, string> content = null;
        AdSystem.show_interstitial(placement_id, content);
        return true;
    }

    /// <summary>
    /// Runs when an interstitial or rewarded ad is displayed; the guard makes repeat calls do
    /// nothing until on_after_pause resets it.
    /// </summary>
    void on_before_pause()
    {
        if (m_is_during_pause)
        {
            return;
        }
        m_is_during_pause = true;

        if (MachineProxy.HasCurrentMachine)
        {
            MachineProxy.CurrentMachine.pause(true, false, "AdSystem");
        }

        ShakeSystem.Instance.ShakeViaAccelerometerEnabled = false;

        IsInterstitialActive = true;
        // Keeps a resume during the ad from starting a new session; on_after_pause turns this back
        // on.
        SessionManager.start_new_session_on_resume = false;
        hide_banner();

        //disable the idle
        Interstitial idle_placement = InterstitialInfo.Instance.get_placement(PLACEMENT_IDLE);
        if (idle_placement != null)
        {
            idle_placement.disable();
        }
    }

    /// <summary>
    /// Does nothing while AdSystem still reports an active interstitial or before any pause has
    /// begun; otherwise it reverses each step of on_before_pause.
    /// </summary>
    void on_after_pause()
    {
        if (AdSystem.is_interstitial_active())
        {
          return;
        }

        if (! m_is_during_pause)
        {
            return;
        }

        m_is_during_pause = false;
        set_more_games_content_request_status(false);
        IsInterstitialActive = false;
        IsWaitingForMoreGamesContent = false;
        show_banner();
        SessionManager.start_new_session_on_resume = true;

        if (MachineProxy.HasCurrentMachine)
        {
            MachineProxy.CurrentMachine.pause(false, false, "AdSystem");
        }

        ShakeSystem.Instance.ShakeViaAccelerometerEnabled = true;

        //re-enable the idle
        Interstitial idle_placement = InterstitialInfo.Instance.get_placement(PLACEMENT_IDLE);
        if (idle_placement != null)
        {
            idle_placement.enable();
        }
    }

    /// <summary>
    /// A new session shows the banner and tries the launch interstitial; any other resume ends a
    /// pause that is still open from an ad.
    /// </summary>
    void on_application_resume_listener(bool start_new_session)
    {
        if (start_new_session)
        {
            show_banner();
            show_new_session_interstitial();
        }
        else
        {
            if (m_is_during_pause)
            {
                on_after_pause();
            }
        }
    }

    /// <summary>
    /// If the exit placement is available, it is recorded as shown and AdSystem.quit_game handles
    /// the exit; otherwise Main.quit_game is called directly.
    /// </summary>
    public void quit_game()
    {
        if (InterstitialInfo.Instance.placement_available(PLACEMENT_GAME_EXIT))
        {
            InterstitialInfo.Instance.interstitial_shown(PLACEMENT_GAME_EXIT);

            AdSystem.quit_game();
        }
        else
        {
            Main.quit_game();
        }
    }

    public void show_more_games()
    {
        // A forced show, so it is refused without a connection and does not update the optional
        // interstitial time.
        show_interstitial(PLACEMENT_MORE_GAMES, false, true);
    }

    /// <summary>
    /// Starts the coroutine that shows the out of coins interstitial.
    /// </summary>
    public void out_of_coins_interstitial()
    {
        StartCoroutine(out_of_coins_interstitial_coroutine());
    }

    /// <summary>
    /// Exits early for new players, offline play, anyone who has ever purchased, or an unavailable
    /// placement. After the wait it shows the ad only if it is the sole waiting coroutine, the main
    /// screen is open and the coin balance is zero or less. For example, calls at t=0 and t=3 raise
    /// the count to 2; the first wakes at t=10, sees 2 and exits, and the second wakes at t=13,
    /// sees 1 and may show the ad.
    /// </summary>
    IEnumerator out_of_coins_interstitial_coroutine()
    {
        if (StateScript.IsNewPlayer)
        {
            yield break;
        }

        if (!NetworkStateManager.isConnected)
        {
            yield break;
        }

        if (IAPManager.Instance.MadePurchaseEver)
        {
            yield break;
        }

        if (!InterstitialInfo.Instance.placement_available(PLACEMENT_OUT_OF_COINS))
        {
            yield break;
        }

        // Counted only after the early checks pass, so every exit path below must decrement it.
        m_no_coins_coroutine_population++;

        //Wait before displaying the miss me interstitial
        yield return new WaitForSeconds(OUT_OF_COINS_INTERSTITIAL_WAIT_PERIOD_IN_SECONDS);

        if (m_no_coins_coroutine_population > 1)
        {
            m_no_coins_coroutine_population -= 1;
            yield break;
        }
        if (Menus.CurrentScreen != ScreenType.Main)
        {
            m_no_coins_coroutine_population -= 1;
            yield break;
        }
        if (PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency) > 0)
        {
            m_no_coins_coroutine_population -= 1;
            yield break;
        }

        show_interstitial(InterstitialInfo.Instance.get_placement(PLACEMENT_OUT_OF_COINS));
        m_no_coins_coroutine_population--;
    }

    /// <summary>
    /// Shows the launch interstitial only when its placement is available, with cross promotion
    /// allowed and no forced show.
    /// </summary>
    public void show_new_session_interstitial()
    {
        if (!InterstitialInfo.Instance.placement_available(PLACEMENT_GAME_LAUNCH))
        {
            return;
        }

        show_interstitial(InterstitialInfo.Instance.get_placement(PLACEMENT_GAME_LAUNCH), true, false);
    }
    #endregion

    #region Event Listeners
    /// <summary>
    /// A banner click stores the same timestamp as a non-forced interstitial display.
    /// </summary>
    void on_banner_clicked_listener()
    {
        TimeUtility.save_date_with_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.OptionalInterstitialDisplayedTime), System.DateTime.Now);
    }

    /// <summary>
    /// Pauses first, then saves the display time unless the request was a forced show.
    /// </summary>
    void on_interstitial_displayed_listener(string provider, string placement)
    {
        on_before_pause();

        //store the last displayed interstitial time
        if (!s_force_show_interstitial)
        {
            TimeUtility.save_date_with_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.OptionalInterstitialDisplayedTime), System.DateTime.Now);
        }
    }

    void on_interstitial_dismissed_listener(string provider, string placement)
    {
        on_after_pause();
    }

    void on_incentivized_displayed_listener(string provider, string placement)
    {
        on_before_pause();
    }

    void on_incentivized_dismissed_listener(string provider, string placement)
    {
        on_after_pause();
    }

    void on_interstitial_canceled_listener()
    {
    }

    /// <summary>
    /// Only shows a warning when offline; the touched app type is not used.
    /// </summary>
    void on_internal_banner_touched_listener(AppType app_type)
    {
        if (!NetworkStateManager.isConnected)
        {
            StatusMessage.show_message("Internet Connection Required", 3);
        }
    }
    #endregion

    #region Debug Listeners
    /// <summary>
    /// Calls compile only when DEBUG or UNITY_EDITOR is defined; this reapplies the quit placement
    /// and the internal placement setup the same way init does.
    /// </summary>
    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    public static void debug_toggle_internal_interstitials_enabled()
    {
        s_internal_interstitials_enabled = !InternalInterstitialsEnabled;
        AdSystem.quit_interstitial_placement = "game_quit" + (InternalInterstitialsEnabled ? INTERNAL_PLACEMENT_POSTFIX : string.Empty);
        if (InternalInterstitialsEnabled)
        {
            initialize_internal_interstitial_placements();
        }
    }
    #endregion
}
