/// <summary>
/// Counts the dropped coins still falling (each shows a drop indicator until it lands).
/// </summary>
public class CoinDropLimiter : MonoBehaviourSingleton<CoinDropLimiter>
{
	public int NumUsedIndicators { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void OnEnable()
	{
		CoinDropSystem.coin_drop_event += on_coin_drop_listener;
		CoinLandingTrigger.on_coin_landed_event += on_coin_landed_listener;
	}

	private void OnDisable()
	{
		CoinDropSystem.coin_drop_event -= on_coin_drop_listener;
		CoinLandingTrigger.on_coin_landed_event -= on_coin_landed_listener;
	}

	private void on_coin_drop_listener(Coin coin)
	{
		NumUsedIndicators++;
	}

	private void on_coin_landed_listener(Coin coin)
	{
		if (NumUsedIndicators > 0)
		{
			NumUsedIndicators--;
		}
	}
}
