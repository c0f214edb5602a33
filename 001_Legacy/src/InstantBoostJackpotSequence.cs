/*
 * Plays a fixed jackpot sequence. On activation it raises the machine's walls and applies the
 * shower and gift effects at once. The coroutine then drops three giant coins, starts a coin wave,
 * and holds for a cooldown before the next queued trigger can start.
 */
using System.Collections;
using UnityEngine;

public sealed class InstantBoostJackpotSequence : InstantBoostBase
{
    public const string SAVE_KEY_PREFIX = "InstantBoostJackpotSequence";

    public const float DEFAULT_GIANT_COIN_SPAWN_DELAY_IN_SECONDS = 1.0f;
    public const float DEFAULT_COIN_WAVE_SPAWN_DELAY_IN_SECONDS = 1.0f;
    public const float DEFAULT_COOLDOWN_IN_SECONDS = 1.0f;

    [SerializeField]
    private float m_giant_coin_spawn_delay_in_seconds = DEFAULT_GIANT_COIN_SPAWN_DELAY_IN_SECONDS;
    [SerializeField]
    private float m_coin_wave_spawn_delay_in_seconds = DEFAULT_COIN_WAVE_SPAWN_DELAY_IN_SECONDS;
    [SerializeField]
    private float m_cooldown_in_seconds = DEFAULT_COOLDOWN_IN_SECONDS;

    private WaitForSeconds m_yield_giant_coin_spawn_delay_in_seconds;
    private WaitForSeconds m_yield_coin_wave_spawn_delay_in_seconds;
    private WaitForSeconds m_yield_cooldown_in_seconds;

    public InstantBoostJackpotSequence()
    {

    }

    public override string SaveKeyPrefix { get { return SAVE_KEY_PREFIX; } }

    protected override void on_activate(Machine machine)
    {
        // Runs synchronously from activate, before the timed part below.
        machine.raise_walls();

        Singleton<CoinEffectShower>.Instance.apply();
        MonoBehaviourSingleton<CoinEffectGift>.Instance.apply();
    }

    protected override IEnumerator on_activate_coroutine(Machine machine)
    {
        // The same giant-coin delay comes before each of the three drops. With every default at 1
        // s the coroutine lasts about 5 s: three coin delays, one wave delay and one cooldown.
        yield return m_yield_giant_coin_spawn_delay_in_seconds;

        Singleton<CoinEffectDropGiant>.Instance.apply_immediately();

        yield return m_yield_giant_coin_spawn_delay_in_seconds;

        Singleton<CoinEffectDropGiant>.Instance.apply_immediately();

        yield return m_yield_giant_coin_spawn_delay_in_seconds;

        Singleton<CoinEffectDropGiant>.Instance.apply_immediately();

        yield return m_yield_coin_wave_spawn_delay_in_seconds;

        MonoBehaviourSingleton<CoinEffectWave>.Instance.activate();

        yield return m_yield_cooldown_in_seconds;
    }

    public override void init()
    {
        base.init();

        // The wait objects are built from the serialized values here, so init must run before any
        // activation, and later changes to the fields have no effect.
        m_yield_giant_coin_spawn_delay_in_seconds = new WaitForSeconds(m_giant_coin_spawn_delay_in_seconds);
        m_yield_coin_wave_spawn_delay_in_seconds = new WaitForSeconds(m_coin_wave_spawn_delay_in_seconds);
        m_yield_cooldown_in_seconds = new WaitForSeconds(m_cooldown_in_seconds);
    }
}
