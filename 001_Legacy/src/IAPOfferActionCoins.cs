/*
 * Grants primary currency as an in-app purchase reward: initialize parses the configured amount,
 * and unlock_from_purchase adds that many coins to the player's resources.
 */
using UnityEngine;

/// <summary>
/// An IAP offer action that grants coins.
/// </summary>
[IAPOfferActionName("Coins")]
public class IAPOfferActionCoins : IAPOfferActionConsumable
{
	[SerializeField]
	private int m_amount = 0;
	
	public override bool initialize(string val)
	{
		int val_primary = 0;
		
		// Non-numeric, zero or negative values reject the action and leave m_amount unchanged.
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
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, m_amount, PlayerResourceChangeType.InAppPurchase);
	}
	
	public override int get_num_consumables()
	{
		return m_amount;
	}
}
