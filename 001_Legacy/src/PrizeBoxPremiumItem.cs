/*
 * Prize box boost: can activate only when affordable and no prize box effect is running; applying
 * it starts the effect and counts the activation.
 */
using UnityEngine;

public class PrizeBoxPremiumItem : PremiumItem
{
    public override int PremiumCurrencyBaseCost { get { return ABVariables.PREMIUM_CURRENCY_COST_PRIZE_BOX.Value; } }

    public override bool can_activate()
    {
        return base.can_activate() && !CoinEffectPrizeBox.Instance.IsInProgress;
    }

    public override void apply_effects()
    {
        CoinEffectPrizeBox.Instance.apply_effects();
        ActivationsLifetime += 1;
    }
}
