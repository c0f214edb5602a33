using UnityEngine;

/// <summary>
/// The friction of the material all coins share follows the number of coins on the board, from
/// its value with few coins to its value with a full board.
/// </summary>
public class CoinFriction : MonoBehaviour
{
	[SerializeField]
	private PhysicMaterial m_coin_material = null;
	[SerializeField]
	private float m_friction_few_coins = 0.4f;
	[SerializeField]
	private float m_friction_full = 0.2f;
	[SerializeField]
	private int m_full_coin_count = 200;

	public void set_total_coins(int total_coins)
	{
		if (m_coin_material == null)
		{
			return;
		}
		m_coin_material.dynamicFriction = Mathf.Lerp(m_friction_few_coins, m_friction_full, m_full_coin_count > 0 ? (float)total_coins / m_full_coin_count : 1.0f);
	}
}
