/*
 * Backs a collection info panel. Awake creates four root named values under fixed keys, and the
 * properties read and write them. set_selected_prize_object replaces the displayed prize model
 * with a display-only copy placed at a spawn point.
 */
using UnityEngine;

public class CollectionInfoWidget : MonoBehaviour
{
	[SerializeField] private Transform m_spawn_point_transform;
	[SerializeField] private float m_scale_multiplier = 0f;
	[SerializeField] private DisplayTransformType m_transform_type = DisplayTransformType.CollectionInfoWidget;
	
	private NamedValueBool m_selling_will_lock;
	private NamedValueBool m_can_sell;
	private NamedValueString m_tier_reward_text;
	private NamedValueString m_sell_text;
	
	/// <summary>
	/// The one spawned prize copy owned by this widget; it is destroyed before each replacement.
	/// </summary>
	private GameObject m_graphical_prize;
	
	/// <summary>
	/// Like the other properties, this works only after Awake has created its named value.
	/// </summary>
	public string SellText
	{
		get { return m_sell_text.Value; }
		set { m_sell_text.Value = value; }
	}

	public bool SellingWillLock
	{
		get { return m_selling_will_lock.Value; }
		set { m_selling_will_lock.Value = value; }
	}
	
	public string TierRewardText
	{
		get { return m_tier_reward_text.Value; }
		set { m_tier_reward_text.Value = value; }
	}
	
	public bool CanSell
	{
		get { return m_can_sell.Value; }
		set { m_can_sell.Value = value; }
	}

    public void Awake() 
	{
		m_sell_text = NamedValueRegistry.Root.set_string("CollectionInfoWidgetUI.SellText", string.Empty);
		m_can_sell = NamedValueRegistry.Root.set_bool("CollectionInfoWidgetUI.CanSell", false);
		m_selling_will_lock = NamedValueRegistry.Root.set_bool("CollectionInfoWidgetUI.SellingWillLock", false);
		m_tier_reward_text = NamedValueRegistry.Root.set_string("CollectionInfoWidgetUI.TierRewardText", string.Empty);
	}
	
	public void set_selected_prize_object(GameObject prefab_source)
	{
		if (m_graphical_prize != null)
		{
			Destroy(m_graphical_prize);
			m_graphical_prize = null;
		}
		
		if (prefab_source != null)
		{
			m_graphical_prize = (GameObject)Object.Instantiate(prefab_source);
			if (m_graphical_prize != null)
			{
				// Treat it like a dispay only item...
				Rigidbody[] bodies = m_graphical_prize.GetComponentsInChildren<Rigidbody>();
				if (bodies != null)
				{
					// Making every body kinematic keeps physics from moving the copy.
					for (int i = 0; i < bodies.Length; ++i)
					{
						bodies[i].isKinematic = true;
					}
				}
				
				// The layer is copied to the copy and its children so it renders on the same layer
				// as this widget.
				m_graphical_prize.layer = gameObject.layer;
				NGUITools.SetChildLayer(m_graphical_prize.transform, gameObject.layer);
				
				// The copy is placed as a sibling of the spawn point, at the spawn point's local
				// position.
				m_graphical_prize.transform.parent = m_spawn_point_transform.parent.transform;
				m_graphical_prize.transform.localPosition = m_spawn_point_transform.localPosition;
				// A multiplier of 0 means keep the prefab's scale; 0.5 would halve it.
				if (!Mathf.Approximately(m_scale_multiplier, 0f))
				{
					m_graphical_prize.transform.localScale *= m_scale_multiplier;
				}
				
				DisplayTransformModifiers display_transform_modifiers = m_graphical_prize.GetComponent<DisplayTransformModifiers>();
				if (display_transform_modifiers != null)
				{
					display_transform_modifiers.apply_transform_modifiers(m_transform_type);
				}
			}
		}
	}
}
