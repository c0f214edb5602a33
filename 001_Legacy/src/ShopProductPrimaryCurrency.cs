/*
 * Primary-currency shop product: a purchase attempt goes to ShopManager with the sale or regular
 * offer. The award methods add Value or SaleValue of primary currency, logged as an in-app
 * purchase under the matching offer name.
 */
using UnityEngine;

public class ShopProductPrimaryCurrency : ShopProductCurrencyBase
{
    public override void award_product()
    {
        MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(
            PlayerResourceType.PrimaryCurrency,
            Value,
            PlayerResourceChangeType.InAppPurchase,
            OfferName,
            null
        );
    }

    public override void on_attempt_purchase(int index, GameObject button)
    {
        // Without a connection or an initialized IAP manager, the player gets a three-second
        // message and no purchase is attempted.
        if (!NetworkStateManager.isConnected || !IAPManager.Instance.Initialized)
        {
            StatusMessage.show_message("Internet Connection Required", 3f, false, false);

            return;
        }

        string source;
        // When the shop dialog has no valid source, the button index is cast to IAPPurchaseSource
        // and its enum name is used as the source.
        if (DialogShop.Source == ShopDisplaySource.Invalid)
        {
            source = ((IAPPurchaseSource)index).ToString();
        }
        else
        {
            source = DialogShop.Source.ToString();
        }

        MonoBehaviourSingleton<ShopManager>.Instance.attempt_purchase(
            MonoBehaviourSingleton<ShopSaleManager>.Instance.IsAnySaleActive ? CurrentSaleOffer : Offer,
            source,
            null
        );
    }

    public override void award_sale_product()
    {
        MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(
            PlayerResourceType.PrimaryCurrency,
            SaleValue,
            PlayerResourceChangeType.InAppPurchase,
            SaleOfferName,
            null
        );
    }
}
