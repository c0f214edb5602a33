using UnityEngine;

/// <summary>
/// An IAP offer action that is intended to already be unlocked.
/// This action type exists for backwards compatibility and well may go way in the future.
/// This offer pack action may be initialized with any string data.
/// </summary>
[IAPOfferActionName("Decoy")]
public class IAPOfferActionDecoy : IAPOfferActionConsumable
{
	/// <summary>
	/// Accepts any data, including null, because nothing is parsed.
	/// </summary>
	public override bool initialize(string val)
	{
		return true;
	}
	
	/// <summary>
	/// Grants nothing; a purchase of this action only counts as zero consumables.
	/// </summary>
	public override void unlock_from_purchase()
	{
	}
	
	public override int get_num_consumables()
	{
		return 0;
	}
}
