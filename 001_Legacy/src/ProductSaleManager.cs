using UnityEngine;

/// <summary>
/// Singleton that decides whether the first or repeating second one-day coin sale is running, and
/// publishes the countdown text.
/// </summary>
public class ProductSaleManager : MonoBehaviourSingleton<ProductSaleManager>
{
    /// <summary>
    /// Both sales end this many days after activation; e.g. activated at 10:00 UTC, a sale runs
    /// until 10:00 UTC the next day.
    /// </summary>
    private const int SALE_DURATION_IN_DAYS = 1; // how long does the sale run for?

    private const string ACTIVIATION_DATE_SAVE_KEY_SUFFIX = "::ActivationDate";
    private const string START_DATE_SAVE_KEY_SUFFIX = "::StartDate";

    /// <summary>
    /// Set only by setup_coin_sale_ab_tests, so both stay 0 until init runs.
    /// </summary>
    private int s_days_until_first_sale_start = 0;
    private int s_days_until_second_sale_start = 0;

    private NamedValueString m_sale_time_remaining;

    /// <summary>
    /// MaxValue is the "no sale activated" marker used throughout; dates read from save keys
    /// default to it too.
    /// </summary>
    private System.DateTime m_curr_sale_activation_date = System.DateTime.MaxValue;

    /// <summary>
    /// Null means no debug override; true or false replaces all real sale logic in
    /// calculate_is_sale_active.
    /// </summary>
    private bool? m_is_debug_sale_active = null;

    public bool IsFirstSaleActive
    {
        get;
        private set;
    }

    public bool IsSecondSaleActive
    {
        get;
        private set;
    }

    public bool IsAnySaleActive
    {
        get
        {
            // Also true for a themed sale owned by ShopSaleManager, so this can be true while both
            // local flags are false.
            return (IsFirstSaleActive || IsSecondSaleActive || MonoBehaviourSingleton<ShopSaleManager>.Instance.IsThemedSaleActive || (m_is_debug_sale_active ?? false));
        }
    }

    public System.DateTime CurrSaleActivationDate
    {
        get { return m_curr_sale_activation_date; }
        private set { m_curr_sale_activation_date = value; }
    }

    public string SaleTimeRemaining
    {
        get
        {
            // Reading this property refreshes the countdown first, and may trigger process_sales
            // if the sale has run out.
            update_time_remaining_on_sale();
            return m_sale_time_remaining.Value;
        }
        private set { m_sale_time_remaining.Value = value; }
    }

    private void Awake()
    {
        Instance = this;
    }

    public void init()
    {
        // Must run before SaleTimeRemaining is read or set, since both go through this registry
        // value.
        m_sale_time_remaining = NamedValueRegistry.Root.set_string("ProductSaleManager.SaleTimeRemaining", string.Empty);

        setup_coin_sale_ab_tests();

        SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
    }

    private void setup_coin_sale_ab_tests()
    {
        // Delay in days before the first sale: variant 0 gives 1 day, variant 1 gives 3.
        var first_sale_days_until_start_test = new MultivariativeTest<int>(
            0, // 0 means it's ON by default
            "FirstSale",
            "AB::IAP::FirstSale",
            new VariativeCase<int>[]
            {
                new VariativeCase<int>("1Day", 0, 1),
                new VariativeCase<int>("3Days", 1, 3)
            },
            true
            );
        s_days_until_first_sale_start = first_sale_days_until_start_test.Value;

        // Days to wait after one second sale ends before the next begins: 5 or 12.
        var second_sale_days_until_start_test = new MultivariativeTest<int>(
            0, // 0 means it's ON by default
            "SecondSale",
            "AB::IAP::SecondSale",
            new VariativeCase<int>[]
            {
                new VariativeCase<int>("5Days", 0, 5),
                new VariativeCase<int>("12Days", 1, 12)
            },
            true
            );
        s_days_until_second_sale_start = second_sale_days_until_start_test.Value;
    }

    private void on_application_resume_listener(bool new_session_started)
    {
        // Resuming may cross a sale boundary, so sales are re-evaluated on every resume.
        IAPManager.Instance.process_sales();
    }    

    // returns whether or not there's a sale going (if sale logic for existing sales should be overridden)
    public bool try_to_execute_sales_logic()
    {
        // An active sale replaces the new-session interstitial; the shop opens instead.
        if (IsAnySaleActive)
        {
            DialogShop.open_shop("AutoOpen");
            return true;
        }
        // only if there is not a sale going on do we show coin dozer interstitial
        else
        {
            MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.show_new_session_interstitial();
        }

        return false;
    }    

