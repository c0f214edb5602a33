/*
 * Runs one-shot boosts as a per-machine queue. Triggering while idle starts the subclass's
 * sequence on the current machine; triggering while one runs adds a pending count for that
 * machine. When a sequence ends, or the current machine changes, try_start_pending_boost either
 * uses up one pending count and starts again or deactivates. Pending counts are saved as delimited
 * text, and the load_dict and save_dict helpers also serve subclasses with other value types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;

public abstract class InstantBoostBase : BoostBase
{
    protected const char DELIMITER_LIST = '|';
    protected const char DELIMITER_KEY_VALUE = ':';

    protected static readonly char[] SPLIT_DELIMITER_LIST = new char[] { DELIMITER_LIST };
    /// <summary>
    /// Shared by every instant boost; save_dict clears it before each use.
    /// </summary>
    protected static readonly StringBuilder s_string_builder = new StringBuilder(64);

    /// <summary>
    /// Pending trigger counts per machine identifier; only triggers made while a sequence is
    /// running are recorded here.
    /// </summary>
    private Dictionary<string, int> m_machine_id_to_pending_boosts = new Dictionary<string, int>(2);
    /// <summary>
    /// One flag for the whole boost, not one per machine.
    /// </summary>
    private bool m_is_active;

    private string m_save_key_machine_id_to_pending_boosts;

    protected InstantBoostBase()
    {

    }

    protected abstract IEnumerator on_activate_coroutine(Machine machine);

    protected virtual void on_activate(Machine machine) { }

    protected virtual void on_deactivate(Machine machine) { }

    protected virtual void on_post_machine_set_listener(Machine machine)
    {
        // Stops any sequence still running for the previous machine before the new machine's queue
        // is checked.
        StopAllCoroutines();

        GameHelper.wait_to_call(this, () => { try_start_pending_boost(machine); });
    }

    protected void try_start_pending_boost(Machine machine)
    {
        int pending_boosts;

        // Example: a count of 2 becomes 1 and the sequence restarts. A missing key or a count of 0
        // ends the chain through deactivate.
        if (m_machine_id_to_pending_boosts.TryGetValue(machine.Identifier, out pending_boosts) && pending_boosts > 0)
        {
            --m_machine_id_to_pending_boosts[machine.Identifier];

            activate(machine);
        }
        else
        {
            deactivate(machine);
        }
    }

    protected void activate(Machine machine)
    {
        m_is_active = true;

        // The subclass's synchronous hook runs before its coroutine starts, so state set there is
        // in place on the coroutine's first step.
        on_activate(machine);

        StartCoroutine(activate_coroutine(machine));
    }

    private void deactivate(Machine machine)
    {
        m_is_active = false;

        on_deactivate(machine);
    }

    private IEnumerator activate_coroutine(Machine machine)
    {
        yield return on_activate_coroutine(machine);

        // Chains into the next pending trigger, so queued triggers play one after another instead
        // of overlapping.
        try_start_pending_boost(machine);
    }

    public override void trigger()
    {
        // With no current machine the trigger is dropped, neither started nor queued.
        Machine machine = MachineProxy.CurrentMachine;
        if (machine == null)
        {
            return;
        }

        if (m_is_active == false)
        {
            activate(machine);
        }
        else
        {
            if (m_machine_id_to_pending_boosts.ContainsKey(machine.Identifier) == true)
            {
                ++m_machine_id_to_pending_boosts[machine.Identifier];
            }
            else
            {
                m_machine_id_to_pending_boosts.Add(machine.Identifier, 1);
            }


        }
    }

    public override void init()
    {
        MachineProxy.on_post_machine_set_event += on_post_machine_set_listener;

        m_save_key_machine_id_to_pending_boosts = string.Format("{0}{1}{2}", SaveKeyPrefix, DOT, "MachineIDToPendingBoosts");
    }

    public override void load()
    {
        load_dict(m_save_key_machine_id_to_pending_boosts, m_machine_id_to_pending_boosts);
    }

    public override void save()
    {
        save_dict(m_save_key_machine_id_to_pending_boosts, m_machine_id_to_pending_boosts);
    }

    protected static void load_dict<T>(string save_key, Dictionary<string, T> dict)
    {
        // Stored text that is empty yields no entries, because empty pieces are dropped.
        string[] machine_id_and_counts_set = SaveSystemHelper.get_string(save_key, string.Empty).Split(SPLIT_DELIMITER_LIST, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < machine_id_and_counts_set.Length; ++i)
        {
            string[] machine_id_and_count = machine_id_and_counts_set[i].Split(DELIMITER_KEY_VALUE);
            // Pieces without exactly one key/value separator are skipped.
            if (machine_id_and_count.Length != 2)
            {
                continue;
            }

            string machine_id = machine_id_and_count[0];
            T pending_boost_count;

            try
            {
                pending_boost_count = (T)Convert.ChangeType(machine_id_and_count[1], typeof(T));
            }
            catch (Exception)
            {
                // A value that cannot be converted to T is stored as T's default, which is 0 for
                // the numeric types used here.
                pending_boost_count = default(T);
            }

            dict.Add(machine_id, pending_boost_count);
        }
    }

    protected static void save_dict<T>(string save_key, Dictionary<string, T> dict)
    {
        // Writes key:value pairs joined by '|'. For example {A: 2, B: 1} becomes A:2|B:1 in
        // enumeration order, and an empty dictionary saves empty text.
        s_string_builder.Length = 0;
        int count = 0;

        foreach (KeyValuePair<string, T> machine_id_to_count in dict)
        {
            if (count == 0)
            {
                s_string_builder.Append(machine_id_to_count.Key).Append(DELIMITER_KEY_VALUE).Append(machine_id_to_count.Value);
            }
            else
            {
                s_string_builder.Append(DELIMITER_LIST).Append(machine_id_to_count.Key).Append(DELIMITER_KEY_VALUE).Append(machine_id_to_count.Value);
            }

            ++count;
        }

        SaveSystemHelper.set_string(save_key, s_string_builder.ToString());
    }

    public int get_pending_boosts_for_machine_id(string machine_id)
    {
        int pending_boosts;

        m_machine_id_to_pending_boosts.TryGetValue(machine_id, out pending_boosts);

        return pending_boosts;
    }

    /// <summary>
    /// Calls exist only when DEBUG is defined. It sets the count of every machine listed in
    /// MachineInfo to zero instead of removing keys.
    /// </summary>
    [Conditional("DEBUG")]
    public void clear_all_pending()
    {
        MachineInfo machine_info = MonoBehaviourSingleton<MachineInfo>.Instance;
        for (int i = 0; i < machine_info.MachineInfoData.Length; ++i)
        {
            m_machine_id_to_pending_boosts[machine_info.MachineInfoData[i].MachineID] = 0;
        }
    }
}
