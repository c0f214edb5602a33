/*
 * Moon coin item with a fixed cost of 5000 that only counts activations.
 */
using UnityEngine;

public class MoonCoinPremiumItem : PremiumItem
{
    public override int PremiumCurrencyBaseCost { get { return 5000; } }

    public override void apply_effects()
    {
        ActivationsLifetime += 1;
    }
}
