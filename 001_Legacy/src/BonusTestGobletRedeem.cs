/*
 * Offers the goblet redeem toast once the cooldown has expired and the gacha manager reports that
 * a trade-in is possible. Awake loads duration, cooldown and priority from A/B variables and
 * backdates the last display.
 */
using UnityEngine;

public class BonusTestGobletRedeem : BonusTest
{
  public override bool conditions_are_met()
  {
    if (!this.IsCooldownExpired)
      return false;
    return MonoBehaviourSingleton<KompuGacha>.Instance.CanTradeIn;
  }

  protected override void Awake()
  {
    this.Duration = ABVariables.TOAST_GOBLET_REDEEM_DURATION.Value;
    this.DisplayCooldown = ABVariables.TOAST_GOBLET_REDEEM_DISPLAY_COOLDOWN.Value;
    this.Priority = ABVariables.TOAST_GOBLET_REDEEM_PRIORITY.Value;
    this.LastDisplayCountValue = -this.DisplayCooldown;
  }
}
