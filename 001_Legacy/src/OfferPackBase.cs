/*
 * Base behaviour for a time-limited purchasable pack: it stores its activation state, decides when
 * it may activate, shows its remaining time and price, and grants its currency after purchase.
 * init subscribes to resume events, calls load to restore StartDate, ExpireDate, the active flag
 * and the counters from per-pack keys, then resolves the store offers when the purchase system is
 * ready. Amounts, names, duration and the enabled flag are read from ABVariables through the
 * serialized ids on every access, so they can change between calls. activate moves StartDate from
 * the default value to now and counts it, while deactivate keeps StartDate and stamps ExpireDate
 * once, so the base readiness check fails until reset clears StartDate. Static helpers compute
 * weekend windows bounded by a Friday start hour and a Monday end hour.
 */
using System;
using UnityEngine;

public abstract class OfferPackBase : MonoBehaviour
{
	/// <summary>
	/// Each key is formatted with m_save_key, so two packs sharing a save key read and write the
	/// same saved values.
	/// </summary>
	private const string START_DATE_SAVE_KEY = "OfferPackManager::{0}::StartDate";
	private const string EXPIRE_DATE_SAVE_KEY = "OfferPackManager::{0}::ExpireDate";
	private const string IS_OFFER_ACTIVE_START_DATE_SAVE_KEY = "OfferPackManager::{0}::IsOfferActive";
	private const string TIMES_ACTIVATED_KEY = "OfferPackManager::{0}::TimesActivated";
	private const string TIMES_PURCHASED_KEY = "OfferPackManager::{0}::TimesPurchased";

	[SerializeField] protected string m_save_key;
	[SerializeField] string m_title;

	/// <summary>
	/// An empty array means the pack has no dependency; otherwise IsPackDependancyMet needs one
	/// listed pack that has run and ended.
	/// </summary>
	[SerializeField] OfferPackBase[] m_activate_on_any_dependant_pack;
    [SerializeField] ConversionCheck m_conversion_check = ConversionCheck.None;

    [SerializeField] string m_primary_currency_leanplum_id;
	[SerializeField] string m_premium_currency_leanplum_id;
	[SerializeField] string m_secondary_currency_leanplum_id;
	[SerializeField] string m_offer_name_leanplum_id;
	[SerializeField] string m_decoy_offer_name_leanplum_id;
	[SerializeField] string m_offer_value_text_leanplum_id;
	[SerializeField] string m_offer_text_leanplum_id;
	[SerializeField] string m_offer_duration_hours_leanplum_id;
	[SerializeField] string m_offer_pack_enabled_leanplum_id;
	[SerializeField] bool m_use_larger_icons = true;
	[SerializeField] bool m_deactivate_on_purchase = true;
	[SerializeField] bool m_can_show_dialog = true;
	[SerializeField] bool m_can_show_placement_out_of_coins = true;
	[SerializeField] bool m_can_use_decoy_offer = true;
    [SerializeField] bool m_can_show_during_onboarding = true;

	IAPOffer m_iap_offer = null;
	IAPOffer m_decoy_iap_offer = null;
	/// <summary>
	/// Set to a future time by ForceActivate and cleared back to default by activate.
	/// </summary>
	protected DateTime m_debug_next_activation = default(DateTime);
	/// <summary>
	/// Static, so a subscriber hears awards from every pack; raised at the end of award_product.
	/// </summary>
	public static event Action on_offer_awarded_event;

	#region Properties
	public string Status { get; private set; }
	public bool HasShownPlacementOutOfCoin { get; set; }

	public int TimesActivated { get; private set; }
	public int TimesPurchased { get; private set; }
	public DateTime StartDate { get; private set; }
	public DateTime ExpireDate { get; private set; }
	public bool IsOfferActive { get; set; }
	public bool DeactivateOnPurchase { get { return m_deactivate_on_purchase; } }
	public bool UseLargerIcons { get { return m_use_larger_icons; } }
	public virtual string Title { get { return m_title; } }
	public virtual string[] RequirementsDebugInfo { get { return new string[] { "None" }; } }

