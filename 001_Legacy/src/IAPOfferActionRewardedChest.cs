/*
 * Opens a rewarded chest of the configured type when the purchase completes, with IAP recorded as
 * its source.
 */
using UnityEngine;

/// <summary>
/// An IAP offer action that consumes a Rewarded Chest.
/// </summary>
[IAPOfferActionName("RewardedChest")]
public class IAPOfferActionRewardedChest : IAPOfferActionConsumable
{
	[SerializeField]
	private string m_chest_type = "Tier4";
	
	public override bool initialize(string val)
	{
		// Assigned before the check, so a null or empty value still overwrites the default "Tier4"
		// even though initialize returns false.
		m_chest_type = val;
		
		if(string.IsNullOrEmpty(m_chest_type))
		{
			return false;
		}

		return true;
	}
	
	public override void unlock_from_purchase()
	{
		MonoBehaviourSingleton<RewardedChestManager>.Instance.show_rewarded_chest(RewardedChestSource.IAP, m_chest_type, true);
	}

	public override int get_num_consumables()
	{
		return 1;
	}
}
