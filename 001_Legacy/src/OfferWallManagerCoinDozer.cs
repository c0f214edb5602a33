#define TAPJOY_ENABLED

using System;
using System.Collections;
using System.Collections.Generic;
using CoreTech;
using UnityEngine;

public class OfferWallManagerCoinDozer : MonoBehaviourSingleton<OfferWallManagerCoinDozer>
{
    #region constants
    private const string OLD_TAPJOY_PLAYER_PREF_KEY = "tj_coins_rec";
    private const float STATUS_MESSAGE_DURATION = 5f;
    private const string LAST_PLACEMENT_SAVE_KEY = "OfferWallManagerCoinDozer::LastPlacement";
    private const string ALLOW_OFFER_WALL_TUTORIALS_SAVE_KEY = "AllowOfferWallTutorials";
    private const string PPE_EVENT_PROGRESSION_LEVEL_ID_FORMAT = "level_{0}_complete";
    public const string COINS_PROVIDER_NAME = "Tapjoy";
    public const string PREMIUM_CURRENCY_PROVIDER_NAME = "IronSource";
    public const string PRIMARY_OFFERWALL = "FreeCoins";
    public const string PREMIUM_OFFERWALL = "FreePremiumCurrency";

    [SerializeField] private ResourceID m_loading_screen_blocker_resource_id;
    [SerializeField] private ResourceID m_video_failed_dialog;
    [SerializeField] private float m_loading_screen_timeout_seconds = 30f;
    [SerializeField] private int m_premium_currency_video_reward_amt = 3;
    [SerializeField] private int m_primary_currency_video_reward_amt = 15;
    [SerializeField] private TutorialPrompt m_primary_offerwall_start_tutorial;
    [SerializeField] private TutorialPrompt m_primary_offerwall_video_tutorial;
    [SerializeField] private TutorialPrompt m_premium_offerwall_start_tutorial;
    [SerializeField] private TutorialPrompt m_premium_offerwall_video_tutorial;
    #endregion

    #region state
    private bool m_show_offerwall = false;
    private string m_current_offer_wall_placement = string.Empty;

    private GameObject m_loading_screen;

    private bool m_primary_currency_tutorials_added;
    private bool m_premium_currency_tutorials_added;
    private IncentiveRewardType m_reward_type;

    private readonly int[] PPE_EVENT_PROGRESSION_LEVELS =
    {
        8,
        25
    };
    #endregion

    #region event+delegates
    /// <summary>
    /// Occurs when a reward from an offer wall is granted.
    /// There are no guarantees that this callback will occur during an active scene, sometimes offer wall rewards
    /// are granted upon initialization.
    /// If this event occurs when no scene has been activated, the subscriber will still receive this event when a
    /// new scene is loaded.
    /// </summary>
    public static event Action<string, int> on_offer_wall_reward_granted_event;
    #endregion

    #region properties
    public bool IsTutorialEnabled { get; set; }
    public bool IsVideoTutorialEnabled { get; set; }
    public bool ForceTutorialVideoFail { get; set; }

    public bool IsLoadingScreenDisplayed
    {
        get
        {
            return m_loading_screen != null;
        }

        set
        {
            if (value && m_loading_screen == null)
            {
                MachineProxy.CurrentMachine.pause(true, false, "OfferWallLoading");
                m_loading_screen = MonoBehaviourSingleton<ResourceManager>.Instance.create(m_loading_screen_blocker_resource_id, UICamera.mainCamera.transform);
                StartCoroutine(check_video_loading_screen_timeout());
            }

            if (!value && m_loading_screen != null)
            {
                Destroy(m_loading_screen);
                MachineProxy.CurrentMachine.pause(false, false, "OfferWallLoading");
                StopAllCoroutines();
            }
        }
    }
    #endregion

    #region methods

