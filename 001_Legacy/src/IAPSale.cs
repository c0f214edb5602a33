/// <summary>
/// A sale of the shop: IAPManager.process_sales asks each sale whether it should be on, and turns it
/// on or off when that changes.
/// </summary>
public abstract class IAPSale
{
	public bool IsActive { get; private set; }

	public abstract bool should_activate();

	protected abstract void activate_internal();

	protected abstract void deactivate_internal();

	public void activate()
	{
		IsActive = true;
		activate_internal();
	}

	public void deactivate()
	{
		IsActive = false;
		deactivate_internal();
	}
}
