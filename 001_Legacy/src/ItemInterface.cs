using System;

/// <summary>
/// How one item system (coins, prizes, puzzle pieces...) handles its items: a system's manager
/// subscribes its handlers and registers the interface with the ItemCollector, which calls them for
/// the items whose SystemId names the system.
/// </summary>
public class ItemInterface
{
	public enum SystemType
	{
		Coin,
		Prize,
		Puzzle,
		MysteryBox,
		CraftingKey,
		SeasonalPrize
	}

	/// <summary>Makes an item of the system from its group and item ids (display only: a prefab, not a new object).</summary>
	public event Func<string, string, bool, ItemCollectable> on_item_created_event;
	public event Action<ItemCollectable> on_item_collected_event;
	public event Action<ItemCollectable> on_item_guttered_event;
	public event Action<ItemCollectable> on_item_discarded_event;
	public event Action<ItemCollectable> on_item_delist_event;

	public ItemCollectable create(string group_id, string item_id, bool display_only)
	{
		return on_item_created_event != null ? on_item_created_event(group_id, item_id, display_only) : null;
	}

	public void collect(ItemCollectable item)
	{
		on_item_collected_event?.Invoke(item);
	}

	public void gutter(ItemCollectable item)
	{
		on_item_guttered_event?.Invoke(item);
	}

	public void discard(ItemCollectable item)
	{
		on_item_discarded_event?.Invoke(item);
	}

	public void delist(ItemCollectable item)
	{
		on_item_delist_event?.Invoke(item);
	}
}
