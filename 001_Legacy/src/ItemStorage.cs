using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Every item on the board, in the order it came. It counts and finds them by system, group and
/// item, tells listeners the number of coins whenever it changes, and saves the board of the
/// current machine (each item with its pose) so a later start lays it out again.
/// </summary>
public class ItemStorage : MonoBehaviourSingleton<ItemStorage>
{
	private const string COIN_SYSTEM_ID = "Coin";
	private const string SAVE_KEY_COUNT_FORMAT = "ItemStorage.{0}.Count";

	public static event Action<int> on_num_coins_set_event;
	public static event Action on_collectables_on_field_loaded_event;

	private readonly List<ItemCollectable> m_collectables = new List<ItemCollectable>();

	public ReadOnlyCollection<ItemCollectable> CollectablesOnField
	{
		get { return m_collectables.AsReadOnly(); }
	}

	public int NumCoinsOnBoard
	{
		get { return count_items(COIN_SYSTEM_ID); }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		m_collectables.Clear();
	}

	public void add_item_collectable(ItemCollectable item)
	{
		if (item == null || m_collectables.Contains(item))
		{
			return;
		}
		m_collectables.Add(item);
		item.on_delete_event += remove_item_collectable;
		if (item.SystemId == COIN_SYSTEM_ID)
		{
			raise_num_coins_set();
		}
	}

	public void remove_item_collectable(ItemCollectable item)
	{
		if (item == null || !m_collectables.Remove(item))
		{
			return;
		}
		item.on_delete_event -= remove_item_collectable;
		if (item.SystemId == COIN_SYSTEM_ID)
		{
			raise_num_coins_set();
		}
	}

	/// <summary>
	/// The items of the system, and of the group and the item when they are given (null matches
	/// any).
	/// </summary>
	public int count_items(string system_id, string group_id = null, string item_id = null)
	{
		int count = 0;
		foreach (ItemCollectable item in m_collectables)
		{
			if (item.SystemId == system_id && (group_id == null || item.GroupId == group_id) && (item_id == null || item.ItemId == item_id))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The coins on the board that are not basic coins.
	/// </summary>
	public int count_special_coins()
	{
		return NumCoinsOnBoard - count_items(COIN_SYSTEM_ID, Coin.BASIC_GROUP_ID);
	}

	/// <summary>
	/// The index-th item of the system (0 is the oldest), or null.
	/// </summary>
	public ItemCollectable get_item_by_index(int index, string system_id)
	{
		foreach (ItemCollectable item in m_collectables)
		{
			if (item.SystemId == system_id && index-- == 0)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// The item of the system that came after this one, or null after the last.
	/// </summary>
	public ItemCollectable get_next_item(ItemCollectable item, string system_id)
	{
		for (int i = m_collectables.IndexOf(item) + 1; i > 0 && i < m_collectables.Count; i++)
		{
			if (m_collectables[i].SystemId == system_id)
			{
				return m_collectables[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Saves the current machine's board: each item under its place in the list, with its pose.
	/// </summary>
	public void save_collectables_on_field()
	{
		string machine_id = MachineProxy.CurrentMachineIdentifier;
		if (string.IsNullOrEmpty(machine_id))
		{
			return;
		}
		string count_key = string.Format(SAVE_KEY_COUNT_FORMAT, machine_id);
		int saved_count = SaveSystemHelper.get_int(count_key, 0);
		int count = 0;
		foreach (ItemCollectable item in m_collectables)
		{
			if (item != null)
			{
				item.save_from_index(machine_id, count++, true);
			}
		}
		for (int i = count; i < saved_count; i++)
		{
			ItemCollectable.delete_from_index(machine_id, i);
		}
		SaveSystemHelper.set_int(count_key, count);
	}

	/// <summary>
	/// Lays out the current machine's saved board again, item by item, through the item systems.
	/// </summary>
	public void load_collectables_on_field()
	{
		string machine_id = MachineProxy.CurrentMachineIdentifier;
		if (!string.IsNullOrEmpty(machine_id))
		{
			int count = SaveSystemHelper.get_int(string.Format(SAVE_KEY_COUNT_FORMAT, machine_id), 0);
			for (int i = 0; i < count; i++)
			{
				ItemCollectable item = Singleton<ItemCollector>.Instance.create_item(ItemCollectable.get_item_collectable_id_from_save_key(machine_id, i), false);
				if (item == null)
				{
					XPUtility.save_compatibility_error(string.Format("Fail to load the item saved at {0} on {1}", i, machine_id));
					continue;
				}
				item.load_from_index(machine_id, i, true);
				add_item_collectable(item);
			}
		}
		if (on_collectables_on_field_loaded_event != null)
		{
			on_collectables_on_field_loaded_event();
		}
	}

	/// <summary>
	/// Takes every item off the board through its system (when a machine closes, after the save).
	/// </summary>
	/// <summary>
	/// Every item on the board stops where it is (its body kinematic), or moves again.
	/// </summary>
	public void freeze_all_items(bool freeze)
	{
		foreach (ItemCollectable item in m_collectables)
		{
			Rigidbody body = item != null ? item.GetComponent<Rigidbody>() : null;
			if (body != null)
			{
				body.isKinematic = freeze;
			}
		}
	}

	public void discard_all_items()
	{
		List<ItemCollectable> items = new List<ItemCollectable>(m_collectables);
		m_collectables.Clear();
		foreach (ItemCollectable item in items)
		{
			if (item != null)
			{
				item.on_delete_event -= remove_item_collectable;
				Singleton<ItemCollector>.Instance.discard_item(item);
			}
		}
		raise_num_coins_set();
	}

	private void raise_num_coins_set()
	{
		if (on_num_coins_set_event != null)
		{
			on_num_coins_set_event(NumCoinsOnBoard);
		}
	}
}
