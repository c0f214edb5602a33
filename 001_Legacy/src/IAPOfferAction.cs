/// <summary>
/// One thing an IAP offer does when it is bought: initialize takes the action's value from the
/// offer's data (false when the value is not valid), unlock_from_purchase grants it.
/// </summary>
public abstract class IAPOfferAction
{
	public abstract bool initialize(string val);

	public abstract void unlock_from_purchase();
}
