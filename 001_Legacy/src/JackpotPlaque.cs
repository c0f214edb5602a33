using System.Collections;
using UnityEngine;

/// <summary>
/// The jackpot plaque that lights up over the jackpot machine when a jackpot is won; IsPlaying while
/// it shows.
/// </summary>
public class JackpotPlaque : MonoBehaviourSingleton<JackpotPlaque>
{
	[SerializeField]
	private GameObject m_plaque = null;
	[SerializeField]
	private float m_seconds = 3.0f;

	public bool IsPlaying { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void play()
	{
		if (!IsPlaying)
		{
			StartCoroutine(show());
		}
	}

	private IEnumerator show()
	{
		IsPlaying = true;
		if (m_plaque != null)
		{
			m_plaque.SetActive(true);
		}
		yield return new WaitForSeconds(m_seconds);
		if (m_plaque != null)
		{
			m_plaque.SetActive(false);
		}
		IsPlaying = false;
	}
}