	/// <summary>
	/// True both for a fresh pack and after reset, since both leave StartDate at its default.
	/// </summary>
	public bool IsWaitingForActivation { get { return StartDate == default( DateTime ); } }
	/// <summary>
	/// Uses local time. With StartDate 10:00 and a 24 h duration this turns true after 10:00 the
	/// next day; for a waiting pack StartDate is the default, so it is true for any ordinary
	/// duration.
	/// </summary>
	public bool IsTimerExpired { get { return StartDate + DefaultDuration < System.DateTime.Now; } }
	public virtual bool CanShowDialog { get { return m_can_show_dialog; } }

    /// <summary>
    /// Gives only the first listed pack, or null when the list is empty.
    /// </summary>
    protected OfferPackBase FirstDependantPack
    {
        get
        {
            if( m_activate_on_any_dependant_pack.Length > 0 ) { return m_activate_on_any_dependant_pack[ 0 ]; }

            return null;
        }
    }

    public virtual bool CanShowPlacementOutOfCoins
    {
        get
        {
            // The placement is offered once per session, because a new-session resume clears
            // HasShownPlacementOutOfCoin. An active pack qualifies at once; an inactive one only
            // if it could activate now.
            if( !m_can_show_placement_out_of_coins || HasShownPlacementOutOfCoin ) return false;
            if( IsOfferActive ) return true;

            return IsActivationRequirementMet;
        }
    }

    public bool CanUseDecoyOffer { get { return m_can_use_decoy_offer; } }
    protected bool IsConversionRequirementMet
    {
        get
        {
            // NotConverted needs zero lifetime purchases, Converted needs at least one, and None
            // always passes.
            return
                m_conversion_check == ConversionCheck.None ||
                ( m_conversion_check == ConversionCheck.NotConverted && Statistics.PurchasesCompletedLifetime == 0 ) ||
                ( m_conversion_check == ConversionCheck.Converted    && Statistics.PurchasesCompletedLifetime > 0 );
        }
    }

    protected bool IsReadyRequirementMet
    {
        get
        {
            // All four must hold; IsWaitingForActivation makes a pack that already has a StartDate
            // fail until reset.
            return
                IsEnabled &&
                IsWaitingForActivation &&
                IsPackDependancyMet &&
                IsConversionRequirementMet;
        }
    }

    public virtual bool IsActivationRequirementMet
    {
        get
        {
            // Besides readiness, the store must accept purchases, onboarding must allow it, and
            // another pack already activated this session blocks this one.
            return
                IsReadyRequirementMet &&
                IAPManager.Instance.ReadyForPurchases &&
                IsOnBoardingRequirementMet &&
                ( MonoBehaviourSingleton<OfferPackManager>.Instance.ActivatedOfferThisSession == null || MonoBehaviourSingleton<OfferPackManager>.Instance.ActivatedOfferThisSession == this );
        }
    }

    public bool IsOnBoardingRequirementMet
    {
        get
        {
            // Passes when the pack may show during onboarding, or when onboarding has reached
            // Converted or PostThirdCycle.
            return m_can_show_during_onboarding ||
                MonoBehaviourSingleton<ShopSaleManager>.Instance.CurrentOnBoardState == ShopSaleManager.OnBoardingState.Converted ||
                MonoBehaviourSingleton<ShopSaleManager>.Instance.CurrentOnBoardState == ShopSaleManager.OnBoardingState.PostThirdCycle;
        }
    }

