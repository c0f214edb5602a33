/// <summary>
/// Buys a seasonal prize onto the board during a seasonal event. Each purchase in a spawn period
/// costs the increment more than the one before (A/B variables: 10, 15, 20...); a new period
/// starts the count again (reset_purchase_counter).
/// </summary>
public class SeasonalPrizePremiumItem : PremiumItem
{
	private const string PURCHASE_COUNTER_SAVE_KEY = "SeasonalPrizePremiumItem.PurchaseCounter";

	private int PurchaseCounter
	{
		get { return SaveSystemHelper.get_int(PURCHASE_COUNTER_SAVE_KEY, 0); }
		set { SaveSystemHelper.set_int(PURCHASE_COUNTER_SAVE_KEY, value); }
	}

	public override int PremiumCurrencyBaseCost
	{
		get { return ABVariables.SEASONAL_CONTENT_PURCHASE_PREMIUM_COST_BASE.Value + ABVariables.SEASONAL_CONTENT_PURCHASE_INCREMENT.Value * PurchaseCounter; }
	}

	public override void apply_effects()
	{
		MonoBehaviourSingleton<SeasonalPrizeManager>.Instance.spawn_seasonal_prize();
		PurchaseCounter++;
		ActivationsLifetime += 1;
		update_cost();
	}

	public void reset_purchase_counter()
	{
		PurchaseCounter = 0;
		update_cost();
	}
}
