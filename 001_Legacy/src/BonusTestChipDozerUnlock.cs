/*
 * Meets its conditions only on the vanilla platform, once the toast cooldown has passed, while the
 * menu's machine-two notification is visible. Awake takes duration, cooldown and priority from A/B
 * variables and backdates the last display so the first check clears the cooldown.
 */
using UnityEngine;

public class BonusTestChipDozerUnlock : BonusTest
{
  public override bool conditions_are_met()
  {
    if (!Platforms.IsVanilla || !this.IsCooldownExpired)
      return false;
    return MonoBehaviourSingleton<MenuNotifications>.Instance.IsMachineTwoNotificationVisible;
  }

  protected override void Awake()
  {
    this.Duration = ABVariables.TOAST_CHIP_DOZER_UNLOCK_DURATION.Value;
    this.DisplayCooldown = ABVariables.TOAST_CHIP_DOZER_UNLOCK_DISPLAY_COOLDOWN.Value;
    this.Priority = ABVariables.TOAST_CHIP_DOZER_UNLOCK_PRIORITY.Value;
    this.LastDisplayCountValue = -this.DisplayCooldown;
  }
}
