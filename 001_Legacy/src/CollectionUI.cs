/*
 * Binds one prize collection to a UI through named values and named callbacks, which the UI reads
 * and invokes by string. init stores the collection, subscribes to its events and then calls
 * attach_collection, which builds the named values once and fills them from the collection, or
 * with placeholders when it is null. After that, collection events and selection broadcasts
 * refresh the four prize counts, their colours, the selection and the tier values. Selecting a
 * prize does not change the display directly: select_prize raises on_prize_selected_event, and the
 * display changes only when on_selection_change is called back.
 */
using System;
using UnityEngine;

public class CollectionUI : MonoBehaviour, ICDNamedValueRegistry, ICallbackRegistry
{
	private const         float TIER_EFFECT_SPARKLE_EMISSION_DURATION = 1.0f;
	private const         float TIER_EFFECT_POST_EMISSION_LIFETIME    = 3.0f;
	/// <summary>
	/// Raised with the collection's PrizeLineType and the index passed to select_prize.
	/// </summary>
	public event Action<string, int> on_prize_selected_event;

	[SerializeField] private string m_prize_line_name = string.Empty;

	private static readonly Color SELECTED_COUNT_COLOR        = Utility.COLOR_BLACK;
	private static readonly Color UNCOLLECTED_COUNT_COLOR     = Utility.COLOR_WHITE;
	private static readonly Color COLLECTED_COUNT_COLOR       = Utility.COLOR_YELLOW;
	private const             float MOVE_OFFSCREEN_DELTA_Y     = 100.0f;

	private const             float ATTACH_LOCK_ICON_DELAY     = 0.1f;
	private const             float LOWER_TIER_DELAY           = 0.8f;
	private Collection        m_collection                    = null;
	private SmartValue<string> m_collection_name_value        = null;
	private SmartValue<int>    m_selection_value               = null;
	private SmartValue<int>[] m_prize_count_value              = null;
	private SmartValue<int>   m_tier_level_value               = null;
	private SmartValue<int>   m_tier_unlocked_level_value      = null;
	private SmartValue<CDComparableColor>[] m_prize_color_value = null;
	private SmartValue<CDComparableGameObject>[] m_prize_prefab_value = null;
	private SmartValue<bool>  m_upgrade_available_value        = null;
	private CallbackRegistry  m_callbacks                      = new CallbackRegistry();
	private CDNamedValueRegistry m_named_values                = new CDNamedValueRegistry();
	private bool              m_init_named_values              = false;
	/// <summary>
	/// Shared by every instance, so the two static-style listeners are subscribed only once for the
	/// first UI initialised, however many UIs exist.
	/// </summary>
	private static bool       s_static_init_done               = false;

	/// <summary>
	/// Set only from bonus level change events for this prize line.
	/// </summary>
	int m_current_tier = 0;

	void ICallbackRegistry.register_callback(string name, CallbackRegistryDelegate callback)
	{
		m_callbacks.register_callback(name, callback);
	}

	bool ICallbackRegistry.call(string name, int index, GameObject game_object)
	{
		return m_callbacks.call(name, index, game_object);
	}

	void ICDNamedValueRegistry.register_value(string name, CDNamedValue value_in)
	{
		m_named_values.register_value(name, value_in);
	}

	CDNamedValue ICDNamedValueRegistry.get_named_value(string name)
	{
		return m_named_values.get_named_value(name);
	}

	T ICDNamedValueRegistry.get_named_value<T>(string name)
	{
		return m_named_values.get_named_value<T>(name);
	}

	void ICDNamedValueRegistry.output_debug_info()
	{
		m_named_values.output_debug_info();
	}

	#region Properties
	public string PrizeLineName
	{
		get { return m_prize_line_name; }
		protected set { m_prize_line_name = value; }
	}

	public int CurrentTier
	{
		get { return m_current_tier; }
		private set { m_current_tier = value; }
	}
	#endregion Properties

