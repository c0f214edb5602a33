using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something sold in the store: a store product and what buying it does, as offer actions named in
/// its data ("Coins:500", "RemoveAds"; the part after the colon is the action's value). On a
/// paid purchase each action unlocks and on_purchase_successful_event is raised.
/// </summary>
public class IAPOffer : MonoBehaviour
{
	[SerializeField]
	private string m_name = string.Empty;
	[SerializeField]
	private string m_product_id = string.Empty;
	[SerializeField]
	private string[] m_actions = new string[0];

	private readonly List<IAPOfferAction> m_offer_actions = new List<IAPOfferAction>();

	public event Action<IAPOffer> on_purchase_successful_event;

	public string Name
	{
		get { return m_name; }
	}

	public string ProductId
	{
		get { return m_product_id; }
	}

	/// <summary>
	/// The store's price, for display.
	/// </summary>
	public string Price
	{
		get { return AppStore.get_price(m_product_id); }
	}

	/// <summary>
	/// Builds the offer's actions from its data; an action that is unknown or does not accept its
	/// value is left out with an error.
	/// </summary>
	public void init()
	{
		m_offer_actions.Clear();
		foreach (string action in m_actions)
		{
			string[] parts = action.Split(new[] { ':' }, 2);
			Type type = IAPManager.find_offer_action_type(parts[0]);
			IAPOfferAction offer_action = type != null ? (IAPOfferAction)System.Activator.CreateInstance(type) : null;
			if (offer_action == null || !offer_action.initialize(parts.Length > 1 ? parts[1] : null))
			{
				Debug.LogError("IAPOffer " + m_name + ": invalid action " + action, this);
				continue;
			}
			m_offer_actions.Add(offer_action);
		}
	}

	public void unlock_from_purchase()
	{
		foreach (IAPOfferAction offer_action in m_offer_actions)
		{
			offer_action.unlock_from_purchase();
		}
		if (on_purchase_successful_event != null)
		{
			on_purchase_successful_event(this);
		}
	}
}
