/*
 * Coin shower boost: triggers the coin shower effect, counts the activation and requests the
 * CoinShower popup at the bottom left.
 */
using UnityEngine;

public class CoinShowerPremiumItem : PremiumItem
{
    public override int PremiumCurrencyBaseCost { get { return ABVariables.PREMIUM_CURRENCY_COST_COIN_SHOWER.Value; } }

    public override void apply_effects()
    {
        Singleton<CoinEffectShower>.Instance.apply();
        ActivationsLifetime += 1;

        MonoBehaviourSingleton<PopupManager>.Instance.request_popup(true, PopupManager.PopupLocations.BottomLeft, "CoinShower", "OriginalMachine");
    }
}
