using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The wheel on the spin wheel screen. spin turns it a few full turns and stops at the reward's
/// angle, pays the reward, and raises on_spin_finished_event; while it turns it is busy. Without a
/// spin to use it only wobbles.
/// </summary>
public class SpinWheel : MonoBehaviour
{
	public static event Action on_spin_finished_event;

	[SerializeField]
	private Transform m_wheel = null;
	[SerializeField]
	private float m_spin_seconds = 4.0f;
	[SerializeField]
	private int m_full_turns = 5;
	[SerializeField]
	private float m_wobble_degrees = 5.0f;
	[SerializeField]
	private float m_wobble_seconds = 0.5f;

	private float m_angle;

	public bool IsBusy { get; private set; }

	private Transform Wheel
	{
		get { return m_wheel != null ? m_wheel : transform; }
	}

	public void set_starting_rotation(float angle)
	{
		set_angle(angle);
	}

	public void spin(SpinWheelReward reward)
	{
		if (IsBusy || reward == null)
		{
			return;
		}
		StartCoroutine(spin_coroutine(reward));
	}

	public void not_enough_spins()
	{
		if (!IsBusy)
		{
			StartCoroutine(wobble_coroutine());
		}
	}

	private IEnumerator spin_coroutine(SpinWheelReward reward)
	{
		IsBusy = true;
		float start = m_angle;
		float end = reward.RotationAdjustmentTarget + 360.0f * m_full_turns;
		for (float elapsed = 0.0f; elapsed < m_spin_seconds; elapsed += Time.deltaTime)
		{
			float t = elapsed / m_spin_seconds;
			set_angle(Mathf.Lerp(start, end, 1.0f - (1.0f - t) * (1.0f - t)));
			yield return null;
		}
		set_angle(reward.RotationAdjustmentTarget);
		reward.give_reward();
		IsBusy = false;
		if (on_spin_finished_event != null)
		{
			on_spin_finished_event();
		}
	}

	private IEnumerator wobble_coroutine()
	{
		IsBusy = true;
		float start = m_angle;
		for (float elapsed = 0.0f; elapsed < m_wobble_seconds; elapsed += Time.deltaTime)
		{
			set_angle(start + m_wobble_degrees * Mathf.Sin(elapsed / m_wobble_seconds * Mathf.PI * 2.0f));
			yield return null;
		}
		set_angle(start);
		IsBusy = false;
	}

	private void set_angle(float angle)
	{
		m_angle = angle;
		Wheel.localRotation = Quaternion.Euler(0.0f, 0.0f, -angle);
	}
}
