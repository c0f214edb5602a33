/// <summary>
/// A reward that turns coins on the board into silver coins, as many as the silver burst bonus
/// gives.
/// </summary>
public class RewardSilverBurst : RewardBase
{
	protected override void give_reward_internal(int reward_level = 0)
	{
		Singleton<CoinEffectSilverBurst>.Instance.apply();
	}
}
