using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The toast that tells of a newly unlocked system. enable_unlock queues the system; the toast in
/// the scene shows each in turn (one asked for before the toast exists waits for it) and raises
/// on_toast_displayed_event once it has shown, which lets the system start.
/// </summary>
public class ToastUnlock : ToastBase
{
	public enum UnlockSystem
	{
		NewMachine,
		MysteryBox,
		SpinWheel,
		Puzzles
	}

	public static event Action<UnlockSystem> on_toast_displayed_event;

	private static readonly Queue<UnlockSystem> s_pending_unlocks = new Queue<UnlockSystem>();
	private static ToastUnlock s_instance = null;

	[SerializeField]
	private UILabel m_label = null;
	[SerializeField]
	private float m_display_seconds = 3.0f;

	private UnlockSystem m_showing_system;

	public static void enable_unlock(UnlockSystem system)
	{
		s_pending_unlocks.Enqueue(system);
		if (s_instance != null)
		{
			s_instance.show_next();
		}
	}

	private void Awake()
	{
		s_instance = this;
		show_next();
	}

	private void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	private void show_next()
	{
		if (IsShowing || s_pending_unlocks.Count == 0)
		{
			return;
		}
		m_showing_system = s_pending_unlocks.Dequeue();
		if (m_label != null)
		{
			m_label.text = m_showing_system.ToString();
		}
		m_remaining_wait = m_display_seconds;
		play_tweens();
	}

	protected override void on_show_tweens_finished()
	{
		if (on_toast_displayed_event != null)
		{
			on_toast_displayed_event(m_showing_system);
		}
		StartCoroutine(waiting_coroutine());
	}

	protected override void on_dismissed()
	{
		base.on_dismissed();
		show_next();
	}
}
