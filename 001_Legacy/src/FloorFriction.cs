using UnityEngine;

/// <summary>
/// The friction of the board's floor follows the number of coins on it: from its friction with
/// an empty board to its friction with a full one, so a crowded board still moves.
/// </summary>
public class FloorFriction : MonoBehaviour
{
	[SerializeField]
	private float m_friction_empty = 0.6f;
	[SerializeField]
	private float m_friction_full = 0.3f;
	[SerializeField]
	private int m_full_coin_count = 200;

	public void set_total_coins(int total_coins)
	{
		float friction = Mathf.Lerp(m_friction_empty, m_friction_full, m_full_coin_count > 0 ? (float)total_coins / m_full_coin_count : 1.0f);
		foreach (Collider surface in GetComponentsInChildren<Collider>())
		{
			if (surface.sharedMaterial != null)
			{
				surface.sharedMaterial.dynamicFriction = friction;
				surface.sharedMaterial.staticFriction = friction;
			}
		}
	}
}