	#region Functions
	public void init(Collection collection_script)
	{
		m_collection = collection_script;

		// With a single subscription, the sell and cannot-sell sounds play once per event rather
		// than once per UI instance.
		if (!s_static_init_done)
		{
			Collection.on_prize_bonus_level_changed_event += on_prize_bonus_level_changed_static_listener;
			Collection.on_prize_cannot_sell_event += on_prize_cannot_sell_static_listener;
			s_static_init_done = true;
		}

		m_collection.on_tier_limit_loaded_event += on_tier_limit_loaded_listener;
		m_collection.on_tier_limit_unlock_event += on_tier_limit_unlock_listener;
		// Removing before adding keeps exactly one subscription of these static events if init
		// runs again on the same instance.
		Collection.on_prize_bonus_level_changed_event -= on_prize_bonus_level_changed_listener;
		Collection.on_prize_bonus_level_changed_event += on_prize_bonus_level_changed_listener;
		Collection.on_prize_sold_event -= on_prize_sold_listener;
		Collection.on_prize_sold_event += on_prize_sold_listener;
		m_collection.on_prize_count_changed_event += refresh_count_display;

		// m_collection already equals collection_script here, so attach_collection removes the
		// unlock subscription made just above and adds it again, leaving one.
		attach_collection(collection_script);
	}

	private void on_tier_limit_loaded_listener(int tier_limit)
	{
		update_tier_values();
	}

	private void on_tier_limit_unlock_listener(int tier_limit)
	{
		update_tier_values();
	}

	/// <summary>
	/// Each value is skipped while still null, so this is harmless if it runs before
	/// setup_named_values has created them.
	/// </summary>
	private void update_tier_values()
	{
		if (m_collection != null)
		{
			if (m_upgrade_available_value != null)
			{
				m_upgrade_available_value.Value = m_collection.is_tier_unlock_available();
			}

			if (m_tier_unlocked_level_value != null)
			{
				m_tier_unlocked_level_value.Value = m_collection.TierLimit;
			}
			
			if (m_tier_level_value != null)
			{
				m_tier_level_value.Value = m_collection.Tier;
			}
		}
	}

