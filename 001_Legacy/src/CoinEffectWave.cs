using System.Collections;
using UnityEngine;

/// <summary>
/// A wave that pushes every coin on the board toward the front, then settles.
/// </summary>
public class CoinEffectWave : MonoBehaviourSingleton<CoinEffectWave>
{
	[SerializeField]
	private float m_push = 2.0f;
	[SerializeField]
	private float m_duration = 1.0f;

	private void Awake()
	{
		Instance = this;
	}

	public void activate()
	{
		StartCoroutine(activate_coroutine());
	}

	public IEnumerator activate_coroutine()
	{
		foreach (ItemCollectable item in MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField)
		{
			Rigidbody body = item.SystemId == "Coin" ? item.GetComponent<Rigidbody>() : null;
			if (body != null)
			{
				body.velocity += Vector3.forward * m_push;
			}
		}
		yield return new WaitForSeconds(m_duration);
	}
}
