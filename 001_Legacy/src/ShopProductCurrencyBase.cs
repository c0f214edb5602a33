using UnityEngine;

/// <summary>
/// A currency pack in the shop: its offer (and the offer that replaces it during a sale) and the
/// amount each gives. Its buy button (the callback "ShopProduct.(offer name).on_attempt_purchase")
/// starts the purchase; when the store has been paid for one of its offers, the pack awards it.
/// </summary>
public abstract class ShopProductCurrencyBase : MonoBehaviour
{
	[SerializeField]
	private string m_offer_name = string.Empty;
	[SerializeField]
	private string m_sale_offer_name = string.Empty;
	[SerializeField]
	private int m_value = 0;
	[SerializeField]
	private int m_sale_value = 0;

	public string OfferName
	{
		get { return m_offer_name; }
	}

	public string SaleOfferName
	{
		get { return m_sale_offer_name; }
	}

	public int Value
	{
		get { return m_value; }
	}

	public int SaleValue
	{
		get { return m_sale_value; }
	}

	public IAPOffer Offer
	{
		get { return MonoBehaviourSingleton<IAPManager>.Instance.get_offer_by_name(m_offer_name); }
	}

	public IAPOffer CurrentSaleOffer
	{
		get { return MonoBehaviourSingleton<IAPManager>.Instance.get_offer_by_name(m_sale_offer_name); }
	}

	public abstract void award_product();

	public abstract void award_sale_product();

	public abstract void on_attempt_purchase(int index, GameObject button);

	protected virtual void OnEnable()
	{
		DefaultCallbackRegistry.Instance.register_callback(string.Format("ShopProduct.{0}.on_attempt_purchase", m_offer_name), on_attempt_purchase);
		IAPManager.on_purchase_successful_event += on_purchase_successful_listener;
	}

	protected virtual void OnDisable()
	{
		DefaultCallbackRegistry.Instance.unregister_callback(string.Format("ShopProduct.{0}.on_attempt_purchase", m_offer_name));
		IAPManager.on_purchase_successful_event -= on_purchase_successful_listener;
	}

	private void on_purchase_successful_listener(IAPOffer offer)
	{
		if (offer.Name == m_offer_name)
		{
			award_product();
		}
		else if (offer.Name == m_sale_offer_name)
		{
			award_sale_product();
		}
	}
}
