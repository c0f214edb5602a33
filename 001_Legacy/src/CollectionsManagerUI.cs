/*
 * Holds the shared collections UI state as named values in NamedValueRegistry.Root, which dialogs
 * and widgets read and write through the properties here. Received trinkets and treasures light
 * the prize button particles for a while. A tier increase plays a timed sequence: it opens the
 * prizes screen, shows a "Tier X of Y unlocked!" popup and plays a sound. On request it also opens
 * the tier-unlock and new-prize-line dialogs, and the bonus-button path allows at most one tier
 * popup per six days. Awake must run before any property is used, and init once to subscribe to
 * the events.
 */
using UnityEngine;
using System.Collections;

public class CollectionsManagerUI : MonoBehaviourSingleton<CollectionsManagerUI>
{
	private const float MAX_DELTA_Y_FOR_BUTTON_PRESS = 11f;
	
	/// <summary>
	/// Each step of unlocking_display_coroutine has a default delay and an iPhone delay, chosen
	/// from Platforms.platform.
	/// </summary>
	private const float REWARD_UNLOCK_DELAY_DEFAULT = 0.45f;
	private const float REWARD_UNLOCK_DELAY_IPHONE = 1.75f;

	private const float REWARD_UNLOCKED_POPUP_DELAY_DEFAULT = 0.35f;
	private const float REWARD_UNLOCKED_POPUP_DELAY_IPHONE = 1.25f;

	private const float REWARD_UNLOCKED_SOUND_FX_DELAY_DEFAULT = 0.25f;
	private const float REWARD_UNLOCKED_SOUND_FX_DELAY_IPHONE = 1.13f;

	private const float REWARD_UNLOCKED_TIER_SWITCH_DELAY_DEFAULT = 0.25f;
	private const float REWARD_UNLOCKED_TIER_SWITCH_DELAY_IPHONE = 2.15f;

	private const float REWARD_UNLOCKED_FINAL_DELAY = 0.4f;

	private const float TRINKET_RECEIVED_PRIZE_BUTTON_PARTICLES_DURATION = 2f;
	private const float TREASURE_RECEIVED_PRIZE_BUTTON_PARTICLES_DURATION = 3f;

	private const float SELECTED_LOCK_BOX_Z_OFFSET = 0.001f;

	/// <summary>
	/// Minimum days between tier popups opened from the tier entry; compared against the date saved
	/// under "tier_popup_time".
	/// </summary>
	private const double TIER_POPUP_COOLDOWN_DAYS = 6;
	private const string TIER_GAINED_POPUP = "PrizeLineTierGained";

	[SerializeField]
	private GameObject m_unlock_tier_popup_dialog;
	[SerializeField]
	private GameObject m_new_prize_line_added_dialog_prefab;

	/// <summary>
	/// The static backing fields are set only in Awake, so the static properties work only after an
	/// instance has woken.
	/// </summary>
	private static NamedValueBool m_prize_button_particles_active = null;
	public static bool PrizeButtonParticlesActive
	{
		get { return m_prize_button_particles_active.Value; }
		set { m_prize_button_particles_active.Value = value; }
	}

	/// <summary>
	/// Number of particle timers still running; the particles stay on while it is above zero.
	/// </summary>
	private int m_prizes_received_queue = 0;

	private static NamedValueBool m_reward_unlocked_popup_active;
	public static bool RewardUnlockedPopupActive
	{
		get { return m_reward_unlocked_popup_active.Value; }
		set { m_reward_unlocked_popup_active.Value = value; }
	}

	private static NamedValueString m_reward_unlocked_popup_text;
	public static string RewardUnlockedPopupText
	{
		get{ return m_reward_unlocked_popup_text.Value; }
		set { m_reward_unlocked_popup_text.Value = value; }

	}

	// stops the automatic regular presentation of this menu
	// for now, useful for loading the game directly into the Bonus Games
	private static bool s_ignore_player_redirects;
	/// <summary>
	/// Checked only in unlocking_display_coroutine, where it skips opening the prizes screen; the
	/// popup and sound still play.
	/// </summary>
	public static bool IgnorePlayerRedirects
	{
		get{ return s_ignore_player_redirects; }
		set{ s_ignore_player_redirects = value; }
	}

	
	// when an empty grid item is tapped, don't dim the close button
	private NamedValueBool m_show_info_box;
	/// <summary>
	/// CollectionsManagerDialog sets this to the OR of IsTierSelected and IsPrizeSelected.
	/// </summary>
	public bool ShowInfoBox
	{
		get
		{
			return m_show_info_box.Value;
		}
		set
		{
			m_show_info_box.Value = value;
		}
	}
	
