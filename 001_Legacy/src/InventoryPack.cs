/*
 * Offer pack that becomes eligible when the player runs low on either currency, on top of the base
 * class's own requirement. Its debug info reports each threshold check on its own line, and both
 * init and deactivate call reset.
 */
using UnityEngine;

public class InventoryPack : OfferPackBase
{
    // properties //////
    public override bool IsActivationRequirementMet
    {
        get
        {
            // Either currency below its threshold is enough. With the defaults 10 and 2, a player
            // holding 50 primary and 1 premium qualifies because 1 < 2. The test is strict, so
            // holding exactly 10 primary does not count.
            return base.IsActivationRequirementMet &&
                   (PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency) < m_primary_currency_threshold ||
                    PlayerResourceManager.Instance.get_amount(PlayerResourceType.PremiumCurrency) < m_premium_currency_threshold);
        }
    }

    public override string[] RequirementsDebugInfo
    {
        get
        {
            return new string[]
            {
                string.Format("< CoinThreshold ({0}): {1}", m_primary_currency_threshold, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PrimaryCurrency) < m_primary_currency_threshold ? "T" : "F"),
                string.Format("< DD  Threshold ({0}): {1}", m_premium_currency_threshold, PlayerResourceManager.Instance.get_amount(PlayerResourceType.PremiumCurrency) < m_premium_currency_threshold ? "T" : "F")
            };
        }
    }

    // Editor Fields ///////
    [SerializeField]
    private int m_primary_currency_threshold = 10;

    [SerializeField]
    private int m_premium_currency_threshold = 2;

    // methods //////
    public override void init()
    {
        base.init();

        // This runs after base.init. A pack that is not waiting for activation and whose timer has
        // expired is reset during start-up.
        if (!IsWaitingForActivation && IsTimerExpired)
        {
            reset();
        }
    }

    public override void deactivate()
    {
        base.deactivate();
        // The reset comes after base.deactivate, so the base class finishes deactivating before
        // the pack's state is reset.
        reset();
    }
}
