/// <summary>
/// Marks the sale as due to activate exactly when ProductSaleManager.calculate_is_sale_active
/// returns true.
/// </summary>
[IAPSaleName("New Sale Values")]
public class IAPNewSaleValues : IAPSale
{
	public override bool should_activate()
	{
		return MonoBehaviourSingleton<ProductSaleManager>.Instance.calculate_is_sale_active();
	}

	protected override void activate_internal()
	{
	}

	protected override void deactivate_internal()
	{
	}
}
