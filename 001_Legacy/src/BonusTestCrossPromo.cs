/*
 * Offers the cross-promotion toast once the cooldown has expired and the cross-promo manager
 * reports a promo available. Awake loads its timings and priority from A/B variables and backdates
 * the last display.
 */
using UnityEngine;

public class BonusTestCrossPromo : BonusTest
{
  protected override void Awake()
  {
    this.Duration = ABVariables.TOAST_CROSS_PROMO_DURATION.Value;
    this.DisplayCooldown = ABVariables.TOAST_CROSS_PROMO_DISPLAY_COOLDOWN.Value;
    this.Priority = ABVariables.TOAST_CROSS_PROMO_PRIORITY.Value;
    this.LastDisplayCountValue = -this.DisplayCooldown;
  }

  public override bool conditions_are_met()
  {
    if (!this.IsCooldownExpired)
      return false;
    return Singleton<CrossPromoManager>.Instance.is_promo_available();
  }
}
