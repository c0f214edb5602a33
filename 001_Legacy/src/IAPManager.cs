using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's side of in-app purchases: the offers on sale (the IAPOffer children), their store
/// products, and a purchase from request to reward. The store is asked to charge; only a paid
/// purchase unlocks the offer's actions, marks that the player has bought something, and raises
/// on_purchase_successful_event; otherwise on_purchase_failed_event says why.
/// </summary>
public class IAPManager : MonoBehaviourSingleton<IAPManager>
{
	private const string MADE_PURCHASE_EVER_SAVE_KEY = "IAPManager.MadePurchaseEver";

	public static event Action on_initialized_event;
	public static event Action<IAPOffer> on_purchase_successful_event;
	public static event Action<string> on_purchase_failed_event;

	private static Dictionary<string, Type> s_offer_action_types;
	private static List<IAPSale> s_sales;

	private IAPOffer[] m_offers = new IAPOffer[0];

	public bool Initialized { get; private set; }

	public bool ReadyForPurchases
	{
		get { return Initialized && NetworkStateManager.isConnected; }
	}

	public bool MadePurchaseEver
	{
		get { return SaveSystemHelper.load_bool(MADE_PURCHASE_EVER_SAVE_KEY, false); }
		private set { SaveSystemHelper.save_bool(MADE_PURCHASE_EVER_SAVE_KEY, value); }
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Builds the offers and lists their products with the store.
	/// </summary>
	public void init()
	{
		m_offers = GetComponentsInChildren<IAPOffer>(true);
		List<string> product_ids = new List<string>();
		foreach (IAPOffer offer in m_offers)
		{
			offer.init();
			product_ids.Add(offer.ProductId);
		}
		AppStore.initialize(product_ids, on_store_initialized);
	}

	public IAPOffer get_offer_by_name(string name)
	{
		return Array.Find(m_offers, x => x.Name == name);
	}

	/// <summary>
	/// Asks the store to charge for the offer; on_result, when given, hears whether it was paid.
	/// </summary>
	public void purchase(IAPOffer offer, string source, Action<bool> on_result = null)
	{
		if (offer == null || !ReadyForPurchases)
		{
			on_purchase_failed_event?.Invoke(offer == null ? "No such offer" : "Purchases are not ready");
			on_result?.Invoke(false);
			return;
		}
		AppStore.purchase(offer.ProductId, (paid, reason) =>
		{
			if (paid)
			{
				MadePurchaseEver = true;
				offer.unlock_from_purchase();
				on_purchase_successful_event?.Invoke(offer);
			}
			else
			{
				on_purchase_failed_event?.Invoke(reason);
			}
			on_result?.Invoke(paid);
		});
	}

	/// <summary>
	/// Turns each named sale (an IAPSale class with an IAPSaleName) on or off as it says it should
	/// be.
	/// </summary>
	public void process_sales()
	{
		if (s_sales == null)
		{
			s_sales = new List<IAPSale>();
			foreach (Type type in typeof(IAPSale).Assembly.GetTypes())
			{
				if (!type.IsAbstract && typeof(IAPSale).IsAssignableFrom(type) && type.GetCustomAttribute<IAPSaleNameAttribute>() != null)
				{
					s_sales.Add((IAPSale)System.Activator.CreateInstance(type));
				}
			}
		}
		foreach (IAPSale sale in s_sales)
		{
			bool should_be_active = sale.should_activate();
			if (should_be_active && !sale.IsActive)
			{
				sale.activate();
			}
			else if (!should_be_active && sale.IsActive)
			{
				sale.deactivate();
			}
		}
	}

	/// <summary>
	/// The offer action class named so by its IAPOfferActionName attribute, or null.
	/// </summary>
	public static Type find_offer_action_type(string name)
	{
		if (s_offer_action_types == null)
		{
			s_offer_action_types = new Dictionary<string, Type>();
			foreach (Type type in typeof(IAPOfferAction).Assembly.GetTypes())
			{
				IAPOfferActionNameAttribute attribute = type.GetCustomAttribute<IAPOfferActionNameAttribute>();
				if (attribute != null && typeof(IAPOfferAction).IsAssignableFrom(type))
				{
					s_offer_action_types[attribute.Name] = type;
				}
			}
		}
		Type found;
		return name != null && s_offer_action_types.TryGetValue(name, out found) ? found : null;
	}

	private void on_store_initialized()
	{
		Initialized = true;
		on_initialized_event?.Invoke();
	}
}
