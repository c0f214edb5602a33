/*
 * Collection and gutter detector events feed two queues. An item already in either queue is
 * ignored, so the first detector to report it decides whether it is collected or guttered.
 * process_queues dispatches each queue to the ItemCollector.
 */
using System.Collections.Generic;

/// <summary>
/// Queues the items the detectors report as they fall, and hands them to the ItemCollector once a
/// frame (Main calls process_queues), so an item is handled once however many triggers it touched.
/// </summary>
public class ItemHandler : Singleton<ItemHandler>
{
	private readonly List<ItemCollectable> m_collection_queue = new List<ItemCollectable>();
	private readonly List<ItemCollectable> m_gutter_queue = new List<ItemCollectable>();

	public void init()
	{
		// Removing the handlers first keeps a repeated init from subscribing them twice.
		unsubscribe();
		DetectorCollection.on_collection_event += on_collection_listener;
		DetectorGutter.on_gutter_event += on_gutter_listener;
	}

	public void unsubscribe()
	{
		DetectorCollection.on_collection_event -= on_collection_listener;
		DetectorGutter.on_gutter_event -= on_gutter_listener;
	}

	public void on_collection_listener(ItemCollectable item)
	{
		if (!m_collection_queue.Contains(item) && !m_gutter_queue.Contains(item))
		{
			m_collection_queue.Add(item);
		}
	}

	public void on_gutter_listener(ItemCollectable item)
	{
		if (!m_collection_queue.Contains(item) && !m_gutter_queue.Contains(item))
		{
			m_gutter_queue.Add(item);
		}
	}

	public bool IsInCollectionQueue(ItemCollectable item)
	{
		return m_collection_queue.Contains(item);
	}

	public bool IsInGutterQueue(ItemCollectable item)
	{
		return m_gutter_queue.Contains(item);
	}

	public void process_queues()
	{
		// The queues are copied and cleared before any dispatch, so an item reported during
		// collect_item or gutter_item waits for the next call.
		List<ItemCollectable> collected = new List<ItemCollectable>(m_collection_queue);
		List<ItemCollectable> guttered = new List<ItemCollectable>(m_gutter_queue);
		m_collection_queue.Clear();
		m_gutter_queue.Clear();
		foreach (ItemCollectable item in collected)
		{
			// Skips items destroyed after they were queued, since Unity's equality treats a
			// destroyed component as null.
			if (item != null)
			{
				Singleton<ItemCollector>.Instance.collect_item(item);
			}
		}
		// Within one call, every collection is handled before any gutter.
		foreach (ItemCollectable item in guttered)
		{
			if (item != null)
			{
				Singleton<ItemCollector>.Instance.gutter_item(item);
			}
		}
	}
}
