using UnityEngine;

/// <summary>
/// Measures the frames per second, each second, while IsTrackingFPS is on.
/// </summary>
public class FpsTracker : MonoBehaviourSingleton<FpsTracker>
{
	private int m_frames;
	private float m_seconds;

	public bool IsTrackingFPS { get; set; }

	public float FPS { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		if (!IsTrackingFPS)
		{
			return;
		}
		m_frames++;
		m_seconds += Time.unscaledDeltaTime;
		if (m_seconds >= 1f)
		{
			FPS = m_frames / m_seconds;
			m_frames = 0;
			m_seconds = 0f;
		}
	}
}
