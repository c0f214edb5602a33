/*
 * Applies a plow speed factor and a drop limiter cooldown factor for a set duration on each
 * machine. The Active properties return these factors while the boost runs and 1.0 otherwise.
 * Remaining time is kept per machine identifier and saved next to the pending counts, so switching
 * machines or reloading resumes an unfinished run instead of starting a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class InstantBoostSpeedDozer : InstantBoostBase
{
    public const string SAVE_KEY_PREFIX = "InstantBoostSpeedDozer";

    [SerializeField]
    private float m_duration_in_seconds = 20.0f;
    [SerializeField]
    private float m_factor_plow_speed = 2.0f;
    [SerializeField]
    private float m_factor_drop_limiter_cooldown;

    private float m_active_factor_plow_speed = 1.0f;
    private float m_active_factor_drop_limiter_cooldown = 1.0f;

    private static readonly WaitForSeconds UPDATE_TIMER_WAIT = new WaitForSeconds(0.5f);

    private string m_save_key_machine_id_to_time_remaining;

    private Dictionary<string, float> m_machine_id_to_time_remaining = new Dictionary<string, float>(2);

    public InstantBoostSpeedDozer()
    {

    }

    public override string SaveKeyPrefix { get { return SAVE_KEY_PREFIX; } }

    public float FactorPlowSpeed { get { return m_factor_plow_speed; } }
    public float FactorDropLimiterCooldown { get { return m_factor_drop_limiter_cooldown; } }
    public float ActiveFactorPlowSpeed { get { return m_active_factor_plow_speed; } }
    public float ActiveFactorDropLimiterCooldown { get { return m_active_factor_drop_limiter_cooldown; } }

    public override void init()
    {
        base.init();

        m_save_key_machine_id_to_time_remaining = string.Format("{0}{1}{2}", SAVE_KEY_PREFIX, DOT, "MachineIDToTimeRemaining");
    }

    public override void load()
    {
        // The base load restores the pending counts first; then the remaining times load into the
        // second dictionary.
        base.load();

        load_dict(m_save_key_machine_id_to_time_remaining, m_machine_id_to_time_remaining);
    }

    public override void save()
    {
        base.save();

        save_dict(m_save_key_machine_id_to_time_remaining, m_machine_id_to_time_remaining);
    }

    protected override void on_activate(Machine machine)
    {
        m_active_factor_plow_speed = m_factor_plow_speed;
        m_active_factor_drop_limiter_cooldown = m_factor_drop_limiter_cooldown;
    }

    protected override void on_deactivate(Machine machine)
    {
        m_active_factor_plow_speed = 1.0f;
        m_active_factor_drop_limiter_cooldown = 1.0f;
    }

    protected override IEnumerator on_activate_coroutine(Machine machine)
    {
        float time_remaining = get_time_remaining_for_machine_id(machine.Identifier);
        // A new run starts at the full duration; a positive stored value resumes where the last
        // run stopped.
        if (time_remaining <= 0.0f)
        {
            time_remaining = m_duration_in_seconds;

            m_machine_id_to_time_remaining[machine.Identifier] = time_remaining;
        }

        // Example with the 20 s default: each unpaused 0.5 s wait takes about 0.5 off, so roughly
        // 40 waits end the run.
        while (time_remaining > 0.0f)
        {
            float time_before = Time.time;

            yield return UPDATE_TIMER_WAIT;

            // The span measured across a wait that ends with the machine paused is thrown away,
            // including any unpaused part of it.
            if (machine.IsPaused == true)
            {
                continue;
            }

            time_remaining -= (Time.time - time_before);

            // Stored after each tick, so a machine switch or a save keeps the latest remaining
            // time.
            m_machine_id_to_time_remaining[machine.Identifier] = time_remaining;
        }

        // Clears any small negative remainder, so the next activation starts a full run.
        m_machine_id_to_time_remaining[machine.Identifier] = 0.0f;
    }

    protected override void on_post_machine_set_listener(Machine machine)
    {
        StopAllCoroutines();

        // An unfinished run on the new machine resumes directly through activate without using up
        // a pending count; otherwise the base queue logic applies.
        if (get_time_remaining_for_machine_id(machine.Identifier) > 0.0f)
        {
            GameHelper.wait_to_call(this, () => { activate(machine); });
        }
        else
        {
            GameHelper.wait_to_call(this, () => { try_start_pending_boost(machine); });
        }
    }

    public float get_time_remaining_for_machine_id(string machine_id)
    {
        float time_remaining;

        m_machine_id_to_time_remaining.TryGetValue(machine_id, out time_remaining);

        return time_remaining;
    }
}
