using UnityEngine;

/// <summary>
/// An IAP offer action that unlocks a Premium Item.
/// (Native Dozer Only)
/// </summary>
[IAPOfferActionName("PremiumItem")]
public class IAPOfferActionPremiumItem : IAPOfferActionConsumable
{
	[SerializeField]
	private string m_identitifer;
	
	public override bool initialize(string val)
	{
		// The value is stored before it is checked, so a failed initialize still overwrites the
		// previous identifier.
		m_identitifer = val;
		
		if(string.IsNullOrEmpty(m_identitifer))
		{
			return false;
		}

		return true;
	}
	
	public override void unlock_from_purchase()
	{
		PremiumItem item = MonoBehaviourSingleton<BonusItemsManager>.Instance.get_item(m_identitifer);
		
		// An unknown identifier grants nothing, without any error.
		if(item == null)
		{
			return;
		}
		
		item.apply_effects();
	}

	public override int get_num_consumables()
	{
		return 1;
	}
}
