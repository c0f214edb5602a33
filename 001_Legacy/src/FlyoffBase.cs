using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An object that flies across the screen (a coin, a "+5"): show places it, puts the text or sprite
/// on its widgets and moves it along its path for its duration; then it hides itself and raises
/// on_dismiss_event, ready to be shown again.
/// </summary>
public class FlyoffBase : MonoBehaviour
{
	public static event Action<FlyoffBase> on_dismiss_event;

	[SerializeField]
	private float m_duration = 1.0f;
	[SerializeField]
	private UILabel m_label = null;
	[SerializeField]
	private UISprite m_sprite = null;

	public float Duration
	{
		get { return m_duration; }
	}

	public bool IsPlaying { get; private set; }

	public void show(Choreography.Options options)
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		IsPlaying = true;
		if (m_label != null && options.Text != null)
		{
			m_label.text = options.Text;
		}
		if (m_sprite != null && options.SpriteName != null)
		{
			m_sprite.spriteName = options.SpriteName;
		}
		transform.position = options.ChoreographyOrigin != null ? options.ChoreographyOrigin.position + options.ChoreographyOriginOffset : options.ChoreographyOriginOffset;
		StartCoroutine(play(options.ShowDelay, options.BezierOptions));
	}

	private IEnumerator play(float delay, BezierPath.Options path)
	{
		if (delay > 0.0f)
		{
			yield return new WaitForSeconds(delay);
		}
		Vector3 start = transform.position;
		Vector3 end = path.End != null ? path.End.position : start;
		for (float elapsed = 0.0f; elapsed < m_duration; elapsed += Time.deltaTime)
		{
			if (path.IsEndMoving && path.End != null)
			{
				end = path.End.position;
			}
			transform.position = BezierPath.evaluate(start, end, elapsed / m_duration);
			yield return null;
		}
		transform.position = end;
		IsPlaying = false;
		gameObject.SetActive(false);
		if (on_dismiss_event != null)
		{
			on_dismiss_event(this);
		}
	}
}
