using System.Diagnostics;
using UnityEngine;

/// <summary>
/// An IAP offer action that unlocks the ability to remove ads for the remainder of the game.
/// This offer pack action may be initialized with any string data.
/// </summary>
[IAPOfferActionName("RemoveAds")]
public class IAPOfferActionRemoveAds : IAPOfferActionEntitlement
{
	public const string REMOVE_ADS_PURCHASED_PLAYER_PREF_KEY = "remove_ads_purchased";

	public static event System.Action on_purchased_event;

	public static bool HasPurchased
	{
		get
		{
			// Reads the save only on first access and caches the result; a save changed elsewhere
			// later is not picked up.
			if(!s_has_purchased.HasValue)
			{
				// Only a stored value of exactly 1 counts as purchased.
				s_has_purchased = SaveSystemHelper.get_int(REMOVE_ADS_PURCHASED_PLAYER_PREF_KEY, 0) == 1;
			}
			
			return s_has_purchased ?? false;
		}

		private set
		{
			s_has_purchased = value;
		}
	}
	
	private static bool? s_has_purchased = null;

	public override bool initialize(string val)
	{
		return true;
	}
	
	public static void unlock()
	{
		// The cache is set before the save so the getter returns true even if it is read during
		// the event.
		HasPurchased = true;
		
		SaveSystemHelper.set_int(REMOVE_ADS_PURCHASED_PLAYER_PREF_KEY, 1);

		// Listeners run after the value is persisted, so they observe the purchased state.
		if(on_purchased_event != null)
		{
			on_purchased_event();
		}
	}

	/// <summary>
	/// Reports success unconditionally, granting the entitlement on restore or update.
	/// </summary>
	public override bool unlock_from_update()
	{
		unlock();
		return true;
	}

	public override string get_entitlement_description()
	{
		return "Remove advertisements";
	}
	
	public override void unlock_from_purchase()
	{
		unlock();
	}
	
	protected override bool is_entitlement_unlocked()
	{
		return HasPurchased;
	}

	[Conditional("DEBUG")]
	public static void debug_reset()
	{
		HasPurchased = false;
		SaveSystemHelper.set_int(REMOVE_ADS_PURCHASED_PLAYER_PREF_KEY, 0);
		
		// Re-enables ads as well, because clearing the flag alone would leave them disabled.
		MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.set_ads_disabled(false);
	}
}
