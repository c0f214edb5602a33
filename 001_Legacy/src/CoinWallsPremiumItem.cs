/*
 * Coin walls boost: raises the current machine's walls and counts the activation only when a
 * machine exists, but requests the CoinWalls popup in either case.
 */
using UnityEngine;

public class CoinWallsPremiumItem : PremiumItem
{
    public override int PremiumCurrencyBaseCost { get { return ABVariables.PREMIUM_CURRENCY_COST_COIN_WALL.Value; } }

    public override void apply_effects()
    {
        if (MachineProxy.HasCurrentMachine)
        {
            MachineProxy.CurrentMachine.raise_walls();
            ActivationsLifetime += 1;
        }

        MonoBehaviourSingleton<PopupManager>.Instance.request_popup(true, PopupManager.PopupLocations.BottomLeft, "CoinWalls", "OriginalMachine");
    }
}
