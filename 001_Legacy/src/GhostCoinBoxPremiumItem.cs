/*
 * Free ghost coin box boost that can activate only while the effect is not in progress; applying
 * it starts the effect and counts the activation.
 */
using UnityEngine;

public class GhostCoinBoxPremiumItem : PremiumItem
{
    public override int PremiumCurrencyBaseCost { get { return 0; } }

    public override bool can_activate()
    {
        return base.can_activate() && !CoinEffectGhostCoinBox.Instance.IsInProgress;
    }

    public override void apply_effects()
    {
        CoinEffectGhostCoinBox.Instance.apply_effects();
        ActivationsLifetime += 1;
    }
}
