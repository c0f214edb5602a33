using System.Collections;
using UnityEngine;

/// <summary>
/// An earthquake: every item on the board that a shake moves is thrown by a random push, for a few
/// seconds, during which a shake of the player's waits (IsEarthquakeInProgress).
/// </summary>
public class EarthquakeSystem : MonoBehaviourSingleton<EarthquakeSystem>
{
	[SerializeField]
	private float m_duration = 2.0f;
	[SerializeField]
	private float m_push = 3.0f;

	public bool IsEarthquakeInProgress { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		IsEarthquakeInProgress = false;
	}

	public void do_earthquake_effect()
	{
		if (!IsEarthquakeInProgress)
		{
			StartCoroutine(earthquake());
		}
	}

	private IEnumerator earthquake()
	{
		IsEarthquakeInProgress = true;
		foreach (ItemCollectable item in MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField)
		{
			Rigidbody body = item.IsAffectedByShake ? item.GetComponent<Rigidbody>() : null;
			if (body != null)
			{
				body.velocity += new Vector3(Random.Range(-m_push, m_push), Random.Range(0.0f, m_push), Random.Range(-m_push, m_push));
			}
		}
		yield return new WaitForSeconds(m_duration);
		IsEarthquakeInProgress = false;
	}
}
