/*
 * Shows the free premium currency toast once the cooldown has expired and the premium balance is
 * at or below the A/B threshold. With a threshold of 50, a balance of 50 passes and 51 fails.
 * Awake sets timings and priority.
 */
using UnityEngine;

public class BonusTestFreePremiumCurrency : BonusTest
{
  public override bool conditions_are_met()
  {
    if (!this.IsCooldownExpired)
      return false;
    return MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PremiumCurrency) <= ABVariables.FREE_PREMIUM_CURRENCY_HIGHLIGHT_THRESHOLD.Value;
  }

  protected override void Awake()
  {
    this.Duration = ABVariables.TOAST_FREE_PREMIUM_CURRENCY_DURATION.Value;
    this.DisplayCooldown = ABVariables.TOAST_FREE_PREMIUM_CURRENCY_DISPLAY_COOLDOWN.Value;
    this.Priority = ABVariables.TOAST_FREE_PREMIUM_CURRENCY_PRIORITY.Value;
    this.LastDisplayCountValue = -this.DisplayCooldown;
  }
}
