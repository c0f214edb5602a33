using UnityEngine;

/// <summary>
/// A prize (trinket) of a collection. Collected it fills its place in the collection; a duplicate
/// can be sold for its sell value. AdjustDrag lets the prize grow heavier and slower as bonuses are
/// unlocked. Its weight sets how often it is drawn among the prizes that can spawn.
/// </summary>
public class ItemTypePrize : ItemCollectable, IWeightedObject
{
	[SerializeField]
	private float m_weight = 1.0f;
	[SerializeField]
	private string m_display_name = string.Empty;
	[SerializeField]
	private int m_sell_value = 0;
	[SerializeField]
	private bool m_adjust_drag = true;

	public string DisplayName
	{
		get { return m_display_name; }
	}

	public int SellValue
	{
		get { return m_sell_value; }
	}

	public float Weight
	{
		get { return m_weight; }
	}

	public bool AdjustDrag
	{
		get { return m_adjust_drag; }
	}
}
