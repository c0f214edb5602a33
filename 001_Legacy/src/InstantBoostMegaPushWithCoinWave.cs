/*
 * Times a stronger plow push to the machine's plow stroke cycle and reports progress through
 * CurrentMegaPushState. A speed multiplier and a Z limit are exposed as read-only values. After
 * activation it waits for a fresh forward stroke and marks it Active. Once the plow passes its
 * MaxZ it starts a coin wave, then cools down before the queue can continue.
 */
using System.Collections;
using UnityEngine;

public sealed class InstantBoostMegaPushWithCoinWave : InstantBoostBase
{
    public enum MegaPushState
    {
        Inactive = 0,
        WaitingToActivate,
        Active,
        CoolingDown
    }

    public const string SAVE_KEY_PREFIX = "InstantBoostMegaPushWithCoinWave";

    [SerializeField]
    private float m_plow_speed_multiplier = 2.0f;
    [SerializeField]
    private float m_plow_max_z = -2.0f;
    [SerializeField]
    private float m_cooldown_seconds = 1.0f;
    [SerializeField]
    private float m_coin_wave_delay_seconds;

    /// <summary>
    /// Goes Inactive, WaitingToActivate, Active, CoolingDown, and returns to Inactive only through
    /// deactivation.
    /// </summary>
    private MegaPushState m_current_mega_push_state;
    private WaitForSeconds m_cooldown_wait;
    private WaitForSeconds m_coin_wave_wait;

    public InstantBoostMegaPushWithCoinWave()
    {

    }

    public override string SaveKeyPrefix { get { return SAVE_KEY_PREFIX; } }

    public float PlowSpeedMultiplier { get { return m_plow_speed_multiplier; } }
    public float PlowMaxZ { get { return m_plow_max_z; } }
    public MegaPushState CurrentMegaPushState { get { return m_current_mega_push_state; } }

    protected override void on_post_machine_set_listener(Machine machine)
    {
        base.on_post_machine_set_listener(machine);
    }

    public override void init()
    {
        base.init();

        m_cooldown_wait = new WaitForSeconds(m_cooldown_seconds);
        m_coin_wave_wait = new WaitForSeconds(m_coin_wave_delay_seconds);
    }

    protected override void on_activate(Machine machine)
    {
        m_current_mega_push_state = MegaPushState.WaitingToActivate;
    }

    protected override void on_deactivate(Machine machine)
    {
        m_current_mega_push_state = MegaPushState.Inactive;
    }

    protected override IEnumerator on_activate_coroutine(Machine machine)
    {
        Plow plow = machine.Plow;

        // if we're in the middle of an initial extend, wait until that has finished
        while (plow.CurrentState == Plow.PlowState.Forward)
        {
            yield return null;
        }

        // then wait until the next extend
        while (plow.CurrentState == Plow.PlowState.Backward)
        {
            yield return null;
        }

        m_current_mega_push_state = MegaPushState.Active;

        while (plow.CurrentState == Plow.PlowState.Forward)
        {
            yield return null;
        }

        // After the boosted forward stroke, waits until the plow's CurrentZ is greater than its
        // MaxZ.
        while (plow.CurrentZ <= plow.MaxZ)
        {
            yield return null;
        }

        // The wave runs alongside the plow's return and the cooldown.
        Coroutine coin_wave_coroutine = StartCoroutine(activate_coin_wave_coroutine());

        while (plow.CurrentState == Plow.PlowState.Backward)
        {
            yield return null;
        }

        m_current_mega_push_state = MegaPushState.CoolingDown;

        yield return m_cooldown_wait;

        // Also waits for the wave to finish, so the next pending trigger cannot start while a wave
        // is still running.
        yield return coin_wave_coroutine;
    }

    /// <summary>
    /// Waits for the configured wave delay, then for the wave effect's own coroutine to end.
    /// </summary>
    private IEnumerator activate_coin_wave_coroutine()
    {
        yield return m_coin_wave_wait;

        yield return MonoBehaviourSingleton<CoinEffectWave>.Instance.activate_coroutine();
    }
}
