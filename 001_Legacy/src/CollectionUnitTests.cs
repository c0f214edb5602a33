using UnityEngine;
using UnitTest;
using System.Collections.Generic;

/// <summary>
/// Tests for Collection share one collection and its four prize prefabs across every test, so each
/// test relies on setup() wiping saved counts and tier state before it runs.
/// </summary>
public class CollectionUnitTests : UnitTest.TestCase
{
	/// <summary>
	/// Static so the object built once in class_setup survives between test methods; class_shutdown
	/// destroys its GameObject.
	/// </summary>
	private static Collection s_collection = null;
	/// <summary>
	/// Four prefabs, one per prize; the collection tests use index 0 to 3, so the length must stay
	/// 4.
	/// </summary>
	private static ItemTypePrize[] s_item_prefabs = new ItemTypePrize[4];

	private bool m_prize_cannot_sell_fired;
	private bool m_prize_bonus_level_changed_listener_fired;
	private bool m_prize_sold_listener_fired;
	private bool m_tier_limit_unlock_fired;
	/// <summary>
	/// Starts true but setup() sets it to false before every test, so this initial value is never
	/// what a test sees.
	/// </summary>
	private bool m_prize_count_changed_listener_fired = true;

	public CollectionUnitTests() {}

	public override void class_setup()
	{
		s_item_prefabs = new ItemTypePrize[4];
		// Create some ItemTypePrizes with no texture overrides
		s_item_prefabs[0] = UnityUnitTestHelper.create_unit_test_object<ItemTypePrize>(null,
			new Dictionary<string, object>
		{
			{ "m_system_id", "test_blue_prize_system_id" },
			{ "m_group_id", "test_blue_prize_group_id" },
			{ "m_item_id", "test_blue_prize_item_id" },
			{ "m_sell_value", 7 }
		});
		// The pink prize is the only one with a sell value other than 7; on_prize_sold_listener
		// expects 185 when index 1 is sold.
		s_item_prefabs[1] = UnityUnitTestHelper.create_unit_test_object<ItemTypePrize>(null,
			new Dictionary<string, object>
		{
			{ "m_system_id", "test_pink_prize_system_id" },
			{ "m_group_id", "test_pink_prize_group_id" },
			{ "m_item_id", "test_pink_prize_item_id" },
			{ "m_sell_value", 185 }
		});
		s_item_prefabs[2] = UnityUnitTestHelper.create_unit_test_object<ItemTypePrize>(null,
			new Dictionary<string, object>
		{
			{ "m_system_id", "test_red_prize_system_id" },
			{ "m_group_id", "test_red_prize_group_id" },
			{ "m_item_id", "test_red_prize_item_id" },
			{ "m_sell_value", 7 }
		});
		s_item_prefabs[3] = UnityUnitTestHelper.create_unit_test_object<ItemTypePrize>(null,
			new Dictionary<string, object>
		{
			{ "m_system_id", "test_yellow_prize_system_id" },
			{ "m_group_id", "test_yellow_prize_group_id" },
			{ "m_item_id", "test_yellow_prize_item_id" },
			{ "m_sell_value", 7 }
		});

		// Create the collection itself
		s_collection = UnityUnitTestHelper.create_unit_test_object<Collection>(null, 
			new Dictionary<string, object>
		{
			{ "m_machine_name", "test_machine" },
			{ "m_prize_line_identifier", "test_prize_id" },
			{ "m_bonus_identifier", "test_bonus_id" },
			{ "m_item_prefabs", s_item_prefabs}
		});

		// The recommended way to add prefabs to a unit test is to set them as children to the collection prefab
		s_item_prefabs[0].gameObject.transform.parent = s_collection.gameObject.transform;
		// All four prefabs are parented under the collection so destroying the collection's
		// GameObject in class_shutdown also removes them.
		s_item_prefabs[1].gameObject.transform.parent = s_collection.gameObject.transform;
		s_item_prefabs[2].gameObject.transform.parent = s_collection.gameObject.transform;
		s_item_prefabs[3].gameObject.transform.parent = s_collection.gameObject.transform;

		// The purpose of this test not to test CollectionDisplayInfo, but still need to fill out the most of the info
		CollectionDisplayInfo display_info = UnityUnitTestHelper.create_unit_test_object<CollectionDisplayInfo>(s_collection.gameObject,
			new Dictionary<string, object>
		{
			{ "m_machine_name", "test_machine" },
			{ "m_prize_line_identifier", "test_prize_id" },
			{ "m_bonus_identifier", "test_bonus_id" },
			{ "m_item_prefabs", s_item_prefabs}
		});
		// DisplayName is read from this component; initialize() expects "collection_name" here.
		display_info.collection_name = "collection_name";
		display_info.legacy_prize_name = "legacy_prize_name";
		display_info.base_bonus_text = "base_bonus_text";
		display_info.higher_tier_bonus_text = "higher_tier_bonus_text";
		display_info.display_prefabs = new GameObject[1];
		display_info.display_prefabs[0] = new GameObject();
	}

