using UnityEngine;

/// <summary>
/// An IAP offer action that grants primary currency.
/// (Native Dozer Only)
/// </summary>
[IAPOfferActionName("PrimaryCurrency")]
public class IAPOfferActionPrimaryCurrency : IAPOfferActionConsumable
{
	[SerializeField]
	private int m_amount = 0;
	
	public override bool initialize(string val)
	{
		int val_primary = 0;
		
		if(!int.TryParse(val, out val_primary))
		{
			// Rejects non-numeric or non-positive amounts.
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
	/// Grants nothing here, while get_num_consumables still reports the parsed amount.
	/// </summary>
	public override void unlock_from_purchase()
	{
		// Native Dozer Only	
	}

	public override int get_num_consumables()
	{
		return m_amount;
	}
}
