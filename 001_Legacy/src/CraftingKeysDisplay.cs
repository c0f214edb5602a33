/*
 * Publishes the premium-currency price, reward amount and affordability flag for each of the four
 * crafting item tiers as named values, and handles the button that buys them. Awake creates the
 * values and registers the purchase receiver, OnEnable and premium currency changes recompute
 * affordability, and OnDestroy removes the registration and subscription. A purchase spends
 * premium currency, adds the tier's reward, plays a sound and shows a "+N" flyoff at the tapped
 * button.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class CraftingKeysDisplay : MonoBehaviour
{
	/// <summary>
	/// Flyoff prefab and its offset from the tapped button.
	/// </summary>
	[SerializeField]
	private ResourceID m_flyoff_resource_id;
	[SerializeField]
	private Vector3 m_flyoff_offset;

	/// <summary>
	/// Each map holds four registry handles keyed by tier; writing a handle's Value updates the
	/// published named value.
	/// </summary>
	private Dictionary<PlayerResourceType, NamedValueInt> m_key_costs = new Dictionary<PlayerResourceType, NamedValueInt>(4);

	private Dictionary<PlayerResourceType, NamedValueInt> m_key_reward_amounts = new Dictionary<PlayerResourceType, NamedValueInt>(4);

	private Dictionary<PlayerResourceType, NamedValueBool> m_key_is_affordable = new Dictionary<PlayerResourceType, NamedValueBool>(4);

	public void Awake()
	{
		CraftingManager crafting_manager = MonoBehaviourSingleton<CraftingManager>.Instance;

		// Costs and rewards are copied from CraftingManager once here; later changes there do not
		// reach these values.
		m_key_costs[PlayerResourceType.CraftingItemCommon] = NamedValueRegistry.Root.set_int(
				"CraftingManager.Keys.PurchaseIndividual.Common.Cost", crafting_manager.PremiumCostCommon);
		m_key_costs[PlayerResourceType.CraftingItemUncommon] = NamedValueRegistry.Root.set_int(
				"CraftingManager.Keys.PurchaseIndividual.Uncommon.Cost", crafting_manager.PremiumCostUncommon);
		m_key_costs[PlayerResourceType.CraftingItemRare] = NamedValueRegistry.Root.set_int(
				"CraftingManager.Keys.PurchaseIndividual.Rare.Cost", crafting_manager.PremiumCostRare);
		m_key_costs[PlayerResourceType.CraftingItemSuperRare] = NamedValueRegistry.Root.set_int(
				"CraftingManager.Keys.PurchaseIndividual.SuperRare.Cost", crafting_manager.PremiumCostSuperRare);

		m_key_reward_amounts[PlayerResourceType.CraftingItemCommon] = NamedValueRegistry.Root.set_int(
				"CraftingManager.Keys.PurchaseIndividual.Common.RewardAmount", crafting_manager.PremiumRewardCommon);
		m_key_reward_amounts[PlayerResourceType.CraftingItemUncommon] = NamedValueRegistry.Root.set_int(
				"CraftingManager.Keys.PurchaseIndividual.Uncommon.RewardAmount", crafting_manager.PremiumRewardUncommon);
		m_key_reward_amounts[PlayerResourceType.CraftingItemRare] = NamedValueRegistry.Root.set_int(
				"CraftingManager.Keys.PurchaseIndividual.Rare.RewardAmount", crafting_manager.PremiumRewardRare);
		m_key_reward_amounts[PlayerResourceType.CraftingItemSuperRare] = NamedValueRegistry.Root.set_int(
				"CraftingManager.Keys.PurchaseIndividual.SuperRare.RewardAmount", crafting_manager.PremiumRewardSuperRare);

		// Flags start false and get real values in OnEnable through refresh_affordable.
		m_key_is_affordable[PlayerResourceType.CraftingItemCommon] = NamedValueRegistry.Root.set_bool(
				"CraftingManager.Keys.PurchaseIndividual.Common.IsAffordable", false);
		m_key_is_affordable[PlayerResourceType.CraftingItemUncommon] = NamedValueRegistry.Root.set_bool(
				"CraftingManager.Keys.PurchaseIndividual.Uncommon.IsAffordable", false);
		m_key_is_affordable[PlayerResourceType.CraftingItemRare] = NamedValueRegistry.Root.set_bool(
				"CraftingManager.Keys.PurchaseIndividual.Rare.IsAffordable", false);
		m_key_is_affordable[PlayerResourceType.CraftingItemSuperRare] = NamedValueRegistry.Root.set_bool(
				"CraftingManager.Keys.PurchaseIndividual.SuperRare.IsAffordable", false);

		// Both the registration and the static event subscription are removed in OnDestroy.
		DefaultCallbackRegistry.Instance.register_callback("CraftingManager.Keys.purchase_keys_receiver", new CallbackRegistryDelegate(on_purchase_keys_receiver));

		PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
	}

	/// <summary>
	/// Mirrors Awake so a destroyed display gets no more callbacks.
	/// </summary>
	public void OnDestroy()
	{
		DefaultCallbackRegistry.Instance.unregister_callback("CraftingManager.Keys.purchase_keys_receiver");
		PlayerResource.on_player_resource_changed_event -= on_player_resource_changed_listener;
	}

	public void OnEnable()
	{
		refresh_affordable();
	}

	public void on_player_resource_changed_listener(PlayerResourceType resource_type,
		int dollars, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
	{
		// Affordability depends only on premium currency, so other resources are skipped.
		if (resource_type != PlayerResourceType.PremiumCurrency)
			return;
		refresh_affordable();
	}

	private void refresh_affordable()
	{
		CraftingManager crafting_manager = MonoBehaviourSingleton<CraftingManager>.Instance;
		int premium_currency_amount = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PremiumCurrency);
		// Uses >=, so a price equal to the balance counts: with 50 premium currency, a cost of 50
		// is affordable and 60 is not.
		m_key_is_affordable[PlayerResourceType.CraftingItemCommon].Value = premium_currency_amount >= crafting_manager.PremiumCostCommon;
		m_key_is_affordable[PlayerResourceType.CraftingItemUncommon].Value = premium_currency_amount >= crafting_manager.PremiumCostUncommon;
		m_key_is_affordable[PlayerResourceType.CraftingItemRare].Value = premium_currency_amount >= crafting_manager.PremiumCostRare;
		m_key_is_affordable[PlayerResourceType.CraftingItemSuperRare].Value = premium_currency_amount >= crafting_manager.PremiumCostSuperRare;
	}

	/// Called from bonus item purchase available button
	private void on_purchase_keys_receiver(int index, GameObject flyoff_origin)
	{
		// The int button index is cast straight to a resource type; super rare is silently refused
		// while locked.
		var resource_type = (PlayerResourceType)index;
		if (resource_type == PlayerResourceType.CraftingItemSuperRare && !MonoBehaviourSingleton<CraftingManager>.Instance.SuperRareUnlocked)
			return;

		NamedValueInt resource_cost;
		// An index that is not one of the four tiers has no entry and returns without spending.
		if (!m_key_costs.TryGetValue(resource_type, out resource_cost))
			return;

		NamedValueInt resource_amount;
		if (!m_key_reward_amounts.TryGetValue(resource_type, out resource_amount))
			return;

		// Checks the published cost value, not CraftingManager directly.
		if (!MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.PremiumCurrency, resource_cost.Value))
		{
			MonoBehaviourSingleton<NotEnoughCurrencyDialogManager>.Instance.open_not_enough_currency_dialog(
					NotEnoughCurrencyDialogManager.CurrencyType.Premium, "PurchaseCraftingKeys", resource_cost.Value);
			return;
		}
		// Currency is removed before items are added; the tier name is the metrics id.
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.PremiumCurrency,
			resource_cost.Value, PlayerResourceChangeType.CraftingKeyPurchase, null, resource_type.ToString());
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(resource_type, resource_amount.Value, PlayerResourceChangeType.CraftingKeyPurchase);

		MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.Sell);

		// The flyoff text is the reward amount, so a reward of 5 shows "+5".
		trigger_flyoff(flyoff_origin.transform, resource_amount.Value);
	}

	private void trigger_flyoff(Transform origin, int amount)
	{
		var options = new Choreography.Options {
			ChoreographyOrigin = origin,
			ChoreographyOriginOffset = m_flyoff_offset,
			Text = string.Format("+{0}", amount),
		};
		MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff(m_flyoff_resource_id, options);
	}
}
