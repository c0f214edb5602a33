/*
 * Premium item priced by an A/B variable that, when applied, gives the player m_gift_coins_added
 * gift coins (five by default) and counts the activation.
 */
using UnityEngine;

public class GiftCoinsPremiumItem : PremiumItem
{
	[SerializeField] private int m_gift_coins_added = 5;

	public int GiftCoinsAmount { get; set; }
	
	public override int PremiumCurrencyBaseCost
	{
		get
		{
			return ABVariables.PREMIUM_CURRENCY_COST_GIFT_COIN.Value;
		}
	}

	public override void apply_effects()
	{
		MonoBehaviourSingleton<CoinManager>.Instance.add_gift_coin_to_player(m_gift_coins_added);
		ActivationsLifetime++;
	}
}
