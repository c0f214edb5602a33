using System;
using UnityEngine;

/// <summary>
/// The special offer packs (the OfferPackBase children). It keeps the current pack: a running pack
/// stays until its time runs out, then the first enabled pack whose requirements are met is
/// activated, at most one newly activated pack per session; with none, the default sale pack is
/// current while the shop sale runs. Buying the current pack's offer awards
/// the pack. A seasonal event may add its own currency to the packs (SecondaryCurrencyType).
/// </summary>
public class OfferPackManager : MonoBehaviourSingleton<OfferPackManager>
{
	private const float SECONDS_BETWEEN_CHECKS = 1.0f;

	private float m_seconds_to_next_check;

	public OfferPackBase[] Packs { get; private set; } = new OfferPackBase[0];

	public OfferPackBase CurrentPack { get; private set; }

	public OfferPackBase ActivatedOfferThisSession { get; private set; }

	public PlayerResourceType SecondaryCurrencyType { get; private set; }

	public UIAtlas SecondaryCurrencyAtlas { get; private set; }

	public string SecondaryCurrencySpriteName { get; private set; }

	/// <summary>
	/// The shop's own pack, the default sale pack.
	/// </summary>
	public OfferPackBase DefaultShopPack
	{
		get { return Array.Find(Packs, x => x is DefaultSalePack); }
	}

	public bool IsOfferActive
	{
		get { return CurrentPack != null && CurrentPack.IsOfferActive; }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		Packs = GetComponentsInChildren<OfferPackBase>(true);
		foreach (OfferPackBase pack in Packs)
		{
			pack.init();
		}
		CurrentPack = Array.Find(Packs, x => x.IsOfferActive);
		IAPManager.on_purchase_successful_event -= on_purchase_successful_listener;
		IAPManager.on_purchase_successful_event += on_purchase_successful_listener;
	}

	public OfferPackBase find_offer_pack_by_leanplum_id(string offer_name_leanplum_id)
	{
		return Array.Find(Packs, x => x.OfferName == ABVariables.get_string(offer_name_leanplum_id));
	}

	public void purchase_current_pack(IAPPurchaseSource source)
	{
		if (CurrentPack != null)
		{
			CurrentPack.purchase(source);
		}
	}

	/// <summary>
	/// The pack runs now, as the current one, whatever its requirements.
	/// </summary>
	public void activate_pack(OfferPackBase pack, string status)
	{
		pack.set_status(status);
		pack.activate();
		pack.save();
		CurrentPack = pack;
	}

	public void deactivate_current_pack()
	{
		if (CurrentPack != null)
		{
			CurrentPack.deactivate();
			CurrentPack.save();
			CurrentPack = null;
		}
	}

	public void set_current_secondary_currency_type(PlayerResourceType type, UIAtlas atlas, string sprite_name)
	{
		SecondaryCurrencyType = type;
		SecondaryCurrencyAtlas = atlas;
		SecondaryCurrencySpriteName = sprite_name;
	}

	/// <summary>
	/// Removes the secondary currency when it is the one given.
	/// </summary>
	public void clear_current_secondary_currency_type(PlayerResourceType type)
	{
		if (SecondaryCurrencyType == type)
		{
			set_current_secondary_currency_type(PlayerResourceType.Invalid, null, null);
		}
	}

	private void Update()
	{
		m_seconds_to_next_check -= Time.deltaTime;
		if (m_seconds_to_next_check > 0.0f)
		{
			return;
		}
		m_seconds_to_next_check = SECONDS_BETWEEN_CHECKS;
		bool is_sale_active = MonoBehaviourSingleton<ShopSaleManager>.Instance.IsAnySaleActive;
		if (CurrentPack is DefaultSalePack)
		{
			// The default sale pack runs as long as the shop sale.
			if (!is_sale_active)
			{
				CurrentPack.IsOfferActive = false;
				CurrentPack = null;
			}
		}
		else if (CurrentPack != null && CurrentPack.IsOfferActive && CurrentPack.IsTimerExpired)
		{
			CurrentPack.deactivate();
			CurrentPack.save();
		}
		if (IsOfferActive)
		{
			return;
		}
		OfferPackBase next = ActivatedOfferThisSession == null ? Array.Find(Packs, x => x.IsEnabled && x.IsActivationRequirementMet) : null;
		OfferPackBase sale_pack = DefaultShopPack;
		if (next != null)
		{
			next.activate();
			next.save();
			CurrentPack = next;
			ActivatedOfferThisSession = next;
		}
		else if (is_sale_active && sale_pack != null)
		{
			CurrentPack = sale_pack;
			CurrentPack.IsOfferActive = true;
		}
	}

	private void on_purchase_successful_listener(IAPOffer offer)
	{
		if (CurrentPack == null || offer.Name != CurrentPack.OfferName)
		{
			return;
		}
		CurrentPack.award_product();
		if (CurrentPack.DeactivateOnPurchase)
		{
			CurrentPack.deactivate();
		}
		CurrentPack.save();
	}
}
