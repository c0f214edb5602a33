/*
 * Plays a resource flyoff for each configured entry when a gacha key chest is bought, then an
 * impact tween and particle burst at the destination. The purchase listener launches the flyoffs
 * and records them in m_active_flyoffs. The dismiss listener removes them from it, and OnDestroy
 * hides any still listed. The impact coroutine waits a delay precomputed in Awake, then keeps the
 * effect on for a fixed time, and a shared counter keeps it running until the coroutine of the
 * last overlapping purchase ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class WidgetGachaCraftingChestTradeFlyoff : MonoBehaviour
{
	[SerializeField] private FlyoffData[] m_flyoff_data;
	[SerializeField] private Transform m_destination;
	[SerializeField] private UITweener m_tween_impact;
	[SerializeField] private ParticleSystem m_fx_impact;
	[SerializeField] [Range(0f, 10f)] private float m_base_impact_duration = 0.2f;
	[SerializeField] private float m_impact_delay_offset;

	private WaitForSeconds m_impact_delay;
	private WaitForSeconds m_impact_duration;

	/// <summary>
	/// Used as a set: only the keys matter, and every stored value is true.
	/// </summary>
	private readonly Dictionary<FlyoffBase, bool> m_active_flyoffs = new Dictionary<FlyoffBase, bool>();
	private int m_num_active_impacts;

	private void Awake()
	{
		CraftingChestManager.on_chest_purchased_event += on_chest_purchased_listener;
		FlyoffBase.on_dismiss_event += on_flyoff_dismiss_listener;

		calculate_yields();
	}

	/// <summary>
	/// The impact delay is the shortest flyoff duration plus the offset, e.g. durations 0.8 and 1.2
	/// with an offset of 0.1 give 0.9 s; an empty array leaves it infinite. Both waits are built
	/// once and reused by every coroutine.
	/// </summary>
	private void calculate_yields()
	{
		float delay = float.PositiveInfinity;
		for (int i = 0; i < m_flyoff_data.Length; i++)
		{
			delay = Mathf.Min(delay, MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration(m_flyoff_data[i].ResourceID));
		}
		m_impact_delay = new WaitForSeconds(delay + m_impact_delay_offset);
		m_impact_duration = new WaitForSeconds(m_base_impact_duration);
	}

	private void OnDestroy()
	{
		CraftingChestManager.on_chest_purchased_event -= on_chest_purchased_listener;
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

	private void on_chest_purchased_listener(CraftingChestManager.CraftingChestType chest_type)
	{
		// Other chest types, and an empty flyoff array, show nothing.
		if (chest_type != CraftingChestManager.CraftingChestType.GachaKeyChest || m_flyoff_data.Length <= 0)
		{
			return;
		}
		Choreography.Options flyoff_options = new Choreography.Options
		{
			BezierOptions = new BezierPath.Options
			{
				End = m_destination,
				IsEndMoving = true,
			},
		};
		for (int i = 0; i < m_flyoff_data.Length; i++)
		{
			FlyoffData data = m_flyoff_data[i];
			flyoff_options.ChoreographyOrigin = data.Origin;
			flyoff_options.SpriteName = data.Sprite.spriteName;
			FlyoffBase flyoff = MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff(data.ResourceID, flyoff_options);
			m_active_flyoffs[flyoff] = true;
		}
		StartCoroutine(trigger_fx());
	}

	private void on_flyoff_dismiss_listener(FlyoffBase flyoff)
	{
		m_active_flyoffs.Remove(flyoff);
	}

	private IEnumerator trigger_fx()
	{
		yield return m_impact_delay;
		m_tween_impact.PlayForward();
		m_fx_impact.Play();
		++m_num_active_impacts;
		yield return m_impact_duration;
		--m_num_active_impacts;
		if (m_num_active_impacts == 0)
		{
			TweenHelper.Stop(m_tween_impact);
			m_fx_impact.Stop();
		}
	}

	[System.Serializable]
	public sealed class FlyoffData
	{
		public ResourceID ResourceID;
		public Transform Origin;
		public UISprite Sprite;
	}
}
