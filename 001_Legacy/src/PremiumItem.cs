/*
 * Base class for purchasable boosts. Subclasses supply the base cost and apply_effects, while this
 * class derives the sale price, checks affordability and keeps a saved count of lifetime
 * activations. In init it publishes cost, base cost and video availability to the named-value
 * registry. It relays premium-currency changes as a static event, refreshes the registry costs
 * when a boost sale changes, and starts rewarded videos for items that have an incentive reward
 * type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PremiumItem : MonoBehaviour
{
    public static event Action on_premium_currency_updated_event;

    [SerializeField]
    protected string m_identifier = string.Empty;
    [SerializeField]
    private PlayerResourceChangeType m_player_resource_change_type = PlayerResourceChangeType.ActivateBonusItem;

    [SerializeField]
    private bool m_can_be_on_sale = true;

    [SerializeField]
    private ResourceID m_confirmation_dialog_resource_id;
    [SerializeField]
    private IncentiveRewardType m_incentive_reward_type;
    [SerializeField]
    private ResourceID m_video_failed_dialog;

    protected NamedValueInt m_cost;
    protected NamedValueInt m_base_cost;
    protected NamedValueBool m_video_enabled;

    /// <summary>
    /// -1 means the count is not yet loaded from the save system.
    /// </summary>
    protected int m_activations_lifetime = -1;

    /// <summary>
    /// The save key includes the identifier, so each item keeps its own count.
    /// </summary>
    private string ActivationsLifetimeTag { get { return "PremiumItem::ActivationsLifetime" + m_identifier; } }
    private string ActivationsLifetimeDebugOutput { get { return m_identifier + ":ActivationsLifetime reached int max for m_activations_lifetime: "; } }

    public int ActivationsLifetime
    {
        get
        {
            if (m_activations_lifetime == -1)
            {
                m_activations_lifetime = SaveSystemHelper.get_int(ActivationsLifetimeTag, 0);
            }
            return m_activations_lifetime;
        }
        set
        {
            // The setter ignores the assigned value, adds one to the cached count and stops at
            // int.MaxValue; callers write ActivationsLifetime += 1, whose getter read loads the
            // saved count first.
            try
            {
                m_activations_lifetime = checked(m_activations_lifetime + 1);
            }
            catch (Exception)
            {
                m_activations_lifetime = int.MaxValue;
            }
            SaveSystemHelper.set_int(ActivationsLifetimeTag, m_activations_lifetime);
        }
    }

    public string Identifier { get { return m_identifier; } }

    public PlayerResourceChangeType ChangeType { get { return m_player_resource_change_type; } }

    public virtual Dictionary<DialogParamType, object> DialogDisplayParams { get { return null; } }

    public ResourceID ConfirmationDialogResourceID { get { return m_confirmation_dialog_resource_id; } }

    public abstract int PremiumCurrencyBaseCost { get; }
    public virtual int PremiumCurrencyCost
    {
        get
        {
            int cost = PremiumCurrencyBaseCost;
            // The sale price is floored and kept at least 1; e.g. base 25 at a 0.3 sale gives
            // floor(17.5) = 17, and base 1 at 0.5 gives 0, which is raised to 1.
            if (m_can_be_on_sale && MonoBehaviourSingleton<BonusItemsSale>.Instance.IsBoostSaleActive)
            {
                cost = Mathf.FloorToInt(PremiumCurrencyBaseCost * (1 - MonoBehaviourSingleton<BonusItemsSale>.Instance.BoostSalePercentage));
                if (cost < 1)
                {
                    cost = 1;
                }
            }
            return cost;
        }
    }

    public virtual bool IsVideoAvailable
    {
        get { return true; }
    }

    protected virtual void Awake()
    {
        PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
        BonusItemsSale.on_boost_sale_changed_event += on_boost_sale_updated_listener;
    }

    protected virtual void OnDestroy()
    {
        PlayerResource.on_player_resource_changed_event -= on_player_resource_changed_listener;
    }


    #region virtual methods

    public virtual bool can_activate()
    {
        return can_afford();
    }

    public virtual bool can_afford()
    {
        int cost = PremiumCurrencyCost;
        // A zero or negative cost counts as affordable without checking the wallet.
        return cost <= 0 || MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.PremiumCurrency, cost);
    }

    #endregion virtual methods

    #region event handling

    public void on_player_resource_changed_listener(PlayerResourceType resource_type, int dollars, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
    {
        // Only premium currency changes are relayed, and the event carries no arguments.
        if (resource_type != PlayerResourceType.PremiumCurrency)
        {
            return;
        }
        if (on_premium_currency_updated_event != null)
        {
            on_premium_currency_updated_event();
        }
    }

    private void on_boost_sale_updated_listener()
    {
        update_cost();
    }

    #endregion event handling

    public void apply_effects_with_video_watching()
    {
        // Items without an incentive reward type do nothing here.
        if (m_incentive_reward_type == IncentiveRewardType.None)
        {
            return;
        }
        if (!NetworkStateManager.isConnected)
        {
           // When offline, the failure dialog (if one is set) and a status message are shown
           // instead of a video.
           on_video_failed_listener();
           StatusMessage.show_message("Internet Connection Required", 3f, false, false);
        }
        else
        {
            MonoBehaviourSingleton<IncentiveManager>.Instance.show_incentivized(IncentVideoPlacement.BonusDialog, m_incentive_reward_type);
        }
    }

    protected void on_video_complete_listener()
    {
        // Grants the effect without a purchase after a rewarded video.
        apply_effects();
    }

    protected void on_video_failed_listener()
    {
        // When no failure dialog is set, nothing is opened or logged.
        if (m_video_failed_dialog != null)
        {
            MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_video_failed_dialog);
            AdSystem.automation_log_ad_info(string.Empty, "BonusItemsDialog", "VideoFailed", "Incentivized");
        }
    }

    public virtual void init()
    {
        // Registry names embed the identifier, e.g. Boost.CoinShower.Cost for an identifier
        // CoinShower; update_cost writes through these handles, so init must run before any boost
        // sale change.
        m_cost = NamedValueRegistry.Root.set_int(string.Format("Boost.{0}.Cost", m_identifier), PremiumCurrencyCost);
        m_base_cost = NamedValueRegistry.Root.set_int(string.Format("Boost.{0}.BaseCost", m_identifier), PremiumCurrencyBaseCost);
        if (m_incentive_reward_type != IncentiveRewardType.None)
        {
            m_video_enabled = NamedValueRegistry.Root.set_bool(string.Format("Boost.{0}.VideoAvailable", m_identifier), IsVideoAvailable);
            IncentiveManager.on_video_available_updated_event += on_video_available_updated_listener;
        }
    }

    private void on_video_available_updated_listener()
    {
        m_video_enabled.Value = IsVideoAvailable;
    }

    public virtual void apply_effects()
    {
    }

    public virtual void purchase_completed()
    {
    }

    protected virtual void update_cost()
    {
        // Rewrites both registry values after a boost sale change, so readers of the registry see
        // the new sale price.
        m_base_cost.Value = PremiumCurrencyBaseCost;
        m_cost.Value = PremiumCurrencyCost;
    }
}
