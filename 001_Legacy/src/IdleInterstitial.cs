/*
 * Shows an interstitial after the player has been idle for a configured time. While the placement
 * is enabled and no pause requests are outstanding, Update adds frame time to a counter. Touches,
 * hardware buttons and app resumes reset the counter to zero. When it reaches the threshold and
 * the base checks pass, the counter is reset and the ad system is asked to show this placement.
 * Pauses are counted, so every pause_counter call needs a matching unpause_counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IdleInterstitial : Interstitial
{
	/// <summary>
	/// Shared by all instances; IsCounterPaused is true while it is above zero.
	/// </summary>
	private static int s_counter_pause_requests = 0;
	
	private float m_idle_interstitial_counter = 0.0f;
	
	private TimeSpan m_idle_time = new TimeSpan();
	
	public static bool IsCounterPaused
	{
		get
		{
			return s_counter_pause_requests > 0;
		}
	}
	
	public int Counter
	{
		get
		{
			return (int)m_idle_interstitial_counter;
		}
	}
	
	public int ShowTimeThreshold
	{
		get
		{
			return (int)m_idle_time.TotalSeconds;
		}
	}
	
	public static void pause_counter()
	{	
		s_counter_pause_requests++;
	}
	
	public static void unpause_counter()
	{	
		s_counter_pause_requests--;
	}
	
	public override void init()
	{
		base.init();
		
		m_idle_time = TimeSpan.FromMinutes(get_interstitial_value(this.VariableID, "IdleDisplayTime"));
		
		// The A/B value is in minutes; a zero or negative value falls back to 91 seconds.
		if(m_idle_time.TotalSeconds <= 0)
		{
			m_idle_time = TimeSpan.FromSeconds(91.0);
		}
		
		InputManager.OnTouchResultEvent += on_touched_event_listener;
		
		HardwareButtonInputManager.on_hardware_button_pressed_event += on_hardware_button_pressed_listener;
		
		SessionManager.OnApplicationResumeEvent += on_application_resume_interstitials;
	}

	private void Update()
	{
		if(Enabled && !IsCounterPaused)
		{
			m_idle_interstitial_counter += Time.deltaTime;

			if(can_show_interstitial())
			{
				// Resetting before the show request means a refused show is not retried on the
				// next frame.
				m_idle_interstitial_counter = 0;
				MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.show_interstitial(this, true, false);
			}
		}
	}

	private void on_touched_event_listener(List<TouchResult> touch_results)
	{
		m_idle_interstitial_counter = 0f;
	}
	
	private void on_hardware_button_pressed_listener()
	{
		m_idle_interstitial_counter = 0f;
	}

	private void on_application_resume_interstitials(bool should_start_new_session)
	{
		m_idle_interstitial_counter = 0.0f;
	}

	public override bool can_show_interstitial()
	{
		if(m_idle_interstitial_counter < m_idle_time.TotalSeconds)
		{
			return false;
		}
		
		if(!base.can_show_interstitial())
		{
			return false;
		}
		
		return true;
	}
}