	private NamedValueBool m_is_prize_selected;
	public bool IsPrizeSelected
	{
		get
		{
			return m_is_prize_selected.Value;
		}
		set
		{
			m_is_prize_selected.Value = value;
		}
	}
	
	private NamedValueBool m_is_tier_selected;
	public bool IsTierSelected
	{
		get
		{
			return m_is_tier_selected.Value;
		}
		set
		{
			m_is_tier_selected.Value = value;
		}
	}
	
	private NamedValueInt m_upgrade_tier_cost;
	/// <summary>
	/// The private setters mean cost, affordability and bonus text are written only by
	/// show_unlock_tiers_popup.
	/// </summary>
	public int UpgradeTierCost
	{
		get
		{
			return m_upgrade_tier_cost.Value;
		}
		private set
		{
			m_upgrade_tier_cost.Value = value;
		}
	}
	
	private NamedValueBool m_can_afford_tier_upgrade;
	public bool CanAffordTierUpgrade
	{
		get
		{
			return m_can_afford_tier_upgrade.Value;
		}
		private set
		{
			m_can_afford_tier_upgrade.Value = value;
		}
	}

	private NamedValueString m_bonus_text;
	public string BonusText
	{
		get { return m_bonus_text.Value; }
		private set { m_bonus_text.Value = value; }
	}

	/// <summary>
	/// True when any collection has FeaturedNewPrizeLineDialogEnabled set; it uses the same search
	/// as try_show_new_prizeline_dialog.
	/// </summary>
	public bool IsNewPrizeLineAvailable
	{
		get
		{
			var new_prize_line = System.Array.Find( MonoBehaviourSingleton<CollectionsManager>.Instance.Collections,
				x => x.FeaturedNewPrizeLineDialogEnabled );
			return new_prize_line != null;
		}
	}


	/// <summary>
	/// Assigns the singleton, then registers each named value with its starting value; the returned
	/// handles back the properties above.
	/// </summary>
	private void Awake()
	{
		MonoBehaviourSingleton<CollectionsManagerUI>.Instance = this;

		m_prize_button_particles_active = NamedValueRegistry.Root.set_bool( "CollectionsManagerUI.PrizeButtonParticlesActive", false );
		
		m_reward_unlocked_popup_active = NamedValueRegistry.Root.set_bool( "CollectionsManagerUI.RewardUnlockedPopupActive", false );
		
		m_reward_unlocked_popup_text = NamedValueRegistry.Root.set_string( "CollectionsManagerUI.RewardUnlockedPopupText", string.Empty );
		
		m_show_info_box = NamedValueRegistry.Root.set_bool( "CollectionsManagerUI.ShowInfoBox", false );
		
		m_is_prize_selected = NamedValueRegistry.Root.set_bool( "CollectionsManagerUI.IsPrizeSelected", false );
		
		m_is_tier_selected = NamedValueRegistry.Root.set_bool( "CollectionsManagerUI.IsTierSelected", false );
		
		m_upgrade_tier_cost = NamedValueRegistry.Root.set_int( "CollectionsManagerUI.UpgradeTierCost", 0 );
		
		m_can_afford_tier_upgrade = NamedValueRegistry.Root.set_bool( "CollectionsManagerUI.CanAffordUpgradeTier", false );

		m_bonus_text = NamedValueRegistry.Root.set_string( "CollectionsManagerUI.BonusText", string.Empty );
	}