	public bool IsPackDependancyMet
	{
		get{
			if( m_activate_on_any_dependant_pack.Length == 0 ) return true;

			foreach( var p in m_activate_on_any_dependant_pack ) {
				// A listed pack counts when it has a StartDate and is no longer active, meaning it
				// ran and ended.
				if( !p.IsWaitingForActivation && !p.IsOfferActive ) return true;
			}
			return false;
		}
	}
	public int PrimaryCurrency { get { return ABVariables.get_int( m_primary_currency_leanplum_id ); } }
	public int PremiumCurrency { get { return ABVariables.get_int( m_premium_currency_leanplum_id ); } }
	public int SecondaryCurrency
	{
		get
		{
			// A missing id gives 0, which also makes award_product skip the secondary award.
			if( !string.IsNullOrEmpty( m_secondary_currency_leanplum_id ) ) {
				return ABVariables.get_int( m_secondary_currency_leanplum_id );
			}

			return 0;
		}
	}

	/// <summary>
	/// Both price strings stay empty until update_iap_offers finds matching offers.
	/// </summary>
	public string StrikeThroughPriceText { get { return m_decoy_iap_offer != null ? m_decoy_iap_offer.Price : string.Empty; } }
	public string PriceText { get { return m_iap_offer != null ? m_iap_offer.Price : string.Empty; } }
	public string OfferValueText { get { return ABVariables.get_string( m_offer_value_text_leanplum_id ); } }
	public string OfferText { get { return ABVariables.get_string( m_offer_text_leanplum_id ); } }
	public virtual string TimeRemainingText
	{
		get
		{
			// With a 24 h duration, a start 1 h 30 min 15 s ago gives 22:29:45, and a start 30 h
			// ago leaves the remaining time at zero, giving 00:00:00. Hours are floored from
			// TotalHours, so a 48 h duration shows 47 instead of wrapping at 24.
			var offer_time_played = System.DateTime.Now - StartDate;
			var time_remaining = TimeSpan.Zero;

			if( offer_time_played <= DefaultDuration ) {
				time_remaining = DefaultDuration - offer_time_played;
			}

			return string.Format("{0:00}:{1:00}:{2:00}", System.Math.Floor( time_remaining.TotalHours ), time_remaining.Minutes, time_remaining.Seconds);
		}
	}
	public string OfferName
	{
	    get
	    {
            // If the lookup throws, the exception is logged and a fixed fallback name is returned,
            // so offer lookups and award labels still get a name.
            try
		    {
				return ABVariables.get_string( m_offer_name_leanplum_id );
		    }
		    catch (Exception e)
		    {
                Debug.LogException(e);
                return "coinpouch2";
        }
	    }
	}
	public string DecoyOfferName
	{
		get
		{
			return ABVariables.get_string( m_decoy_offer_name_leanplum_id );
		}
	}

	/// <summary>
	/// The duration is read in hours as a float, so 1.5 gives 90 minutes.
	/// </summary>
	public virtual TimeSpan DefaultDuration { get { return TimeSpan.FromHours( (double)ABVariables.get_float( m_offer_duration_hours_leanplum_id ) ); } }
	public virtual DateTime NextActivationDate { get { return default( DateTime ); } }
	public virtual bool IsEnabled { get { return ABVariables.get_bool( m_offer_pack_enabled_leanplum_id ); } }
	#endregion

	/// <summary>
	/// Calls are removed unless DEBUG or UNITY_EDITOR is defined, so in other builds Status stays
	/// null.
	/// </summary>
	[System.Diagnostics.Conditional( "DEBUG" )]
	[System.Diagnostics.Conditional( "UNITY_EDITOR" )]
	public void set_status( string s )
	{
		if( Status != null && Status.Equals( s ) ) return;
		Status = s;
	}

    #region init
    public virtual void init()
	{
		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
        load();
        // load must run before StartDate or IsOfferActive are read. Offers are resolved here only
        // in the editor or once IAPManager is initialized; otherwise update_iap_offers must run
        // later for prices and purchase to work.
        if((Application.isEditor || IAPManager.Instance.Initialized)) update_iap_offers();
    }

    /// <summary>
    /// Also removed outside DEBUG and UNITY_EDITOR builds. Stamps ExpireDate the first time an
    /// enabled, started pack is seen past its duration, and leaves IsOfferActive unchanged.
    /// </summary>
    [System.Diagnostics.Conditional( "DEBUG" )]
    [System.Diagnostics.Conditional( "UNITY_EDITOR" )]
    protected void update_status()
	{
	    if( !IsEnabled ) { return; }
	    else if( !IsWaitingForActivation )
		{
			if( IsTimerExpired )
			{
			    if( ExpireDate == default( DateTime ) ) { ExpireDate = System.DateTime.Now;  }
			}
		}
	}
	#endregion

