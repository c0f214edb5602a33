using UnityEngine;
using System.Collections.Generic;
using UnitTest;

/// <summary>
/// Unit Test for CollectionsManager
/// </summary>
public class CollectionManagerUnitTests : TestCase
{
	#region Public Interface

	/// <summary>
	/// How long we should wait after calling class_setup()
	/// </summary>
	public override float PostClassSetupWaitSeconds { get { return 1.0f; } }

	/// <summary>
	/// How long we should wait after calling class_shutdown()
	/// </summary>
	public override float PostClassShutdownWaitSeconds { get { return 1.0f; } }

	/// <summary>
	/// Setup data to be checked by future tests
	/// </summary>
	public override void class_setup()
	{
		// in order to use the boosts in the power up panel
		// the boost manager must have already been instantiated
		BoostManagerUnitTests.generate_test_object_for_unit_tests();

		// setup the ItemTypePrize's
		Dictionary<string, object> blue_prize_params = new Dictionary<string, object>();
		// System, group and item ids are distinct for each colour, so no two prizes share an
		// identifier.
		blue_prize_params.Add("m_system_id", "test_blue_prize_system_id");
		blue_prize_params.Add("m_group_id", "test_blue_prize_group_id");
		blue_prize_params.Add("m_item_id", "test_blue_prize_item_id");
		// All four prizes sell for DEFAULT_PRIZE_SELL_VALUE, which is 7.
		blue_prize_params.Add("m_sell_value", DEFAULT_PRIZE_SELL_VALUE);
		// s_item_prefabs has DEFAULT_PRIZES_TO_FILL_TIER (4) slots, so indices 0 to 3 are the only
		// valid ones. A fifth prize needs that constant raised.
		s_item_prefabs[0] = UnityUnitTestHelper.create_unit_test_object<ItemTypePrize>(null, blue_prize_params);

		Dictionary<string, object> pink_prize_params = new Dictionary<string, object>();
		pink_prize_params.Add("m_system_id", "test_pink_prize_system_id");
		pink_prize_params.Add("m_group_id", "test_pink_prize_group_id");
		pink_prize_params.Add("m_item_id", "test_pink_prize_item_id");
		pink_prize_params.Add("m_sell_value", DEFAULT_PRIZE_SELL_VALUE);
		s_item_prefabs[1] = UnityUnitTestHelper.create_unit_test_object<ItemTypePrize>(null, pink_prize_params);

		Dictionary<string, object> red_prize_params = new Dictionary<string, object>();
		red_prize_params.Add("m_system_id", "test_red_prize_system_id");
		red_prize_params.Add("m_group_id", "test_red_prize_group_id");
		red_prize_params.Add("m_item_id", "test_red_prize_item_id");
		red_prize_params.Add("m_sell_value", DEFAULT_PRIZE_SELL_VALUE);
		s_item_prefabs[2] = UnityUnitTestHelper.create_unit_test_object<ItemTypePrize>(null, red_prize_params);

		Dictionary<string, object> yellow_prize_params = new Dictionary<string, object>();
		yellow_prize_params.Add("m_system_id", "test_yellow_prize_system_id");
		yellow_prize_params.Add("m_group_id", "test_yellow_prize_group_id");
		yellow_prize_params.Add("m_item_id", "test_yellow_prize_item_id");
		yellow_prize_params.Add("m_sell_value", DEFAULT_PRIZE_SELL_VALUE);
		s_item_prefabs[3] = UnityUnitTestHelper.create_unit_test_object<ItemTypePrize>(null, yellow_prize_params);

		
		// create the object for the collection
		Dictionary<string, object> collection_params = new Dictionary<string, object>();
		collection_params.Add("m_machine_name", "Shared");
		collection_params.Add("m_prize_line_identifier", "test_prize_id");
		collection_params.Add("m_bonus_identifier", "test_bonus_id");
		// The collection gets the same static array, so all four prizes must exist before this
		// point.
		collection_params.Add("m_item_prefabs", s_item_prefabs);
		s_collection = UnityUnitTestHelper.create_unit_test_object<Collection>(null, collection_params);
		s_collection.gameObject.SetActive(true);

		// parent shared item pool object to collection so the item types get cleaned up correctly
		s_item_prefabs[0].gameObject.transform.parent = s_collection.gameObject.transform;
		s_item_prefabs[1].gameObject.transform.parent = s_collection.gameObject.transform;
		s_item_prefabs[2].gameObject.transform.parent = s_collection.gameObject.transform;
		s_item_prefabs[3].gameObject.transform.parent = s_collection.gameObject.transform;

		// create the object for the display info on the collection
		CollectionDisplayInfo collection_display_info = UnityUnitTestHelper.create_unit_test_object<CollectionDisplayInfo>(s_collection.gameObject, collection_params);
		// These values are the same ones setup() restores before each test.
		collection_display_info.collection_name = "collection_name";
		collection_display_info.legacy_prize_name = "legacy_prize_name";
		collection_display_info.base_bonus_text = "base_bonus_text";
		collection_display_info.higher_tier_bonus_text = "higher_tier_bonus_text";

		GameObject[] test_display_prefabs = new GameObject[1];
		test_display_prefabs[0] = new GameObject();
		collection_display_info.display_prefabs = test_display_prefabs;
		
		
		// create the collection manager
		Dictionary<string, object> collection_manager_params = new Dictionary<string, object>();
		// An empty GameObject is supplied for the sparkle prefab field.
		collection_manager_params.Add("PREFAB_FX_NEW_PRIZE_SPARKLE", new GameObject());
		s_collection_manager = UnityUnitTestHelper.create_unit_test_object<CollectionsManager>(null, collection_manager_params);
		// initialize() expects this collection to be the manager's only entry in Collections.
		// Because it is a child, destroying the manager also removes the collection and the prizes
		// under it.
		s_collection.gameObject.transform.parent = s_collection_manager.gameObject.transform;

		// clean out save data for each collection
		SaveSystemHelper.delete_key(Collection.build_prize_count_save_key(s_collection.PrizeLineIdentifier, 0));
		// Keys 0 to 3 line up with the four prize slots. Clearing them lets
		// TotalNumCollectedPrizes start at 0.
		SaveSystemHelper.delete_key(Collection.build_prize_count_save_key(s_collection.PrizeLineIdentifier, 1));
		SaveSystemHelper.delete_key(Collection.build_prize_count_save_key(s_collection.PrizeLineIdentifier, 2));
		SaveSystemHelper.delete_key(Collection.build_prize_count_save_key(s_collection.PrizeLineIdentifier, 3));
		// These tier keys are cleared so that TotalTiersCompleted starts at 0 in initialize().
		SaveSystemHelper.delete_key(s_collection.build_tier_unlocked_legacy_save_key());
		SaveSystemHelper.delete_key(s_collection.build_current_unlocked_tier_save_key());
		SaveSystemHelper.delete_key(s_collection.build_tier_unlock_available_save_key());
		SaveSystemHelper.delete_key(s_collection.build_highest_tier_ever_completed_save_key());
	}

