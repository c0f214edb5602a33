using UnityEngine;

/// <summary>
/// Drops coins by itself while on: at a random place (Random) or where the drop does most good,
/// the middle of the board (Intelligent), one every interval, through the CoinDropSystem as a tap
/// would.
/// </summary>
public class AutoCoinDropper : MonoBehaviour
{
	public enum DropMode
	{
		Off,
		Random,
		Intelligent
	}

	[SerializeField]
	private float m_seconds_between_drops = 0.5f;
	[SerializeField]
	private float m_drop_width = 2.0f;

	private float m_elapsed;

	public DropMode Mode { get; set; }

	private void Update()
	{
		if (Mode == DropMode.Off || !MachineProxy.HasCurrentMachine || MachineProxy.CurrentMachine.IsPaused)
		{
			return;
		}
		m_elapsed += Time.deltaTime;
		if (m_elapsed < m_seconds_between_drops)
		{
			return;
		}
		m_elapsed = 0.0f;
		Vector3 point = transform.position;
		if (Mode == DropMode.Random)
		{
			point.x += UnityEngine.Random.Range(-m_drop_width / 2.0f, m_drop_width / 2.0f);
		}
		CoinDropSystem.Instance.drop_coin(point);
	}
}
