/*
 * Shows one collection as a row in a scrollable prize list by publishing its state as named values
 * that the UI reads. Awake builds those values under a per-widget prefix and registers its button
 * callbacks. populate moves event subscriptions from the previous collection to the new one, and
 * refresh copies the collection's name, tier, unlock data and per-prize count, rarity and display
 * prefab. A static selection event lets rows coordinate, so selecting a prize in one row clears
 * the selection in every other row.
 */
using UnityEngine;

public class WidgetCollectionsPrizeLine : WidgetScrollable
{
	private const float LOWER_TIER_SOUND_DELAY = 0.8f;
	
	public static event System.Action<string, int> on_prize_selected_event;
	
	public override ISortable Data
	{
        get
		{
			return m_collection;
		}
	}
	
	/// <summary>
	/// Shared across all rows so the static cannot-sell sound handler is attached once, not once
	/// per row.
	/// </summary>
	private static bool s_static_init_done = false;
	
	private NamedValueString m_collection_name;
	private NamedValueInt m_tier_level;
	private NamedValueInt m_unlock_level;
	private NamedValueBool m_is_unlocked;
	private NamedValueInt m_max_tier_unlocked;
	private NamedValueBool m_upgrade_available;
	
	/// <summary>
	/// These arrays hold one entry per collection slot, indexed from 0 to COLLECTION_SIZE minus 1.
	/// </summary>
	private NamedValueObject[] m_prize_objects;
	private NamedValueInt[] m_prize_rarity;
	private NamedValueInt[] m_prize_counts;
	private NamedValueInt m_current_selection;
	
	private Collection m_collection;
	
	public override void populate(object data)
	{
		StopAllCoroutines();
		
		// Handlers are removed from the previous collection before switching; otherwise its events
		// would keep refreshing this row.
		if (m_collection != null)
		{
			m_collection.on_prize_count_changed_event -= on_prize_count_changed_listener;
			m_collection.on_tier_limit_unlock_event -= on_tier_limit_unlock_listener;
			Collection.on_collection_unlocked -= on_collection_unlocked_listener;
			Collection.on_prize_bonus_level_changed_event -= on_prize_bonus_level_changed_listener;
			Collection.on_prize_sold_event -= on_prize_sold_listener;
		}
		
		m_collection = data as Collection;
		
		// Null or non-collection data hides the row and leaves it with no subscriptions.
		if (m_collection == null)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}
		
		m_collection.on_prize_count_changed_event += on_prize_count_changed_listener;
		m_collection.on_tier_limit_unlock_event += on_tier_limit_unlock_listener;
		Collection.on_collection_unlocked += on_collection_unlocked_listener;
		Collection.on_prize_bonus_level_changed_event += on_prize_bonus_level_changed_listener;
		Collection.on_prize_sold_event += on_prize_sold_listener;

