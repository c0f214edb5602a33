using UnityEngine;

/// <summary>
/// An IAP offer action that grants premium currency.
/// (Native Dozer Only)
/// </summary>
[IAPOfferActionName("PremiumCurrency")]
public class IAPOfferActionPremiumCurrency : IAPOfferActionConsumable
{
	[SerializeField]
	private int m_amount = 0;
	
	public override bool initialize(string val)
	{
		int val_primary = 0;
		
		if(!int.TryParse(val, out val_primary))
		{
			// Parsing and the positive-amount rule match the other currency actions.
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
	/// Grants nothing here; only the parsed amount is reported through get_num_consumables.
	/// </summary>
	public override void unlock_from_purchase()
	{		
	}

	public override int get_num_consumables()
	{
		return m_amount;
	}
}