	#region weekend
	/// <summary>
	/// The weekend spans Friday from friday_minimum_hour (only when that hour is above zero), all
	/// of Saturday and Sunday, and Monday before monday_maximum_hour. Whole hours are compared, so
	/// with a minimum of 18 Friday 17:59 is not weekend and 18:00 is.
	/// </summary>
	protected static bool is_weekend( DateTime date_to_check, float friday_minimum_hour, float monday_maximum_hour )
	{
		return (
			( date_to_check.DayOfWeek == DayOfWeek.Friday && date_to_check.Hour >= friday_minimum_hour && friday_minimum_hour > 0f ) ||
			date_to_check.DayOfWeek == DayOfWeek.Saturday ||
			date_to_check.DayOfWeek == DayOfWeek.Sunday ||
			( date_to_check.DayOfWeek == DayOfWeek.Monday && date_to_check.Hour < monday_maximum_hour )
		);
	}

	protected static bool is_first_weekend_of_month( DateTime date_to_check, float friday_minimum_hour, float monday_maximum_hour )
	{
		bool is_weekend_and_first_weekend;

		is_weekend_and_first_weekend = is_weekend( date_to_check, friday_minimum_hour, monday_maximum_hour );

		if( is_weekend_and_first_weekend )
		{
			// Moves the date to the Sunday of the same weekend, which counts as first when it is
			// day 1 to 7. Friday 31st becomes Sunday 2nd and counts; Saturday 7th becomes Sunday
			// 8th and does not.
			if( date_to_check.DayOfWeek == DayOfWeek.Friday )
			{
				date_to_check = date_to_check.AddDays( 2 );
			}
			else if( date_to_check.DayOfWeek == DayOfWeek.Monday )
			{
				date_to_check = date_to_check.AddDays( -1 );
			}
			else if( date_to_check.DayOfWeek == DayOfWeek.Saturday )
			{
				date_to_check = date_to_check.AddDays( 1 );
			}

			return date_to_check.Day <= 7;
		}

		return false;
	}

	protected static TimeSpan get_time_left_in_weekend( DateTime date_to_check, float friday_minimum_hour, float monday_maximum_hour )
	{
		DateTime check_against;

		// if we're not in a weekend, return 0
		if( !is_weekend( date_to_check, friday_minimum_hour, monday_maximum_hour ) || date_to_check == default( DateTime ) ) return TimeSpan.Zero;

		// get the weekend that we're checking against.
		check_against = get_end_of_current_or_next_weekend( date_to_check, monday_maximum_hour );

		// Saturday 12:00 with a Monday end hour of 6 ends at Monday 06:00, giving 42 hours.
		return check_against - date_to_check;
	}
	#endregion

	#region display
	public virtual void save()
	{
        // StartDate is always written, even at its default; ExpireDate is written only once it has
        // been stamped.
        SaveSystemHelper.set_date(string.Format(START_DATE_SAVE_KEY, m_save_key), StartDate );
	    if( ExpireDate != default( DateTime ) ) { SaveSystemHelper.set_date(string.Format( EXPIRE_DATE_SAVE_KEY, m_save_key ), ExpireDate ); }
        SaveSystemHelper.save_bool(string.Format(IS_OFFER_ACTIVE_START_DATE_SAVE_KEY, m_save_key), IsOfferActive );
        SaveSystemHelper.set_int(string.Format(TIMES_ACTIVATED_KEY, m_save_key), TimesActivated );
        SaveSystemHelper.set_int(string.Format(TIMES_PURCHASED_KEY, m_save_key), TimesPurchased );
	}
	#endregion

