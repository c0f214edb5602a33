using System;

/// <summary>
/// Names one kind of item on the board: the system that owns it ("Coin", "Prize", "Puzzle"...), its
/// group within the system and the item. Two ids are equal when all three parts are.
/// </summary>
[Serializable]
public class ItemCollectableID
{
	private readonly string m_system_id;
	private readonly string m_group_id;
	private readonly string m_item_id;

	public ItemCollectableID(string system_id, string group_id, string item_id)
	{
		m_system_id = system_id ?? string.Empty;
		m_group_id = group_id ?? string.Empty;
		m_item_id = item_id ?? string.Empty;
	}

	public string SystemID
	{
		get { return m_system_id; }
	}

	public string GroupID
	{
		get { return m_group_id; }
	}

	public string ItemID
	{
		get { return m_item_id; }
	}

	public bool IsEmpty
	{
		get { return m_system_id.Length == 0 && m_group_id.Length == 0 && m_item_id.Length == 0; }
	}

	public static bool operator ==(ItemCollectableID a, ItemCollectableID b)
	{
		if (ReferenceEquals(a, b))
		{
			return true;
		}
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
		{
			return false;
		}
		return a.m_system_id == b.m_system_id && a.m_group_id == b.m_group_id && a.m_item_id == b.m_item_id;
	}

	public static bool operator !=(ItemCollectableID a, ItemCollectableID b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return this == obj as ItemCollectableID;
	}

	public override int GetHashCode()
	{
		return HashCode.Combine(m_system_id, m_group_id, m_item_id);
	}

	public override string ToString()
	{
		return string.Format("{0}.{1}.{2}", m_system_id, m_group_id, m_item_id);
	}
}
