/*
 * Holds five factors covering prize and coin spawning, special points and limits on the field.
 * While the timed boost is active, the Active properties return the configured factors; otherwise
 * they return 1.0.
 */
using UnityEngine;

public sealed class TimedBoostBonusMode : TimedBoostBase
{
    public const string SAVE_KEY_PREFIX = "TimedBoostBonusMode";

    [SerializeField]
    private float m_factor_rare_prize_spawn_rate = 4.0f;
    [SerializeField]
    private float m_factor_special_points = 2.0f;
    [SerializeField]
    private float m_factor_silver_coin_spawn_rate = 2.0f;
    [SerializeField]
    private float m_factor_max_special_coins_on_field = 2.0f;
    [SerializeField]
    private float m_factor_max_prizes_on_field = 2.0f;

    /// <summary>
    /// Start at 1.0 and go back to it on each deactivation.
    /// </summary>
    private float m_active_factor_rare_prize_spawn_rate = 1.0f;
    private float m_active_factor_special_points = 1.0f;
    private float m_active_factor_silver_coin_spawn_rate = 1.0f;
    private float m_active_factor_max_special_coins_on_field = 1.0f;
    private float m_active_factor_max_prizes_on_field = 1.0f;

    public TimedBoostBonusMode()
    {

    }

    public override string SaveKeyPrefix { get { return SAVE_KEY_PREFIX; } }

    public float FactorRarePrizeSpawnRate { get { return m_factor_rare_prize_spawn_rate; } }
    public float FactorSpecialPoints { get { return m_factor_special_points; } }
    public float FactorSilverCoinSpawnRate { get { return m_factor_silver_coin_spawn_rate; } }
    public float FactorMaxSpecialCoinsOnField { get { return m_factor_max_special_coins_on_field; } }
    public float FactorMaxPrizesOnField { get { return m_factor_max_prizes_on_field; } }
    public float ActiveFactorRarePrizeSpawnRate { get { return m_active_factor_rare_prize_spawn_rate; } }
    public float ActiveFactorSpecialPoints { get { return m_active_factor_special_points; } }
    public float ActiveFactorSilverCoinSpawnRate { get { return m_active_factor_silver_coin_spawn_rate; } }
    public float ActiveFactorMaxSpecialCoinsOnField { get { return m_active_factor_max_special_coins_on_field; } }
    public float ActiveFactorMaxPrizesOnField { get { return m_active_factor_max_prizes_on_field; } }

    /// <summary>
    /// Called by BoostManager's coarse pass once per change to active, not by trigger itself.
    /// </summary>
    public override void on_activate()
    {
        m_active_factor_rare_prize_spawn_rate = m_factor_rare_prize_spawn_rate;
        m_active_factor_special_points = m_factor_special_points;
        m_active_factor_silver_coin_spawn_rate = m_factor_silver_coin_spawn_rate;
        m_active_factor_max_special_coins_on_field = m_factor_max_special_coins_on_field;
        m_active_factor_max_prizes_on_field = m_factor_max_prizes_on_field;

        // The factors are set before the base raises the active-changed event, so listeners read
        // the new values.
        base.on_activate();
    }

    public override void on_deactivate()
    {
        m_active_factor_rare_prize_spawn_rate = 1.0f;
        m_active_factor_special_points = 1.0f;
        m_active_factor_silver_coin_spawn_rate = 1.0f;
        m_active_factor_max_special_coins_on_field = 1.0f;
        m_active_factor_max_prizes_on_field = 1.0f;

        // The reset also comes before the event, so listeners already see 1.0.
        base.on_deactivate();
    }
}