	public void update_iap_offers()
	{
		// Names are read again from ABVariables on each call; with decoys disabled the decoy offer
		// keeps whatever it held, null at first.
		m_iap_offer = IAPManager.Instance.get_offer_by_name( OfferName );

		if( m_can_use_decoy_offer )
		{
			m_decoy_iap_offer = IAPManager.Instance.get_offer_by_name( DecoyOfferName );
		}
	}

	public void purchase( IAPPurchaseSource purchase_source )
	{
		// Shows a message and stops when offline or when the store is not initialized; a missing
		// offer returns without a message.
		if( NetworkStateManager.isConnected == false || IAPManager.Instance.Initialized == false )
		{
			StatusMessage.show_message( "Internet Connection Required", 3f, false, false );
			return;
		}

		if( m_iap_offer == null )
		{
			return;
		}

		string purchase_source_string;

		// Purchases from the shop screen report the dialog's source instead of the enum name.
		if( purchase_source == IAPPurchaseSource.ShopScreen )
		{
			purchase_source_string = DialogShop.Source.ToString();
		}
		else
		{
			purchase_source_string = purchase_source.ToString();
		}

		MonoBehaviourSingleton<ShopManager>.Instance.attempt_purchase( m_iap_offer, purchase_source_string );
	}

	#region lifetime
	protected virtual void load()
	{
	    StartDate = SaveSystemHelper.get_date(string.Format(START_DATE_SAVE_KEY, m_save_key), default( DateTime ) );
	    ExpireDate = SaveSystemHelper.get_date(string.Format(EXPIRE_DATE_SAVE_KEY, m_save_key), default( DateTime ) );
	    IsOfferActive = SaveSystemHelper.load_bool(string.Format(IS_OFFER_ACTIVE_START_DATE_SAVE_KEY, m_save_key), false );

		// A pack saved as active whose duration has since passed loads as inactive; ExpireDate is
		// not stamped here.
		if( IsOfferActive && IsTimerExpired ) IsOfferActive = false;

        TimesActivated = SaveSystemHelper.get_int(string.Format(TIMES_ACTIVATED_KEY, m_save_key), 0 );
        TimesPurchased = SaveSystemHelper.get_int(string.Format(TIMES_PURCHASED_KEY, m_save_key), 0 );
	}
	#endregion

	protected virtual void on_application_resume_listener( bool new_session_started )
	{
		// Only a new session clears the once-per-session placement flag.
		if( new_session_started ) { HasShownPlacementOutOfCoin = false; }
	}

	#region actions
	public void award_product()
	{
		// Primary and premium amounts are added even when zero, and secondary only when positive
		// and the manager has a valid secondary type. Amounts are read at award time.
		// TimesPurchased is kept only in memory until save runs.
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount( PlayerResourceType.PrimaryCurrency, PrimaryCurrency, PlayerResourceChangeType.InAppPurchase, OfferName );
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount( PlayerResourceType.PremiumCurrency, PremiumCurrency, PlayerResourceChangeType.InAppPurchase, OfferName );

		if( SecondaryCurrency > 0 && MonoBehaviourSingleton<OfferPackManager>.Instance.SecondaryCurrencyType != PlayerResourceType.Invalid ) {
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount( MonoBehaviourSingleton<OfferPackManager>.Instance.SecondaryCurrencyType, SecondaryCurrency, PlayerResourceChangeType.InAppPurchase, OfferName );
		}

        TimesPurchased++;

        // Skips the call when nothing is subscribed.
        if (on_offer_awarded_event != null)
        {
            on_offer_awarded_event();
        }
	}

    /// <summary>
    /// Clearing StartDate makes the pack wait again so readiness can pass; ExpireDate and both
    /// counters are kept.
    /// </summary>
    protected void reset() { StartDate = default( DateTime ); }

    public virtual void deactivate()
	{
		IsOfferActive = false;
	    // ExpireDate is stamped only the first time, so a later deactivate keeps the earlier time.
	    if( ExpireDate == default( DateTime ) ) ExpireDate = System.DateTime.Now;
	}

