/*
 * Animates a gacha-for-item trade of one configured treasure type. Up to a capped number of
 * staggered trade flyoffs travel to the destination, then a +N reward flyoff, an impact tween and
 * a particle burst play. The trade listener launches the flyoffs, tracks them in m_active_flyoffs
 * so OnDestroy can hide them, and starts the impact coroutine with a duration chosen by how many
 * flyoffs were shown. Delays and durations are precomputed in Awake, and a shared counter keeps
 * the impact running until the coroutine of the last overlapping trade ends.
 */
using System.Collections;
using System.Collections.Generic;
using static KompuGacha;
using UnityEngine;

public sealed class WidgetGachaCraftingItemTradeFlyoff : MonoBehaviour
{
	[SerializeField] private Treasure m_treasure_type;
	[SerializeField] private ResourceID m_trade_resource_id;
	[SerializeField] private UISprite m_trade_sprite;
	[SerializeField] private Transform m_trade_origin;
	[SerializeField] private Transform m_trade_destination;
	[SerializeField] private ResourceID m_reward_resource_id;
	[SerializeField] private Transform m_reward_origin;
	[SerializeField] private Vector3 m_reward_offset;
	[SerializeField] private UITweener m_tween_impact;
	[SerializeField] private ParticleSystem m_fx_impact;
	[SerializeField] [Range(0f, 10f)] private float m_base_impact_duration = 0.2f;
	[SerializeField] [Range(0f, 20f)] private int m_max_flyoffs_per_resource = 5;
	[SerializeField] [Range(0f, 10f)] private float m_delay_between_flyoffs = 0.2f;
	[SerializeField] private float m_impact_delay_offset;

	private WaitForSeconds m_impact_delay;
	private WaitForSeconds[] m_impact_duration_by_item_count;

	private readonly Dictionary<FlyoffBase, bool> m_active_flyoffs = new Dictionary<FlyoffBase, bool>();
	private int m_num_active_impacts;

	private void Awake()
	{
		CraftingManager.on_trade_gacha_for_item_event += on_trade_gacha_for_item_listener;
		FlyoffBase.on_dismiss_event += on_flyoff_dismiss_listener;

		calculate_yields();
	}

	/// <summary>
	/// The impact waits for one trade flyoff's duration plus the offset. Durations are indexed by
	/// flyoff count, where n gives the base plus n-1 staggers. With base 0.2, stagger 0.2 and a cap
	/// of 5, the array is null, 0.2, 0.4, 0.6, 0.8, 1.0, so the impact lasts as long as the
	/// staggers that follow the first flyoff.
	/// </summary>
	private void calculate_yields()
	{
		m_impact_delay = new WaitForSeconds(
			MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration(m_trade_resource_id) +
			m_impact_delay_offset);
		m_impact_duration_by_item_count = new WaitForSeconds[m_max_flyoffs_per_resource + 1];
		for (int i = 1; i < m_impact_duration_by_item_count.Length; i++)
		{
			m_impact_duration_by_item_count[i] = new WaitForSeconds(m_base_impact_duration +
				m_delay_between_flyoffs * (i - 1));
		}
	}

	private void OnDestroy()
	{
		CraftingManager.on_trade_gacha_for_item_event -= on_trade_gacha_for_item_listener;
		FlyoffBase.on_dismiss_event -= on_flyoff_dismiss_listener;

		foreach (KeyValuePair<FlyoffBase, bool> active_flyoff_kvp in m_active_flyoffs)
		{
			active_flyoff_kvp.Key.gameObject.SetActive(false);
		}
		m_active_flyoffs.Clear();
	}

	private void OnDisable()
	{
		m_num_active_impacts = 0;
		TweenHelper.Stop(m_tween_impact);
		m_fx_impact.Stop();
	}

	private void on_trade_gacha_for_item_listener(Treasure treasure_type, int trade_amount, int reward_amount)
	{
		if (treasure_type != m_treasure_type)
		{
			return;
		}
		Choreography.Options flyoff_options = new Choreography.Options
		{
			BezierOptions = new BezierPath.Options
			{
				End = m_trade_destination,
				IsEndMoving = true,
			},
			ChoreographyOrigin = m_trade_origin,
			SpriteName = m_trade_sprite.spriteName,
		};
		// A trade_amount of zero selects index 0, which holds null, so the impact stays on for a
		// single frame.
		int num_flyoffs = Mathf.Min(trade_amount, m_max_flyoffs_per_resource);
		for (int i = 0; i < num_flyoffs; i++)
		{
			FlyoffBase flyoff = MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff(m_trade_resource_id, flyoff_options);
			m_active_flyoffs[flyoff] = true;
			// ShowDelay accumulates on the shared options, so each flyoff starts
			// m_delay_between_flyoffs after the previous one.
			flyoff_options.ShowDelay += m_delay_between_flyoffs;
		}
		StartCoroutine(trigger_fx(reward_amount, m_impact_duration_by_item_count[num_flyoffs]));
	}

	private void on_flyoff_dismiss_listener(FlyoffBase flyoff)
	{
		m_active_flyoffs.Remove(flyoff);
	}

	private IEnumerator trigger_fx(int reward_amount, WaitForSeconds impact_duration)
	{
		yield return m_impact_delay;
		Choreography.Options flyoff_options = new Choreography.Options
		{
			ChoreographyOrigin = m_reward_origin,
			ChoreographyOriginOffset = m_reward_offset,
			Text = string.Format("+{0}", reward_amount),
		};
		MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff(m_reward_resource_id, flyoff_options);
		m_tween_impact.PlayForward();
		m_fx_impact.Play();
		++m_num_active_impacts;
		yield return impact_duration;
		--m_num_active_impacts;
		if (m_num_active_impacts == 0)
		{
			TweenHelper.Stop(m_tween_impact);
			m_fx_impact.Stop();
		}
	}
}