    public void init()
    {
        StopwatchHelper.Start();
        Progression.on_level_change_event += on_level_change_listener;
        AdSystem.OnRewardGrantedEvent += reward_granted_listener;
        if (StateScript.IsNewPlayer)
        {
            SaveSystemHelper.save_bool(ALLOW_OFFER_WALL_TUTORIALS_SAVE_KEY, true);
        }

        if (SaveSystemHelper.load_bool(ALLOW_OFFER_WALL_TUTORIALS_SAVE_KEY))
        {
            IsTutorialEnabled = ABVariables.OFFERWALL_TUTORIAL_ENABLED.Value;
            IsVideoTutorialEnabled = ABVariables.OFFERWALL_TUTORIAL_FAKE_ENABLED.Value;
        }

        NamedValueRegistry.Root.set_int("OfferWallManager.FTUEFreePrimary", m_primary_currency_video_reward_amt);
        NamedValueRegistry.Root.set_int("OfferWallManager.FTUEFreePremium", m_premium_currency_video_reward_amt);

        BonusItemSlideInButtonsManager.on_bonus_button_shown_event += on_bonus_button_shown_listener;

        IncentiveRewardFakeOfferwallPremium.on_video_complete_event += on_video_complete_listener;
        IncentiveRewardFakeOfferwallPremium.on_video_failed_event += on_video_failed_listener;
        IncentiveRewardFakeOfferwallPrimary.on_video_complete_event += on_video_complete_listener;
        IncentiveRewardFakeOfferwallPrimary.on_video_failed_event += on_video_failed_listener;

        m_current_offer_wall_placement = SaveSystemHelper.get_string(LAST_PLACEMENT_SAVE_KEY, string.Empty);

        StopwatchHelper.Stop();
    }

    public void show_offerwall(OfferWallPlacement placement)
    {
        if (placement == OfferWallPlacement.MenuFreeCoins)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(m_primary_offerwall_start_tutorial);
            MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(m_primary_offerwall_video_tutorial);
        }

