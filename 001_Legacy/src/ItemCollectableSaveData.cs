/*
 * Serializable snapshot of a collectable item: the constructor copies its three ids plus world
 * position and rotation, ToString joins the ids with dots, and get_item asks ItemCollector to
 * build a fresh item from those ids and then restores the saved transform.
 */
using UnityEngine;

[System.Serializable]
public class ItemCollectableSaveData
{
	[SerializeField] private string		m_system_id			= null;
	[SerializeField] private string		m_group_id			= null;
	[SerializeField] private string		m_item_id			= null;
	[SerializeField] private Vector3	m_position			= MathHelper.VECTOR3_ZERO;
	[SerializeField] private Quaternion	m_rotation			= Quaternion.identity;

	public ItemCollectableSaveData(ItemCollectable item)
	{
		this.m_system_id	= item.SystemId;
		this.m_group_id		= item.GroupId;
		this.m_item_id		= item.ItemId;

		this.m_position		= item.gameObject.transform.position;
		this.m_rotation		= item.gameObject.transform.rotation;
	}

	public override string ToString()
	{
		return $"{this.m_system_id}.{this.m_group_id}.{this.m_item_id}";
	}

	/// Create a new item from the save data. Returns null if an item could not be created.
	public ItemCollectable get_item()
	{
		ItemCollectable item = ItemCollector.Instance.create_item(
			this.m_system_id, this.m_group_id, this.m_item_id, false
		);
		if(item != null)
		{
			Transform transform = item.gameObject.transform;

			transform.position = this.m_position;
			transform.rotation = this.m_rotation;
		}
		else
		{
			// On failure a save-compatibility error is logged and null is returned, so callers
			// must handle a missing item.
			XPUtility.save_compatibility_error(
				$"Fail to create ItemCollectable in group {this.m_group_id}"
			);
		}
		return item;
	}
}
