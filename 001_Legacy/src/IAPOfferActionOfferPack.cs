using UnityEngine;

/// <summary>
/// An IAP offer action that does not grant a reward the first time it is purchased.
/// This offer pack action may be initialized with any string data.
/// </summary>
[IAPOfferActionName("OfferPack")]
public class IAPOfferActionOfferPack : IAPOfferActionConsumable
{
	/// <summary>
	/// Accepts any data, including null.
	/// </summary>
	public override bool initialize(string val)
	{	
		return true;
	}
	
	public override void unlock_from_purchase()
	{
	}
	
	/// <summary>
	/// Reports one consumable even though purchasing grants nothing.
	/// </summary>
	public override int get_num_consumables()
	{
		return 1;
	}
}