	/// <summary>
	/// Not guarded: each call adds another set of subscriptions, so it should run once. The work is
	/// timed under the "startup" stopwatch.
	/// </summary>
	public void init()
	{
		StopwatchHelper.Start( "startup" );

		Collection.on_prize_bonus_level_changed_event += on_prize_bonus_level_changed_listener;

		CollectionsManager.on_trinket_received_event += on_trinket_received_listener;
		KompuGacha.on_treasure_collected_event += on_treasure_received_listener;

		StopwatchHelper.Stop( "startup" );
	}

	
	/// <summary>
	/// Conditional("UNITY_EDITOR") removes calls to this method from non-editor builds.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if( m_unlock_tier_popup_dialog == null )
		{
			Debug.LogError( "m_unlock_tier_popup_dialog not hooked up!", this );
		}
	}


	private void on_trinket_received_listener()
	{
		StartCoroutine( trinket_received_coroutine() );
	}


	/// <summary>
	/// Each receipt runs its own timer. Example: a trinket at 0 s and a treasure at 1 s raise the
	/// count to 2. At 2 s the trinket timer drops it to 1 and the particles stay on; at 4 s the
	/// treasure timer drops it to 0 and they go off.
	/// </summary>
	private IEnumerator trinket_received_coroutine()
	{
		m_prizes_received_queue++;
		PrizeButtonParticlesActive = true;

		yield return new WaitForSeconds( TRINKET_RECEIVED_PRIZE_BUTTON_PARTICLES_DURATION );

		m_prizes_received_queue--;

		if( m_prizes_received_queue <= 0 )
		{
			PrizeButtonParticlesActive = false;
		}
	}


	private void on_treasure_received_listener( KompuGacha.Treasure treasuer )
	{
		StartCoroutine( treasure_received_coroutine() );
	}


	/// <summary>
	/// Works like the trinket timer but lasts 3 seconds instead of 2.
	/// </summary>
	private IEnumerator treasure_received_coroutine()
	{
		m_prizes_received_queue++;
		PrizeButtonParticlesActive = true;

		yield return new WaitForSeconds( TREASURE_RECEIVED_PRIZE_BUTTON_PARTICLES_DURATION );

		m_prizes_received_queue--;

		if( m_prizes_received_queue <= 0 )
		{
			PrizeButtonParticlesActive = false;
		}
	}


	/// <summary>
	/// Opens the tier popup only when the collection has no tier limit increase available and at
	/// least six days have passed since the saved popup date. Example: a date saved 4 days ago
	/// gives 4 &lt; 6, so nothing opens; after 7 days it opens.
	/// </summary>
	public void show_popup_for_bonus_button_hit( Collection collection )
	{
		if( collection == null )
		{
			return;
		}

		if( collection.is_tier_limit_increase_available() )
		{
			return;
		}

		System.DateTime popup_date = TimeUtility.get_date_from_key( "tier_popup_time", System.DateTime.Now );
		System.TimeSpan time_diff = System.DateTime.Now.Subtract( popup_date );
		
		if( time_diff.TotalDays < TIER_POPUP_COOLDOWN_DAYS )
		{
			return;
		}

		show_unlock_tiers_popup( collection );
	}


	/// <summary>
	/// Sets UpgradeTierCost, CanAffordTierUpgrade and BonusText before opening, so the named values
	/// hold this collection's figures when the dialog appears. The collection's identifier is
	/// passed as PrizeCollectionName.
	/// </summary>
	public void show_unlock_tiers_popup( Collection collection )
	{
		if( collection == null )
		{
			return;
		}

		if( MonoBehaviourSingleton<DialogManager>.Instance != null )
		{
			UpgradeTierCost = ((ABVariable<int>)ABVariables.PREMIUM_CURRENCY_COST_PRIZE_LINE_TIER_UNLOCK).Value;
			// Affordable when premium currency is at least the cost: with a cost of 10, holding
			// exactly 10 is enough.
			CanAffordTierUpgrade = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount( PlayerResourceType.PremiumCurrency ) >= UpgradeTierCost;
			BonusText = collection.CollectionDisplayInfo.base_bonus_text;
			MonoBehaviourSingleton<DialogManager>.Instance.open_from_prefab(
				m_unlock_tier_popup_dialog, new System.Collections.Generic.Dictionary<DialogParamType, object>{
					{ DialogParamType.PrizeCollectionName, collection.PrizeLineIdentifier }
				}
			);
		}
		
		// Saved even when no DialogManager exists, so both the tier-entry path and the upgrade
		// button restart the six-day cooldown.
		TimeUtility.save_date_with_key( "tier_popup_time", System.DateTime.Now );
	}


	/// <summary>
	/// Returns true only after opening the dialog for the first collection flagged
	/// FeaturedNewPrizeLineDialogEnabled. It returns false when no collection is flagged or the
	/// prefab is not set. The first item prefab is passed as DisplayObjectPrefab, so that
	/// collection's ItemPrefabs needs at least one entry.
	/// </summary>
	public bool try_show_new_prizeline_dialog()
	{
		var new_prize_line = System.Array.Find( MonoBehaviourSingleton<CollectionsManager>.Instance.Collections,
			x => x.FeaturedNewPrizeLineDialogEnabled );

		if( new_prize_line == null )
		{
			return false;
		}
		
		if( m_new_prize_line_added_dialog_prefab == null )
		{
			return false;
		}

		var dialog_parameters = new System.Collections.Generic.Dictionary<DialogParamType, object>{
				{ DialogParamType.DisplayObjectPrefab, new_prize_line.ItemPrefabs[0].gameObject }
			};
		var go = MonoBehaviourSingleton<DialogManager>.Instance.open_from_prefab(
				m_new_prize_line_added_dialog_prefab, dialog_parameters );
		var adder = go.GetComponent<FeaturedNewPrizeLineDialog>();
		adder.set_prize_line( new_prize_line );

		return true;
	}


	/// <summary>
	/// Starts the unlock sequence with the new tier and the collection's TierLimit; names that
	/// match no collection are skipped.
	/// </summary>
	private void on_prize_bonus_level_changed_listener( string prize_line_name, int tier_before, int tier_now )
	{
		// only show when tier increases
		if( tier_before >= tier_now )
		{
			return;
		}
		
		var collection = MonoBehaviourSingleton<CollectionsManager>.Instance.find_collection_by_identifier( prize_line_name );
		
		if( collection != null )
		{
			StartCoroutine( unlocking_display_coroutine( tier_now, collection.TierLimit ) );
		}
	}


	/// <summary>
	/// With the default delays, the prizes screen opens at 0.45 s, the popup at 0.8 s and the sound
	/// at 1.05 s, and the sequence ends at 1.7 s. On iPhone these times are 1.75 s, 3.0 s, 4.13 s
	/// and 6.68 s.
	/// </summary>
	private IEnumerator unlocking_display_coroutine( int tier, int tier_limit )
	{
		if( Platforms.platform == Platform.iPhone )
		{
			yield return new WaitForSeconds( REWARD_UNLOCK_DELAY_IPHONE );
		}
		else
		{
			yield return new WaitForSeconds( REWARD_UNLOCK_DELAY_DEFAULT );
		}
		
		// The prizes screen opens only when redirects aren't suppressed and no mini game,
		// scratch-off or seasonal reward game is showing; the popup and sound follow either way.
		if( !IgnorePlayerRedirects
			&& !MonoBehaviourSingleton<MiniGameManager>.Instance.IsMiniGameShowing
			&& !ScratchOffManager.IsGameShowing
			&& !MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsRewardMiniGameActive
		)
		{
			MonoBehaviourSingleton<Menus>.Instance.open_prizes_screen();
		}

		if( Platforms.platform == Platform.iPhone )
		{
			yield return new WaitForSeconds( REWARD_UNLOCKED_POPUP_DELAY_IPHONE );
		}
		else
		{
			yield return new WaitForSeconds( REWARD_UNLOCKED_POPUP_DELAY_DEFAULT );
		}

		// Example: tier 2 with a limit of 5 gives "Tier 2 of 5 unlocked!"; the text is set before
		// the popup keyed TIER_GAINED_POPUP is requested.
		RewardUnlockedPopupText = "Tier " + tier.ToString() + " of " + tier_limit.ToString() + " unlocked!";
		MonoBehaviourSingleton<PopupManager>.Instance.request_popup( false, PopupManager.PopupLocations.Center, TIER_GAINED_POPUP, "Generic" );

		if( Platforms.platform == Platform.iPhone )
		{
			yield return new WaitForSeconds( REWARD_UNLOCKED_SOUND_FX_DELAY_IPHONE );
		}
		else
		{
			yield return new WaitForSeconds( REWARD_UNLOCKED_SOUND_FX_DELAY_DEFAULT );
		}

		MonoBehaviourSingleton<Sound>.Instance.play_sfx( Sound.SoundFX.CollectionUnlocked );
		
		if( Platforms.platform == Platform.iPhone )
		{
			yield return new WaitForSeconds( REWARD_UNLOCKED_TIER_SWITCH_DELAY_IPHONE );
		}
		else
		{
			yield return new WaitForSeconds( REWARD_UNLOCKED_TIER_SWITCH_DELAY_DEFAULT );
		}
		
		yield return new WaitForSeconds( REWARD_UNLOCKED_FINAL_DELAY );
	}
}
