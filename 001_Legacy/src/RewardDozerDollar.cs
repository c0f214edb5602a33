/// <summary>
/// A reward paid in premium currency (Dozer Dollars).
/// </summary>
public class RewardDozerDollar : RewardPlayerResource
{
	public RewardDozerDollar()
	{
		PlayerResourceType = PlayerResourceType.PremiumCurrency;
	}

	public PlayerResourceChangeType PlayerResourceChangeType
	{
		get { return ChangeType; }
		set { ChangeType = value; }
	}
}