        if (placement == OfferWallPlacement.MenuFreePremiumCurrency)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(m_premium_offerwall_start_tutorial);
            MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(m_premium_offerwall_video_tutorial);
        }

        if (placement == OfferWallPlacement.Invalid
            || placement == 0
            || placement == OfferWallPlacement.FreePremiumCurrencyIndex)
        {
            return;
        }

        m_current_offer_wall_placement = placement.ToString();
        SaveSystemHelper.set_string(LAST_PLACEMENT_SAVE_KEY, m_current_offer_wall_placement);
        m_show_offerwall = true;
    }
    #endregion

    #region private methods
    private void add_primary_currency_tutorials()
    {
        if (!m_primary_currency_tutorials_added)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_primary_offerwall_start_tutorial, on_primary_offerwall_tutorial_start_dismissed);
            if (IsVideoTutorialEnabled)
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_primary_offerwall_video_tutorial, on_primary_video_tutorial_dismissed);
            }
            m_primary_currency_tutorials_added = true;
        }
    }

    private void add_premium_currency_tutorials()
    {
        if (!m_premium_currency_tutorials_added)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_premium_offerwall_start_tutorial, on_premium_offerwall_tutorial_start_dismissed);
            if (IsVideoTutorialEnabled)
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_premium_offerwall_video_tutorial, on_premium_video_tutorial_dismissed);
            }
            m_premium_currency_tutorials_added = true;
        }
    }
    #endregion

    #region event handlers
    private void on_bonus_button_shown_listener(string button_id)
    {
        if (!IsTutorialEnabled)
        {
            return;
        }

        if (button_id == PRIMARY_OFFERWALL)
        {
            add_primary_currency_tutorials();
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_primary_offerwall_start_tutorial);
        }
        else if (button_id == PREMIUM_OFFERWALL)
        {
            add_premium_currency_tutorials();
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_premium_offerwall_start_tutorial);
        }
    }

    private void on_primary_offerwall_tutorial_start_dismissed()
    {
        if (IsVideoTutorialEnabled)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_primary_offerwall_video_tutorial);
        }
        else
        {
            MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.hide_bonus_button_immediate(PRIMARY_OFFERWALL);
            show_offerwall(OfferWallPlacement.MenuFreeCoins);
        }
    }

    private void on_primary_video_tutorial_dismissed()
    {
        m_reward_type = IncentiveRewardType.FakeOfferwallPrimary;
        watch_tutorial_video();
    }

    private void on_premium_offerwall_tutorial_start_dismissed()
    {
        if (IsVideoTutorialEnabled)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_premium_offerwall_video_tutorial);
        }
        else
        {
            MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.hide_bonus_button_immediate(PREMIUM_OFFERWALL);
            show_offerwall(OfferWallPlacement.MenuFreePremiumCurrency);
        }
    }

    private void on_premium_video_tutorial_dismissed()
    {
        m_reward_type = IncentiveRewardType.FakeOfferwallPremium;
        watch_tutorial_video();
    }

    private void watch_tutorial_video()
    {
        if (!NetworkStateManager.isConnected)
        {
            StatusMessage.show_message("Internet Connection Required", 3f);
        }
        else 
        {
            if (!ForceTutorialVideoFail)
            {
                MonoBehaviourSingleton<IncentiveManager>.Instance.show_incentivized(IncentVideoPlacement.FTUE, m_reward_type);
            }
            else
            {
                on_video_failed_listener();
            }
        }
    }

    private void on_video_complete_listener()
    {
        if(m_reward_type == IncentiveRewardType.FakeOfferwallPrimary)
        {
            MonoBehaviourSingleton<FlyoffManager>.Instance.show_main_screen_primary_flyoff
            (
                m_primary_currency_video_reward_amt,
                MonoBehaviourSingleton<TutorialManager>.Instance.transform.position
            );

            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount
            (
                PlayerResourceType.PrimaryCurrency,
                m_primary_currency_video_reward_amt,
                PlayerResourceChangeType.AddCoinsIncentive,
                "FakeOfferWall"
            );

            string status_message = string.Format("+{0} Free Coins!", m_primary_currency_video_reward_amt);
            StatusMessage.show_message(status_message, STATUS_MESSAGE_DURATION);
            MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.Sell);
        }
        else if (m_reward_type == IncentiveRewardType.FakeOfferwallPremium)
        {
            MonoBehaviourSingleton<FlyoffManager>.Instance.show_main_screen_premium_flyoff
            (
                m_premium_currency_video_reward_amt,
                MonoBehaviourSingleton<TutorialManager>.Instance.transform.position
            );

            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount
            (
                PlayerResourceType.PremiumCurrency,
                m_premium_currency_video_reward_amt,
                PlayerResourceChangeType.FreePremiumFTUE,
                "FakeOfferWall"
            );

            string status_message = string.Format("+{0} {1}!", m_premium_currency_video_reward_amt, MonoBehaviourSingleton<PremiumCurrencyUI>.Instance.PremiumCurrencyNamePlural);
            StatusMessage.show_message(status_message, STATUS_MESSAGE_DURATION);
            MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.Sell);
        }
    }

    private void on_video_failed_listener()
    {
        if (m_video_failed_dialog != null)
        {
            MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_video_failed_dialog);
            StatusMessage.show_message("Reward Cancelled", 3f);
        }
        else
        {
            BuildUtil.LogErrorAndCallStack
            (
                "OfferWallMangerCoinDozer.on_video_failed_listener: Video failed to play and no dialog will inform the player why."
            );
        }
    }

    private void on_level_change_listener(int current_level, int previous_level)
    {
#if TAPJOY_ENABLED
        if (CollectionExtensions.is_null_or_empty(PPE_EVENT_PROGRESSION_LEVELS))
        {
            return;
        }

        //The progression system only stops tracking after Phase2, which is after the last event we're tracking
        // So we should bail out early to save some cycles.
        if (previous_level > PPE_EVENT_PROGRESSION_LEVELS[PPE_EVENT_PROGRESSION_LEVELS.Length - 1])
        {
            return;
        }

        int reward_level = 0;
        for (int i = 0; i < PPE_EVENT_PROGRESSION_LEVELS.Length; i++)
        {
            if (PPE_EVENT_PROGRESSION_LEVELS[i] > current_level)
            {
                break;                
            }

            reward_level = PPE_EVENT_PROGRESSION_LEVELS[i];
        }

        if (reward_level == 0)
        {
            return;
        }

        if (MathHelper.within_inclusive(reward_level, previous_level + 1, current_level))
        {
            TapjoyAdapter.action_complete(string.Format(PPE_EVENT_PROGRESSION_LEVEL_ID_FORMAT, reward_level));
            Progression.on_level_change_event -= on_level_change_listener;
        }
#endif
    }
    #endregion
    
    /// We Do the actual ad display in a GameObject Update Call
    /// It's done for two reasons:
    /// 1) To differ the ad display until we're certain everything else is loaded (Probably doesn't matter b/c we're
    /// already not viewing anything)
    /// 2) Because we want to wait a frame before the game gets paused. The exit animation plays fine without the frame
    /// delay but the popin anim otherwise skips from start to finish.
    private void Update()
    {
        if (m_show_offerwall)
        {
            m_show_offerwall = false;
            if (Application.isEditor)
            {
                return;
            }

            if (!NetworkStateManager.isConnected)
            {
                StatusMessage.show_message("Internet Connection Required", 3f);
                return;
            }
            IsLoadingScreenDisplayed = true;
            Dictionary<string, string> metadata = CoinDozerMetricsHandler.build_progression_snapshot();
            AdSystem.OnIncentivizedDismissedEvent += on_incentivized_dismissed_listener;
            AdSystem.OnIncentivizedFailedEvent += on_incentivized_failed_listener;
            AdSystem.show_incentivized(m_current_offer_wall_placement, metadata);
        }
    }

    private void reward_granted_listener(ref RewardInfo info)
    {
        int coin_earned = info.m_reward_amount;

        if (!info.m_is_offerwall)
        {
            return;
        }

        if(info.m_provider_name == COINS_PROVIDER_NAME)
        {
            int previously_granted_reward_amt = SaveSystemHelper.get_int(OLD_TAPJOY_PLAYER_PREF_KEY);
            if(previously_granted_reward_amt > 0)
            {
                if(coin_earned - previously_granted_reward_amt >= 0)
                {
                    coin_earned -= previously_granted_reward_amt;
                }
                SaveSystemHelper.set_int(OLD_TAPJOY_PLAYER_PREF_KEY, 0);
            }
        }
        if(coin_earned < 1)
        {
            return;
        }

        if(on_offer_wall_reward_granted_event != null)
        {
            on_offer_wall_reward_granted_event(m_current_offer_wall_placement, coin_earned);
        }
        
        if(info.m_provider_name == COINS_PROVIDER_NAME)
        {
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount
            (
                PlayerResourceType.PrimaryCurrency,
                coin_earned,
                PlayerResourceChangeType.OfferWall,
                info.m_provider_name
            );
        }
        else if(info.m_provider_name == PREMIUM_CURRENCY_PROVIDER_NAME)
        {
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount
            (
                PlayerResourceType.PremiumCurrency,
                coin_earned,
                PlayerResourceChangeType.OfferWall,
                info.m_provider_name
            );
        }
    }
    private void on_incentivized_dismissed_listener(string provider, string placement)
    {
        AdSystem.OnIncentivizedDismissedEvent -= on_incentivized_dismissed_listener;
        AdSystem.OnIncentivizedFailedEvent -= on_incentivized_failed_listener;
        IsLoadingScreenDisplayed = false;
    }

    private void on_incentivized_failed_listener(string provider, string placement)
    {
        AdSystem.OnIncentivizedDismissedEvent -= on_incentivized_dismissed_listener;
        AdSystem.OnIncentivizedFailedEvent -= on_incentivized_failed_listener;
        IsLoadingScreenDisplayed = false;
    }

    public IEnumerator check_video_loading_screen_timeout()
    {
        yield return new WaitForSeconds(m_loading_screen_timeout_seconds);
        IsLoadingScreenDisplayed = false;
    }
    #region Initialization
    private void Awake()
    {
        Instance = this;
    }
    #endregion
}
