using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The strip across the top of a machine where a tap drops a coin. The screen's width spans the
/// strip's width: a touch that begins raises on_button_down_event with the point on the strip
/// below it, where the coin should fall.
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
			if (touch.Phase == TouchPhase.Began && on_button_down_event != null)
			{
				float across = Mathf.Clamp01(touch.Position.x / Screen.width) * 2f - 1f;
				on_button_down_event(new Vector3(centre.x + across * m_half_width, centre.y, centre.z));
			}
		}
	}
}
