public class BonusTestDailyGift : BonusTest
{
	public override bool conditions_are_met()
	{
		// The Daily Gift is not actual a toast but relies on the toast framework
		// so that it doesn't display while a player is playing. Only toast bonuses
		// should get through this check.
		if ((!MonoBehaviourSingleton<HUDManager>.Instance.IsMenuScreenEnabled && !Platforms.IsHaunted) || !IsCooldownExpired)
		{
			return false;
		}
		if (!MonoBehaviourSingleton<DailyGiftSystem>.Instance.IsGiftAvailable)
			{
			return false;
			}
		return true;
		}

	protected override void Awake()
	{
		Duration = ABVariables.TOAST_DAILY_GIFT_DURATION.Value;
		DisplayCooldown = ABVariables.TOAST_DAILY_GIFT_DISPLAY_COOLDOWN.Value;
		Priority = ABVariables.TOAST_DAILY_GIFT_PRIORITY.Value;
		// Starting one cooldown in the past makes the gift eligible right away on first check.
		LastDisplayCountValue = -DisplayCooldown;
	}
}
