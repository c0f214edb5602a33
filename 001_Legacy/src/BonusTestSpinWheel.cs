/*
 * Offers the spin wheel toast once the cooldown has expired and the wheel is unlocked. It also
 * requires that the player either holds spins or can watch a video for spins. Awake sets timings
 * and priority from A/B variables.
 */
using UnityEngine;

public class BonusTestSpinWheel : BonusTest
{
  public override bool conditions_are_met()
  {
    if (!this.IsCooldownExpired || !MonoBehaviourSingleton<SpinWheelManager>.Instance.IsUnlocked)
      return false;
    // With no spins held, the result depends only on whether a video for spins can be watched.
    if (!MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.SpinWheelSpins))
      return MonoBehaviourSingleton<SpinWheelManager>.Instance.CanWatchVideoForSpins;
    return true;
  }

  protected override void Awake()
  {
    this.Duration = ABVariables.TOAST_SPIN_WHEEL_DURATION.Value;
    this.DisplayCooldown = ABVariables.TOAST_SPIN_WHEEL_DISPLAY_COOLDOWN.Value;
    this.Priority = ABVariables.TOAST_SPIN_WHEEL_PRIORITY.Value;
    this.LastDisplayCountValue = -this.DisplayCooldown;
  }
}
