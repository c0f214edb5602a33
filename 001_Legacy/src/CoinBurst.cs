using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Converts every coin on the board that an effect picks, one after another with a short gap, so
/// the board changes in a burst.
/// </summary>
public class CoinBurst : Singleton<CoinBurst>
{
	private const float SECONDS_BETWEEN_CONVERSIONS = 0.05f;

	private readonly Queue<ICoinBurstEffect> m_pending = new Queue<ICoinBurstEffect>();
	private bool m_is_running;

	public void init()
	{
		m_pending.Clear();
		m_is_running = false;
	}

	public void apply(ICoinBurstEffect effect)
	{
		m_pending.Enqueue(effect);
		if (!m_is_running)
		{
			m_is_running = true;
			CoroutineManager.Instance.start_coroutine(this, "CoinBurst.apply", run());
		}
	}

	private IEnumerator run()
	{
		while (m_pending.Count > 0)
		{
			ICoinBurstEffect effect = m_pending.Dequeue();
			List<ItemCollectable> items = new List<ItemCollectable>(MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField);
			foreach (ItemCollectable item in items)
			{
				Coin coin = item as Coin;
				GameObject replacement = coin != null ? effect.get_replacement_prefab(coin) : null;
				if (replacement != null)
				{
					CoinConverter.convert_coin_to_special(coin, replacement);
					yield return new WaitForSeconds(SECONDS_BETWEEN_CONVERSIONS);
				}
			}
		}
		m_is_running = false;
	}
}
