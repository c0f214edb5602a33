/*
 * Grants premium currency on purchase: initialize parses a positive integer amount, which
 * unlock_from_purchase adds and get_num_consumables reports.
 */
using UnityEngine;

/// <summary>
/// An IAP offer action that grants dozer dollars.
/// </summary>
[IAPOfferActionName("Dollars")]
public class IAPOfferActionDozerDollars : IAPOfferActionConsumable
{
	[SerializeField]
	private int m_amount = 0;
	
	public override bool initialize(string val)
	{
		int val_primary = 0;
		
		// Rejects text such as "abc", "0" or "-5", and keeps the previous amount.
		if(!int.TryParse(val, out val_primary))
		{
			return false;
		}
		
		if(val_primary <= 0)
		{
			return false;
		}
		
		m_amount = val_primary;
		
		return true;
	}
	
	public override void unlock_from_purchase()
	{
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PremiumCurrency, m_amount, PlayerResourceChangeType.InAppPurchase);
	}
	
	public override int get_num_consumables()
	{
		return m_amount;
	}
}
