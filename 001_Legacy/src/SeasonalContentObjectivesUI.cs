/*
 * Drives the seasonal objectives screen. It lists the current event's tiers in a scrolling view,
 * shows a how-to-earn overlay, sells the seasonal prize and closes itself once a claim reaches the
 * event's claim limit. Buttons reach it through string-keyed callbacks registered in Awake.
 * Overlay and tutorial state is exposed through named booleans, and tier widgets report claims
 * through a static event held from Awake to OnDestroy.
 */
using UnityEngine;

public class SeasonalContentObjectivesUI : ScreenScrollable 
{
	private const string SCREEN_IDENTIFIER = "SeasonalContentObjectives";
	/// <summary>
	/// Set once the overlay has been opened, so the tutorial highlight stays hidden in later
	/// sessions.
	/// </summary>
	private const string HOW_TO_EARN_FTUE_COMPLETED_SAVE_KEY = "SeasonalContentObjectivesUI.HowToEarnFTUECompleted";

	#region Public Data

	#endregion

	#region Private Data

	[SerializeField] private ResourceLoader m_how_to_earn_resource_loader = null;
	/// <summary>
	/// Holds the loaded overlay while it is open, and also guards against loading a second copy.
	/// </summary>
	private GameObject m_how_to_earn_overlay = null;

	private NamedValueBool m_how_to_earn_visible = null;
	private NamedValueBool m_how_to_earn_ftue_visible = null;

	#endregion

	protected override void Awake()
	{
		base.Awake();
		
		DefaultCallbackRegistry.Instance.register_callback( "SeasonalContentObjectivesUI.on_back_pressed_receiver", new CallbackRegistryDelegate( on_back_pressed_receiver ) );
		DefaultCallbackRegistry.Instance.register_callback( "SeasonalContentObjectivesUI.on_how_to_earn_back_pressed_receiver", new CallbackRegistryDelegate( on_how_to_earn_back_pressed_receiver ) );
		DefaultCallbackRegistry.Instance.register_callback( "SeasonalContentObjectivesUI.on_spawn_seasonal_prize_pressed_receiver", new CallbackRegistryDelegate( on_spawn_seasonal_prize_pressed_receiver ) );
		DefaultCallbackRegistry.Instance.register_callback( "SeasonalContentObjectivesUI.on_how_to_earn_pressed_receiver", new CallbackRegistryDelegate( on_how_to_earn_pressed_receiver ) );

		m_how_to_earn_visible = NamedValueRegistry.Root.set_bool( "SeasonalContentObjectivesUI.HowToEarnVisible", false );

		bool how_to_earn_ftue_completed = SaveSystemHelper.load_bool( HOW_TO_EARN_FTUE_COMPLETED_SAVE_KEY, false );
		// Visibility is the inverse of the saved flag, so a save without the flag shows the
		// tutorial highlight.
		m_how_to_earn_ftue_visible = NamedValueRegistry.Root.set_bool( "SeasonalContentObjectivesUI.HowToEarnFTUEVisible", !how_to_earn_ftue_completed );

		// The event is static, so without the matching removal in OnDestroy this handler would
		// keep being called after the screen is destroyed.
		WidgetSeasonalContentObjectiveTier.on_claim_pressed_event += on_claim_pressed_listener;

		// fetch_data reads CurrentSeasonalContent.Tiers, so an event must already be current when
		// this screen awakes.
		m_scrollable_base.rebuild( fetch_data() );
	}

	//
	// Event Handlers
	//

	void on_back_pressed_receiver( int index_in, GameObject object_in )
	{
		MonoBehaviourSingleton<DialogManager>.Instance.close( gameObject );
	}
	
