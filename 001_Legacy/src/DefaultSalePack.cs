/*
 * Sale offer that is always enabled, never reports its activation requirement met, and shows the
 * shop sale's countdown.
 */
using UnityEngine;

public class DefaultSalePack : OfferPackBase
{
    // properties //////
    public override bool IsActivationRequirementMet { get { return false; } }
    public override string TimeRemainingText { get { return ShopSaleManager.Instance.SaleTimeRemainingText; } }
    public override bool IsEnabled { get { return true; } }
}
