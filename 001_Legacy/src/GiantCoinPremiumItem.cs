/*
 * Giant coin boost: drops a giant coin, counts the activation and requests a bottom-left popup
 * whose name and directory are inspector fields.
 */
using UnityEngine;

public class GiantCoinPremiumItem : PremiumItem
{
    public override int PremiumCurrencyBaseCost { get { return ABVariables.PREMIUM_CURRENCY_COST_GIANT_COIN.Value; } }

    [SerializeField] private string m_popup_name = "GiantCoin";
    [SerializeField] private string m_popup_directory_name = "OriginalMachine";

    public override void apply_effects()
    {
        Singleton<CoinEffectDropGiant>.Instance.apply();
        ActivationsLifetime += 1;

        MonoBehaviourSingleton<PopupManager>.Instance.request_popup(true, PopupManager.PopupLocations.BottomLeft, m_popup_name, m_popup_directory_name);
    }
}
