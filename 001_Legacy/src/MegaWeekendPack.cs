/*
 * Weekend offer pack that can activate only on the first weekend of the month and outside any
 * seasonal shop sale. The weekend runs from a configurable Friday hour to a configurable Monday
 * hour. NextActivationDate predicts the next weekend start when those conditions will hold then,
 * and returns a default DateTime otherwise. The duration is the weekend time left from StartDate;
 * it is computed at init and on activation and reported as zero while the pack is waiting.
 */
using UnityEngine;
using System;

public class MegaWeekendPack : OfferPackBase
{
    // properties //////
    public override bool IsActivationRequirementMet
    {
        get 
        {
            // The sale check covers the span from now to the end of the current or next weekend,
            // not just the present moment.
            DateTime end_of_cur_or_next_weekend = get_end_of_current_or_next_weekend(DateTime.Now, m_requirement_monday_maximum_hour);

            return base.IsActivationRequirementMet &&
                   !ShopSaleManager.Instance.is_during_seasonal_sale(DateTime.Now, end_of_cur_or_next_weekend) &&
                   is_first_weekend_of_month(DateTime.Now, m_requirement_friday_minimum_hour, m_requirement_monday_maximum_hour);
        }
    }

    public override string[] RequirementsDebugInfo
    {
        get
        {
            DateTime end_of_cur_or_next_weekend = get_end_of_current_or_next_weekend(DateTime.Now, m_requirement_monday_maximum_hour);

            return new string[]
            {
                string.Format("NoThemeSale: {0}", !ShopSaleManager.Instance.is_during_seasonal_sale(DateTime.Now, end_of_cur_or_next_weekend) ? "T" : "F"),
                string.Format("1st Weekend: {0}", is_first_weekend_of_month(DateTime.Now, m_requirement_friday_minimum_hour, m_requirement_monday_maximum_hour) ? "T" : "F")
            };
        }
    }
    
    // members ///////
    private TimeSpan m_time_left_in_weekend = TimeSpan.Zero;

    // Editor Fields ///////
    [SerializeField]
    [Tooltip("When does game consider the weekend has started?")]
    private float m_requirement_friday_minimum_hour = 17.0f; // 5pm

    [SerializeField]
    [Tooltip("When does game consider the weekend has ended?")]
    private float m_requirement_monday_maximum_hour = 6.0f;  // 6am

    // methods //////
    public override void init()
    {
        base.init();

        if (!IsWaitingForActivation && IsTimerExpired)
        {
            reset();
        }

        // The weekend time left is computed after the expiry check, from StartDate and both hour
        // limits. DefaultDuration ignores it while the pack waits for activation.
        m_time_left_in_weekend = get_time_left_in_weekend(StartDate, m_requirement_friday_minimum_hour, m_requirement_monday_maximum_hour);
    }

    public override TimeSpan DefaultDuration
    {
        get
        {
            if (IsWaitingForActivation)
            {
                return TimeSpan.Zero;
            }
            else
            {
                return m_time_left_in_weekend;
            }
        }
    }

    public override System.DateTime NextActivationDate
    { 
        get 
        { 
            // Determine start of next weekend to start this offer (Default to tonight)
            DateTime cur_start_of_weekend = get_start_of_next_weekend(DateTime.Now, m_requirement_friday_minimum_hour);
            // The end is derived from the predicted start rather than from now, so the sale check
            // spans that whole upcoming weekend.
            DateTime cur_end_of_weekend   = get_end_of_current_or_next_weekend(cur_start_of_weekend, m_requirement_monday_maximum_hour);

            // Unlike IsActivationRequirementMet, this uses IsReadyRequirementMet and tests the
            // predicted weekend instead of the present moment.
            if (IsReadyRequirementMet &&
                !ShopSaleManager.Instance.is_during_seasonal_sale(cur_start_of_weekend, cur_end_of_weekend) &&
                is_first_weekend_of_month(cur_start_of_weekend, m_requirement_friday_minimum_hour, m_requirement_monday_maximum_hour))
            {
                return cur_start_of_weekend;
            }
            else
            {
                // Callers can detect this case by comparing against default(DateTime), which
                // equals DateTime.MinValue.
                return new DateTime(); // Semi-equivalent to nullptr
            }
        }
    }

    public override void activate()
    {
        base.activate();
        // Recomputed after base.activate, so it uses StartDate as it stands once activation has
        // run.
        m_time_left_in_weekend = get_time_left_in_weekend(StartDate, m_requirement_friday_minimum_hour, m_requirement_monday_maximum_hour);
    }

    public override void deactivate()
    {
        base.deactivate();
        reset();
    }
}
