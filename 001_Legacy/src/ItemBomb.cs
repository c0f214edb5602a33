using UnityEngine;

/// <summary>
/// An item that explodes when its fuse runs out, throwing the items near it toward the explosion
/// target (the front of the board, which the game sets).
/// </summary>
public class ItemBomb : MonoBehaviour
{
	private static Transform s_explosion_target = null;

	[SerializeField]
	private float m_fuse_seconds = 2.0f;
	[SerializeField]
	private float m_radius = 1.0f;
	[SerializeField]
	private float m_push = 4.0f;

	public static void set_explosion_target(Transform target)
	{
		s_explosion_target = target;
	}

	private void Update()
	{
		m_fuse_seconds -= Time.deltaTime;
		if (m_fuse_seconds <= 0.0f)
		{
			explode();
		}
	}

	/// <summary>
	/// Throws the items within the radius toward the target and removes the bomb.
	/// </summary>
	private void explode()
	{
		enabled = false;
		if (s_explosion_target != null)
		{
			foreach (ItemCollectable item in MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField)
			{
				Vector3 offset = item.transform.position - transform.position;
				Rigidbody body = item.GetComponent<Rigidbody>();
				if (body != null && offset.magnitude <= m_radius)
				{
					Vector3 direction = s_explosion_target.position - item.transform.position;
					body.velocity += direction / Mathf.Max(direction.magnitude, 0.001f) * m_push;
				}
			}
		}
		Destroy(gameObject);
	}
}
