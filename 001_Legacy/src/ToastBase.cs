using System.Collections;
using UnityEngine;

/// <summary>
/// A toast that slides in: play_tweens runs the show tweens, and when they finish the toast may wait
/// m_remaining_wait seconds (a negative wait: until dismissed) before dismiss plays them back and
/// hides it.
/// </summary>
public class ToastBase : MonoBehaviour
{
	[SerializeField]
	protected UITweener[] m_show_tweens = new UITweener[0];

	protected float m_remaining_wait = -1f;

	private int m_tweens_playing = 0;
	private bool m_is_dismissing = false;

	public bool IsShowing { get; private set; }

	protected void play_tweens()
	{
		gameObject.SetActive(true);
		IsShowing = true;
		m_is_dismissing = false;
		play_all(true);
	}

	public void dismiss()
	{
		if (!IsShowing || m_is_dismissing)
		{
			return;
		}
		m_is_dismissing = true;
		StopAllCoroutines();
		play_all(false);
	}

	/// <summary>
	/// Called when the show tweens have all finished.
	/// </summary>
	protected virtual void on_show_tweens_finished()
	{
	}

	protected virtual void on_dismissed()
	{
		IsShowing = false;
		gameObject.SetActive(false);
	}

	protected IEnumerator waiting_coroutine()
	{
		if (m_remaining_wait < 0f)
		{
			yield break;
		}
		while (m_remaining_wait > 0f)
		{
			yield return null;
			m_remaining_wait -= Time.deltaTime;
		}
		dismiss();
	}

	private void play_all(bool forward)
	{
		m_tweens_playing = m_show_tweens.Length;
		if (m_tweens_playing == 0)
		{
			on_tweens_finished(forward);
			return;
		}
		foreach (UITweener tween in m_show_tweens)
		{
			EventDelegate.Callback finished = null;
			finished = () =>
			{
				EventDelegate.Remove(tween.onFinished, finished);
				if (--m_tweens_playing == 0)
				{
					on_tweens_finished(forward);
				}
			};
			EventDelegate.Add(tween.onFinished, finished);
			tween.Play(forward);
		}
	}

	private void on_tweens_finished(bool forward)
	{
		if (forward)
		{
			on_show_tweens_finished();
		}
		else
		{
			on_dismissed();
		}
	}
}
