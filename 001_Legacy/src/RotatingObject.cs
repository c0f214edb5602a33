using UnityEngine;

/// <summary>
/// Shows a still copy of an item turning slowly in a dialog (such as the item offered back by the
/// Impulse Save dialog).
/// </summary>
public class RotatingObject : MonoBehaviour
{
	[SerializeField]
	private float m_degrees_per_second = 45.0f;

	private GameObject m_display_object;

	/// <summary>
	/// Replaces the shown copy with one of the item; nothing is shown for no item.
	/// </summary>
	public void create_display_object(ItemCollectableID item_id)
	{
		if (m_display_object != null)
		{
			Destroy(m_display_object);
			m_display_object = null;
		}
		ItemCollectable prefab = item_id == null || item_id.IsEmpty ? null : Singleton<ItemCollector>.Instance.create_item(item_id, true);
		if (prefab == null)
		{
			return;
		}
		m_display_object = Utility.instantiate_child_to_parent(prefab.gameObject, gameObject);
		foreach (Rigidbody body in m_display_object.GetComponentsInChildren<Rigidbody>())
		{
			body.isKinematic = true;
		}
	}

	private void Update()
	{
		if (m_display_object != null)
		{
			m_display_object.transform.Rotate(0.0f, m_degrees_per_second * Time.deltaTime, 0.0f);
		}
	}
}
