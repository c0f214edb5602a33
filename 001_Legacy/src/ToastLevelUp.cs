using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The toast that slides in for each level gained while level-up toasts are on. Each one raises
/// on_toast_reward_event when it has shown, which pays that level's bonus.
/// </summary>
public class ToastLevelUp : ToastBase
{
	public static event Action on_toast_reward_event;

	[SerializeField]
	private UILabel m_level_label = null;
	[SerializeField]
	private float m_display_seconds = 3.0f;

	private readonly Queue<int> m_pending_levels = new Queue<int>();

	private void Awake()
	{
		Progression.on_level_change_event += on_level_change_listener;
	}

	private void OnDestroy()
	{
		Progression.on_level_change_event -= on_level_change_listener;
	}

	private void on_level_change_listener(int current_level, int previous_level)
	{
		if (!MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled)
		{
			return;
		}
		for (int level = previous_level + 1; level <= current_level; level++)
		{
			m_pending_levels.Enqueue(level);
		}
		show_next();
	}

	private void show_next()
	{
		if (IsShowing || m_pending_levels.Count == 0)
		{
			return;
		}
		int level = m_pending_levels.Dequeue();
		if (m_level_label != null)
		{
			m_level_label.text = string.Format("Level {0}", level);
		}
		m_remaining_wait = m_display_seconds;
		play_tweens();
	}

	protected override void on_show_tweens_finished()
	{
		if (on_toast_reward_event != null)
		{
			on_toast_reward_event();
		}
		StartCoroutine(waiting_coroutine());
	}

	protected override void on_dismissed()
	{
		base.on_dismissed();
		show_next();
	}
}
