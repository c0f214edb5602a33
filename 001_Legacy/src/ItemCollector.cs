using System;
using System.Collections.Generic;

/// <summary>
/// Routes items to the system that owns them: an item is made, collected, guttered, discarded or
/// delisted through the ItemInterface registered for its SystemId. Collected and guttered items
/// are also announced to anyone listening; a prize lost in the gutter earns its sell value in shake
/// points.
/// </summary>
public class ItemCollector : Singleton<ItemCollector>
{
	private readonly Dictionary<string, ItemInterface> m_interfaces = new Dictionary<string, ItemInterface>();

	public event Action<ItemCollectable> on_item_collected_event;
	public event Action<ItemCollectable> on_item_guttered_event;

	public void add_interface(ItemInterface.SystemType system_type, ItemInterface item_interface)
	{
		m_interfaces[system_type.ToString()] = item_interface;
	}

	/// <summary>
	/// An item made by its system; null when no system is registered under the id or the system
	/// can't make it.
	/// </summary>
	public ItemCollectable create_item(string system_id, string group_id, string item_id, bool display_only)
	{
		ItemInterface item_interface = get_interface(system_id);
		return item_interface == null ? null : item_interface.create(group_id, item_id, display_only);
	}

	public ItemCollectable create_item(ItemCollectableID id, bool display_only)
	{
		return id == null ? null : create_item(id.SystemID, id.GroupID, id.ItemID, display_only);
	}

	public void collect_item(ItemCollectable item)
	{
		ItemInterface item_interface = get_interface(item.SystemId);
		if (item_interface != null)
		{
			item_interface.collect(item);
		}
		on_item_collected_event?.Invoke(item);
	}

	public void gutter_item(ItemCollectable item)
	{
		ItemInterface item_interface = get_interface(item.SystemId);
		if (item_interface != null)
		{
			item_interface.gutter(item);
		}
		ItemTypePrize prize = item as ItemTypePrize;
		if (prize != null)
		{
			MonoBehaviourSingleton<ShakeSystem>.Instance.add_shake_points(prize.SellValue, ShakeSystem.ShakePointsTransactionType.GutterPrize);
		}
		on_item_guttered_event?.Invoke(item);
	}

	public void discard_item(ItemCollectable item)
	{
		get_interface(item.SystemId)?.discard(item);
	}

	public void delist_item(ItemCollectable item)
	{
		get_interface(item.SystemId)?.delist(item);
	}

	private ItemInterface get_interface(string system_id)
	{
		ItemInterface item_interface;
		return system_id != null && m_interfaces.TryGetValue(system_id, out item_interface) ? item_interface : null;
	}
}
