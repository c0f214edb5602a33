/*
 * Tracks five craftable chests, handles chest purchase taps and routes each bought chest into the
 * rewarded chest flow, alongside a separate gacha chest. init builds the chests from A/B cost
 * variables, registers the tap receiver and subscribes to static events, so it must run before any
 * chest lookup or purchase. A purchase spends crafting items or gacha pieces, fires events, then a
 * coroutine waits a delay before hiding the crafting screen and showing the rewarded chest. When
 * rewards are claimed, the pending count decides whether the crafting screen reopens or a dozer
 * full dialog blocks awarding until it is closed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class manages the crafting chests available to collect crafting prizes in the prize machine.
/// </summary>
public class CraftingChestManager : MonoBehaviourSingleton<CraftingChestManager>
{
	/// All chests a user can unlock and pursche with opening chests during crafting.
	public enum CraftingChestType
	{
		/// <summary>
		/// The numeric values matter: the purchase receiver casts the button's int index straight
		/// to this enum, and claim handling parses the enum name back from a string.
		/// </summary>
		NormalKeyChest = 0,
		NormalBoostChest = 1,
		RareBoostChest = 2,
		NormalPrizeChest = 3,
		RarePrizeChest = 4,
		GachaKeyChest = 5
	}

	/// Number of pending chest rewards that are allowed to be awarded. If surpased, dozer is full to prevent players from overflowing dozer with unclaimed envelopes.
	[SerializeField]
	private int m_max_pending_chest_rewards = 20;

	/// <summary>
	/// Dialog opened when pending crafting rewards exceed m_max_pending_chest_rewards.
	/// </summary>
	[SerializeField] 
	private ResourceID m_screen_dozer_is_full_resource_id;

	/// Amount of resources required to open a Key Chest.
	private CraftingCost m_cost_key_chest;
	/// Amount of resources required to open Prize chest.
	private CraftingCost m_cost_prize_chest;
	/// Amount of resources required to open Boost chest.
	private CraftingCost m_cost_boost_chest;
	/// Amount of resources required to open Prize chest.
	private CraftingCost m_cost_prize_chest_rare;
	/// Amount of resources required to open Boost chest.
	private CraftingCost m_cost_boost_chest_rare;
	/// Data per chest all available chest types. 
	private List<CraftingChest> m_chests;

	/// <summary>
	/// Last known gacha trade-in state, kept so a false-to-true change can be detected.
	/// </summary>
	private bool m_can_purchase_gacha_chest;

	/// <summary>
	/// Held so the coin wall receiver can close this same dialog instance.
	/// </summary>
	protected GameObject m_dozer_full_dialog;

	/// <summary>
	/// Static events, so subscribers outlive any single manager instance; every raise site checks
	/// for null subscribers first.
	/// </summary>
	public static event Action<CraftingChestType> on_chest_ready_to_claim_event;
	public static event Action<CraftingChestType> on_chest_claimed_event;
	public static event Action<CraftingChestType> on_chest_purchased_event;
	public static event Action<CraftingChestType> on_chest_shown_event;
	public static event Action<CraftingChestType> on_chest_tap_with_insufficient_resources_event;

	/// <summary>
	/// True when any chest in m_chests is affordable; the gacha chest is not in that list, so it
	/// never counts here.
	/// </summary>
	public bool IsPurchaseAvailable { get { return m_chests != null && m_chests.Exists(x => x.Cost.can_purchase()); } }

	[SerializeField]
	private float m_crafting_item_trade_delay_in_seconds = 2.0f;
	private WaitForSeconds m_crafting_item_trade_delay;

	[SerializeField]
	private float m_gacha_trade_delay_in_seconds = 1.2f;
	private WaitForSeconds m_gacha_trade_delay;

	public void Awake()
	{
		MonoBehaviourSingleton<CraftingChestManager>.Instance = this;
	}

	public void init()
	{
		// The timing helper wraps the whole setup.
		StopwatchHelper.Start(""); // Use this for debugging
		m_cost_key_chest = new CraftingCost(ABVariables.CRAFTING_CHEST_COST_KEY);
		m_cost_prize_chest = new CraftingCost(ABVariables.CRAFTING_CHEST_COST_PRIZE);
		m_cost_boost_chest = new CraftingCost(ABVariables.CRAFTING_CHEST_COST_BOOST);
		m_cost_prize_chest_rare = new CraftingCost(ABVariables.CRAFTING_CHEST_COST_RARE_PRIZE);
		m_cost_boost_chest_rare = new CraftingCost(ABVariables.CRAFTING_CHEST_COST_RARE_BOOST);

		// The gacha chest is left out on purpose; its purchase goes through KompuGacha instead of
		// a CraftingChest.
		m_chests = new List<CraftingChest>()
		{
			new CraftingChest(CraftingChestType.NormalKeyChest, m_cost_key_chest),
			new CraftingChest(CraftingChestType.NormalBoostChest, m_cost_boost_chest),
			new CraftingChest(CraftingChestType.RareBoostChest, m_cost_boost_chest_rare),
			new CraftingChest(CraftingChestType.NormalPrizeChest, m_cost_prize_chest),
			new CraftingChest(CraftingChestType.RarePrizeChest, m_cost_prize_chest_rare)
		};

		// Delays are cached once, so serialized seconds edited after init have no effect.
		m_crafting_item_trade_delay = new WaitForSeconds(m_crafting_item_trade_delay_in_seconds);
		m_gacha_trade_delay = new WaitForSeconds(m_gacha_trade_delay_in_seconds);

		// Seeds the gacha state so the first resource change compares against the real starting
		// value.
		m_can_purchase_gacha_chest = MonoBehaviourSingleton<KompuGacha>.Instance.CanTradeIn;

		DefaultCallbackRegistry registry = DefaultCallbackRegistry.Instance;
		// The button sends the chest type as an int index to this named receiver.
		registry.register_callback("CraftingManager.Chests.purchase_chest_receiver", new CallbackRegistryDelegate(on_purchase_key_chest_receiver));

		CraftingManager.on_crafting_screen_closed_event += on_crafting_screen_closed_listener;
		CraftingChest.on_chest_ready_to_claim_event += on_chest_ready_to_claim_listener;
		PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
		KompuGacha.on_gacha_resource_changed_event += on_gacha_resource_changed_listener;
		RewardedChestManager.on_claim_rewards_clicked_event += on_claim_rewards_clicked_listener;
		StopwatchHelper.Stop(""); // Use this for debugging
	}

	/// Retrieve chest by chest type. Can return null.
	public CraftingChest get(CraftingChestType chest_type)
	{
		// Returns null only when init has not run yet.
		return m_chests != null ? m_chests.First(x => x.ChestType == chest_type) : null;
	}

	private void on_chest_ready_to_claim_listener(CraftingChestType chest_type)
	{
		if (on_chest_ready_to_claim_event != null)
			on_chest_ready_to_claim_event(chest_type);
	}

	private void on_player_resource_changed_listener(PlayerResourceType resource_type, int new_amount,
		int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
	{
		// Only the four crafting item tiers matter; other resource changes are ignored.
		switch (resource_type)
		{
			case PlayerResourceType.CraftingItemCommon:
			case PlayerResourceType.CraftingItemUncommon:
			case PlayerResourceType.CraftingItemRare:
			case PlayerResourceType.CraftingItemSuperRare:
			{
				for (int i = 0; i < m_chests.Count; i++)
				{
					// Each chest receives the new total for that tier.
					m_chests[i].update_key_cost(resource_type, new_amount);
				}
				break;
			}
		}
	}

	private void on_gacha_resource_changed_listener()
	{
		// Holds true when the chest was not purchasable before, so the event fires only on a
		// false-to-true change, not on every gacha update while already affordable.
		bool old_can_purchase_gacha_chest = !m_can_purchase_gacha_chest;
		m_can_purchase_gacha_chest = MonoBehaviourSingleton<KompuGacha>.Instance.CanTradeIn;
		if (m_can_purchase_gacha_chest && old_can_purchase_gacha_chest && on_chest_ready_to_claim_event != null)
			on_chest_ready_to_claim_event(CraftingChestType.GachaKeyChest);
	}

	/// Called from bonus item purchase available button
	private void on_purchase_key_chest_receiver(int index, GameObject button)
	{
		// Set before the purchase is tried, so the first tap marks the hint as shown even on
		// failure.
		SaveSystemHelper.save_bool("Crafting.Screen.FTUE.Collect.Shown", true);
		CraftingChestType chest_type = (CraftingChestType)index;
		bool success;
		WaitForSeconds reaction_delay;
		if (chest_type == CraftingChestType.GachaKeyChest)
		{
			// Gacha trade-in consumes one of each piece and reports success; it uses its own
			// shorter delay.
			success = MonoBehaviourSingleton<KompuGacha>.Instance.remove_one_of_each();
			reaction_delay = m_gacha_trade_delay;
		}
		else
		{
			CraftingChest chest = m_chests != null ? m_chests.First(x => x.ChestType == chest_type) : null;
			if (chest == null)
				return;
			success = chest.purchase();
			reaction_delay = m_crafting_item_trade_delay;
		}

		// A failed purchase raises only the insufficient resources event; no coroutine starts.
		if (!success)
		{
			if (on_chest_tap_with_insufficient_resources_event != null)
				on_chest_tap_with_insufficient_resources_event(chest_type);
			return;
		}

		if (on_chest_purchased_event != null)
			on_chest_purchased_event(chest_type);

		// The delay lets the purchase feedback play before the screen switches.
		StartCoroutine(show_rewarded_chest(chest_type, reaction_delay));
	}

	private IEnumerator show_rewarded_chest(CraftingChestType chest_type, WaitForSeconds delay)
	{
		yield return delay;

		// Dismiss Crafting Overlay
		MonoBehaviourSingleton<CraftingManager>.Instance.hide_crafting_screen();

		// Set event listeners for rewarded chest manager and open a chest.
		MonoBehaviourSingleton<RewardedChestManager>.Instance.show_rewarded_chest(RewardedChestSource.Crafting, chest_type.ToString(), false);
		if (on_chest_shown_event != null)
			on_chest_shown_event(chest_type);
	}

	private void on_claim_rewards_clicked_listener(RewardedChestSource source, string chest_type)
	{
		if (source != RewardedChestSource.Crafting)
			return;

		try {
			// A name that does not parse is swallowed, so the claimed event is skipped but the
			// pending check below still runs.
			var converted_type = (CraftingChestType)System.Enum.Parse(typeof(CraftingChestType), chest_type);
			if (on_chest_claimed_event != null)
				on_chest_claimed_event(converted_type);
		} catch (System.Exception) {
		}

		// Strictly greater: with a limit of 20, 20 pending reopens crafting and 21 shows the dozer
		// full dialog.
		if (MonoBehaviourSingleton<RewardedChestManager>.Instance.TotalPendingRewards > m_max_pending_chest_rewards)
		{
			MonoBehaviourSingleton<CraftingManager>.Instance.close_crafting_screen();
			// Registered only while the dialog is up; on_dozer_full_closed_reciever unregisters
			// it.
			DefaultCallbackRegistry.Instance.register_callback("DozerFull.OnPurchaseCoinWall", new CallbackRegistryDelegate(on_purchase_coin_wall_clicked_reciever));
			m_dozer_full_dialog = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_screen_dozer_is_full_resource_id);
			// Subscribed per dialog instance and removed in the handler, so each opening adds one
			// listener.
			m_dozer_full_dialog.GetComponent<DialogBase>().on_hidden_event += on_dozer_full_closed_reciever;
		}
		else
		{
			MonoBehaviourSingleton<CraftingManager>.Instance.show_crafting_screen();
		}
	}

	private void on_purchase_coin_wall_clicked_reciever(int index, GameObject button)
	{
		int raised_walls_cost = ABVariables.PREMIUM_CURRENCY_COST_COIN_WALL.Value;
		// Cost comes from an A/B variable; without enough premium currency the not-enough-currency
		// dialog opens and nothing is spent.
		if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.PremiumCurrency, raised_walls_cost))
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.PremiumCurrency, raised_walls_cost, PlayerResourceChangeType.ActivateBonusItem, null, "CoinWallCrafting");
			// Walls are raised through a deferred call.
			GameHelper.wait_to_call(this, MachineProxy.CurrentMachine.raise_walls);
			MonoBehaviourSingleton<DialogManager>.Instance.close(m_dozer_full_dialog);
		}
		else
		{
			MonoBehaviourSingleton<NotEnoughCurrencyDialogManager>.Instance.open_not_enough_currency_dialog(
					NotEnoughCurrencyDialogManager.CurrencyType.Premium, "CoinWallCrafting", raised_walls_cost);
		}
	}

	private void on_dozer_full_closed_reciever(DialogBase dialog)
	{
		// Unsubscribes and unregisters first, so a later dialog starts clean.
		dialog.on_hidden_event -= on_dozer_full_closed_reciever;
		DefaultCallbackRegistry.Instance.unregister_callback("DozerFull.OnPurchaseCoinWall");
		// If dozer is full and user does not purchases coin wall, items are not added yet or until user purchases coin wall.
		MonoBehaviourSingleton<RewardedChestManager>.Instance.award_pending_claims(RewardedChestSource.Crafting);
	}

	private void on_crafting_screen_closed_listener()
	{
		// Uses the same limit as the claim check; above it, awarding waits for the dozer full
		// dialog to close.
		if (MonoBehaviourSingleton<RewardedChestManager>.Instance.HasPendingRewards && MonoBehaviourSingleton<RewardedChestManager>.Instance.TotalPendingRewards <= m_max_pending_chest_rewards)
			MonoBehaviourSingleton<RewardedChestManager>.Instance.award_pending_claims(RewardedChestSource.Crafting);
	}
}
