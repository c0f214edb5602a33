/*
 * Meets its conditions once the cooldown has expired and crafting is unlocked, and then either a
 * chest purchase is available or the boost of the day's cost can be paid. Awake sets duration,
 * cooldown and priority from A/B variables.
 */
using UnityEngine;

public class BonusTestCraftingTreasureReady : BonusTest
{
  public override bool conditions_are_met()
  {
    if (!this.IsCooldownExpired || !MonoBehaviourSingleton<CraftingManager>.Instance.IsUnlocked)
      return false;
    CraftingBoostOfTheDay boostOfTheDay = CraftingManager.BoostOfTheDay;
    // With no chest purchase open, the result depends only on whether the daily boost's cost can
    // be purchased.
    if (!MonoBehaviourSingleton<CraftingChestManager>.Instance.IsPurchaseAvailable)
      return boostOfTheDay.Cost.can_purchase();
    return true;
  }

  protected override void Awake()
  {
    this.Duration = ABVariables.TOAST_CRAFTING_TREASURE_READY_DURATION.Value;
    this.DisplayCooldown = ABVariables.TOAST_CRAFTING_TREASURE_READY_DISPLAY_COOLDOWN.Value;
    this.Priority = ABVariables.TOAST_CRAFTING_TREASURE_READY_PRIORITY.Value;
    this.LastDisplayCountValue = -this.DisplayCooldown;
  }
}
