/*
 * Triggers a named timed boost a configured number of times on purchase; the configuration string
 * holds the boost identifier and the count.
 */
using UnityEngine;

/// <summary>
/// An IAP offer action that grants timed boosts.
/// </summary>
[IAPOfferActionName("TimedBoost")]
public class IAPOfferActionTimedBoost : IAPOfferActionConsumable
{
	[SerializeField]
	private int m_amount = 0;
	
	[SerializeField]
	private string m_identifier = string.Empty;
	
	public override bool initialize(string val)
	{		
		int val_primary = 0;

		// Expects exactly "identifier,count": for example "x,3" gives identifier "x" and 3
		// triggers, while "x" alone or "a,b,c" fails.
		string[] params_array = val.Split(new char[] { ',' });
		
		if(params_array.Length != 2)
		{
			return false;
		}
		
		m_identifier = params_array[0];
		
		if(string.IsNullOrEmpty(m_identifier))
		{
			return false;
		}
		
		if(!int.TryParse(params_array[1], out val_primary))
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
		// An unknown identifier grants nothing.
		TimedBoostBase timed_boost = BoostManager.get_timed_boost(m_identifier);
		
		if(timed_boost == null)
		{
			return;
		}
		
		// Each trigger call applies one boost, so an amount of 3 makes three calls.
		for(int i=0; i < m_amount; ++i)
		{
			timed_boost.trigger();
		}
	}
	
	public override int get_num_consumables()
	{
		return m_amount;
	}
}
