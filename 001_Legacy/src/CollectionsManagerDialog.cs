/*
 * Drives the collections screen. It builds a scrollable list of available collections and tracks
 * which collection and prize the player has picked. It pushes that selection into
 * CollectionInfoWidget and into the shared flags on CollectionsManagerUI. Selection, unlock,
 * tier-limit and button events all lead into update_smart_values, which recomputes the display
 * from m_selected_collection and m_selected_prize_index. init must run before that method does
 * anything; on_enable calls init, clears the selection, then seeks to CollectionToSeek. OnDestroy
 * removes the subscriptions made in Awake and init.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CollectionsManagerDialog : ScreenScrollable, IDialogCallbacks, ICallbackRegistry
{
	private CallbackRegistry m_callbacks = new CallbackRegistry();
	/// <summary>
	/// -1 means the leading marker entry, treated as the tier entry, is selected rather than a
	/// prize; any other value indexes the collection's ItemPrefabs.
	/// </summary>
	private int m_selected_prize_index = -1;
	private const string PRIZE_SCROLL_MARKER_SUFFIX = "_Marker";
	[SerializeField]
	private ResourceID m_sell_text_flyoff_resource_id;
	[SerializeField]
	private Transform m_sell_text_flyoff_parent;

	/// <summary>
	/// Read once by jump_to_prize_line, which snaps to the named collection and then resets this to
	/// string.Empty.
	/// </summary>
	public static string CollectionToSeek { get; set; } // awkward crossover for menu system
	private Collection m_selected_collection;
	private bool m_initialized;
	/// <summary>
	/// Reusable sale-amount flyoffs; a new one is created only when every existing one is still
	/// playing.
	/// </summary>
	private List<SimpleTextFlyoff> m_sell_flyoff_pool = new List<SimpleTextFlyoff>();
	private CollectionInfoWidget collection_info_widget;

	public CollectionsManagerDialog() : base()
	{
	}


	protected override void Awake()
	{
		base.Awake();

		Collection.on_prize_sold_event += on_prize_sold_listener;
	}
	
	
	/// <summary>
	/// Subscriptions and callback registration happen only on the first call, guarded by
	/// m_initialized; every call, first or not, refreshes the display.
	/// </summary>
	public void init()
	{
		if( !m_initialized )
		{
			m_initialized = true;
			int num_prize_lines = MonoBehaviourSingleton<CollectionsManager>.Instance.Collections.Length;
	
			WidgetCollectionsPrizeLine.on_prize_selected_event += on_prize_selected_listener;
			Collection.on_collection_unlocked += on_prize_collection_unlocked_listener;
	
			m_scrollable_base.rebuild( fetch_data() );
			
			// Every collection in the full Collections array is subscribed, not only the available
			// ones; OnDestroy walks the same array to unsubscribe.
			for ( int i = 0; i < num_prize_lines; i++ )
			{
				MonoBehaviourSingleton<CollectionsManager>.Instance.Collections[i].on_tier_limit_unlock_event += on_tier_limit_unlock_listener;
			}
	
			m_callbacks.register_callback( "on_sell_button_clicked", on_sell_button_clicked );
			m_callbacks.register_callback( "on_info_back_button_clicked", on_info_back_button_clicked );
			m_callbacks.register_callback( "on_upgrade_button_clicked", on_upgrade_button_clicked );

			m_sell_flyoff_pool = new List<SimpleTextFlyoff>();
		}

		update_smart_values();
	}


	/// <summary>
	/// Returns the available collections sorted by weight, with an extra slot in front that stays
	/// null. Example: three available collections give an array of four, with null at index 0 and
	/// the collections at 1 to 3.
	/// </summary>
	protected override ISortable[] fetch_data()
	{
		Collection[] sorted_list = MonoBehaviourSingleton<CollectionsManager>.Instance.AvailableCollections;
		SortingHelper.sort( sorted_list, SortType.Weight, false );

		int size = sorted_list.Length;
		Collection[] sorted_list_with_marker = new Collection[sorted_list.Length + 1];
		
		Array.Copy( sorted_list, 0, sorted_list_with_marker, 1, size );
		
		return sorted_list_with_marker;
	}
	
	
	// grid item can change visibility real time, account for that
	private void on_tier_limit_unlock_listener( int tier_level )
	{
		// The tier level is not used; a full refresh picks up whatever the new limit changes.
		update_smart_values();
	}
	
	
	/// <summary>
	/// Example: selection_index 0 maps to -1, which update_smart_values shows as the tier entry,
	/// and 3 maps to ItemPrefabs[2].
	/// </summary>
	private void on_prize_selected_listener( string collection_name, int selection_index )
	{
		m_selected_collection = MonoBehaviourSingleton<CollectionsManager>.Instance.find_collection_by_identifier( collection_name );
		m_selected_prize_index = selection_index - 1; // first prize is always the marker, shift to match array.

		update_smart_values();
	}
	
	
	private void on_prize_collection_unlocked_listener()
	{
		// Rebuilding from fetch_data lets a newly unlocked collection appear in the list.
		m_scrollable_base.rebuild( fetch_data() );
	}


	/// <summary>
	/// Three cases: no collection selected turns both flags off, index -1 selects the tier entry,
	/// and any other index selects a prize. ShowInfoBox is derived from the two flags at the end,
	/// so it must come after them.
	/// </summary>
	private void update_smart_values()
	{
		// first load hasn't fired yet, kick out until it has
		if( !m_initialized )
		{
			return;
		}

		if( collection_info_widget == null )
		{
			// Looked up once and cached; GetComponentInChildren searches this object and its
			// active children.
			collection_info_widget = GetComponentInChildren<CollectionInfoWidget>();
		}

		if( m_selected_collection != null )
		{
			string base_bonus_text = m_selected_collection.CollectionDisplayInfo.base_bonus_text;
			string higher_tier_bonus_text = m_selected_collection.CollectionDisplayInfo.higher_tier_bonus_text;

			if( collection_info_widget != null )
			{
				// Tier 0 shows only the base text; any higher tier appends the higher-tier text
				// after a space.
				collection_info_widget.TierRewardText = m_selected_collection.Tier == 0 ? base_bonus_text : base_bonus_text + " " + higher_tier_bonus_text;
			}
			
			if( m_selected_prize_index == -1 )
			{
				MonoBehaviourSingleton<CollectionsManagerUI>.Instance.IsTierSelected = true;
				MonoBehaviourSingleton<CollectionsManagerUI>.Instance.IsPrizeSelected = false;
				collection_info_widget.SellingWillLock = false;
				collection_info_widget.CanSell = false;
				collection_info_widget.set_selected_prize_object( null );

				// Selecting the tier entry can also open the tier-unlock popup, subject to the
				// availability and cooldown checks in show_popup_for_bonus_button_hit.
				MonoBehaviourSingleton<CollectionsManagerUI>.Instance.show_popup_for_bonus_button_hit( m_selected_collection );
			}
			else
			{
				MonoBehaviourSingleton<CollectionsManagerUI>.Instance.IsTierSelected = false;
				MonoBehaviourSingleton<CollectionsManagerUI>.Instance.IsPrizeSelected = true;
				collection_info_widget.set_selected_prize_object( m_selected_collection.get_prize_display_prefab( m_selected_prize_index ) );

				collection_info_widget.SellingWillLock = m_selected_collection.will_selling_lock_bonus( m_selected_prize_index );
				// Selling needs at least one owned copy of the selected prize.
				collection_info_widget.CanSell = m_selected_collection.get_prize_count( m_selected_prize_index ) >= 1;
				// Example: a Rare item with SellValue 50 yields "Sell 1 Rare <DisplayName> for 50
				// Coins."; any other rarity drops the "Rare " word.
				string final_info = string.Format( "Sell 1 {0}{1} for {2} Coins.",
					m_selected_collection.ItemPrefabs[m_selected_prize_index].Rarity == Rarity.Rare ? "Rare " : string.Empty,
					m_selected_collection.ItemPrefabs[m_selected_prize_index].DisplayName,
					m_selected_collection.ItemPrefabs[m_selected_prize_index].SellValue.ToString() );

				collection_info_widget.SellText = final_info;
			}
		}
		else
		{
			MonoBehaviourSingleton<CollectionsManagerUI>.Instance.IsTierSelected = false;
			MonoBehaviourSingleton<CollectionsManagerUI>.Instance.IsPrizeSelected = false;
			collection_info_widget.SellingWillLock = false;
			collection_info_widget.CanSell = false;
			collection_info_widget.set_selected_prize_object( null );
		}

		// The info box shows when either flag is on; after the back button clears the selection,
		// both are off and it hides.
		MonoBehaviourSingleton<CollectionsManagerUI>.Instance.ShowInfoBox = ( MonoBehaviourSingleton<CollectionsManagerUI>.Instance.IsTierSelected ||
			MonoBehaviourSingleton<CollectionsManagerUI>.Instance.IsPrizeSelected );
	}


	/// <summary>
	/// Sells one of the selected prize, then refreshes so CanSell and SellingWillLock reflect the
	/// new count.
	/// </summary>
	private void on_sell_button_clicked( int index, GameObject game_object )
	{
		if( m_selected_collection != null )
		{
			m_selected_collection.sell_trinket( m_selected_prize_index );
			update_smart_values();
		}
	}


	/// <summary>
	/// Clearing the collection sends update_smart_values into its no-selection branch.
	/// </summary>
	private void on_info_back_button_clicked( int index, GameObject game_object )
	{
		m_selected_collection = null;
		update_smart_values();
	}


	/// <summary>
	/// Opens the unlock popup directly, without the availability and six-day checks that the
	/// tier-entry path applies.
	/// </summary>
	private void on_upgrade_button_clicked( int index, GameObject game_object )
	{
		if( m_selected_collection != null )
		{
			MonoBehaviourSingleton<CollectionsManagerUI>.Instance.show_unlock_tiers_popup( m_selected_collection );
			update_smart_values();
		}

	}
	
	
	#region ICallbackRegistry implementation
	/// <summary>
	/// Forwards to the registry filled in init, so outside registrations and the three buttons
	/// share one name table.
	/// </summary>
	void ICallbackRegistry.register_callback( string name, CallbackRegistryDelegate callback )
	{
		m_callbacks.register_callback( name, callback );
	}
	
	
	/// <summary>
	/// Returns whatever the shared registry reports for the named callback.
	/// </summary>
	bool ICallbackRegistry.call( string name, int index, GameObject game_object )
	{
		return m_callbacks.call( name, index, game_object );
	}
	
	#endregion
	
	#region IDialogCallbacks implementation
	
	void IDialogCallbacks.on_create()
	{
	}

	void IDialogCallbacks.on_destroy()
	{
	}
	
	/// <summary>
	/// Order matters: init runs first so update_smart_values is not skipped, then any earlier
	/// selection is cleared, then the seek is deferred through GameHelper.wait_to_call.
	/// </summary>
	void IDialogCallbacks.on_enable()
	{
		init();
		
		m_selected_collection = null;
		update_smart_values();
		GameHelper.wait_to_call( this, jump_to_prize_line );
	}


	private void jump_to_prize_line()
	{
		// Resetting after the seek stops later enables from jumping again.
		if( CollectionToSeek != string.Empty )
		{
			m_scrollable_base.snap_to_data( MonoBehaviourSingleton<CollectionsManager>.Instance.find_collection_by_identifier( CollectionToSeek ) );
			CollectionToSeek = string.Empty;
		}
	}


	/// <summary>
	/// Shows "+" followed by the amount, e.g. "+50" for a sale worth 50; does nothing when no valid
	/// resource id is configured.
	/// </summary>
	private void on_prize_sold_listener( int sell_value )
	{
		if( !m_sell_text_flyoff_resource_id.IsValid )
		{
			return;
		}

		// Reuses the first idle flyoff; the pool grows only when all of them are playing.
		var current = m_sell_flyoff_pool.FirstOrDefault( x => !x.IsPlaying );

		if( current == null )
		{
			// New flyoffs are created through ResourceManager under m_sell_text_flyoff_parent and
			// kept in the pool for reuse.
			current = MonoBehaviourSingleton<ResourceManager>.Instance.create( m_sell_text_flyoff_resource_id, m_sell_text_flyoff_parent, true ).GetComponent<SimpleTextFlyoff>();
			m_sell_flyoff_pool.Add( current );
		}

		if( current != null )
		{
			current.show( "+" + sell_value );
		}
	}


	/// <summary>
	/// Undoes the Awake subscription and the ones added on the first init.
	/// </summary>
	private void OnDestroy()
	{
		Collection.on_prize_sold_event -= on_prize_sold_listener;
		WidgetCollectionsPrizeLine.on_prize_selected_event -= on_prize_selected_listener;
		Collection.on_collection_unlocked -= on_prize_collection_unlocked_listener;
		
		int num_prize_lines = MonoBehaviourSingleton<CollectionsManager>.Instance.Collections.Length;
		for ( int i = 0; i < num_prize_lines; i++ )
		{
			MonoBehaviourSingleton<CollectionsManager>.Instance.Collections[i].on_tier_limit_unlock_event -= on_tier_limit_unlock_listener;
		}
	}
	
	void IDialogCallbacks.on_parameters( Dictionary<DialogParamType, object> param_list )
	{
	}
	
	void IDialogCallbacks.on_disable()
	{
	}
	
	void IDialogCallbacks.on_showing()
	{
	}
	
	void IDialogCallbacks.on_shown()
	{
	}
	
	void IDialogCallbacks.on_covering()
	{
	}
	
	void IDialogCallbacks.on_covered()
	{
	}
	
	void IDialogCallbacks.on_uncovering()
	{
	}
	
	void IDialogCallbacks.on_uncovered()
	{
	}
	
	void IDialogCallbacks.on_hiding()
	{
	}
	
	void IDialogCallbacks.on_hidden()
	{
	}
	
	#endregion
	
}
