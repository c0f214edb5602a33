/// <summary>
/// A coin burst that turns the basic coins into silver ones.
/// </summary>
public class CoinBurstEffectSilver : CoinBurstEffectRandom
{
	public CoinBurstEffectSilver() : base(Coin.BASIC_GROUP_ID, "Silver")
	{
	}
}
