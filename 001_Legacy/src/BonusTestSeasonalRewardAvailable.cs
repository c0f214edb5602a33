/// <summary>
/// Meets its conditions when the cooldown has expired, a seasonal theme is active, current content
/// exists and it has a claimable reward. Awake only backdates the last display using the serialized
/// cooldown, and it skips the base Awake.
/// </summary>
public class BonusTestSeasonalRewardAvailable : BonusTest
{
  public override bool conditions_are_met()
  {
    if (!this.IsCooldownExpired)
      return false;
    if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.ActiveTheme == SeasonalContentThemeType.Invalid)
      return false;
    SeasonalContentBase currentSeasonalContent = MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent;
    if (currentSeasonalContent == null)
      return false;
    return currentSeasonalContent.HasClaimableReward;
  }

  protected override void Awake()
  {
    this.LastDisplayCountValue = -this.DisplayCooldown;
  }
}
