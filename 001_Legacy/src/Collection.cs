/*
 * Tracks one prize line of four collectible prizes and turns the counts held into a bonus tier,
 * the lowest of the four counts capped by a purchasable tier limit. init() must run first: it
 * reads A/B variables, loads the tier limit and then the saved counts through SaveSystemHelper,
 * and builds the rarity table. After that, changes arrive through modify_prize_count,
 * sell_trinket, unlock_collection, unlock_available_tiers and increment_platinum_tier. Each of
 * these recomputes the tier in update_tier, persists counts and limits, and reports changes
 * through static events for all collections plus per-instance events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(CollectionDisplayInfo))]
public class Collection : MonoBehaviour, ISortable
{
	#region Event System
	//used to inform other components when a prize bonus level has changed, to update bonus amount
	public static event Action<string, int, int> on_prize_bonus_level_changed_event = null;
	// Used to inform the PrizeLine that one of it's prize bonuses was sold.
	public static event Action<int> on_prize_sold_event = null;
	/// <summary>
	/// Raised by sell_trinket when the chosen prize has a count of zero.
	/// </summary>
	public static event Action on_prize_cannot_sell_event = null;
	
	/// <summary>
	/// Raised by unlock_collection after a locked collection receives its first tier limit.
	/// </summary>
	public static event Action on_collection_unlocked = null;

	/// <summary>
	/// Arguments are BonusIdentifier and the freshly computed tier; update_tier raises it on every
	/// call, even when the tier did not change.
	/// </summary>
	public static event Action<string, int> on_apply_collection_bonus_event = null;

	/// <summary>
	/// Maps a tier-limit index read from the legacy save key to a tier limit; for example index 0
	/// gives 6 and index 4 gives 12. Invalid indexes fall back to element 0.
	/// </summary>
	public static readonly int[] LEGACY_UNLOCKED_MAX_TIER = new int[]
			{
				TIER_LIMIT_SECONDARY_LEVEL
			,	TIER_LIMIT_TERTIARY_LEVEL
			,	PLATINUM_TIER_BASE_LEVEL
			,	11
			,	PLATINUM_TIER_MAX_LEVEL
			};
	#endregion

	#region Constants
	/// <summary>
	/// Sizes m_prize_counts and bounds every loop over the counts, so prize indexes run from 0 to
	/// 3.
	/// </summary>
	public const int COLLECTION_SIZE = 4;
	public const int TIER_LIMIT_BASE_LEVEL = 3;
	public const int TIER_LIMIT_SECONDARY_LEVEL = 6;
	public const int TIER_LIMIT_TERTIARY_LEVEL = 9;
	public const int PLATINUM_TIER_BASE_LEVEL = 10;
	public const int PLATINUM_TIER_MAX_LEVEL = 12;
	/// <summary>
	/// Added to the sort weight of locked collections so they sort well below unlocked ones.
	/// </summary>
	private const int LOCKED_COLLECTION_PRIORITY_ADJUSTMENT = -1000;
	private const string PRIZE_SOLD_COUNTER_SAVE_KEY = "PrizesSold";
	/// <summary>
	/// This is the save key this trinket line uses to determine whether or not to display a dialog to the player.
	/// For example, a featured new prize line might want to display a dialog that the prize line is part
	/// of the featured new prize packs. Due to the nature of the dialog we want this to be
	/// a one time warning. This dialog is determined by whether or this new save key exists.
	/// </summary>
	private const string FEATURED_NEW_PRIZE_LINE_DIALOG_ENABLED_SAVE_KEY = "PrizeLine::{0}::{1}::ShownFeaturedNewPrizeLineDialog";
	#endregion

	/// <summary>
	/// Appended to a per-prize count key to form the key for that prize's lifetime high-water mark.
	/// </summary>
	private const string PRIZES_COLLECTED_HIGHEST_LIFETIME_SUFFIX = "HighestLifetime";

	#region Unity Hooks
	[SerializeField]
	private ItemTypePrize[] m_item_prefabs;
	#endregion
	public CollectionDisplayInfo CollectionDisplayInfo { get; private set; }

	/// <summary>
	/// The tier limit the player may unlock next. It is raised to 6 once Tier reaches 3 and to 9
	/// once Tier reaches 6, and it is saved alongside TierLimit.
	/// </summary>
	private int AvailableTierUnlockLevel { get; set; }

	/// <summary>
	/// Lowest count among the four prizes, capped by TierLimit; it is only recomputed inside
	/// update_tier.
	/// </summary>
	public int Tier { get; private set; }

	/// <summary>
	/// The highest tier the player has currently unlocked for this collection.
	/// For now, we will use that (TierLimit +1) is the next time the player may purchase.
	/// </summary>
	public int TierLimit { get; set; }

	/// <summary>
	/// The default TierLimit when this collection is unlocked.
	/// </summary>
	[SerializeField]
	private int m_default_tier_limit = 3;

	/// <summary>
	/// The player's level needed to unlock this collection.
	/// </summary>
	public int UnlockLevel { get; private set; }

	public ItemTypePrize[] ItemPrefabs { get { return m_item_prefabs; } }

	/// <summary>
	/// True at a limit of 12, after which increment_platinum_tier does nothing.
	/// </summary>
	public bool PlatinumTierLimitMaxed
	{
		get { return TierLimit >= PLATINUM_TIER_MAX_LEVEL; }
	}

	[SerializeField]
	private string m_machine_name;
	public string MachineName { get { return m_machine_name; } }

	[SerializeField]
	private string m_prize_line_identifier;
	public string PrizeLineIdentifier { get { return m_prize_line_identifier; } }

	[SerializeField]
	PrizeLineType m_prize_line_type = PrizeLineType.Prize;
	public PrizeLineType PrizeLineType { get { return m_prize_line_type; } }

	[SerializeField]
	private string m_bonus_identifier;
	public string BonusIdentifier { get { return m_bonus_identifier; } }

	#region Featured New Prize Line
	[SerializeField]
	private bool m_is_featured_new_prize_line;
	/// <summary>
	/// Always false for lines not flagged as featured. Otherwise it reads the stored flag, which
	/// defaults to true for existing players; init stores false for new players, so they never get
	/// the dialog.
	/// </summary>
	public bool FeaturedNewPrizeLineDialogEnabled
	{
		get
		{
			if (!m_is_featured_new_prize_line)
			{
				return false;
			}
			return SaveSystemHelper.load_bool(FeaturedNewPrizeLineDialogEnabledSaveKey, !StateScript.IsNewPlayer);
		}

		set
		{
			SaveSystemHelper.save_bool(FeaturedNewPrizeLineDialogEnabledSaveKey, value);
		}
	}

	[SerializeField]
	private ItemTypePrize m_featured_prize;
	public ItemTypePrize FeaturedNewPrize { get { return m_featured_prize; } }
	#endregion

	/// <summary>
	/// Sums the counts across all four prizes; for example counts 1, 0, 2, 3 give 6.
	/// </summary>
	public int NumCollectedPrizes
	{
		get
		{
			int count = 0;

			for (int i = 0; i < m_prize_counts.Length; i++)
			{
				count += m_prize_counts[i];
			}

			return count;
		}
	}

	/// <summary>
	/// For example, an available level of 6 with a TierLimit of 3 returns true.
	/// </summary>
	public bool is_tier_limit_increase_available()
	{
		return AvailableTierUnlockLevel > this.TierLimit;
	}

	/// <summary>
	/// Built from the machine name and the legacy prize name, or from the collection name when the
	/// legacy name is empty. It needs CollectionDisplayInfo, so it only works after init.
	/// </summary>
	private string FeaturedNewPrizeLineDialogEnabledSaveKey
	{
		get
		{
			return string.Format(FEATURED_NEW_PRIZE_LINE_DIALOG_ENABLED_SAVE_KEY,
					m_machine_name,
					string.IsNullOrEmpty(this.CollectionDisplayInfo.legacy_prize_name)
					? this.CollectionDisplayInfo.collection_name
					: this.CollectionDisplayInfo.legacy_prize_name);
		}
	}

	/// <summary>
	/// Requires a machine name of "Shared" or one matching the current machine, and the A/B
	/// availability flag read in init.
	/// </summary>
	public bool IsAvailable
	{
		get
		{
			return (MachineName == "Shared" || MachineName == MachineProxy.CurrentMachineIdentifier)
					&& m_is_available;
		}
	}

	/// <summary>
	/// A limit of 0 or less means the line is locked; Tier is then capped at 0 however many prizes
	/// are held.
	/// </summary>
	public bool IsLocked
	{
		get { return TierLimit <= 0; }
	}

	[SerializeField]
	private string m_unlock_level_leanplum_id;

	[SerializeField]
	private string m_availability_leanplum_id;

	/// <summary>
	/// Set once load_tier_limit has run, so later calls to it return at once, and save_tier_limit
	/// may then write a zero limit.
	/// </summary>
	bool m_loaded_tier_unlock_level = false;
	/// <summary>
	/// Counts held per prize index, kept in step with the per-prize save keys.
	/// </summary>
	int[] m_prize_counts = new int[COLLECTION_SIZE];
	/// <summary>
	/// Number of item prefabs of each rarity. It is filled by init, and every enum value is present
	/// afterwards.
	/// </summary>
	Dictionary<Rarity, int> m_rarity_counts = new Dictionary<Rarity, int>();

	bool m_is_available = true;

	#region ISortable
	public string DisplayName { get { return this.CollectionDisplayInfo.collection_name; } }
	public string UniqueID { get { return m_prize_line_identifier; } }
	[SerializeField]
	private int m_sort_priority;
	/// <summary>
	/// For example, a priority of 50 on a locked line gives -950.
	/// </summary>
	public int SortWeight { get { return m_sort_priority + (IsLocked ? LOCKED_COLLECTION_PRIORITY_ADJUSTMENT : 0); } }
	#endregion

	/// <summary>
	/// Returns true when the prize is held and its count equals the lowest count, so one sale
	/// lowers that minimum. For counts 2, 3, 2, 5: index 0 gives true, index 1 gives false, and a
	/// zero count gives false.
	/// </summary>
	public bool will_selling_lock_bonus(int prize_index)
	{
		if (m_prize_counts[prize_index] == 0)
		{
			return false;
		}
		int minPrizes = int.MaxValue;
		for (int i = 0; i < COLLECTION_SIZE; i++)
		{
			if (m_prize_counts[i] < minPrizes)
			{
				minPrizes = m_prize_counts[i];
			}
		}
		return m_prize_counts[prize_index] == minPrizes;
	}

	public int get_prize_count(int prize_index)
	{
		return m_prize_counts[prize_index];
	}

	public GameObject get_prize_display_prefab(int prize_index)
	{
		return this.CollectionDisplayInfo.display_prefabs[prize_index];
	}

	/// <summary>
	/// Display info and the A/B values must be set before load(), because load_tier_limit checks
	/// UnlockLevel and key building needs the display info.
	/// </summary>
	public void init()
	{
		this.CollectionDisplayInfo = GetComponent<CollectionDisplayInfo>();
		m_is_available = ABVariables.get_bool(m_availability_leanplum_id, true);
		UnlockLevel = ABVariables.get_int(m_unlock_level_leanplum_id, 0);
		load();

		// New players start with the featured dialog switched off for this line.
		if (StateScript.IsNewPlayer && m_is_featured_new_prize_line)
		{
			FeaturedNewPrizeLineDialogEnabled = false;
		}

		// iterate over the rarities and initialize the dictionary
		Rarity[] rarities = (Rarity[])Enum.GetValues(typeof(Rarity));
		for (int i = 0; i < rarities.Length; i++)
		{
			m_rarity_counts[rarities[i]] = 0;
		}

		// count up number of rarities per rarity type
		foreach (ItemTypePrize item in ItemPrefabs)
		{
			m_rarity_counts[item.Rarity]++;
		}
	}

	/// <summary>
	/// The Conditional attribute strips calls outside the Unity editor. The static flag below lets
	/// only the first featured line checked pass.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if (string.IsNullOrEmpty(this.CollectionDisplayInfo.legacy_prize_name) && string.IsNullOrEmpty(this.CollectionDisplayInfo.collection_name))
		{
			Debug.LogError("CollectionDisplayInfo.legacy_prize_name " +
				"and collection_name are empty", this);
		}

		for (int i = 0; i < this.ItemPrefabs.Length; ++i)
		{
			if (null == this.ItemPrefabs[i])
			{
				Debug.LogError("ItemPrefabs[" + i + "] is null.", this);
			}
		}

		for (int i = 0; i < this.CollectionDisplayInfo.display_prefabs.Length; ++i)
		{
			if (null == this.CollectionDisplayInfo.display_prefabs[i])
			{
				Debug.LogError("CollectionDisplayInfo.display_prefabs[" + i + "] is null.", this);
			}
		}

		// make sure we only have one
		if (m_is_featured_new_prize_line)
		{
			// A second line marked featured logs an error here, since an earlier one already set
			// the static flag.
			if (s_is_featured_new_prize_line_unique_check == true){
				Debug.LogError("m_is_featured_new_prize_line is not unique to " + base.name, this);
			}
			else {
				s_is_featured_new_prize_line_unique_check = m_is_featured_new_prize_line;
			}
		}
	}

	/// <summary>
	/// Shared across all instances for the featured-line uniqueness check in validity_checks.
	/// </summary>
	private static bool s_is_featured_new_prize_line_unique_check = false;

	/// <summary>
	/// Does nothing on an already unlocked line. The tier is refreshed without the level-changed
	/// event, but the apply-bonus event still fires.
	/// </summary>
	public void unlock_collection(int initial_tier_limit = TIER_LIMIT_BASE_LEVEL)
	{
		if (!IsLocked)
		{
			return;
		}
		
		TierLimit = initial_tier_limit;
		update_tier(false);
		
		if(on_collection_unlocked != null)
		{
			on_collection_unlocked();
		}
	}
	
	/// <summary>
	/// Recomputes Tier and offers any tier-upgrade purchases it now qualifies for. On a rise it
	/// points the collections dialog at this line and, when asked, raises the level-changed event
	/// with the old and new tiers. It also records a new lifetime best tier, and returns whether
	/// the tier changed.
	/// </summary>
	bool update_tier(bool fire_tier_change_event=true)
	{
		int old_tier = Tier;
		Tier = calculate_tier_from_counts();
		int newTier = Tier;
		
		bool tier_changed = (old_tier != newTier);

		// Fires even with no change so listeners always see the current tier.
		if (Collection.on_apply_collection_bonus_event != null)
		{
			Collection.on_apply_collection_bonus_event(BonusIdentifier, newTier);
		}

		check_if_should_unlock_secondary_tier_upgrade_purchase();
		check_if_should_unlock_tertiary_tier_upgrade_purchase();
		
		if (tier_changed)
		{
			if (old_tier < newTier)
			{
				CollectionsManagerDialog.CollectionToSeek = m_prize_line_identifier;
			}
			if (fire_tier_change_event && Collection.on_prize_bonus_level_changed_event != null)
			{
				Collection.on_prize_bonus_level_changed_event(this.PrizeLineIdentifier, old_tier, newTier);
			}
		}

		// The lifetime best only ever grows, so a tier drop after a sale leaves it unchanged.
		if (get_highest_tier_ever_completed() < Tier)
		{
			SaveSystemHelper.set_int(build_highest_tier_ever_completed_save_key(), Tier);
		}
		return tier_changed;
	}
	
	/// <summary>
	/// For counts 4, 2, 7, 3 with TierLimit 3 the minimum is 2, so the tier is 2. With TierLimit 1
	/// the result would be 1.
	/// </summary>
	int calculate_tier_from_counts()
	{
		// The tier is the least count number, as long as it is below the tier limit.
		int minPrizes = int.MaxValue;
		for (int i = 0; i < COLLECTION_SIZE; i++)
		{
			minPrizes = Mathf.Min(minPrizes, m_prize_counts[i]);
		}
		return Mathf.Min(minPrizes, TierLimit);
	}


	/// <summary>
	/// Per-instance events: the first passes the new TierLimit after an unlock, the second fires on
	/// every count write, including during load.
	/// </summary>
	public event Action<int> on_tier_limit_unlock_event;
	public event Action on_prize_count_changed_event;

	/// <summary>
	/// The public static forms let other code build the same keys from an identifier without an
	/// instance.
	/// </summary>
	public static string build_prize_count_save_key(string prize_line_identifier, int prize_index)
	{
		return "collectable." + prize_line_identifier + "." + prize_index.ToString();
	}
	private string build_prize_count_save_key(int prize_index)
	{
		return build_prize_count_save_key(m_prize_line_identifier, prize_index);
	}

	public static string build_tier_unlocked_legacy_save_key(string prize_line_identifier)
	{
		return "collectable." + prize_line_identifier + ".::TierUnlock";
	}
	public string build_tier_unlocked_legacy_save_key()
	{
		return build_tier_unlocked_legacy_save_key(m_prize_line_identifier);
	}

	public static string build_current_unlocked_tier_save_key(string prize_line_identifier)
	{
		return "collectable." + prize_line_identifier + ".::CurrentUnlockedTier";
	}

	public string build_current_unlocked_tier_save_key()
	{
		return build_current_unlocked_tier_save_key(m_prize_line_identifier);
	}

	public string build_tier_unlock_available_save_key()
	{
		return "collectable." + m_prize_line_identifier + ".::TierUnlockAvailable";
	}

	public string build_highest_tier_ever_completed_save_key()
	{
		return "collectable." + m_prize_line_identifier + ".::HighestLifetime";
	}

	/// <summary>
	/// Sells one of the prize at this index, lowering its count and saving it, then bumps the
	/// global sold counter and reports the prefab's SellValue.
	/// </summary>
	public void sell_trinket(int index)
	{
		int prizeCount = m_prize_counts[index];
		if (prizeCount > 0)
		{
			modify_prize_count(get_item_id_from_index(index), -1);
			prizeCount = m_prize_counts[index];

			int sellValue = ItemPrefabs[index].SellValue;
			Utility.increment_pref(PRIZE_SOLD_COUNTER_SAVE_KEY);

			if (Collection.on_prize_sold_event != null)
			{
				Collection.on_prize_sold_event(sellValue);
			}
		}
		else
		{
			if (Collection.on_prize_cannot_sell_event != null)
			{
				Collection.on_prize_cannot_sell_event();
			}
		}
		// Runs on both branches. After a sale, set_prize_count has already refreshed the tier, so
		// this call finds no change and only re-raises the apply-bonus event.
		update_tier();	
	}

	/// <summary>
	/// Looks up the index by item id, applies the delta, fires the tier events and saves the new
	/// count.
	/// </summary>
	public void modify_prize_count(string prize_id, int signed_delta)
	{
		int prize_index = this.get_index_from_item_id(prize_id);

		int new_count = m_prize_counts[prize_index] + signed_delta;
		// A result below zero is dropped with no save and no events; for example a count of 0 with
		// delta -1 changes nothing.
		if (new_count < 0)
		{
			return;
		}

		set_prize_count(prize_index, new_count, true);
		this.save_prize_count_for_single_prize_type(prize_index);
	}

	/// <summary>
	/// Load passes false here so restoring counts does not raise level-changed events.
	/// </summary>
	private void set_prize_count(int prize_index, int new_value, bool fire_tier_change_event=true)
	{
		m_prize_counts[prize_index] = new_value;

		if (on_prize_count_changed_event != null)
		{
			on_prize_count_changed_event();
		}

		update_tier(fire_tier_change_event);
	}

	/// <summary>
	/// Only ever raises the available level, and saves it at once.
	/// </summary>
	private void check_if_should_unlock_secondary_tier_upgrade_purchase()
	{
		if (Tier >= TIER_LIMIT_BASE_LEVEL
				&& AvailableTierUnlockLevel < TIER_LIMIT_SECONDARY_LEVEL)
		{
			AvailableTierUnlockLevel = TIER_LIMIT_SECONDARY_LEVEL;
			save_tier_limit();
		}
	}

	private void check_if_should_unlock_tertiary_tier_upgrade_purchase()
	{
		if (Tier >= TIER_LIMIT_SECONDARY_LEVEL
				&& AvailableTierUnlockLevel < TIER_LIMIT_TERTIARY_LEVEL)
		{
			AvailableTierUnlockLevel = TIER_LIMIT_TERTIARY_LEVEL;
			save_tier_limit();
		}
	}

	/// <summary>
	/// Applies the available level as the new limit, but only while the limit is 6 or less;
	/// platinum limits go through increment_platinum_tier instead.
	/// </summary>
	public void unlock_available_tiers()
	{
		if (TierLimit > TIER_LIMIT_SECONDARY_LEVEL)
		{
			return;
		}

		TierLimit = AvailableTierUnlockLevel;
		save_tier_limit();
		update_tier(true);

		if (this.on_tier_limit_unlock_event != null)
		{
			this.on_tier_limit_unlock_event(TierLimit);
		}
	}

	/// <summary>
	/// Limits below 10 jump straight to 10, then step to 11 and 12; for example 9 becomes 10, and
	/// 10 becomes 11.
	/// </summary>
	public void increment_platinum_tier()
	{
		if (this.PlatinumTierLimitMaxed)
		{
			return;
		}

		if (TierLimit < PLATINUM_TIER_BASE_LEVEL)
		{
			TierLimit = PLATINUM_TIER_BASE_LEVEL;
		}
		else
		{
			TierLimit++;
		}
		save_tier_limit();
		update_tier(true);

		if (this.on_tier_limit_unlock_event != null)
		{
			this.on_tier_limit_unlock_event(TierLimit);
		}
	}

	/// <summary>
	/// The tier limit is loaded first so that each restored count is capped by the right limit when
	/// update_tier runs.
	/// </summary>
	private void load()
	{
		this.load_tier_limit();
		for (int prize_index = 0; prize_index < COLLECTION_SIZE; ++prize_index)
		{
			// Prizes without a saved key keep their count of 0.
			if (SaveSystemHelper.has_key(this.build_prize_count_save_key(prize_index)))
			{
				this.set_prize_count(prize_index, SaveSystemHelper.get_int(this.build_prize_count_save_key(prize_index)), false);
			}
		}
	}

	/// <summary>
	/// Prefers the legacy key, converting it through LEGACY_UNLOCKED_MAX_TIER and then deleting it;
	/// otherwise it reads the current key. Lines with no unlock level are raised to at least their
	/// default limit.
	/// </summary>
	private void load_tier_limit()
	{
		if (m_loaded_tier_unlock_level)
		{
			return;
		}
		string legacy_key = this.build_tier_unlocked_legacy_save_key();
		if (SaveSystemHelper.has_key(legacy_key))
		{
			int legacy_tier_limit_index = SaveSystemHelper.get_int(legacy_key);
			this.TierLimit = LEGACY_UNLOCKED_MAX_TIER.is_index_valid(legacy_tier_limit_index)
				? LEGACY_UNLOCKED_MAX_TIER[legacy_tier_limit_index]
				: LEGACY_UNLOCKED_MAX_TIER[0];
			SaveSystemHelper.delete_key(legacy_key);
		}
		else
		{
			this.TierLimit = SaveSystemHelper.get_int(this.build_current_unlocked_tier_save_key());
		}
		// Only lines with no unlock level get this floor: new players get m_default_tier_limit and
		// others get 6. Lines with an unlock level may stay locked until unlock_collection.
		if (TierLimit < m_default_tier_limit && UnlockLevel <= 0)
		{
			TierLimit = StateScript.IsNewPlayer ? m_default_tier_limit : TIER_LIMIT_SECONDARY_LEVEL;
			m_loaded_tier_unlock_level = true;
			save_tier_limit();
		}

		// Without a saved key, the available level keeps its current value.
		if (SaveSystemHelper.has_key(this.build_tier_unlock_available_save_key()))
		{
			this.AvailableTierUnlockLevel = SaveSystemHelper.get_int(this.build_tier_unlock_available_save_key());
		}
		m_loaded_tier_unlock_level = true;
	}

	/// <summary>
	/// Until load_tier_limit has finished, a zero limit is not written, so an early call cannot
	/// overwrite a stored limit with 0.
	/// </summary>
	private void save_tier_limit()
	{
		if (!m_loaded_tier_unlock_level && TierLimit == 0)
		{
			return;
		}
		SaveSystemHelper.set_int(this.build_current_unlocked_tier_save_key(), TierLimit);
		SaveSystemHelper.set_int(this.build_tier_unlock_available_save_key(), AvailableTierUnlockLevel);
	}

	/// <summary>
	/// Besides the count itself, this keeps a per-prize high-water mark that only grows.
	/// </summary>
	private void save_prize_count_for_single_prize_type(int prize_index)
	{
		SaveSystemHelper.set_int(this.build_prize_count_save_key(prize_index), m_prize_counts[prize_index]);
		if (get_total_prizes_ever_collected(prize_index) < m_prize_counts[prize_index])
		{
			SaveSystemHelper.set_int(build_prize_count_save_key(prize_index) + PRIZES_COLLECTED_HIGHEST_LIFETIME_SUFFIX, m_prize_counts[prize_index]);
		}
	}

	public GameObject get_prefab_by_item_id(string item_id)
	{
		for (int i = 0, endi = this.ItemPrefabs.Length; i < endi; ++i)
		{
			if (ItemPrefabs[i].ItemId == item_id)
			{
				return ItemPrefabs[i].gameObject;
			}
		}
		return null;
	}

	public string get_item_id_from_index(int index)
	{
		if (!ItemPrefabs.is_index_valid(index))
		{
			return null;
		}
		return ItemPrefabs[index].ItemId;
	}

	/// <summary>
	/// Returns -1 when no prefab has the id.
	/// </summary>
	public int get_index_from_item_id(string item_id)
	{
		for (int i = 0, endi = this.ItemPrefabs.Length; i < endi; ++i)
		{
			if (ItemPrefabs[i].ItemId == item_id)
			{
				return i;
			}
		}
		return -1;
	}

	public int get_highest_tier_ever_completed()
	{
		return SaveSystemHelper.get_int(this.build_highest_tier_ever_completed_save_key());
	}

	/// <summary>
	/// Reads the highest count ever saved for the prize, not a running sum of everything collected.
	/// </summary>
	public int get_total_prizes_ever_collected(int prize_index)
	{
		return SaveSystemHelper.get_int(this.build_prize_count_save_key(prize_index) + PRIZES_COLLECTED_HIGHEST_LIFETIME_SUFFIX);
	}
	
	/// <summary>
	/// Needs init to have run, because the dictionary is only filled there.
	/// </summary>
	public bool contains_rarity(Rarity rarity)
	{
		return m_rarity_counts[rarity] > 0;
	}
}