    public virtual void activate()
	{
		// On a pack that has already started, only the flag is set: StartDate and TimesActivated
		// stay, so the timer is not extended.
		if( IsWaitingForActivation ) {
			StartDate = System.DateTime.Now;
			TimesActivated++;
		}

		IsOfferActive = true;
		m_debug_next_activation = default( DateTime );
	}
	#endregion

	protected static DateTime get_end_of_current_or_next_weekend( DateTime date_to_check, float monday_maximum_hour )
	{
		DateTime result;
		int offset_to_get_to_sunday;

		result = date_to_check.Date;

		// we're at the current day, now we add to get the weekend...
		switch( result.DayOfWeek ) {
			case DayOfWeek.Monday:
				if( date_to_check > result.AddHours( monday_maximum_hour ) ) {
					offset_to_get_to_sunday = 7;
				}
				else {
					offset_to_get_to_sunday = 0;
				}
				break;
			case DayOfWeek.Tuesday:
				offset_to_get_to_sunday = 6;
				break;
			case DayOfWeek.Wednesday:
				offset_to_get_to_sunday = 5;
				break;
			case DayOfWeek.Thursday:
				offset_to_get_to_sunday = 4;
				break;
			case DayOfWeek.Friday:
				offset_to_get_to_sunday = 3;
				break;
			case DayOfWeek.Saturday:
				offset_to_get_to_sunday = 2;
				break;
			case DayOfWeek.Sunday:
				offset_to_get_to_sunday = 1;
				break;
			default:
				offset_to_get_to_sunday = 0;
				break;
		}

		result = result.AddDays( offset_to_get_to_sunday );
		result = result.AddHours( monday_maximum_hour );

		return result;
	}

	protected static DateTime get_start_of_next_weekend( DateTime date_to_check, float friday_minimum_hour )
	{
		DateTime result;
		int offset_to_get_to_saturday;

		result = date_to_check.Date;

		// we're at the current day, now we add to get the weekend...
		switch( result.DayOfWeek ) {
			case DayOfWeek.Friday:
				if( date_to_check >= result.AddHours( friday_minimum_hour ) ) {
					offset_to_get_to_saturday = 7;
				}
				else {
					offset_to_get_to_saturday = 0;
				}
				break;
			case DayOfWeek.Saturday:
				offset_to_get_to_saturday = 6;
				break;
			case DayOfWeek.Sunday:
				offset_to_get_to_saturday = 5;
				break;
			case DayOfWeek.Monday:
				offset_to_get_to_saturday = 4;
				break;
			case DayOfWeek.Tuesday:
				offset_to_get_to_saturday = 3;
				break;
			case DayOfWeek.Wednesday:
				offset_to_get_to_saturday = 2;
				break;
			case DayOfWeek.Thursday:
				offset_to_get_to_saturday = 1;
				break;
			default:
				offset_to_get_to_saturday = 0;
				break;
		}

		result = result.AddDays( offset_to_get_to_saturday );
		result = result.AddHours( friday_minimum_hour );

		return result;
	}

	#region debug
    [System.Diagnostics.Conditional("DEBUG")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public virtual void ForceActivate( float minutes )
	{
		// Only stores a target time; activate clears it.
		m_debug_next_activation = System.DateTime.Now.AddMinutes( minutes );
	}

    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public virtual void ForceExpiry( float minutes )
    {
        // Backdates StartDate so that the given minutes remain: with a 24 h duration and 10
        // minutes, StartDate becomes now minus 23 h 50 min. The shop sale end also moves, and with
        // 0 minutes the pack is deactivated at once.
        this.StartDate = DateTime.Now - DefaultDuration;
        this.StartDate = this.StartDate.AddMinutes(minutes);
        MonoBehaviourSingleton<ShopSaleManager>.Instance.DiscountSaleEndDate = System.DateTime.Now.AddMinutes(minutes);
        if (Mathf.Approximately(minutes, 0))
        {
            this.deactivate();
        }
    }

    #endregion
}
