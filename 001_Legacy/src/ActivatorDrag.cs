using UnityEngine;

/// <summary>
/// Gives the item's body a set drag when triggered, so a prize can slow down as it lands. A prize
/// with one keeps its spawn tuning for less time (CollectionsManager).
/// </summary>
public class ActivatorDrag : Activator
{
	[SerializeField]
	private float m_drag = 0f;

	protected override void activate(ItemCollectable item)
	{
		Rigidbody body = item.GetComponent<Rigidbody>();
		if (body != null)
		{
			body.drag = m_drag;
		}
	}
}
