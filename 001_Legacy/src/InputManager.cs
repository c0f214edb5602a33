using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reports the screen's touches to the game once a frame (OnTouchResultEvent), when there are any.
/// simulate_touch reports one made up, as the debug menu does.
/// </summary>
public class InputManager : MonoBehaviourSingleton<InputManager>
{
	public static event Action<List<TouchResult>> OnTouchResultEvent;

	private readonly List<TouchResult> m_touch_results = new List<TouchResult>();

	public static void simulate_touch(Vector2 position, TouchPhase phase)
	{
		report(new List<TouchResult> { new TouchResult(position, phase) });
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		if (Input.touchCount == 0)
		{
			return;
		}
		m_touch_results.Clear();
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			m_touch_results.Add(new TouchResult(touch.position, touch.phase));
		}
		report(m_touch_results);
	}

	private static void report(List<TouchResult> touch_results)
	{
		if (OnTouchResultEvent != null)
		{
			OnTouchResultEvent(touch_results);
		}
	}
}
