using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Anything that can lie on the board and be collected or lost in the gutter: a coin, a prize, a
/// puzzle piece, a mystery box. It is named by its ItemCollectableID; ItemStorage saves the board by
/// saving each item under the machine and its place in the list (save_from_index), and
/// prepare_for_deletion tells listeners the item is about to go.
/// </summary>
public class ItemCollectable : MonoBehaviour
{
	private const string SAVE_KEY_FORMAT = "ItemCollectable.{0}.{1}";

	[SerializeField]
	private string m_system_id = string.Empty;
	[SerializeField]
	private string m_group_id = string.Empty;
	[SerializeField]
	private string m_item_id = string.Empty;
	[SerializeField]
	private string m_metrics_id = null;
	[SerializeField]
	private Rarity m_rarity = Rarity.Common;
	[SerializeField]
	private bool m_is_affected_by_shake = true;
	[SerializeField]
	private string m_display_name = string.Empty;
	[SerializeField]
	private bool m_display_name_override_options_enabled = false;
	[SerializeField]
	private bool m_texture_override_options_enabled = false;

	private int m_ftue_index = -1;

	public event Action<ItemCollectable> on_delete_event;

	public string DisplayName
	{
		get { return m_display_name; }
	}

	public string SystemId
	{
		get { return m_system_id; }
	}

	public string GroupId
	{
		get { return m_group_id; }
	}

	public string ItemId
	{
		get { return m_item_id; }
		set { m_item_id = value; }
	}

	public ItemCollectableID ItemCollectableID
	{
		get { return new ItemCollectableID(m_system_id, m_group_id, m_item_id); }
		set
		{
			m_system_id = value.SystemID;
			m_group_id = value.GroupID;
			m_item_id = value.ItemID;
		}
	}

	public string MetricsId
	{
		get { return m_metrics_id; }
		set { m_metrics_id = value; }
	}

	public Rarity Rarity
	{
		get { return m_rarity; }
	}

	/// <summary>
	/// The item's place in the first-time player's scripted spawns; -1 when it is not one.
	/// </summary>
	public int FTUEIndex
	{
		get { return m_ftue_index; }
		set { m_ftue_index = value; }
	}

	public bool IsAffectedByShake
	{
		get { return m_is_affected_by_shake; }
	}

	public bool DisplayNameOverrideOptionsEnabled
	{
		get { return m_display_name_override_options_enabled; }
	}

	public bool TextureOverrideOptionsEnabled
	{
		get { return m_texture_override_options_enabled; }
	}

	/// <summary>
	/// Readies a newly made item: a scripted first-time spawn is marked by the caller after this.
	/// </summary>
	public void init()
	{
		m_ftue_index = -1;
	}

	public void prepare_for_deletion()
	{
		if (on_delete_event != null)
		{
			on_delete_event(this);
		}
	}

	/// <summary>
	/// Saves the item as the index-th item on the machine's board; with include_pose its position
	/// and rotation too.
	/// </summary>
	public void save_from_index(string machine_id, int index, bool include_pose)
	{
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{ "system", m_system_id },
			{ "group", m_group_id },
			{ "item", m_item_id },
			{ "metrics", m_metrics_id },
			{ "ftue", m_ftue_index },
		};
		if (include_pose)
		{
			Vector3 position = transform.position;
			Quaternion rotation = transform.rotation;
			data["pose"] = new List<object> { position.x, position.y, position.z, rotation.x, rotation.y, rotation.z, rotation.w };
		}
		SaveSystemHelper.set_string(get_save_key(machine_id, index), JSONUtility.encode_json(data));
	}

	/// <summary>
	/// Restores what save_from_index kept (the id is read with get_item_collectable_id_from_save_key
	/// to make the item first); with include_pose its position and rotation too.
	/// </summary>
	public void load_from_index(string machine_id, int index, bool include_pose)
	{
		Dictionary<string, object> data = load_data(machine_id, index);
		if (data == null)
		{
			return;
		}
		ItemCollectableID = new ItemCollectableID(data["system"] as string, data["group"] as string, data["item"] as string);
		m_metrics_id = data["metrics"] as string;
		m_ftue_index = Convert.ToInt32(data["ftue"]);
		List<object> pose;
		if (include_pose && data.ContainsKey("pose") && (pose = data["pose"] as List<object>) != null)
		{
			transform.position = new Vector3(Convert.ToSingle(pose[0]), Convert.ToSingle(pose[1]), Convert.ToSingle(pose[2]));
			transform.rotation = new Quaternion(Convert.ToSingle(pose[3]), Convert.ToSingle(pose[4]), Convert.ToSingle(pose[5]), Convert.ToSingle(pose[6]));
		}
	}

	/// <summary>
	/// The id of the item saved at that place, or null when none is.
	/// </summary>
	public static ItemCollectableID get_item_collectable_id_from_save_key(string machine_id, int index)
	{
		Dictionary<string, object> data = load_data(machine_id, index);
		return data == null ? null : new ItemCollectableID(data["system"] as string, data["group"] as string, data["item"] as string);
	}

	public static void delete_from_index(string machine_id, int index)
	{
		SaveSystemHelper.delete_key(get_save_key(machine_id, index));
	}

	private static Dictionary<string, object> load_data(string machine_id, int index)
	{
		return JSONUtility.decode_json(SaveSystemHelper.get_string(get_save_key(machine_id, index), null)) as Dictionary<string, object>;
	}

	private static string get_save_key(string machine_id, int index)
	{
		return string.Format(SAVE_KEY_FORMAT, machine_id, index);
	}
}