	public void on_prize_bonus_level_changed_static_listener(string prize_line_type,
	                                                          int    bonus_level_before,
	                                                          int    bonus_level_now)
	{
		// A bonus level that drops, for example from 3 to 2, plays the sell sound; a level that
		// rises or stays the same is silent.
		if (bonus_level_now < bonus_level_before)
		{
			MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.Sell);
		}
	}

	public void on_prize_bonus_level_changed_listener(string prize_line_type,
	                                                  int bonus_level_before,
	                                                  int bonus_level_now)
	{
		// Runs for every prize line's change, because tier unlock availability is read from this
		// collection whatever line changed; only the steps below are limited to this line.
		update_tier_values();
			
		if (m_collection.PrizeLineType != prize_line_type)
		{
			return;
		}

		CurrentTier = bonus_level_now;


		if (bonus_level_now < bonus_level_before)
		{
			// Delayed by LOWER_TIER_DELAY (0.8 seconds) so it follows the sell sound played by the
			// static listener.
			MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.CollectionRelocked, LOWER_TIER_DELAY);
		}
	}

	public static void on_prize_cannot_sell_static_listener()
	{
		MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.CannotSell);
	}

	private void attach_collection(Collection collection)
	{
		if (m_collection != null)
		{
			m_collection.on_tier_limit_unlock_event -= on_tier_limit_unlock_listener;
		}

		m_collection = collection;

		if (m_collection != null)
		{
			PrizeLineName = m_collection.CollectionDisplayInfo.collection_name;
		}

		// Must run before the assignments below, which dereference the named values and arrays
		// without null checks.
		setup_named_values();
		
		// A null collection fills preview placeholders: a fixed name, selection 2, zero counts,
		// empty prefabs and tier 2.
		if (m_collection == null)
		{
			m_collection_name_value.Value = "Name Goes Here";
			m_selection_value.Value       = 2;
			
			for (int idx = 0; idx < 4; ++idx)
			{
				m_prize_count_value[idx].Value  = 0;
				m_prize_prefab_value[idx].Value = new CDComparableGameObject(null);
			}
			
			m_tier_level_value.Value          = 2;
			m_tier_unlocked_level_value.Value = 0;
			m_upgrade_available_value.Value   = false;
		}
		else
		{
			m_collection_name_value.Value = m_collection.CollectionDisplayInfo.collection_name;
			// -1 matches no prize slot, since slots are compared as idx + 1, which runs from 1 to
			// 4.
			m_selection_value.Value = -1;
			
			for (int idx = 0; idx < 4; ++idx)
			{
				m_prize_count_value[idx].Value  = m_collection.get_prize_count(idx);
				m_prize_prefab_value[idx].Value = new CDComparableGameObject(m_collection.get_prize_display_prefab(idx));
			}

			m_collection.on_tier_limit_unlock_event += on_tier_limit_unlock_listener;
			m_tier_level_value.Value          = m_collection.Tier;
			m_tier_unlocked_level_value.Value = m_collection.TierLimit;
			m_upgrade_available_value.Value   = m_collection.is_tier_unlock_available();
		}

		refresh_count_display();
	}

	/// <summary>
	/// Guarded by m_init_named_values, so the values and the two callbacks are registered only once
	/// per instance even when attach_collection is called again.
	/// </summary>
	private void setup_named_values()
	{
		if (m_init_named_values)
		{
			return;
		}

		m_init_named_values = true;

		if (m_collection_name_value == null)
		{
			m_collection_name_value = new SmartValue<string>("PrizeCollectionName");
			m_named_values.register_value(m_collection_name_value.Name, m_collection_name_value);
		}

		if (m_selection_value == null)
		{
			m_selection_value = new SmartValue<int>("PrizeSelection");
			m_named_values.register_value(m_selection_value.Name, m_selection_value);
		}

		if (m_prize_count_value == null)
		{
			m_prize_count_value = new SmartValue<int>[4];
		}

		if (m_prize_prefab_value == null)
		{
			m_prize_prefab_value = new SmartValue<CDComparableGameObject>[4];
		}

		if (m_prize_color_value == null)
		{
			m_prize_color_value = new SmartValue<CDComparableColor>[4];

			// Names are 1-based: slot idx 0 is published as PrizeCount1, PrizeColor1 and
			// PrizePrefab1. The count and prefab entries are filled only in this loop, so they
			// depend on the colour array still being null.
			for (int idx = 0; idx < 4; ++idx)
			{
				int prize_idx = idx + 1;
				m_prize_count_value[idx]  = new SmartValue<int>("PrizeCount" + prize_idx);
				m_prize_color_value[idx]  = new SmartValue<CDComparableColor>("PrizeColor" + prize_idx);
				m_prize_prefab_value[idx] = new SmartValue<CDComparableGameObject>("PrizePrefab" + prize_idx);
				m_named_values.register_value(m_prize_count_value[idx].Name, m_prize_count_value[idx]);
				m_named_values.register_value(m_prize_color_value[idx].Name, m_prize_color_value[idx]);
				m_named_values.register_value(m_prize_prefab_value[idx].Name, m_prize_prefab_value[idx]);
			}
		}

		if (m_tier_level_value == null)
		{
			m_tier_level_value = new SmartValue<int>("TierLevel");
			m_named_values.register_value(m_tier_level_value.Name, m_tier_level_value);
		}

		if (m_tier_unlocked_level_value == null)
		{
			m_tier_unlocked_level_value = new SmartValue<int>("TierUnlockedLevel");
			m_named_values.register_value(m_tier_unlocked_level_value.Name, m_tier_unlocked_level_value);
		}

		if (m_upgrade_available_value == null)
		{
			m_upgrade_available_value = new SmartValue<bool>("UpgradeAvailable");
			m_named_values.register_value(m_upgrade_available_value.Name, m_upgrade_available_value);
		}

		// These names are what UI elements pass to ICallbackRegistry.call to reach select_prize
		// and on_upgrade_button_clicked.
		m_callbacks.register_callback("select_prize", select_prize);
		m_callbacks.register_callback("on_upgrade_button_clicked", on_upgrade_button_clicked);
	}

	private void reset()
	{
		m_named_values.clear_values();
		m_collection_name_value = null;
		m_selection_value       = null;

		for (int idx = 0; idx < 4; ++idx)
		{
			m_prize_count_value[idx]  = null;
			m_prize_color_value[idx].Value = null;
			m_prize_prefab_value[idx].Value = null;
			m_prize_color_value[idx]  = null;
			m_prize_prefab_value[idx] = null;
		}

		m_prize_count_value       = null;
		m_prize_color_value       = null;
		m_prize_prefab_value      = null;
		m_tier_level_value        = null;
		m_tier_unlocked_level_value = null;
		m_upgrade_available_value = null;
	}

	public void on_prize_sold_listener(int sell_value)
	{
		MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.Sell);
		refresh_count_display();
	}

	/// <summary>
	/// The index and object come from the callback registry. Nothing is raised when no handler is
	/// attached or no collection is set.
	/// </summary>
	public void select_prize(int index, GameObject game_object)
	{
		if ((on_prize_selected_event != null) &&
		    (m_collection != null))
		{
			on_prize_selected_event(m_collection.PrizeLineType, index);
		}
	}

	private void on_upgrade_button_clicked(int index, GameObject game_object)
	{
		// Broadcasts index 0 for this line before the unlock tiers popup opens.
		select_prize(0, null);

		if (m_collection != null)
		{
			MonoBehaviourSingleton<CollectionsManagerUI>.Instance.show_unlock_tiers_popup(m_collection);
		}
	}

	/// <summary>
	/// Called for every collection UI. Only the UI whose PrizeLineType matches takes the index;
	/// every other UI clears its selection to -1.
	/// </summary>
	public void on_selection_change(string collection_name, int prize_index)
	{
		if ((m_collection != null) &&
		    (m_selection_value != null))
		{
			if (m_collection.PrizeLineType == collection_name)
			{
				m_selection_value.Value = prize_index;
			}
			else
			{
				m_selection_value.Value = -1;
			}
			
			refresh_count_display();
			update_tier_values();
		}
	}

	/// <summary>
	/// Needs setup_named_values to have run, because it indexes the arrays and reads
	/// m_selection_value without null checks.
	/// </summary>
	public void refresh_count_display()
	{
		if (m_collection != null)
		{
			for (int idx = 0; idx < 4; ++idx)
			{
				m_prize_count_value[idx].Value = m_collection.get_prize_count(idx);

				// Selection is 1-based against the 0-based slot: a selection of 2 colours slot idx
				// 1 black. A selected slot is black even with a zero count; otherwise a zero or
				// negative count is white and a positive count is yellow.
				if (m_selection_value.Value == (idx + 1))
				{
					m_prize_color_value[idx].Value = new CDComparableColor(SELECTED_COUNT_COLOR);
				}
				else if (m_collection.get_prize_count(idx) <= 0)
				{
					m_prize_color_value[idx].Value = new CDComparableColor(UNCOLLECTED_COUNT_COLOR);
				}
				else
				{
					m_prize_color_value[idx].Value = new CDComparableColor(COLLECTED_COUNT_COLOR);
				}
			}
		}
	}

	public void sell_button_clicked(int index)
	{
		m_collection.sell_trinket(index);
	}

	public bool will_selling_lock_bonus(int prize_index)
	{
		return m_collection.will_selling_lock_bonus(prize_index);
	}

	/// <summary>
	/// Detaches the static Collection events, which would otherwise keep calling this destroyed
	/// component.
	/// </summary>
	private void OnDestroy()
	{
		Collection.on_prize_bonus_level_changed_event -= on_prize_bonus_level_changed_listener;
		Collection.on_prize_sold_event -= on_prize_sold_listener;
	}
	#endregion Functions
}
