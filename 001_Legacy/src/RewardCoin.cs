/// <summary>
/// A reward paid in coins.
/// </summary>
public class RewardCoin : RewardPlayerResource
{
	public RewardCoin()
	{
		PlayerResourceType = PlayerResourceType.PrimaryCurrency;
	}
}
