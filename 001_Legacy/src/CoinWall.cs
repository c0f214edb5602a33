using System;
using UnityEngine;

/// <summary>
/// A wall at a side of the board that keeps coins from the gutter. raise puts it up for the
/// barrier duration (raising it again while up restarts the time); then it lowers over a short
/// time. Its timer stops while the machine is paused, and the time left is saved so a wall that
/// was up is up again on the next start.
/// </summary>
public class CoinWall : MonoBehaviour
{
	public enum WallState
	{
		FullyLowered,
		Raised,
		Lowering
	}

	public static event Action coin_wall_activated_event;

	[SerializeField]
	private float m_lowering_seconds = 1.0f;
	[SerializeField]
	private float m_raised_height = 1.0f;
	[SerializeField]
	private GameObject m_flush_surface = null;

	private NamedValue<float> m_duration;
	private Vector3 m_lowered_position;
	private float m_lowering_elapsed;

	public WallState CoinWallState { get; private set; }

	public float RemainingTime { get; private set; }

	public bool PausedTimer { get; private set; }

	public void init(NamedValue<float> duration)
	{
		m_duration = duration;
		m_lowered_position = transform.localPosition;
		set_state(WallState.FullyLowered);
	}

	public void raise()
	{
		RemainingTime = m_duration != null ? m_duration.Value : 0.0f;
		set_state(WallState.Raised);
		if (coin_wall_activated_event != null)
		{
			coin_wall_activated_event();
		}
	}

	/// <summary>
	/// The surface that keeps coins level with the board's edge while the HUD is away.
	/// </summary>
	public void activate_flush_surface(bool on_off)
	{
		if (m_flush_surface != null)
		{
			m_flush_surface.SetActive(on_off);
		}
	}

	public void pause_timer(bool pause)
	{
		PausedTimer = pause;
	}

	public void load_state(string save_key)
	{
		RemainingTime = SaveSystemHelper.get_float(save_key, 0.0f);
		set_state(RemainingTime > 0.0f ? WallState.Raised : WallState.FullyLowered);
	}

	public void save_state(string save_key)
	{
		SaveSystemHelper.set_float(save_key, CoinWallState == WallState.Raised ? RemainingTime : 0.0f);
	}

	/// <summary>
	/// The machine closes: the wall is down at once.
	/// </summary>
	public void shutdown()
	{
		RemainingTime = 0.0f;
		PausedTimer = false;
		set_state(WallState.FullyLowered);
	}

	private void Update()
	{
		if (PausedTimer)
		{
			return;
		}
		if (CoinWallState == WallState.Raised)
		{
			RemainingTime -= Time.deltaTime;
			if (RemainingTime <= 0.0f)
			{
				RemainingTime = 0.0f;
				m_lowering_elapsed = 0.0f;
				set_state(WallState.Lowering);
			}
		}
		else if (CoinWallState == WallState.Lowering)
		{
			m_lowering_elapsed += Time.deltaTime;
			float t = m_lowering_seconds > 0.0f ? Mathf.Clamp01(m_lowering_elapsed / m_lowering_seconds) : 1.0f;
			transform.localPosition = m_lowered_position + Vector3.up * (m_raised_height * (1.0f - t));
			if (t >= 1.0f)
			{
				set_state(WallState.FullyLowered);
			}
		}
	}

	private void set_state(WallState state)
	{
		CoinWallState = state;
		if (state == WallState.Raised)
		{
			transform.localPosition = m_lowered_position + Vector3.up * m_raised_height;
		}
		else if (state == WallState.FullyLowered)
		{
			transform.localPosition = m_lowered_position;
		}
	}
}
