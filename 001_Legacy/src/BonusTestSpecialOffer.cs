/*
 * Offers the special offer toast once the cooldown has expired and either an offer pack is active
 * or a shop sale is enabled. Each passing check also writes the toast's display name into a
 * registry string. Awake creates that string and loads timings and priority from A/B variables.
 */
using UnityEngine;

public class BonusTestSpecialOffer : BonusTest
{
  private NamedValueString m_special_offer_name;

  public override bool conditions_are_met()
  {
    if (!this.IsCooldownExpired || !(MonoBehaviourSingleton<OfferPackManager>.Instance.IsOfferActive || MonoBehaviourSingleton<ShopManager>.Instance.IsSaleEnabled))
      return false;
    // Writing the name is a side effect of the check: the current pack's title when there is one,
    // otherwise "Sale!".
    if (MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack != null)
      this.m_special_offer_name.Value = MonoBehaviourSingleton<OfferPackManager>.Instance.CurrentPack.Title;
    else
      this.m_special_offer_name.Value = "Sale!";
    return true;
  }

  protected override void Awake()
  {
    // The registry string holds this default until a check first passes.
    this.m_special_offer_name = NamedValueRegistry.Root.set_string("Toast.SpecialOffer.Name", "Welcome Pack");
    this.Duration = ABVariables.TOAST_SPECIAL_OFFER_DURATION.Value;
    this.DisplayCooldown = ABVariables.TOAST_SPECIAL_OFFER_DISPLAY_COOLDOWN.Value;
    this.Priority = ABVariables.TOAST_SPECIAL_OFFER_PRIORITY.Value;
    this.LastDisplayCountValue = -this.DisplayCooldown;
  }
}
