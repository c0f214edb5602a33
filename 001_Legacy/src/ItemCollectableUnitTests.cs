/*
 * Tests ItemCollectable through one shared instance built once per class: its identifier and
 * property accessors, a save, reset and load round trip keyed by machine name and index, deleting
 * that save, and the delete event. The class setup creates and initializes the instance, setup
 * clears the event flag, and shutdown detaches the listener so a subscription from one test does
 * not leak into the next.
 */
using UnityEngine;
using UnitTest;
using System.Collections.Generic;

public class ItemCollectableUnitTests : UnitTest.TestCase
{
	/// <summary>
	/// Shared by both tests, so any ItemCollectableID, MetricsId or FTUEIndex left by one test
	/// persists into the other. Each test therefore assigns the values it asserts on.
	/// </summary>
	private static ItemCollectable s_item_collectable = null;
	private bool m_on_delete_fired;

	public ItemCollectableUnitTests() {}

	public override void class_setup()
	{
		s_item_collectable = UnityUnitTestHelper.create_unit_test_object<ItemCollectable>(null, 
			new Dictionary<string, object>
		{
			{ "m_system_id", "test_system_id" },
			{ "m_group_id", "test_group_id" },
			{ "m_item_id", "test_item_id" }
		});
		// init is called explicitly after creation, on top of the Unity callbacks the helper
		// already runs.
		s_item_collectable.init();
	}

	public override void class_shutdown()
	{
		Object.Destroy(s_item_collectable.gameObject);
	}

	public override void setup()
	{
		m_on_delete_fired = false;
	}

	public override void shutdown()
	{
		// The null check keeps shutdown from throwing if class setup failed to create the
		// instance.
		if (s_item_collectable != null)
		{
			s_item_collectable.on_delete_event -= item_collectable_on_delete_listener;
		}
	}
	
	[UnitTest.UnitTestMethod]
	public void initialize()
	{
		// UnityUnitTestHelper.create_unit_test_object<ItemCollectable> already automatically invokes Awake, OnEnable and Start. So just make sure things are how we expect
		ItemCollectableID collectable_id = new ItemCollectableID("test_system_id", "test_group_id", "test_item_id");
		s_item_collectable.ItemCollectableID = collectable_id;
		Assert.isEqual(collectable_id.SystemID, s_item_collectable.SystemId);
		Assert.isEqual(collectable_id.GroupID, s_item_collectable.GroupId);
		Assert.isEqual(collectable_id.ItemID, s_item_collectable.ItemId);

		s_item_collectable.MetricsId = "MetricsID";
		Assert.isEqual("MetricsID", s_item_collectable.MetricsId);

		Assert.isEqual(1, (int)s_item_collectable.Rarity);

		s_item_collectable.FTUEIndex = 10;
		Assert.isEqual(10, s_item_collectable.FTUEIndex);

		Assert.isTrue(s_item_collectable.IsAffectedByShake);
		Assert.isFalse(s_item_collectable.DisplayNameOverrideOptionsEnabled);
		Assert.isFalse(s_item_collectable.TextureOverrideOptionsEnabled);
	}

	[UnitTest.UnitTestMethod]
	public void test_save_load()
	{
		// Save state
		ItemCollectableID collectable_id = new ItemCollectableID("test_system_id", "test_group_id", "test_item_id");
		s_item_collectable.ItemCollectableID = collectable_id;
		s_item_collectable.MetricsId = "MetricsID";
		s_item_collectable.FTUEIndex = 10;
		// The machine name and index used here must be the same ones passed to the lookup, load
		// and delete calls below, since together they form the save key.
		s_item_collectable.save_from_index("test_machine", 13, false);

		// Ensure save state is what we expect
		ItemCollectableID saved_collectable_id = ItemCollectable.get_item_collectable_id_from_save_key("test_machine", 13);
		Assert.isTrue(saved_collectable_id == collectable_id);

		// Set the item's state back to default
		ItemCollectableID defaults = new ItemCollectableID(string.Empty, string.Empty, string.Empty);
		s_item_collectable.ItemCollectableID = defaults;
		Assert.isTrue(s_item_collectable.ItemCollectableID == defaults);
		s_item_collectable.MetricsId = null;
		Assert.isEqual(s_item_collectable.MetricsId, null); // We use a null metrics id later so it should be default
		s_item_collectable.FTUEIndex = -1;
		Assert.isEqual(-1, s_item_collectable.FTUEIndex);

		// Load state, it should match before the item was reset to default
		s_item_collectable.ItemCollectableID = ItemCollectable.get_item_collectable_id_from_save_key("test_machine", 13);
		s_item_collectable.load_from_index("test_machine", 13, false);
		Assert.isTrue(s_item_collectable.ItemCollectableID == collectable_id);
		Assert.isEqual("MetricsID", s_item_collectable.MetricsId);
		Assert.isEqual(10, s_item_collectable.FTUEIndex);
		
		// Delete the save key
		ItemCollectable.delete_from_index("test_machine", 13);
		saved_collectable_id = ItemCollectable.get_item_collectable_id_from_save_key("test_machine", 13);
		// After delete_from_index, the lookup for the same machine and index is expected to give
		// null rather than an empty identifier.
		Assert.isTrue(saved_collectable_id == null);

		// prepare for deletion
		Assert.isFalse(m_on_delete_fired);
		s_item_collectable.on_delete_event += item_collectable_on_delete_listener;
		s_item_collectable.prepare_for_deletion();
		// The flag is already set when prepare_for_deletion returns, so the event is expected to
		// be raised synchronously inside that call.
		Assert.isTrue(m_on_delete_fired);
	}

	void item_collectable_on_delete_listener(ItemCollectable item)
	{
		m_on_delete_fired = true;
	}
}
