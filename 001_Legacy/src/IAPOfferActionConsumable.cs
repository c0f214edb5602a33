/// <summary>
/// An offer action that can be bought again and again, such as coins; get_num_consumables is how
/// many it grants.
/// </summary>
public abstract class IAPOfferActionConsumable : IAPOfferAction
{
	public abstract int get_num_consumables();
}
