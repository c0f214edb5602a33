/*
 * Shows the free coins toast once the cooldown has expired and primary currency is at or below the
 * A/B threshold. With a threshold of 100, a balance of 100 passes and 101 fails. Awake sets
 * timings and priority from A/B variables.
 */
using UnityEngine;

public class BonusTestFreeCoins : BonusTest
{
  public override bool conditions_are_met()
  {
    if (!this.IsCooldownExpired || MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency) > ABVariables.FREE_COINS_HIGHLIGHT_THRESHOLD.Value)
      return false;
    return true;
  }

  protected override void Awake()
  {
    this.Duration = ABVariables.TOAST_FREE_COINS_DURATION.Value;
    this.DisplayCooldown = ABVariables.TOAST_FREE_COINS_DISPLAY_COOLDOWN.Value;
    this.Priority = ABVariables.TOAST_FREE_COINS_PRIORITY.Value;
    this.LastDisplayCountValue = -this.DisplayCooldown;
  }
}
