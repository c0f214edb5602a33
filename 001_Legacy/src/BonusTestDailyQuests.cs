/*
 * One class serves two test identifiers, the completed-quest toast and the reward or new-quest
 * toast. They share two static values: the last seen count of completed quests, and whether the
 * reward toast honours its cooldown. A completion detected by one instance changes what the other
 * decides.
 */
using UnityEngine;

public class BonusTestDailyQuests : BonusTest
{
  private static bool s_check_cooldown = true;

  public static int PriorQuestsCompleted { get; set; }

  public override bool conditions_are_met()
  {
    // The cooldown applies to the reward toast only while s_check_cooldown is true. A completion
    // detection turns it off.
    if (this.Identifier == "DailyQuestsRewardUnlockedNewQuest" && !this.IsCooldownExpired && BonusTestDailyQuests.s_check_cooldown)
      return false;
    if (this.Identifier == "ADailyQuestCompleted")
    {
      // Fires once per increase. For example, if the count goes from 1 to 2, the call returns true
      // unless every quest is done, and the stored 2 makes the next call return false. This
      // identifier has no cooldown check.
      if (BonusTestDailyQuests.PriorQuestsCompleted < MonoBehaviourSingleton<DailyQuestManager>.Instance.NumQuestsCompleted)
      {
        BonusTestDailyQuests.PriorQuestsCompleted = MonoBehaviourSingleton<DailyQuestManager>.Instance.NumQuestsCompleted;
        BonusTestDailyQuests.s_check_cooldown = false;
        return !MonoBehaviourSingleton<DailyQuestManager>.Instance.AreQuestsCompleted;
      }
      BonusTestDailyQuests.PriorQuestsCompleted = MonoBehaviourSingleton<DailyQuestManager>.Instance.NumQuestsCompleted;
      return false;
    }
    if (this.Identifier == "DailyQuestsRewardUnlockedNewQuest" && (MonoBehaviourSingleton<DailyQuestManager>.Instance.AreQuestsCompleted && !MonoBehaviourSingleton<DailyQuestManager>.Instance.AreRewardsClaimed || MonoBehaviourSingleton<DailyQuestManager>.Instance.IsNewQuestAvailable))
    {
      // Resetting to 0 means the next completion check fires whenever at least one quest is
      // complete. With 2 completed, 0 < 2 gives true.
      BonusTestDailyQuests.PriorQuestsCompleted = 0;
      BonusTestDailyQuests.s_check_cooldown = true;
      return true;
    }
    return false;
  }

  protected override void Awake()
  {
    this.Duration = ABVariables.TOAST_DAILY_QUESTS_DURATION.Value;
    this.DisplayCooldown = ABVariables.TOAST_DAILY_QUESTS_DISPLAY_COOLDOWN.Value;
    this.Priority = ABVariables.TOAST_DAILY_QUESTS_PRIORITY.Value;
    this.LastDisplayCountValue = -this.DisplayCooldown;
  }
}
