using System.Collections;
using UnityEngine;

/// <summary>
/// The jackpot plaque that lights up over the jackpot machine when a jackpot is won, or with one of
/// its letters when that letter is won; IsPlaying while it shows.
/// </summary>
public class JackpotPlaque : MonoBehaviourSingleton<JackpotPlaque>
{
	[SerializeField]
	private GameObject m_plaque = null;
	[SerializeField]
	private GameObject[] m_letters = new GameObject[0];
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

	/// <summary>
	/// The plaque shows with the letter of "JACKPOT" at that index lit.
	/// </summary>
	public void show(int letter_index)
	{
		for (int i = 0; i < m_letters.Length; i++)
		{
			if (m_letters[i] != null)
			{
				m_letters[i].SetActive(i == letter_index);
			}
		}
		play();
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