    private string create_activation_save_key(GameSaveKeys.Ids id)
    {
        return GameSaveKeys.get_save_key(id) + ACTIVIATION_DATE_SAVE_KEY_SUFFIX;
    }

    private string create_start_save_key(GameSaveKeys.Ids id)
    {
        return GameSaveKeys.get_save_key(id) + START_DATE_SAVE_KEY_SUFFIX;
    }

    // DO NOT CALL THIS METHOD UNLESS ITS THE IAP MANAGER IS CALLING IT
    public bool calculate_is_sale_active()
    {
        if (m_is_debug_sale_active.HasValue)
        {
            return m_is_debug_sale_active.Value;
        }

        if (!ABVariables.OLD_SHOP_SALES_ENABLED.Value)
        {
            return false;
        }

        string curr_activation_date_key1 = create_activation_save_key(GameSaveKeys.Ids.PrimaryCoinSale);
        string start_date_key1 = create_start_save_key(GameSaveKeys.Ids.PrimaryCoinSale);

        string curr_activation_date_key2 = create_activation_save_key(GameSaveKeys.Ids.SecondaryCoinSale);
        string start_date_key2 = create_start_save_key(GameSaveKeys.Ids.SecondaryCoinSale);

        System.DateTime utc_now = System.DateTime.UtcNow;

        System.DateTime first_start_date = TimeUtility.get_date_from_key(start_date_key1, System.DateTime.MaxValue);
        System.DateTime second_start_date = TimeUtility.get_date_from_key(start_date_key2, System.DateTime.MaxValue);

        // handling data corruption (this can happen if there was a Unity data migration that didn't go well)
        if (StateScript.IsNewPlayer || sGame.IsNewVersion) // if this is their first open ever (or only 1 time per new version of C&F is sufficient)
        {
            // Only schedules the first sale once; an existing start date is never moved, even
            // across new versions.
            if (!TimeUtility.has_date_with_key(start_date_key1)) // and the first sale has never been activated (ever)
            {
                // start counting down the first day...
                TimeUtility.save_date_with_key(start_date_key1, utc_now.Add(new System.TimeSpan(s_days_until_first_sale_start, 0, 0, 0)));
            }
        }

        // don't go forward until the FTUE tutorial is done
        if (!MonoBehaviourSingleton<TutorialPopup>.Instance.IsFTUETutorialDone)
        {
            // The first sale's start date may already have been saved above, so the delay counts
            // from first open, not from tutorial completion.
            return false;
        }

        System.DateTime first_start_date_reloaded = TimeUtility.get_date_from_key(start_date_key1, System.DateTime.MaxValue);

        // first sale date...
        System.DateTime first_activation_date = TimeUtility.get_date_from_key(curr_activation_date_key1, System.DateTime.MaxValue);

        // Cleared before evaluating so a finished sale never leaves a stale flag set.
        IsFirstSaleActive = false;
        IsSecondSaleActive = false;

        // have we activated the first sale?
        if (first_activation_date == System.DateTime.MaxValue)
        {
            // has the waiting period expired?
            if (first_start_date_reloaded > utc_now)
            {
                // Still inside the delay; with no saved start date this is MaxValue and the first
                // sale never starts.
                return false;
            }

            // day 0 of first sale (activation date of first sale - same as day when user opened their first session):
            first_activation_date = utc_now;
            // Activation is stamped on the first check after the delay, so the 24 hours count from
            // when the player is seen, not from the start date.
            TimeUtility.save_date_with_key(curr_activation_date_key1, first_activation_date);

            // first sale is now active beginning today:
            IsFirstSaleActive = true;
            CurrSaleActivationDate = first_activation_date;
            return true;
        }

        // first sale expiration date:
        System.DateTime first_end_date = first_activation_date.Add(new System.TimeSpan(SALE_DURATION_IN_DAYS, 0, 0, 0));
        // Strictly past the end; at exactly the end instant the first sale still counts as
        // running.
        bool first_sale_complete = first_end_date < utc_now;

        // check if it's been 24 hours since activation
        IsFirstSaleActive = first_activation_date <= utc_now && !first_sale_complete;

        // if the first sale is still going, return it
        if (IsFirstSaleActive)
        {
            CurrSaleActivationDate = first_activation_date;
            return IsFirstSaleActive;
        }

        // second sale start date:
        System.DateTime second_start_date_reloaded = TimeUtility.get_date_from_key(start_date_key2, System.DateTime.MaxValue);
        // second sale date...
        System.DateTime second_activation_date = TimeUtility.get_date_from_key(curr_activation_date_key2, System.DateTime.MaxValue);

        // second sale expiration date:
        System.DateTime second_end_date = System.DateTime.MaxValue;

        // set up the second sale start timer if it hasn't already been done
        // this could happen if the user quits mid-first-sale
        if (second_start_date_reloaded == System.DateTime.MaxValue)
        {
            // Example: first sale ended day 2, 5-day delay, so the second sale may start on day 7.
            second_start_date_reloaded = first_end_date.Add(new System.TimeSpan(s_days_until_second_sale_start, 0, 0, 0));

            // user gets a grace period after the first sale before launching
            TimeUtility.save_date_with_key(start_date_key2, second_start_date_reloaded);
        }

        // check if the second sale is active
        if (second_activation_date != System.DateTime.MaxValue)
        {
            second_end_date = second_activation_date.Add(new System.TimeSpan(SALE_DURATION_IN_DAYS, 0, 0, 0));

            // Inclusive end, matching the first sale's boundary handling.
            if (second_end_date >= utc_now)
            {
                IsSecondSaleActive = true;
                CurrSaleActivationDate = second_activation_date;
                return true;
            }
            // else empty out the date so we can start the timer again
            else
            {
                // Clearing the activation date lets the launch check below start the next cycle
                // once its start date passes.
                second_activation_date = System.DateTime.MaxValue;
                TimeUtility.save_date_with_key(curr_activation_date_key2, second_activation_date);
            }
        }

        // check if we should launch the second sale
        if (second_start_date_reloaded <= utc_now && second_activation_date == System.DateTime.MaxValue)
        {
            // the new second sale start date:
            second_activation_date = utc_now;
            second_end_date = second_activation_date.Add(new System.TimeSpan(SALE_DURATION_IN_DAYS, 0, 0, 0));

            // day 0 of second sale (activation date of second sale is just when they notice it)
            TimeUtility.save_date_with_key(curr_activation_date_key2, second_activation_date);

            // when the second sale's over the user will get it again after the waiting period
            second_start_date_reloaded = second_end_date.Add(new System.TimeSpan(s_days_until_second_sale_start, 0, 0, 0));

            // The next cycle is scheduled now, at launch, so the start key always points at the
            // following sale while one runs.
            TimeUtility.save_date_with_key(start_date_key2, second_start_date_reloaded);

            IsSecondSaleActive = true;
            CurrSaleActivationDate = second_activation_date;
            return true;
        }

        return false;
    }