	public override void class_shutdown()
	{
		// Destroying the root also destroys the child prize prefabs and the CollectionDisplayInfo
		// on the same object.
		Object.Destroy(s_collection.gameObject);
		s_item_prefabs = null;
	}

	/// <summary>
	/// Runs before each test. It resets the display info, clears every listener flag and deletes
	/// the saved state so each test starts from zero counts and no unlocked tiers.
	/// </summary>
	public override void setup()
	{
		// Set this stuff up again for every test as well
		CollectionDisplayInfo display_info = s_collection.GetComponent<CollectionDisplayInfo>();
		display_info.collection_name = "collection_name";
		display_info.legacy_prize_name = "legacy_prize_name";
		display_info.base_bonus_text = "base_bonus_text";
		display_info.higher_tier_bonus_text = "higher_tier_bonus_text";
		display_info.display_prefabs = new GameObject[1];
		display_info.display_prefabs[0] = new GameObject();

		m_prize_cannot_sell_fired = false;
		m_prize_count_changed_listener_fired = false;
		m_prize_bonus_level_changed_listener_fired = false;
		m_prize_sold_listener_fired = false;
		m_tier_limit_unlock_fired = false;

		// The collection could have already loaded information from a previous unit test before this collection instance
		// was created, so we should delete the save safely in case an assert throws. For thoroughness delete all states
		SaveSystemHelper.delete_key(Collection.build_prize_count_save_key(s_collection.PrizeLineIdentifier, 0));
		// One save key per prize index 0 to 3; a fifth prefab would need a fifth delete here or
		// its count would carry over between tests.
		SaveSystemHelper.delete_key(Collection.build_prize_count_save_key(s_collection.PrizeLineIdentifier, 1));
		SaveSystemHelper.delete_key(Collection.build_prize_count_save_key(s_collection.PrizeLineIdentifier, 2));
		SaveSystemHelper.delete_key(Collection.build_prize_count_save_key(s_collection.PrizeLineIdentifier, 3));
		// The tier keys are deleted as well, otherwise TierLimit and
		// is_tier_limit_increase_available could start from an earlier test's values.
		SaveSystemHelper.delete_key(s_collection.build_tier_unlocked_legacy_save_key());
		SaveSystemHelper.delete_key(s_collection.build_current_unlocked_tier_save_key());
		SaveSystemHelper.delete_key(s_collection.build_tier_unlock_available_save_key());
		SaveSystemHelper.delete_key(s_collection.build_highest_tier_ever_completed_save_key());
	}

	public override void shutdown()
	{
	}
	
	[UnitTest.UnitTestMethod]
	public void initialize()
	{
		// init() is called again here because the helper only ran the Unity lifecycle methods.
		s_collection.init();

		// UnityUnitTestHelper.create_unit_test_object<Collection> already automatically invokes Awake, OnEnable and Start. So just make sure things are how we expect
		Assert.isEqual(s_item_prefabs, s_collection.ItemPrefabs);
		Assert.isEqual(4, s_collection.ItemPrefabs.Length);
		Assert.isEqual("test_blue_prize_system_id", s_collection.ItemPrefabs[0].SystemId);
		Assert.isEqual("test_pink_prize_system_id", s_collection.ItemPrefabs[1].SystemId);
		Assert.isEqual("test_red_prize_system_id", s_collection.ItemPrefabs[2].SystemId);
		Assert.isEqual("test_yellow_prize_system_id", s_collection.ItemPrefabs[3].SystemId);
		Assert.isFalse(s_collection.PlatinumTierLimitMaxed);
		Assert.isEqual("test_machine", s_collection.MachineName);
		Assert.isEqual("test_prize_id", s_collection.PrizeLineIdentifier);
		Assert.isEqual("test_bonus_id", s_collection.BonusIdentifier);
		Assert.isTrue(s_collection.PrizeLineType == PrizeLineType.Prize);
		// The save key was deleted in setup, so the count starts at 0.
		Assert.isEqual(s_collection.NumCollectedPrizes, 0); // Guaranteed because the save key was deleted
		Assert.isFalse(s_collection.IsLocked);
		Assert.isFalse(s_collection.FeaturedNewPrizeLineDialogEnabled);
		Assert.isNull(s_collection.FeaturedNewPrize);
		Assert.isEqual("collection_name", s_collection.DisplayName);
		Assert.isEqual("test_prize_id", s_collection.UniqueID);
		Assert.isEqual(0, s_collection.SortWeight);
		Assert.isFalse(s_collection.will_selling_lock_bonus(0));
		Assert.isEqual(0, s_collection.get_prize_count(0)); // Guaranteed because the save key was deleted
		Assert.isFalse(s_collection.is_tier_limit_increase_available());

		// All legacy tiers are unlocked
		s_collection.unlock_collection(3);
		Assert.isTrue(s_collection.contains_rarity(Rarity.Common));
		Assert.isFalse(s_collection.contains_rarity(Rarity.Rare));
		Assert.isFalse(s_collection.contains_rarity(Rarity.SuperRare));
		Assert.isFalse(s_collection.contains_rarity(Rarity.Uncommon));

		// ItemTypeCollectables
		Assert.isEqual("test_blue_prize_item_id", s_collection.get_item_id_from_index(0));
		Assert.isEqual(3, s_collection.get_index_from_item_id("test_yellow_prize_item_id"));
		Assert.isNotNull(s_collection.get_prefab_by_item_id("test_red_prize_item_id"));

		// Sell 
		Assert.isFalse(m_prize_cannot_sell_fired);
		// Subscribed just before selling so only this sale sets the flag; the listener removes
		// itself after the first call.
		Collection.on_prize_cannot_sell_event += on_prize_cannot_sell_listener;
		// Index 0 has a count of 0 here, so the sale is expected to be refused and the cannot-sell
		// event to fire.
		s_collection.sell_trinket(0);
		Assert.isTrue(m_prize_cannot_sell_fired);
	}