		// Defaults the card to the first one of the new collection.
		m_current_selection.Value = 0;
		NGUITools.SetActive(gameObject, true);
		refresh();
	}
	
	public override void refresh()
	{
		if (m_collection == null)
		{
			// This line can get disconnected from the collection
			// during any number of calls that refresh CollectionsInventory.UI...
			return;
		}
		m_collection_name.Value = m_collection.CollectionDisplayInfo.collection_name;
		m_tier_level.Value = m_collection.Tier; // Will be needed for unlocks and earnings
		m_unlock_level.Value = m_collection.UnlockLevel;
		// The row counts as unlocked once the player's level reaches the unlock level, so level 5
		// with unlock level 5 is unlocked.
		m_is_unlocked.Value = MonoBehaviourSingleton<Progression>.Instance.CurrentLevel >= m_collection.UnlockLevel;
		m_max_tier_unlocked.Value = m_collection.TierLimit;
		m_upgrade_available.Value = m_collection.is_tier_limit_increase_available();
		
		// Assumes the collection's prize prefab list has at least COLLECTION_SIZE entries.
		for (int i = 0; i < Collection.COLLECTION_SIZE; ++i)
		{
			m_prize_counts[i].Value = m_collection.get_prize_count(i);
			m_prize_rarity[i].Value = (int)m_collection.ItemPrefabs[i].Rarity;
			m_prize_objects[i].Value = m_collection.get_prize_display_prefab(i);
		}
	}
	
	protected void Awake()
	{
		// If the identifier formats as 3, keys become PrizeScreen.3.TierLevel and
		// PrizeScreen.3.on_select_prize_button_clicked, which keeps rows apart.
		string named_data_prefix = string.Format("PrizeScreen.{0}.", m_widget_identifier);
		DefaultCallbackRegistry.Instance.register_callback(named_data_prefix + "on_upgrade_button_clicked", new CallbackRegistryDelegate(on_upgrade_button_clicked));
		DefaultCallbackRegistry.Instance.register_callback(named_data_prefix + "on_select_prize_button_clicked", new CallbackRegistryDelegate(on_select_prize_button_clicked));
		
		m_collection_name = NamedValueRegistry.Root.set_string(named_data_prefix + "CollectionName", string.Empty);
		m_tier_level = NamedValueRegistry.Root.set_int(named_data_prefix + "TierLevel", 0);
		m_unlock_level = NamedValueRegistry.Root.set_int(named_data_prefix + "UnlockLevel", 0);
		m_is_unlocked = NamedValueRegistry.Root.set_bool(named_data_prefix + "IsUnlocked", false);
		m_max_tier_unlocked = NamedValueRegistry.Root.set_int(named_data_prefix + "MaxTierUnlocked", 0);
		m_upgrade_available = NamedValueRegistry.Root.set_bool(named_data_prefix + "UpgradeAvailable", false);
		m_prize_counts = new NamedValueInt[Collection.COLLECTION_SIZE];
		m_prize_rarity = new NamedValueInt[Collection.COLLECTION_SIZE];
		m_prize_objects = new NamedValueObject[Collection.COLLECTION_SIZE];
		// Per-slot keys append the slot number, such as PrizeCount0 and PrizeObject2.
		for (int i = 0; i < Collection.COLLECTION_SIZE; ++i)
		{
			m_prize_counts[i] = NamedValueRegistry.Root.set_int(named_data_prefix + "PrizeCount" + i, 0);
			m_prize_rarity[i] = NamedValueRegistry.Root.set_int(named_data_prefix + "PrizeRarity" + i, 0);
			m_prize_objects[i] = NamedValueRegistry.Root.set_object(named_data_prefix + "PrizeObject" + i, null);
		}
		m_current_selection = NamedValueRegistry.Root.set_int(named_data_prefix + "CurrentSelection", 0);
		
		// Each row listens to the shared selection event so it can clear its own highlight.
		on_prize_selected_event += on_prize_selected_listener;

		if (!s_static_init_done)
		{
			Collection.on_prize_cannot_sell_event += on_prize_cannot_sell_listener;
			s_static_init_done = true;
		}
	}
	
	private void OnDestroy()
	{
		if (m_collection != null)
		{
			m_collection.on_prize_count_changed_event -= on_prize_count_changed_listener;
			m_collection.on_tier_limit_unlock_event -= on_tier_limit_unlock_listener;
			Collection.on_collection_unlocked -= on_collection_unlocked_listener;
			Collection.on_prize_bonus_level_changed_event -= on_prize_bonus_level_changed_listener;
			Collection.on_prize_sold_event -= on_prize_sold_listener;
			on_prize_selected_event -= on_prize_selected_listener;
		}
	}

	private void on_upgrade_button_clicked(int index_in, GameObject object_in)
	{
		// Index meaningless for this clikc
		m_current_selection.Value = 0;
		// Broadcasting the selection lets every other row clear its highlight before the tiers
		// popup opens.
		if (on_prize_selected_event != null && m_collection != null)
		{
			on_prize_selected_event(m_collection.PrizeLineIdentifier, 0);
		}
		
		if (m_collection != null)
		{
			MonoBehaviourSingleton<CollectionsManagerUI>.Instance.show_unlock_tiers_popup(m_collection);
		}
	}
	
	private void on_select_prize_button_clicked(int index_in, GameObject object_in)
	{
		// The button's index becomes the selected slot here and is broadcast to the other rows.
		m_current_selection.Value = index_in;
		if (on_prize_selected_event != null && m_collection != null)
		{
			on_prize_selected_event(m_collection.PrizeLineIdentifier, index_in);
		}
	}
	
	private void on_prize_selected_listener(string collection_identifier, int selection_index)
	{
		// A slightly inefficient way to make sure only one prize instance is "selected" at a time
		if (m_collection == null || m_collection.PrizeLineIdentifier == collection_identifier)
		{
			return;
		}
		// -1 Not a valid selection index... turns off highlight glow, light pop-in
		m_current_selection.Value = -1; 
	}
	
	/// <summary>
	/// Each of these handlers rebuilds the whole row from the collection, since any of them can
	/// change counts, tiers or unlock state.
	/// </summary>
	private void on_prize_count_changed_listener()
	{
		refresh();
	}
	
	private void on_collection_unlocked_listener()
	{
		refresh();
	}
	
	private void on_tier_limit_unlock_listener(int tier)
	{
		refresh();
	}
	
	/// <summary>
	/// Collection sales are a static event, so this row refreshes after any sale, not only its own.
	/// </summary>
	private void on_prize_sold_listener(int sell_value)
	{
		MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.Sell);
		refresh();
	}
		
	private void on_prize_bonus_level_changed_listener(string prize_line_identifier, int bonus_level_before, int bonus_level_now)
	{
		// Only the row whose prize line changed reacts.
		if (m_collection.PrizeLineIdentifier == prize_line_identifier)
		{
			refresh();
			
			// A drop in bonus level plays the sell sound, then the relock sound 0.8 seconds later.
			if (bonus_level_now < bonus_level_before)
			{
				MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.Sell);
				MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.CollectionRelocked, LOWER_TIER_SOUND_DELAY);
			}
		}
	}

	/// <summary>
	/// Static and attached once in Awake, so the cannot-sell sound plays a single time per event,
	/// whatever the number of rows.
	/// </summary>
	private static void on_prize_cannot_sell_listener()
	{
		MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.CannotSell);
	}
}
