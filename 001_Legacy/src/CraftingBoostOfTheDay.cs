/*
 * Offers one rotating crafting boost at a time. The boost is a weighted random pick among the
 * CraftingBoostOfTheDayWeightedData components under this object, and is priced from its base
 * costs plus a step per paid purchase. Its fields and a countdown are published as named values.
 * init must run first, because it builds the table, the selection pool and the named values that
 * load, populate and the timers rely on. load restores or rolls the boost, end time, purchase
 * count and unpaid rewards, and save writes them back. A purchase only queues the boost;
 * give_pending_rewards pays the queue on returning to the main screen or closing the crafting
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;

public sealed class CraftingBoostOfTheDay : MonoBehaviour, IHasCraftingCost
{
    /// <summary>
    /// Raised on every purchase, paid or free, with the reward identifier and the paid count before
    /// this purchase is added, since on_purchase runs ahead of the increment; the first paid
    /// purchase of a period reports 0.
    /// </summary>
    public static event Action<string, int> on_purchase_metrics_event = null;
    public static event Action on_boost_tap_with_insufficient_resources_event = null;

    private const string DOT = ".";
    private const string CRAFTING_SYSTEM = "CraftingSystem";
    private const string BOOST_OF_THE_DAY = "BoostOfTheDay";
    private const string COMMON = "Common";
    private const string UNCOMMON = "Uncommon";
    private const string RARE = "Rare";
    private const string SUPER_RARE = "SuperRare";

    /// <summary>
    /// Keys under which init publishes the named values, all sharing one prefix, e.g.
    /// CraftingSystem.BoostOfTheDay.DisplayName.
    /// </summary>
    private const string DISPLAY_NAME = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "DisplayName";
    private const string INFO_TEXT = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "InfoText";
    private const string SPRITE_NAME = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "SpriteName";
    private const string IS_TIMED = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "IsTimed";
    private const string DISPLAY_DURATION = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "DisplayDuration";
    private const string TIME_REMAINING = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "TimeRemaining";
    private const string RARITY = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "Rarity";
    private const string PURCHASE = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "purchase";

    /// <summary>
    /// Save keys read by load and written by save; the pending list is stored as one '|'-separated
    /// string of SaveKeyPrefix values.
    /// </summary>
    private const string SAVE_KEY_END_TIME = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "EndTime";
    private const string SAVE_KEY_PURCHASE_COUNT = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "PurchaseCount";
    private const string SAVE_KEY_CURRENT_BOOST_ID = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "CurrentBoostID";
    private const string SAVE_KEY_PENDING_BOOSTS_TO_REWARD = CRAFTING_SYSTEM + DOT + BOOST_OF_THE_DAY + DOT + "PendingBoostsToReward";

    private const float TIMER_INTERVAL_FINE = 0.1f;
    private const float TIMER_INTERVAL_COARSE = 1f;

    public const int COST_ITEM_TYPES_MAX = 3;

    /// <summary>
    /// Rotation period, converted once in init; the default 24 gives 3600 * 24 = 86400 seconds.
    /// </summary>
    [SerializeField] private float m_repopulate_interval_hours = 24;
    /// <summary>
    /// Added to a tier's base cost once per paid purchase in the current period, and only for tiers
    /// whose base cost is non-zero; see refresh_cost.
    /// </summary>
    [SerializeField] private int m_cost_increment_common = 8;
    [SerializeField] private int m_cost_increment_uncommon = 4;
    [SerializeField] private int m_cost_increment_rare = 2;
    [SerializeField] private int m_cost_increment_super_rare = 1;

    /// <summary>
    /// Entry forced in by award_ftue_boost, which starts a fresh period with it and queues it for
    /// free.
    /// </summary>
    [SerializeField] private CraftingBoostOfTheDayWeightedData m_ftue_boost_data;

    private static readonly WaitForSeconds TIMER_WAIT_FINE = new WaitForSeconds(TIMER_INTERVAL_FINE);
    private static readonly WaitForSeconds TIMER_WAIT_COARSE = new WaitForSeconds(TIMER_INTERVAL_COARSE);

    private float m_repopulate_interval_seconds;

    /// <summary>
    /// Handles returned by the registry in init; populate writes the boost fields and the fine
    /// timer writes m_time_remaining.
    /// </summary>
    private NamedValueBool m_is_timed;
    private NamedValueString m_display_name;
    private NamedValueString m_info_text;
    private NamedValueString m_sprite_name;
    private NamedValueString m_display_duration;
    private NamedValueString m_time_remaining;
    private NamedValueInt m_rarity;

    /// <summary>
    /// Candidate entries fixed in init; m_boost_selection_pool is cleared and refilled from them on
    /// every random pick.
    /// </summary>
    private CraftingBoostOfTheDayWeightedData[] m_boost_weight_table;
    private List<CraftingBoostOfTheDayWeightedData> m_boost_selection_pool;
    /// <summary>
    /// Set only through populate and null until load or award_ftue_boost runs; CurrentBoost, save
    /// and refresh_cost dereference it.
    /// </summary>
    private CraftingBoostOfTheDayWeightedData m_current_boost_data;
    /// <summary>
    /// One instance for the component's lifetime; refresh_cost overwrites its amounts in place, so
    /// a reference taken from Cost sees each new price.
    /// </summary>
    private readonly CraftingCost m_cost = new CraftingCost();

    private DateTime m_end_time;
    private float m_seconds_remaining;

    /// <summary>
    /// End of the period on the Time.unscaledTime clock; the fine timer derives the countdown from
    /// this rather than from DateTime.Now.
    /// </summary>
    private float m_end_time_relative;
    private int m_purchase_count;

    /// <summary>
    /// Boosts bought but not yet rewarded, in purchase order; one entry can appear several times.
    /// </summary>
    private readonly List<CraftingBoostOfTheDayWeightedData> m_pending_boosts_to_reward =
            new List<CraftingBoostOfTheDayWeightedData>(4);
    private readonly StringBuilder m_string_builder = new StringBuilder(64);

    public event Action on_refresh_cost_event;

    public event Action on_purchase_event;

    public void init()
    {
        DefaultCallbackRegistry.Instance.register_callback(PURCHASE, purchase);

        m_boost_weight_table = GetComponentsInChildren<CraftingBoostOfTheDayWeightedData>();
        m_boost_selection_pool = new List<CraftingBoostOfTheDayWeightedData>(m_boost_weight_table.Length);

        m_repopulate_interval_seconds = 3600 * m_repopulate_interval_hours;

        NamedValueRegistry nameValueRegistry = NamedValueRegistry.Root;

        m_is_timed = nameValueRegistry.set_bool(IS_TIMED, false);
        m_display_name = nameValueRegistry.set_string(DISPLAY_NAME, string.Empty);
        m_info_text = nameValueRegistry.set_string(INFO_TEXT, string.Empty);
        m_sprite_name = nameValueRegistry.set_string(SPRITE_NAME, string.Empty);
        m_display_duration = nameValueRegistry.set_string(DISPLAY_DURATION, string.Empty);
        m_time_remaining = nameValueRegistry.set_string(TIME_REMAINING, string.Empty);
        m_rarity = nameValueRegistry.set_int(RARITY, 0);

        Menus.on_after_screen_change_event += on_after_screen_change_listener;
        CraftingManager.on_crafting_screen_closed_event += on_crafting_screen_closed_listener;

        // If load has not set the end time by the first coarse tick, m_seconds_remaining is not
        // above zero and that tick rolls a boost itself.
        StartCoroutine(update_timer_fine_coroutine());
        StartCoroutine(update_timer_coarse_coroutine());
    }

    public BoostBase CurrentBoost
    {
        get { return m_current_boost_data.Boost; }
    }

    public CraftingCost Cost
    {
        get { return m_cost; }
    }

    public void load()
    {
        DateTime currentTime = DateTime.Now;
        CraftingBoostOfTheDayWeightedData boostData = null;

        string boostId = SaveSystemHelper.get_string(SAVE_KEY_CURRENT_BOOST_ID, null);
        m_end_time = SaveSystemHelper.get_date(SAVE_KEY_END_TIME, DateTime.MinValue);

        // Never saved or saved BOTD expired, randomly select the next BOTD and reset purchase count
        if (boostId == null || m_end_time <= currentTime)
        {
            // The new period starts from now with a full interval, so time spent after the old end
            // is not carried over.
            m_end_time = currentTime + TimeSpan.FromSeconds(m_repopulate_interval_seconds);
            m_purchase_count = 0;

            boostData = randomly_select_next_boost();
        }
        else // Last load was processed before the BOTD expired, attempt to load it
        {
            m_purchase_count = SaveSystemHelper.get_int(SAVE_KEY_PURCHASE_COUNT, 0);

            // Find the BOTD with a save ID matching the one that was saved
            for (int i = 0, d = m_boost_weight_table.Length; i < d; ++i)
            {
                // If no SaveKeyPrefix matches, the loop ends with boostData on the last table
                // entry, which then becomes current with the saved purchase count.
                boostData = m_boost_weight_table[i];

                // Once found, break, will process boostData after the loop
                if (boostData.Boost.SaveKeyPrefix == boostId)
                {
                    break;
                }
            }
        }

        // Each id is matched separately, so 'A|A|B' queues A twice and B once; ids matching no
        // entry are dropped, and matches are appended to the list already in memory.
        string[] pendingBoostIDsToReward = SaveSystemHelper.get_string(SAVE_KEY_PENDING_BOOSTS_TO_REWARD, string.Empty).Split('|');

        foreach (string pendingBoostIDToReward in pendingBoostIDsToReward)
        {
            for (int i = 0, d = m_boost_weight_table.Length; i < d; ++i)
            {
                CraftingBoostOfTheDayWeightedData pendingBoostData = m_boost_weight_table[i];

                if (pendingBoostIDToReward == pendingBoostData.Boost.SaveKeyPrefix)
                {
                    m_pending_boosts_to_reward.Add(pendingBoostData);
                    break;
                }
            }
        }

        // Use the end time to calculate remaining seconds on the BOTD
        m_seconds_remaining = (float)(m_end_time - currentTime).TotalSeconds;

        // Cache the relative end time so the count down timer is not misleading when coming back from the background,
        // or sitting on the home screen
        m_end_time_relative = Time.unscaledTime + m_seconds_remaining;

        populate(boostData);
    }

    public void save()
    {
        SaveSystemHelper.set_string(SAVE_KEY_CURRENT_BOOST_ID, m_current_boost_data.Boost.SaveKeyPrefix);
        SaveSystemHelper.set_date(SAVE_KEY_END_TIME, m_end_time);
        SaveSystemHelper.set_int(SAVE_KEY_PURCHASE_COUNT, m_purchase_count);

        m_string_builder.Length = 0;

        // Joins the prefixes with '|' and no trailing separator: [A, B, C] gives 'A|B|C'.
        int b = m_pending_boosts_to_reward.Count;

        if (b > 0)
        {
            m_string_builder.Append(m_pending_boosts_to_reward[0].Boost.SaveKeyPrefix);
        }

        for (int i = 1; i < b; i++)
        {
            m_string_builder.Append("|").Append(m_pending_boosts_to_reward[i].Boost.SaveKeyPrefix);
        }

        SaveSystemHelper.set_string(SAVE_KEY_PENDING_BOOSTS_TO_REWARD, m_string_builder.ToString());
    }

    /// <summary>
    /// Grants each queued reward in purchase order, then empties the queue; the emptied queue
    /// reaches storage only on the next save.
    /// </summary>
    public void give_pending_rewards()
    {
        for (int i = 0, d = m_pending_boosts_to_reward.Count; i < d; ++i)
        {
            CraftingBoostOfTheDayWeightedData boostData = m_pending_boosts_to_reward[i];
            boostData.Reward.give_reward(0);
        }
        m_pending_boosts_to_reward.Clear();
    }

    /// <summary>
    /// The paid path checks affordability, deducts all four tiers, raises the events, counts the
    /// purchase and reprices. The free path only raises the events, so count and price stay put.
    /// Both queue the current entry, so the reward itself waits for give_pending_rewards.
    /// </summary>
    public void purchase(bool is_free = false)
    {
        if (!is_free)
        {
            if (!m_cost.can_purchase())
            {
                if (on_boost_tap_with_insufficient_resources_event != null)
                {
                    on_boost_tap_with_insufficient_resources_event();
                }

                return;
            }

            // !!! IMPORTANT: Remove the cost upon purchasing, since we don't have to watch an ad, or wait for a boost to be applied, etc.
            PlayerResourceManager playerResourceManager = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
            playerResourceManager.remove_amount(PlayerResourceType.CraftingItemCommon, m_cost.Common, PlayerResourceChangeType.CraftingRewardPurchase, null, null);
            playerResourceManager.remove_amount(PlayerResourceType.CraftingItemUncommon, m_cost.Uncommon, PlayerResourceChangeType.CraftingRewardPurchase, null, null);
            playerResourceManager.remove_amount(PlayerResourceType.CraftingItemRare, m_cost.Rare, PlayerResourceChangeType.CraftingRewardPurchase, null, null);
            playerResourceManager.remove_amount(PlayerResourceType.CraftingItemSuperRare, m_cost.SuperRare, PlayerResourceChangeType.CraftingRewardPurchase, null, null);

            on_purchase();

            ++m_purchase_count;

            // Reprices with the new count, so the next purchase costs one increment more in every
            // charged tier.
            refresh_cost();
        }
        else // Purchase the boost free of charge
        {
            on_purchase();
        }

        // The entry itself is queued, so a rollover before payout still rewards the boost that was
        // bought.
        m_pending_boosts_to_reward.Add(m_current_boost_data);
    }

    public void purchase(int index_in, GameObject object_in)
    {
        purchase(false);
    }

    private void on_purchase()
    {
        if (on_purchase_event != null)
        {
            on_purchase_event();
        }

        if (on_purchase_metrics_event != null)
        {
            on_purchase_metrics_event(m_current_boost_data.Reward.Identifier, m_purchase_count);
        }
    }

    /// <summary>
    /// Makes boost_data current, pushes its fields to the named values and reprices from the
    /// current m_purchase_count, so callers starting a new period reset the count first.
    /// </summary>
    private void populate(CraftingBoostOfTheDayWeightedData boost_data)
    {
        m_current_boost_data = boost_data;

        m_display_name.Value = boost_data.Boost.DisplayName;
        m_info_text.Value = boost_data.Boost.InfoText;
        m_sprite_name.Value = boost_data.Boost.SpriteName;
        m_rarity.Value = (int)boost_data.Boost.Rarity;

        TimedBoostBase timedBoost = boost_data.Boost as TimedBoostBase;

        if (timedBoost != null)
        {
            m_is_timed.Value = true;
            m_display_duration.Value = timedBoost.DisplayDefaultDuration;
        }
        else
        {
            m_is_timed.Value = false;
            m_display_duration.Value = string.Empty;
        }

        refresh_cost();
    }

    /// <summary>
    /// Price per tier is base + count * increment, but a base of 0 stays 0: base common 20 after
    /// two paid purchases gives 20 + 2 * 8 = 36. Listeners are told after all four tiers are set.
    /// </summary>
    private void refresh_cost()
    {
        CraftingBoostOfTheDayWeightedData boostData = m_current_boost_data;
        m_cost.Common = boostData.BaseCostCommon == 0 ? 0 : boostData.BaseCostCommon + m_purchase_count * m_cost_increment_common;
        m_cost.Uncommon = boostData.BaseCostUncommon == 0 ? 0 : boostData.BaseCostUncommon + m_purchase_count * m_cost_increment_uncommon;
        m_cost.Rare = boostData.BaseCostRare == 0 ? 0 : boostData.BaseCostRare + m_purchase_count * m_cost_increment_rare;
        m_cost.SuperRare = boostData.BaseCostSuperRare == 0 ? 0 : boostData.BaseCostSuperRare + m_purchase_count * m_cost_increment_super_rare;

        if (on_refresh_cost_event != null)
        {
            on_refresh_cost_event();
        }
    }

    private CraftingBoostOfTheDayWeightedData randomly_select_next_boost()
    {
        return randomly_select_next_boost(MonoBehaviourSingleton<CraftingManager>.Instance.SuperRareUnlocked);
    }

    private CraftingBoostOfTheDayWeightedData randomly_select_next_boost(bool is_super_rare_unlocked)
    {
        m_boost_selection_pool.Clear();

        for (int i = 0, d = m_boost_weight_table.Length; i < d; ++i)
        {
            CraftingBoostOfTheDayWeightedData boostData = m_boost_weight_table[i];

            // Don't randomly select the current BOTD, this way it won't start the timer over again
            if (boostData == m_current_boost_data)
            {
                continue;
            }

            // Only add super rare BOTD's if it was unlocked in the Crafting Screen, b/c the basic and advanced chests unlock the rewards
            if (boostData.BaseCostSuperRare > 0 && !is_super_rare_unlocked)
            {
                continue;
            }

            m_boost_selection_pool.Add(boostData);
        }

        return WeightedObjectHelper.get_random_weighted_entry(m_boost_selection_pool);
    }

    /// <summary>
    /// Starts a full new period from now on both clocks, resets the paid count and installs
    /// boost_data at its base price.
    /// </summary>
    private void set_boost(CraftingBoostOfTheDayWeightedData boost_data)
    {
        m_seconds_remaining = m_repopulate_interval_seconds;
        m_end_time_relative = Time.unscaledTime + m_repopulate_interval_seconds;
        m_end_time = DateTime.Now.AddSeconds(m_repopulate_interval_seconds);
        m_purchase_count = 0;
        populate(boost_data);
    }

    /// <summary>
    /// Installs the FTUE entry in a fresh period and buys it free, which only queues it for the
    /// next payout; a coin spawn reward first gets the machine's ItemSpawnTransformCenter as a
    /// forced spawn point.
    /// </summary>
    public void award_ftue_boost()
    {
        set_boost(m_ftue_boost_data);

        RewardBase reward = m_current_boost_data.Reward;

        if (reward is RewardCoinSpawn)
        {
            (reward as RewardCoinSpawn).add_force_spawn_transform(MachineProxy.CurrentMachine.get_named_transform("ItemSpawnTransformCenter"));
        }

        purchase(true);
    }

    /// <summary>
    /// Every 0.1 s recomputes the remaining seconds from the unscaled clock and formats them; the
    /// value can fall below zero until the next coarse tick.
    /// </summary>
    private IEnumerator update_timer_fine_coroutine()
    {
        while (true)
        {
            yield return TIMER_WAIT_FINE;

            m_seconds_remaining = m_end_time_relative - Time.unscaledTime;
            m_time_remaining.Value = DateTimeUtilities.get_formatted_time_span(m_seconds_remaining, false);
        }
    }

    // Update only once every second. Much faster updates not required. The difference won't be noticed.
    private IEnumerator update_timer_coarse_coroutine()
    {
        while (true)
        {
            yield return TIMER_WAIT_COARSE;

            // On expiry the period is extended by one interval from the old end rather than
            // restarted from now, keeping the schedule: ending 0.4 s late leaves -0.4 + 86400 =
            // 86399.6 s.
            if (m_seconds_remaining <= 0)
            {
                m_seconds_remaining += m_repopulate_interval_seconds;
                m_end_time_relative += m_repopulate_interval_seconds;
                m_end_time = m_end_time.AddSeconds(m_repopulate_interval_seconds);
                // Reset before populate so the new boost is priced at its base costs.
                m_purchase_count = 0;
                populate(randomly_select_next_boost());
            }
        }
    }

    private void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool forced)
    {
        // Invalid as the old screen excludes the first screen change, so pending rewards are not
        // paid then.
        if (old_screen != ScreenType.Invalid && new_screen == ScreenType.Main)
        {
            give_pending_rewards();
        }
    }

    private void on_crafting_screen_closed_listener()
    {
        give_pending_rewards();
    }

    [Conditional("DEBUG")]
    public void debug_repopulate()
    {
        set_boost(randomly_select_next_boost());
    }

    [Conditional("DEBUG")]
    public void debug_set_time_remaining(float seconds)
    {
        m_seconds_remaining = seconds;
        m_end_time_relative = Time.unscaledTime + seconds;
        m_end_time = DateTime.Now.AddSeconds(seconds);
    }

    /// <summary>
    /// Rolls up to 10000 boosts with super rare unlocked, stopping if a pick repeats the previous
    /// one, then up to 10000 with it locked, also stopping on a super-rare-cost pick; each roll
    /// goes through populate, changing the live boost and price but not period or count.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public void validity_checks()
    {
        CraftingBoostOfTheDayWeightedData previousBoostData = m_current_boost_data;
        const int MAX_REPOPULATE = 10000;

        for (int i = 0; i < MAX_REPOPULATE; ++i)
        {
            populate(randomly_select_next_boost(true));

            if (previousBoostData == m_current_boost_data)
            {
                break;
            }

            previousBoostData = m_current_boost_data;
        }

        for (int i = 0; i < MAX_REPOPULATE; ++i)
        {
            populate(randomly_select_next_boost(false));

            if (previousBoostData == m_current_boost_data)
            {
                break;
            }

            if (m_current_boost_data.BaseCostSuperRare > 0)
            {
                break;
            }

            previousBoostData = m_current_boost_data;
        }
    }
}
