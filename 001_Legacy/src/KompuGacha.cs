/*
 * Tracks three goblet tiers, each a KompuGachaGobletInfo holding an owned count and pending
 * rewards. Tapjoy offerwall grants add points and queue one goblet whose tier depends on point
 * thresholds; the reward dialog opens on the main screen once no dialog is in the way, and
 * collect_treasure moves the best pending goblet into the owned count. Owned goblets are spent one
 * of each for premium currency or several of one tier for crafting items. init must run before
 * anything else.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

/// <summary>
/// Manages the Kompu Gacha for Craftables (Maneki Metals)
/// </summary>
public class KompuGacha : MonoBehaviourSingleton<KompuGacha>
{
	/// <summary>
	/// None marks the absence of a reward; init skips it, so m_goblets only ever holds the other
	/// three tiers.
	/// </summary>
	public enum Treasure
	{
		None,
		Common,
		Uncommon,
		Rare
	}

	/// <summary>
	/// One designer-set row per tier: how many goblets a crafting trade costs and how many crafting
	/// items it yields.
	/// </summary>
	[Serializable]
	private struct TradeInValues
	{
		public Treasure GobletType;
		public int Cost;
		public int RewardAmount;
	}

	private const string DOT = ".";
	private const string KOMPU_GACHA = "KompuGacha";
	private const string KAMPU_GACHA = "KampuGacha";
	private const string COUNT = "Count";
	private const string REWARD_COUNT = "RewardCount";
	private const string CAN_TRADE_IN = "KompuGacha.CanTradeIn";

	// This needs to ba called "KampuGacha.UnCommonCount" to not break existing players.
	private const string SAVE_KEY_COUNT_UNCOMMON = "KampuGacha.UnCommonCount";

	private static readonly string SAVE_KEY_EARNED_POINTS = GameSaveKeys.get_save_key(GameSaveKeys.Ids.KampuGachaPoints);
	private static readonly string SAVE_KEY_HAS_GIVEN_FIRST_REWARD = GameSaveKeys.get_save_key(GameSaveKeys.Ids.KampuGachaHasGivenFirstReward);
	// Insert treasure before To get the actual key: KampuGacha.CommonCount KampuGacha.UnCommonCount, KampuGacha.RareCount
	private static readonly string SAVE_KEY_COUNT_FORMAT = "KampuGacha.{0}Count";
	private static readonly string SAVE_KEY_PENDING_REWARD_COUNT_FORMAT = "KampuGacha.{0}RewardCount";

	[SerializeField] private ResourceID m_screen_treasure_collection_resource_id = null;
	[SerializeField] private List<TradeInValues> m_trade_in_values = new List<TradeInValues>();
	/// <summary>
	/// Tier of the very first offerwall reward, given regardless of points.
	/// </summary>
	private Treasure m_first_treasure = Treasure.Rare;

	private int m_earned_points;
	private bool m_has_given_first_reward;
	private NamedValueBool m_can_trade_in;

	private Dictionary<Treasure, KompuGachaGobletInfo> m_goblets = new Dictionary<Treasure, KompuGachaGobletInfo>();

	/// <summary>
	/// These read m_goblets directly, so they throw KeyNotFoundException if init has not run.
	/// </summary>
	public int CommonCount { get { return m_goblets[Treasure.Common].Count; } }
	public int UncommonCount { get { return m_goblets[Treasure.Uncommon].Count; } }
	public int RareCount { get { return m_goblets[Treasure.Rare].Count; } }
	public bool CanTradeIn {  get { return m_can_trade_in.Value; } }

	/// <summary>
	/// Checked Rare, then Uncommon, then Common, so a queued Rare is always collected before lower
	/// tiers.
	/// </summary>
	public Treasure CurrentReward
	{
		get
		{
			if (m_goblets[Treasure.Rare].PendingRewardCount > 0)
			{
				return Treasure.Rare;
			}
			if (m_goblets[Treasure.Uncommon].PendingRewardCount > 0)
			{
				return Treasure.Uncommon;
			}
			if (m_goblets[Treasure.Common].PendingRewardCount > 0)
			{
				return Treasure.Common;
			}

			return Treasure.None;
		}
	}

	public int QueuedRewardCount
	{
		get
		{
			int count = 0;
			KompuGachaGobletInfo[] goblets = m_goblets.Values.ToArray();
			for (int g = 0; g < goblets.Length; g++)
			{
				count += goblets[g].PendingRewardCount;
			}
			return count;
		}
	}

	public void init()
	{
		StopwatchHelper.Start();

		NamedValueRegistry root = NamedValueRegistry.Root;
		Treasure[] treasures = (Treasure[])Enum.GetValues(typeof(Treasure));
		for (int g = 0; g < treasures.Length; ++g)
		{
			Treasure goblet_type = treasures[g];
			if (goblet_type == Treasure.None)
			{
				continue;
			}
			KompuGachaGobletInfo info = new KompuGachaGobletInfo(goblet_type);
			// List.Find returns a default struct when a tier has no row, leaving both cost and
			// reward at 0.
			TradeInValues trade_in_values = m_trade_in_values.Find(x => x.GobletType == goblet_type);
			info.TradeInCost = trade_in_values.Cost;
			info.TradeInRewardAmount = trade_in_values.RewardAmount;

			info.SaveKeyCount = string.Format(
				SAVE_KEY_COUNT_FORMAT,
				goblet_type.ToString()
			);
			info.SaveKeyPendingRewardCount = string.Format(
				SAVE_KEY_PENDING_REWARD_COUNT_FORMAT,
				goblet_type.ToString()
			);
			m_goblets[goblet_type] = info;
		}
		m_goblets[Treasure.Common].TradeInResourceType	= PlayerResourceType.CraftingItemCommon;
		m_goblets[Treasure.Uncommon].TradeInResourceType	= PlayerResourceType.CraftingItemUncommon;
		m_goblets[Treasure.Rare].TradeInResourceType	= PlayerResourceType.CraftingItemRare;

		// Exception to be sensible and parallel with other save keys.
		m_goblets[Treasure.Uncommon].SaveKeyCount		= SAVE_KEY_COUNT_UNCOMMON;

		m_can_trade_in = root.set_bool(CAN_TRADE_IN, false);

		// Hooked here; calling init again would rebuild the goblets and add a second set of
		// handlers.
		AdSystem.OnRewardGrantedEvent += on_points_awarded_listener;
		Menus.on_after_screen_change_event += on_after_screen_change_listener;
		Main.on_before_save_event += on_before_save_listener;

		// Must come after the goblets and m_can_trade_in exist, since it reads their save keys and
		// sets the flag.
		this.load();

		StopwatchHelper.Stop();
	}

	private void on_before_save_listener()
	{
		SaveSystemHelper.set_int(
			SAVE_KEY_EARNED_POINTS,
			m_earned_points
		);

		KompuGachaGobletInfo[] goblets = m_goblets.Values.ToArray();
		for (int g = 0; g < goblets.Length; g++)
		{
			KompuGachaGobletInfo goblet = goblets[g];
			SaveSystemHelper.set_int(
				goblets[g].SaveKeyCount,
				goblet.Count
			);
			SaveSystemHelper.set_int(
				goblets[g].SaveKeyPendingRewardCount,
				goblet.PendingRewardCount
			);
		}

		SaveSystemHelper.save_bool(
			SAVE_KEY_HAS_GIVEN_FIRST_REWARD,
			m_has_given_first_reward
		);
	}

	private void load()
	{
		m_earned_points = SaveSystemHelper.get_int(
			SAVE_KEY_EARNED_POINTS,
			0
		);

		KompuGachaGobletInfo[] goblets = m_goblets.Values.ToArray();
		foreach (KompuGachaGobletInfo goblet in goblets)
		{
			goblet.Count = SaveSystemHelper.get_int(
				goblet.SaveKeyCount,
				0
			);

			goblet.PendingRewardCount = SaveSystemHelper.get_int(
				goblet.SaveKeyPendingRewardCount,
				0
			);
		}
		// The trade-in flag is not saved; it is derived from the loaded counts.
		m_can_trade_in.Value = can_trade_in();

		m_has_given_first_reward = SaveSystemHelper.load_bool(
			SAVE_KEY_HAS_GIVEN_FIRST_REWARD,
			false
		);
	}

	/// <summary>
	/// Smallest multiple of frequency strictly above the current points: with 250 points and
	/// frequency 100, (1 + 250 / 100) * 100 = 300; at exactly 300 it gives 400.
	/// </summary>
	private int points_for_next_reward(int frequency)
	{
		return (1 + (m_earned_points / frequency)) * frequency;
	}
	
	// Called when the player has earned reward points.
	private void on_points_awarded_listener(ref RewardInfo info)
	{
		// Only Tapjoy offerwall grants count, and only once crafting is unlocked.
		if (!info.m_is_offerwall || info.m_provider_name != "Tapjoy" || !CraftingManager.Instance.IsUnlocked)
		{
			return;
		}

		// Thresholds are taken before the points are added, so a grant can cross one: at 250
		// points a 60 point grant reaches 310, past the 300 mark.
		int next_uncommon_reward_point_threshold = points_for_next_reward(
			ABVariables.TAPJOY_UNCOMMON_REWARD_THRESHOLD.Value
		);
		int next_rare_reward_point_threshold = points_for_next_reward(
			ABVariables.TAPJOY_RARE_REWARD_THRESHOLD.Value
		);

		m_earned_points += info.m_reward_amount;

		Treasure type = Treasure.Common;
		// Each grant queues exactly one goblet whatever its amount; the first ever grant gets
		// m_first_treasure, and Rare is tested before Uncommon, so crossing both yields only Rare.
		if (!m_has_given_first_reward)
		{
			type = m_first_treasure;
			m_has_given_first_reward = true;
		}
		else if (m_earned_points >= next_rare_reward_point_threshold)
		{
			type = Treasure.Rare;
		}
		else if (m_earned_points >= next_uncommon_reward_point_threshold)
		{
			type = Treasure.Uncommon;
		}
		else
		{
			type = Treasure.Common;
		}

		m_goblets[type].PendingRewardCount++;

		// Off the main screen the reward stays pending until a later screen change calls
		// show_treasure_box_screen.
		if (Menus.CurrentScreen == ScreenType.Main)
		{
			if (DialogManager.Instance.NumDialogs > 0)
			{
				// Wait to show reward until the last dialog closes.
				if (QueuedRewardCount == 1)
				{
					DialogBase last_dialog = DialogManager.Instance.get_dialog(0);
					last_dialog.on_hidden_event += on_last_dialog_hidden_listener;
				}
				return;
			}
			show_treasure_box_screen();
		}
	}

	private void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool screen_change_was_forced)
	{
		// Changes from Invalid are skipped; any other change retries the reward dialog, which
		// checks its own conditions.
		if (old_screen == ScreenType.Invalid)
		{
			return;
		}
		show_treasure_box_screen();
	}

	private void on_last_dialog_hidden_listener(DialogBase dialog)
	{
		dialog.on_hidden_event -= on_last_dialog_hidden_listener;
		show_treasure_box_screen();
	}

	/// <summary>
	/// Opens the treasure collection dialog only on the main screen with a pending reward and
	/// crafting unlocked; if a dialog is already open it waits for the one at index 0 to hide.
	/// </summary>
	public void show_treasure_box_screen()
	{
		// Wait to show reward until user is in a the main game (not an quest specified one).
		if (Menus.CurrentScreen == ScreenType.Main
			&& CurrentReward != Treasure.None
			&& CraftingManager.Instance.IsUnlocked)
		{
			if(DialogManager.Instance.NumDialogs > 0)
			{
				DialogBase dialog = DialogManager.Instance.get_dialog(0);
				dialog.on_hidden_event += on_last_dialog_hidden_listener;
			}
			else
			{
				DialogManager.Instance.open_from_id(m_screen_treasure_collection_resource_id);
			}
		}
	}

	/// <summary>
	/// Moves one goblet of the highest pending tier into the owned count, refreshes the trade-in
	/// flag, then raises highlight, collected and resource-changed events in that order; does
	/// nothing when nothing is pending.
	/// </summary>
	public void collect_treasure()
	{
		Treasure reward = CurrentReward;

		if (reward == Treasure.None)
		{
			return;
		}

		KompuGachaGobletInfo goblet = m_goblets[reward];
		goblet.Count++;
		goblet.PendingRewardCount--;

		m_can_trade_in.Value = can_trade_in();

		if (on_treasure_highlight_status_updated_event != null)
		{
			on_treasure_highlight_status_updated_event(true);
		}
		if (on_treasure_collected_event != null)
		{
			on_treasure_collected_event(reward);
		}
		if (on_gacha_resource_changed_event != null && reward != Treasure.None)
		{
			on_gacha_resource_changed_event();
		}
	}

	/// <summary>
	/// True only when every tier holds at least one goblet.
	/// </summary>
	private bool can_trade_in()
	{
		KompuGachaGobletInfo[] goblets = m_goblets.Values.ToArray();
		for (int g = 0; g < goblets.Length; ++g)
		{
			if (goblets[g].Count <= 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Pay a premium currency reward
	/// </summary>
	public void trade_in()
	{
		// The flag is true only while every tier holds at least one goblet, so no count goes
		// negative below.
		if (!m_can_trade_in.Value)
		{
			return;
		}

		KompuGachaGobletInfo[] goblets = m_goblets.Values.ToArray();
		for (int g = 0; g < goblets.Length; ++g)
		{
			goblets[g].Count--;
		}
		m_can_trade_in.Value = can_trade_in();

		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(
			PlayerResourceType.PremiumCurrency,
			ABVariables.TAPJOY_DOZER_DOLLAR_REWARD_AMOUNT.Value,
			PlayerResourceChangeType.KompuGacha
		);

		if (null != on_gacha_resource_changed_event)
		{
			on_gacha_resource_changed_event();
		}
	}

	/// <summary>
	/// Use this method to remove one of each type of Maneki Metal.
	/// </summary>
	/// <returns>Returns true if we had at least one of each type of Maneki Metal on hand.</returns>
	public bool remove_one_of_each()
	{
		// Same spending as trade_in but with no currency granted; returns false and changes
		// nothing when any tier is empty.
		if (!m_can_trade_in.Value)
		{
			return false;
		}

		KompuGachaGobletInfo[] goblets = m_goblets.Values.ToArray();
		for (int g = 0; g < goblets.Length; ++g)
		{
			goblets[g].Count--;
		}
		m_can_trade_in.Value = can_trade_in();

		if (null != on_gacha_resource_changed_event)
		{
			on_gacha_resource_changed_event();
		}

		return true;
	}

	/// <summary>
	/// Returns the crafting items granted, 0 when refused; trade_in_cost reports the tier cost, or
	/// 1 for None. With cost 5 and 7 owned, the count drops to 2, which also refreshes
	/// TradeInAffordable through the Count setter.
	/// </summary>
	public int trade_for_crafting_item(Treasure goblet_type, out int trade_in_cost)
	{
		if (goblet_type == Treasure.None)
		{
			trade_in_cost = 1;
			return 0;
		}

		KompuGachaGobletInfo goblet = m_goblets[goblet_type];
		trade_in_cost = goblet.TradeInCost;

		if (!goblet.TradeInAffordable)
		{
			return 0;
		}

		goblet.Count -= trade_in_cost;

		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(goblet.TradeInResourceType, goblet.TradeInRewardAmount, PlayerResourceChangeType.TradeIn);

		m_can_trade_in.Value = can_trade_in();

		if (null != on_gacha_resource_changed_event)
		{
			on_gacha_resource_changed_event();
		}

		return goblet.TradeInRewardAmount;
	}

	///<summary>
	/// Convenience Function. Gives this type of goblet to the player.
	/// set award_instantly to false to let the player collect the goblet
	/// with the usual graphical user interface.
	///</summary>
	[Conditional("DEBUG")]
	public void add_treasure_debug(Treasure goblet_type, int amount, bool award_instantly)
	{
		KompuGachaGobletInfo goblet = m_goblets[goblet_type];

		if (award_instantly)
		{
			goblet.Count += amount;
			m_can_trade_in.Value = can_trade_in();
		}
		else
		{
			goblet.PendingRewardCount += amount;
			// Automatically collect treasure.
			collect_treasure();
		}
	}

	public static event Action<bool> on_treasure_highlight_status_updated_event;
	/// <summary>
	/// Any time the number of maneki metals changes need to update.
	/// </summary>
	public static event Action on_gacha_resource_changed_event;
	public static event Action<Treasure> on_treasure_collected_event;

	private void Awake()
	{
		MonoBehaviourSingleton<KompuGacha>.Instance = this;
	}
}
