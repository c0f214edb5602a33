/// <summary>
/// An offer action bought once and kept, such as removing the ads: unlock_from_update grants it
/// again when the store reports it owned (a restore), and is_entitlement_unlocked tells whether it
/// is already held.
/// </summary>
public abstract class IAPOfferActionEntitlement : IAPOfferAction
{
	public abstract bool unlock_from_update();

	public abstract string get_entitlement_description();

	protected abstract bool is_entitlement_unlocked();
}
