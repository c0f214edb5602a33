using UnityEngine;

/// <summary>
/// An IAP offer action that grants spin wheel spins.
/// (Native Dozer Only)
/// </summary>
[IAPOfferActionName("WheelTokens")]
public class IAPOfferActionSpinWheelSpins : IAPOfferActionConsumable
{
	[SerializeField]
	private int m_amount = 0;
	
	public override bool initialize(string val)
	{
		int val_primary = 0;
		
		if(!int.TryParse(val, out val_primary))
		{
			// Non-numeric or non-positive amounts are rejected before any spins could be granted.
			return false;
		}
		
		if(val_primary <= 0)
		{
			return false;
		}
		
		m_amount = val_primary;
		
		return true;
	}

	/// <summary>
	/// Unlike the other "Native Dozer Only" actions, this one does grant the spins here.
	/// </summary>
	public override void unlock_from_purchase()
	{		
		// Native Dozer Only
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.SpinWheelSpins, m_amount, PlayerResourceChangeType.InAppPurchase);
	}

	public override int get_num_consumables()
	{
		return m_amount;
	}
}
