using System;
using UnityEngine;

/// <summary>
/// The shop: it starts the in-app purchases (IAPManager) and buys offers for the screens that sell
/// them, tells whether a sale or an offer pack is on (on_shop_status_updated_event when that
/// changes), opens the shop dialog, and picks the premium currency pack that covers a price.
/// </summary>
public class ShopManager : MonoBehaviourSingleton<ShopManager>
{
	public static event Action on_shop_status_updated_event;

	[SerializeField]
	private ResourceID m_shop_dialog_resource_id = null;
	[SerializeField]
	private int[] m_premium_currency_pack_amounts = new int[] { 50, 120, 250 };

	private bool m_was_sale_enabled;
	private bool m_was_offer_pack_available;

	public static bool RemoveAdsPurchased
	{
		get { return IAPOfferActionRemoveAds.HasPurchased; }
	}

	public bool IsSaleEnabled
	{
		get { return MonoBehaviourSingleton<ShopSaleManager>.Instance.IsAnySaleActive; }
	}

	public bool IsOfferPackAvailable
	{
		get { return MonoBehaviourSingleton<OfferPackManager>.Instance.IsOfferActive; }
	}

	public ResourceID ShopDialogResourceId
	{
		get { return m_shop_dialog_resource_id; }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		MonoBehaviourSingleton<IAPManager>.Instance.init();
	}

	/// <summary>
	/// Buys the offer; on_result, when given, hears whether it was paid.
	/// </summary>
	public void attempt_purchase(IAPOffer offer, string source, Action<bool> on_result = null)
	{
		MonoBehaviourSingleton<IAPManager>.Instance.purchase(offer, source, on_result);
	}

	public void attempt_purchase_by_name(string offer_name, string source)
	{
		attempt_purchase(MonoBehaviourSingleton<IAPManager>.Instance.get_offer_by_name(offer_name), source);
	}

	/// <summary>
	/// The smallest premium currency pack that covers the cost, or the largest when none does.
	/// </summary>
	public ShopProductType get_premium_currency_product_to_pay_for(int cost)
	{
		int index = Array.FindIndex(m_premium_currency_pack_amounts, amount => amount >= cost);
		if (index < 0)
		{
			index = m_premium_currency_pack_amounts.Length - 1;
		}
		return ShopProductType.PremiumCurrencyOne + Mathf.Clamp(index, 0, 2);
	}

	private void Update()
	{
		bool sale_enabled = IsSaleEnabled;
		bool offer_pack_available = IsOfferPackAvailable;
		if (sale_enabled != m_was_sale_enabled || offer_pack_available != m_was_offer_pack_available)
		{
			m_was_sale_enabled = sale_enabled;
			m_was_offer_pack_available = offer_pack_available;
			on_shop_status_updated_event?.Invoke();
		}
	}
}
