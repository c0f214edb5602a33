/*
 * Animates a lever and shows or hides it through its tween controller objects. The visibility flag
 * set on show or hide decides, at tween end, whether the idle clip starts, and listeners receive
 * that flag. While the lever is dragged, the pull clip is held at a set fraction. On release, the
 * lever either returns and hides or plays back to rest.
 */
using UnityEngine;
using System;

public class Lever : MonoBehaviour
{
	private const string LEVER_PULL_ANIMATION = "Slots_LeverPull";
	private const string LEVER_RETURN_ANIMATION = "LeverReturn";
	private const string LEVER_IDLE_ANIMATION = "LeverIdle";

	[SerializeField]
	public GameObject m_lever_button;

	[SerializeField]
	public Animation m_lever_animation;

	[SerializeField]
	private GameObject[] m_tween_controllers;

	private bool m_showing_lever;

	public bool IsVisible
	{
		get
		{
			return m_showing_lever;
		}
	}

	public event Action<bool> on_lever_visible_event;

	public void enable_lever()
	{
		m_lever_animation.Play (LEVER_IDLE_ANIMATION);
	}

	public void show_lever()
	{
		m_showing_lever = true;
		for(int i = 0; i < m_tween_controllers.Length; i++)
		{
			m_tween_controllers[i].SetActive(true);
		}
	}
	
	public void hide_lever()
	{
		m_showing_lever = false;
		for(int i = 0; i < m_tween_controllers.Length; i++)
		{
			m_tween_controllers[i].SetActive(false);
		}
	}

	void lever_tween_complete()
	{
		// Idle restarts only when the lever has just become visible.
		if(m_showing_lever)
		{
			enable_lever();
		}
		if(on_lever_visible_event != null)
		{
			on_lever_visible_event(m_showing_lever);
		}
	}

	public void set_lever_rotation(float anim_percent)
	{
		if(anim_percent > 0)
		{
			foreach (AnimationState _state in m_lever_animation) 
			{
				if(_state.name.Contains(LEVER_PULL_ANIMATION))
				{
					_state.normalizedTime = anim_percent;
					// Zero speed freezes the pose, e.g. 0.5 holds the pull halfway.
					_state.speed = 0;
				}
			}
			m_lever_animation.Play (LEVER_PULL_ANIMATION);
		}
	}

	public void reset_lever_animation(bool initiated_spin)
	{
		if(initiated_spin)
		{
			m_lever_animation.Play (LEVER_RETURN_ANIMATION);
			hide_lever();
		}
		else
		{
			float _time = 0;
			foreach (AnimationState _state in m_lever_animation) 
			{
				if(_state.name.Contains(LEVER_PULL_ANIMATION))
				{
					// Speed -1 rewinds from the current time, so idle is scheduled after that many
					// seconds, e.g. 0.3.
					_state.speed = -1;
					_time = _state.time;
				}
			}
			m_lever_animation.Play (LEVER_PULL_ANIMATION);
			Invoke("enable_lever", _time);
		}
	}
}
