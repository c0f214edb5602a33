/*
 * Tests the ItemHandler singleton. init subscribes its listeners to the collection and gutter
 * detector events. Each listener queues the item it receives, and process_queues empties those
 * queues. Because the singleton outlives each test, shutdown unsubscribes it after every test.
 */
using UnityEngine;
using UnitTest;

public class ItemHandlerUnitTests : UnitTest.TestCase
{
	public ItemHandlerUnitTests() {}

	public override void setup()
	{
	}

	public override void shutdown()
	{
		// Without this, the subscriptions made by init would still be in place when the next test
		// starts, and the pre-init check in initialize could fail.
		Singleton<ItemHandler>.Instance.unsubscribe();
	}
	
	[UnitTest.UnitTestMethod]
	public void initialize()
	{
		bool collection_subscribed = CheckEventSubscriber.IsSubscribed<DetectorCollection, System.Action<ItemCollectable>>(
			"on_collection_event", Singleton<ItemHandler>.Instance.on_collection_listener, null);
		bool gutter_subscribed = CheckEventSubscriber.IsSubscribed<DetectorGutter, System.Action<ItemCollectable>>(
			"on_gutter_event", Singleton<ItemHandler>.Instance.on_gutter_listener, null);
		// This only fails if both listeners are already subscribed; a state where just one of them
		// is subscribed still passes.
		Assert.isFalse(collection_subscribed && gutter_subscribed);

		Singleton<ItemHandler>.Instance.init();

		collection_subscribed = CheckEventSubscriber.IsSubscribed<DetectorCollection, System.Action<ItemCollectable>>(
			"on_collection_event", Singleton<ItemHandler>.Instance.on_collection_listener, null);
		gutter_subscribed = CheckEventSubscriber.IsSubscribed<DetectorGutter, System.Action<ItemCollectable>>(
			"on_gutter_event", Singleton<ItemHandler>.Instance.on_gutter_listener, null);
		Assert.isTrue(collection_subscribed && gutter_subscribed);
	}

	[UnitTest.UnitTestMethod]
	public void item_handler_collect()
	{
		ItemCollectable item = new ItemCollectable();
		item.ItemCollectableID = new ItemCollectableID("system", "group", "collect");

		Singleton<ItemHandler>.Instance.on_collection_listener(item);
		Assert.isTrue(Singleton<ItemHandler>.Instance.IsInCollectionQueue(item));
		// The item counts as handled once process_queues runs; the queue membership is checked
		// before and after that call.
		Singleton<ItemHandler>.Instance.process_queues();
		Assert.isFalse(Singleton<ItemHandler>.Instance.IsInCollectionQueue(item));
	}

	[UnitTest.UnitTestMethod]
	public void item_handler_gutter()
	{
		ItemCollectable item = new ItemCollectable();
		item.ItemCollectableID = new ItemCollectableID("system", "group", "gutter");

		Singleton<ItemHandler>.Instance.on_gutter_listener(item);
		Assert.isTrue(Singleton<ItemHandler>.Instance.IsInGutterQueue(item));
		Singleton<ItemHandler>.Instance.process_queues();
		Assert.isFalse(Singleton<ItemHandler>.Instance.IsInGutterQueue(item));
	}
}