	[UnitTest.UnitTestMethod]
	public void alter_prize_counts()
	{
		// This test must start from empty counts, which setup() provides by deleting the save
		// keys.
		Assert.isEqual(s_collection.NumCollectedPrizes, 0);
		Assert.isFalse(s_collection.will_selling_lock_bonus(0));
		Assert.isEqual(0, s_collection.get_prize_count(0)); // Guaranteed because the save key was deleted
		Assert.isFalse(s_collection.is_tier_limit_increase_available());
		Assert.isFalse(m_prize_count_changed_listener_fired);

		// basic modify
		s_collection.on_prize_count_changed_event += on_prize_count_changed_listener;
		s_collection.modify_prize_count("test_blue_prize_item_id", 1);
		Assert.isTrue(m_prize_count_changed_listener_fired);

		s_collection.modify_prize_count("test_pink_prize_item_id", 2);
		s_collection.modify_prize_count("test_red_prize_item_id", 1);
		// Running total: blue 1 + pink 2 + red 1 = 4.
		Assert.isEqual(4, s_collection.NumCollectedPrizes);

		// modify & level change (blue tier 1)
		Assert.isFalse(m_prize_bonus_level_changed_listener_fired);
		Collection.on_prize_bonus_level_changed_event += on_prize_bonus_level_changed_listener;
		// Yellow is the last of the four prizes to reach a count of 1, and that raises the bonus
		// level.
		s_collection.modify_prize_count("test_yellow_prize_item_id", 1);
		Assert.isTrue(m_prize_bonus_level_changed_listener_fired);
		Assert.isEqual(5, s_collection.NumCollectedPrizes);

		// Sell prize count
		Assert.isTrue(s_collection.will_selling_lock_bonus(0));
		Assert.isFalse(s_collection.will_selling_lock_bonus(1));
		Assert.isTrue(s_collection.will_selling_lock_bonus(2));
		Assert.isTrue(s_collection.will_selling_lock_bonus(3));
		Collection.on_prize_sold_event += on_prize_sold_listener;
		Assert.isFalse(m_prize_sold_listener_fired);
		// Selling pink reports its sell value of 185, which on_prize_sold_listener asserts; the
		// pink count drops back to 1.
		s_collection.sell_trinket(1);
		Assert.isTrue(m_prize_sold_listener_fired);

		// No increase available
		Assert.isFalse(s_collection.is_tier_limit_increase_available());
		// After the sale the counts are 1,1,1,1, so adding 2 to each gives 3 and a total of 12.
		s_collection.modify_prize_count("test_blue_prize_item_id", 2); // each count is now 3
		s_collection.modify_prize_count("test_pink_prize_item_id", 2); // each count is now 3
		s_collection.modify_prize_count("test_red_prize_item_id", 2); // each count is now 3
		s_collection.modify_prize_count("test_yellow_prize_item_id", 2); // each count is now 3
		Assert.isEqual(12, s_collection.NumCollectedPrizes);

		// Now we have unlocked tier 3 which allows you to achieve the max tier limit if half are unlocked
		Assert.isEqual(3, s_collection.TierLimit);
		Assert.isTrue(s_collection.is_tier_limit_increase_available());
		// Unlocking takes up the available increase, so the next check reports none left.
		s_collection.unlock_available_tiers();
		Assert.isFalse(s_collection.is_tier_limit_increase_available());

		// Fill out 6 and unlock the tier limit from 3 to 6
		s_collection.modify_prize_count("test_blue_prize_item_id", 3); // each count is now 6
		s_collection.modify_prize_count("test_pink_prize_item_id", 3); // each count is now 6
		s_collection.modify_prize_count("test_red_prize_item_id", 3); // each count is now 6
		s_collection.modify_prize_count("test_yellow_prize_item_id", 3); // each count is now 6
		Assert.isEqual(24, s_collection.NumCollectedPrizes);
		Assert.isEqual(6, s_collection.TierLimit);

		// Now we have unlocked tier 6 which allows you to achieve the max tier limit if half are unlocked
		Assert.isTrue(s_collection.is_tier_limit_increase_available());

		// Go to limit 9
		Assert.isFalse(m_tier_limit_unlock_fired);
		s_collection.on_tier_limit_unlock_event += on_tier_limit_unlock_listener;
		// The limit goes from 6 to 9, and the tier-limit event fires with the listener attached
		// just before.
		s_collection.unlock_available_tiers();
		Assert.isTrue(m_tier_limit_unlock_fired);
		Assert.isEqual(9, s_collection.TierLimit);
		Assert.isFalse(s_collection.is_tier_limit_increase_available());

		// Fill out 9 collected
		s_collection.modify_prize_count("test_blue_prize_item_id", 3); // each count is now 9
		s_collection.modify_prize_count("test_pink_prize_item_id", 3); // each count is now 9
		s_collection.modify_prize_count("test_red_prize_item_id", 3); // each count is now 9
		s_collection.modify_prize_count("test_yellow_prize_item_id", 3); // each count is now 9
		Assert.isEqual(36, s_collection.NumCollectedPrizes);

		// Platinum is available since it was unlocked but must be manually increased. They can all be max but there
		// are only 12 prizes to collect for platinum
		Assert.isFalse(s_collection.is_tier_limit_increase_available());
		Assert.isFalse(s_collection.PlatinumTierLimitMaxed);
		// Platinum raises the limit by one per call: 9 to 10, then 11, then 12.
		// PlatinumTierLimitMaxed turns true only at 12.
		s_collection.increment_platinum_tier(); // Now we are at the max of 10
		Assert.isEqual(10, s_collection.TierLimit);
		Assert.isFalse(s_collection.PlatinumTierLimitMaxed);
		s_collection.increment_platinum_tier(); // Now we are at the max of 11
		Assert.isEqual(11, s_collection.TierLimit);
		Assert.isFalse(s_collection.PlatinumTierLimitMaxed);
		s_collection.increment_platinum_tier(); // Now we are at the max of 12
		Assert.isEqual(12, s_collection.TierLimit);
		Assert.isTrue(s_collection.PlatinumTierLimitMaxed);
		// A call already at 12 leaves the limit unchanged.
		s_collection.increment_platinum_tier(); // Still at the max of 12
		Assert.isEqual(12, s_collection.TierLimit);
	}