	void on_how_to_earn_pressed_receiver( int index_in, GameObject object_in )
	{
		// The overlay only opens while the event is in its active phase; presses in other phases
		// are ignored.
		if( MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentPhase != SeasonalContentManager.SeasonalContentPhase.Active )
		{
			return;
		}
		
		if( m_how_to_earn_overlay != null )
		{
			return;
		}
		
		// The first opening clears and saves the tutorial flag, so it is not shown again.
		if( m_how_to_earn_ftue_visible.Value == true )
		{
			m_how_to_earn_ftue_visible.Value = false;
			SaveSystemHelper.save_bool( HOW_TO_EARN_FTUE_COMPLETED_SAVE_KEY, true );
		}
		
		// The listener lets the hardware back button close the overlay, and it removes itself when
		// the overlay closes.
		MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.on_hardware_back_button_up_event += on_how_to_earn_back_pressed_listener;
		m_how_to_earn_overlay = m_how_to_earn_resource_loader.load();
		m_how_to_earn_visible.Value = true;
	}

	private void on_how_to_earn_back_pressed_receiver( int index_in, GameObject object_in )
	{
		on_how_to_earn_back_pressed_listener();
	}
	
	private void on_how_to_earn_back_pressed_listener()
	{
		MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.on_hardware_back_button_up_event -= on_how_to_earn_back_pressed_listener;
		
		if( m_how_to_earn_overlay == null )
		{
			return;
		}
		
		// The field is not reset to null; Unity's == null reports the destroyed object as null,
		// which lets a later how-to-earn press open the overlay again.
		GameObject.Destroy( m_how_to_earn_overlay );
		m_how_to_earn_visible.Value = false;
	}

	private void on_spawn_seasonal_prize_pressed_receiver( int index_in, GameObject object_in )
	{
		// A failed purchase shows the premium shortage dialog with the item's cost and keeps the
		// screen open; a successful one closes the screen.
		if( !MonoBehaviourSingleton<BonusItemsManager>.Instance.purchase_item( "SeasonalPrize", SCREEN_IDENTIFIER ) )
		{
			PremiumItem prize_data = MonoBehaviourSingleton<BonusItemsManager>.Instance.get_item( "SeasonalPrize" );
			MonoBehaviourSingleton<NotEnoughCurrencyDialogManager>.Instance.open_not_enough_currency_dialog( NotEnoughCurrencyDialogManager.CurrencyType.Premium, "SeasonalPrize", prize_data.PremiumCurrencyCost );
			return;
		}
		
		MonoBehaviourSingleton<DialogManager>.Instance.close( gameObject );
	}
	
	private void on_claim_pressed_listener()
	{
		// Tier widgets raise this after each claim, and the screen closes itself once the event's
		// claim limit is reached.
		if( MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent != null && MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent.IsMaxClaimLimitReached == true )
		{
			MonoBehaviourSingleton<DialogManager>.Instance.close( gameObject );
		}
	}
	
	//
	// ScreenScrollable implementation
	//
	
	protected override ISortable[] fetch_data()
	{
		SeasonalContentObjectiveTier[] tiers = MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent.Tiers;
		// A tier's weight is the highest point requirement among its objectives.
		SortingHelper.sort<SeasonalContentObjectiveTier>( tiers, SortType.Weight, true );
		return tiers;
	}

	void OnEnable()
	{
		GameHelper.wait_to_call( this, () =>
		{
			m_scrollable_base.snap_to_data( get_first_unclaimed_tier() );
		});
	}

	private SeasonalContentObjectiveTier get_first_unclaimed_tier()
	{
		ISortable[] data = m_scrollable_base.Data;
		
		if( data == null )
		{
			return null;
		}
			
		for( int i = 0; i < data.Length; ++i )
		{
			SeasonalContentObjectiveTier tier = data[i] as SeasonalContentObjectiveTier;

			if( tier == null )
			{
				continue;
			}
			
			// Only HasBeenRewarded is checked, so a tier with a pending claim still counts as
			// unclaimed; the result is null when there is no data or every tier is rewarded.
			if( tier.HasBeenRewarded == false )
			{
				return tier;
			}
		}
		
		return null; 
	}

	//
	// MonoBehaviour Methods
	//

	void OnDestroy()
	{
		WidgetSeasonalContentObjectiveTier.on_claim_pressed_event -= on_claim_pressed_listener;
	}
}
