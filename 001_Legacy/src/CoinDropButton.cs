using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The strip across the top of a machine where a tap drops a coin. A touch that begins within its
/// width (measured across the machine from its centre) raises on_button_down_event with the point
/// on the strip where the coin should fall.
/// </summary>
public class CoinDropButton : MonoBehaviour
{
	[SerializeField]
	private float m_half_width = 1.0f;

	public event Action<Vector3> on_button_down_event;

	public void init()
	{
		InputManager.OnTouchResultEvent -= on_touch_result_listener;
		InputManager.OnTouchResultEvent += on_touch_result_listener;
		MonoBehaviourSingleton<InputManager>.Instance.enabled = true;
	}

	public void shutdown()
	{
		InputManager.OnTouchResultEvent -= on_touch_result_listener;
	}

	private void on_touch_result_listener(List<TouchResult> touch_results)
	{
		Vector3 centre = transform.position;
		foreach (TouchResult touch in touch_results)
		{
			if (touch.Phase == TouchPhase.Began && Mathf.Abs(touch.Position.x - centre.x) <= m_half_width && on_button_down_event != null)
			{
				on_button_down_event(new Vector3(touch.Position.x, centre.y, centre.z));
			}
		}
	}
}