	/// <summary>
	/// Each listener sets its flag and unsubscribes itself, so it fires at most once and does not
	/// leak into later tests through the static events.
	/// </summary>
	void on_tier_limit_unlock_listener(int tier_limit)
	{
		m_tier_limit_unlock_fired = true;
		s_collection.on_tier_limit_unlock_event -= on_tier_limit_unlock_listener;
	}

	void on_prize_cannot_sell_listener()
	{
		m_prize_cannot_sell_fired = true;
		Collection.on_prize_cannot_sell_event -= on_prize_cannot_sell_listener;
	}

	void on_prize_count_changed_listener()
	{
		m_prize_count_changed_listener_fired = true;
		s_collection.on_prize_count_changed_event -= on_prize_count_changed_listener;
	}

	void on_prize_bonus_level_changed_listener(string PrizeLineIdentifier, int bonus_level_before, int bonus_level_now)
	{
		m_prize_bonus_level_changed_listener_fired = true;
		Collection.on_prize_bonus_level_changed_event -= on_prize_bonus_level_changed_listener;
	}

	void on_prize_sold_listener(int sell_value)
	{
		m_prize_sold_listener_fired = true;
		// Only the pink prize at index 1 is sold while this listener is attached, so its sell
		// value of 185 is expected.
		Assert.isEqual(185, sell_value);
		Collection.on_prize_sold_event -= on_prize_sold_listener;
	}
}
