/// <summary>
/// Shows an interstitial when the shop closes. It is armed when the shop opens for any reason other
/// than NotEnoughCurrency, and disarmed by a successful purchase or by being shown.
/// </summary>
public class ShopExitInterstitial : Interstitial
{
	public override void init()
	{
		base.init();
		// Starts disarmed, so nothing shows until a shop open arms it.
		disable();

		IAPManager.on_purchase_successful_event += on_purchase_successful_listener;
		DialogShop.on_shop_opened_event += on_shop_opened_listener;
		DialogShop.on_shop_dialog_closed_event += on_shop_dialog_closed_listener;
	}

	private void on_purchase_successful_listener(IAPOffer unused)
	{
		disable();
	}

	private void on_shop_opened_listener(ShopDisplaySource display_source)
	{
		if (display_source == ShopDisplaySource.NotEnoughCurrency)
		{
			return;
		}

		enable();
	}

	private void on_shop_dialog_closed_listener(ShopDisplaySource display_source)
	{
		if (Enabled && can_show_interstitial())
		{
			disable();
			MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.show_interstitial(this, true, false);
		}
	}
}