	/// <summary>
	/// Shutdown the class
	/// </summary>
	public override void class_shutdown()
	{
		// This single destroy also takes down the collection and the prize objects parented
		// beneath it.
		Object.Destroy(s_collection_manager.gameObject);
	}

	/// <summary>
	/// Setup each test
	/// </summary>
	public override void setup()
	{
		// make sure the data is correct in case a test changed it
		CollectionDisplayInfo collection_display_info = s_collection.GetComponent<CollectionDisplayInfo>();
		// These values match the ones set in class_setup, so each test starts from the same
		// display data.
		collection_display_info.collection_name = "collection_name";
		collection_display_info.legacy_prize_name = "legacy_prize_name";
		collection_display_info.base_bonus_text = "base_bonus_text";
		collection_display_info.higher_tier_bonus_text = "higher_tier_bonus_text";

		// A new prefab array is built on every setup call, not reused from class_setup.
		GameObject[] test_display_prefabs = new GameObject[1];
		test_display_prefabs[0] = new GameObject();
		collection_display_info.display_prefabs = test_display_prefabs;
	}

	/// <summary>
	/// Shutdown each test
	/// </summary>
	public override void shutdown()
	{
	}


	/// <summary>
	/// Tests that the manager initializes correctly
	/// </summary>
	[UnitTestMethod]
	public void initialize()
	{
		// reinitialize the boost manager since other unit tests might have reset its state
		MonoBehaviourSingleton<BoostManager>.Instance.init();

		// reinitialize the collections since other unit tests modify their save data
		s_collection_manager.init();

		// Both totals are zero only because class_setup deleted the saved prize and tier keys.
		Assert.isEqual(0, s_collection_manager.TotalNumCollectedPrizes);
		Assert.isEqual(0, s_collection_manager.TotalTiersCompleted);
		Assert.isEqual(1, s_collection_manager.Collections.Length);
		Assert.isEqual(s_collection, s_collection_manager.Collections[0]);
		Assert.isEqual(1, s_collection_manager.AvailableCollections.Length);
		// The identifiers looked up here are the m_prize_line_identifier and m_bonus_identifier
		// values given in class_setup.
		Collection check_collection = s_collection_manager.find_collection_by_identifier("test_prize_id");
		Assert.isEqual(check_collection, s_collection);
		Collection check_bonus_collection = s_collection_manager.find_collection_by_bonus_identifier("test_bonus_id");
		Assert.isEqual(check_bonus_collection, s_collection);
		Assert.isEqual(0, s_collection_manager.NumPendingForcedSpawns);
	}


	#endregion


	#region Private Properties
	private const int DEFAULT_PRIZE_SELL_VALUE = 7;
	/// <summary>
	/// This sets the size of s_item_prefabs. class_setup fills exactly indices 0 to 3.
	/// </summary>
	private const int DEFAULT_PRIZES_TO_FILL_TIER = 4;

	private static CollectionsManager s_collection_manager = null;
	private static Collection s_collection = null;
	private static ItemTypePrize[] s_item_prefabs = new ItemTypePrize[DEFAULT_PRIZES_TO_FILL_TIER];

	#endregion
}
