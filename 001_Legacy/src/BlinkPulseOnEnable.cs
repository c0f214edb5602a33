/*
 * Toggles the widgets and renderers on this object and all its descendants on and off at a fixed
 * interval for a set duration after it is enabled. OnEnable and restart reset the clock, and
 * Update works out which half of each on/off cycle the elapsed time falls in, flipping visibility
 * at each boundary. hide and disable override the pulse.
 */
using UnityEngine;
using System.Diagnostics;

public class BlinkPulseOnEnable : MonoBehaviour
{
	[SerializeField] private float m_interval = 1f;
	[SerializeField] private float m_duration = float.MaxValue;
	private bool m_is_pulsing = true;
	private float m_start_time;
	private bool m_current_visible_state = true;
	private bool m_is_hidden = false;
	private bool m_last_interval = false;
	
	private void Awake()
	{
	}
	
	[Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if (m_interval < 0)
		{
			UnityEngine.Debug.LogError("m_interval is negative!", this);			
		}
		if (m_duration < 0)
		{
			UnityEngine.Debug.LogError("m_duration is negative!", this);			
		}
	}
	
	private void OnEnable()
	{
		m_is_pulsing = true;
		m_last_interval = false;
		m_start_time = Time.time;
		if (!m_is_hidden)
		{
			set_visible(true);
		}
	}
	
	public void disable()
	{
		m_is_pulsing = false;
		set_visible(false);
	}
	
	public void restart()
	{
		m_is_pulsing = true;
		m_last_interval = false;
		m_start_time = Time.time;
		set_visible(true);
	}
	
	/// <summary>
	/// Hiding freezes the pulse, because Update returns early. Unhiding shows the object but keeps
	/// the old start time, so the cycle resumes part way through.
	/// </summary>
	public void hide(bool should_hide)
	{
		m_is_hidden = should_hide;
		set_visible(!should_hide);
	}
		
	private void set_visible(bool is_visible)
	{
		// The cached state makes a request for the current visibility do nothing.
		if (is_visible == m_current_visible_state)
		{
			return;
		}
		m_current_visible_state = is_visible;
		
		set_visible(gameObject, is_visible);
	}
	
	private void set_visible(GameObject game_object, bool is_visible)
	{
		set_renderer_visible(game_object, is_visible);
		
		for (int i = 0; i < game_object.transform.childCount; ++i)
		{
			set_visible(game_object.transform.GetChild(i).gameObject, is_visible);
		}
	}
	
	private static void set_renderer_visible(GameObject game_object, bool is_visible)
	{
		UIWidget[] widgets = game_object.GetComponents<UIWidget>();
		foreach (UIWidget widget in widgets)
		{
			widget.enabled = is_visible;
		}
		Renderer[] renderers = game_object.GetComponents<Renderer>();
		foreach (var renderer in renderers)
		{
			renderer.enabled = is_visible;
		}
	}
	
	private void Update()
	{
		if (m_is_hidden)
		{
			return;
		}
		
		if (m_is_pulsing)
		{
			float elapsed_time = Time.time - m_start_time;
			// Once pulsing stops, the object keeps whatever visibility it had last. A non-positive
			// interval stops pulsing on the first frame.
			if (elapsed_time >= m_duration || m_interval <= 0.0f)
			{
				m_is_pulsing = false;
			}
			else
			{
				// True in the second half of each cycle of twice the interval. With an interval of
				// 1: at 0.5 s it is false (no change), at 1.2 s true (hide), and at 2.1 s false
				// again (show).
				bool new_interval = (elapsed_time % (m_interval * 2.0f)) > m_interval;
				if (m_last_interval != new_interval)
				{
					set_visible(!m_current_visible_state);
					m_last_interval = new_interval;
				}
			}
		}
	}
}