    public void update_time_remaining_on_sale()
    {
        if (!IsAnySaleActive)
        {
            return;
        }

        System.TimeSpan time_remaining;

        if (MonoBehaviourSingleton<ShopSaleManager>.Instance.IsThemedSaleActive)
        {
            time_remaining = MonoBehaviourSingleton<ShopSaleManager>.Instance.SaleTimeRemaining;
        }
        else
        {
            System.DateTime current_time = System.DateTime.UtcNow;
            // Counts from CurrSaleActivationDate, so it relies on calculate_is_sale_active having
            // set it for the current sale.
            time_remaining = CurrSaleActivationDate.Add(new System.TimeSpan(SALE_DURATION_IN_DAYS, 0, 0, 0)) - current_time; // sale end - curr time

            if (time_remaining < System.TimeSpan.Zero)
            {
                time_remaining = System.TimeSpan.Zero;
                // Time ran out, so sales are recomputed to turn this one off.
                IAPManager.Instance.process_sales();
            }
        }

        // Hours are floored from TotalHours so durations over a day show e.g. "25:03:09" instead
        // of wrapping.
        SaleTimeRemaining = string.Format("{0:00}:{1:00}:{2:00}", System.Math.Floor(time_remaining.TotalHours), time_remaining.Minutes, time_remaining.Seconds);
    }

    /// <summary>
    /// Calls are stripped from builds without DEBUG or UNITY_EDITOR.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void debug_force_activate_sale()
    {
        m_is_debug_sale_active = true;
        // Gives the countdown a full day from now.
        CurrSaleActivationDate = System.DateTime.UtcNow;
        IAPManager.Instance.process_sales();
    }

    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void debug_force_deactivate_sale()
    {
        m_is_debug_sale_active = false;
        IAPManager.Instance.process_sales();
    }
}
