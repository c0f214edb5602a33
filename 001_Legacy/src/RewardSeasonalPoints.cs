/// <summary>
/// A reward paid in seasonal points.
/// </summary>
public class RewardSeasonalPoints : RewardPlayerResource
{
	public RewardSeasonalPoints()
	{
		PlayerResourceType = PlayerResourceType.SeasonalPoints;
	}
}
