/*
 * Gathers the boost components under this singleton's object, indexes them by concrete type and by
 * save key prefix, and runs their init, load and save. Two coroutines started from init keep timed
 * boosts current. A fast pass refreshes the remaining time of active boosts and publishes the
 * shortest remaining time and its sprite name as named values. A slow pass switches each timed
 * boost on or off and keeps the active list and count in step. init must run once, after Awake has
 * set Instance, before any lookup, load or save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;

public sealed class BoostManager : MonoBehaviourSingleton<BoostManager>
{
    private const string DOT = ".";
    private const string ACTIVE_BOOSTS = "ActiveBoosts";
    private const string COUNT = ACTIVE_BOOSTS + DOT + "Count";
    private const string SHORTEST_TIME_REMAINING = ACTIVE_BOOSTS + DOT + "Shortest" + DOT + "TimeRemaining";
    private const string SHORTEST_SPRITE_NAME = ACTIVE_BOOSTS + DOT + "Shortest" + DOT + "SpriteName";

    /// <summary>
    /// Keyed by each component's concrete type, so a second component of the same type overwrites
    /// the entry here but still appears in the arrays.
    /// </summary>
    static Dictionary<Type, BoostBase> s_dict_boosts;
    static BoostBase[] s_array_boosts;
    static InstantBoostBase[] s_array_instant_boosts;
    static TimedBoostBase[] s_array_timed_boosts;
    /// <summary>
    /// Timed boosts currently counted as active; only the coarse coroutine adds or removes entries,
    /// and the fine coroutine reads it.
    /// </summary>
    static List<TimedBoostBase> s_active_timed_boosts;

    static NamedValueInt s_active_boosts_count;
    static NamedValueString s_active_boosts_shortest_time_remaining;
    static NamedValueString s_active_boosts_shortest_sprite_name;

    public void Awake()
    {
        Instance = this;
    }

    public void init()
    {
        StopwatchHelper.Start(string.Empty);

        // Instant boosts go first in s_array_boosts, then timed ones, and that order is also the
        // order of every load and save call.
        s_array_instant_boosts = Instance.GetComponentsInChildren<InstantBoostBase>();
        s_array_timed_boosts = Instance.GetComponentsInChildren<TimedBoostBase>();
        s_array_boosts = new BoostBase[s_array_instant_boosts.Length + s_array_timed_boosts.Length];
        s_active_timed_boosts = new List<TimedBoostBase>(s_array_timed_boosts.Length);

        // Registers the three published values with their starting state of zero and empty; the
        // coroutines only update them afterwards.
        s_active_boosts_count = NamedValueRegistry.Root.set_int(COUNT, 0);
        s_active_boosts_shortest_time_remaining = NamedValueRegistry.Root.set_string(SHORTEST_TIME_REMAINING, string.Empty);
        s_active_boosts_shortest_sprite_name = NamedValueRegistry.Root.set_string(SHORTEST_SPRITE_NAME, string.Empty);

        s_dict_boosts = new Dictionary<Type, BoostBase>(s_array_boosts.Length);

        BoostBase boost;
        int array_boosts_index = 0;

        for (int i = 0; i < s_array_instant_boosts.Length; ++i)
        {
            boost = s_array_instant_boosts[i];

            s_array_boosts[array_boosts_index++] = boost;

            s_dict_boosts[boost.GetType()] = boost;

            // Each boost builds its save keys in init, so init has to run before load.
            boost.init();
            boost.load();
        }

        for (int i = 0; i < s_array_timed_boosts.Length; ++i)
        {
            boost = s_array_timed_boosts[i];

            s_array_boosts[array_boosts_index++] = boost;

            s_dict_boosts[boost.GetType()] = boost;

            boost.init();
            boost.load();
        }

        // Both coroutines loop forever and never end on their own.
        Instance.StartCoroutine(update_timed_boosts_fine_coroutine());
        Instance.StartCoroutine(update_timed_boosts_coarse_coroutine());

        Main.on_before_save_event += on_before_save_listener;

        StopwatchHelper.Stop(string.Empty);
    }

    /// <summary>
    /// Matches on the exact runtime type, so asking for a base class such as InstantBoostBase
    /// returns null; null also comes back before init.
    /// </summary>
    public static T get<T>() where T : BoostBase
    {
        BoostBase boost;

        if (s_dict_boosts != null && s_dict_boosts.TryGetValue(typeof(T), out boost) && boost is T)
        {
            return boost as T;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The boost with that save key prefix; null when there is none or before init.
    /// </summary>
    public static BoostBase get_boost(string save_key_prefix)
    {
        return s_array_boosts == null ? null : Array.Find(s_array_boosts, boost => boost.SaveKeyPrefix == save_key_prefix);
    }

    public static TimedBoostBase[] get_timed_boosts()
    {
        return s_array_timed_boosts;
    }

    /// <summary>
    /// Unlike get_boost, this reads the timed array without a null check, so it needs init to have
    /// run.
    /// </summary>
    public static TimedBoostBase get_timed_boost(string save_key_prefix)
    {
        for (int i = 0; i < s_array_timed_boosts.Length; ++i)
        {
            if (s_array_timed_boosts[i].SaveKeyPrefix == save_key_prefix)
            {
                return s_array_timed_boosts[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Shared wait objects, reused on every pass instead of allocated per yield.
    /// </summary>
    private static readonly WaitForSeconds UPDATE_TIMED_BOOSTS_WAIT_FINE = new WaitForSeconds(0.1f);
    private static readonly WaitForSeconds UPDATE_TIMED_BOOSTS_WAIT_COARSE = new WaitForSeconds(1.0f);

    private static IEnumerator update_timed_boosts_fine_coroutine()
    {
        // Declared outside the loop, so its value carries over from one pass to the next.
        string sprite_name_shortest = string.Empty;
        while (true)
        {
            // Infinity marks that no active boost was seen. Example: active boosts with 42 s and
            // 15 s left give 15 and the second boost's sprite. On a tie the earlier boost keeps
            // the name, because only a strictly smaller value replaces it.
            float time_remaining_shortest = float.PositiveInfinity;
            int active_timed_boosts_count = s_active_timed_boosts.Count;
            for (int i = 0; i < active_timed_boosts_count; ++i)
            {
                float time_remaining_shortest_prev = time_remaining_shortest;

                // update_seconds_remaining also stores each boost's remaining time, which the
                // coarse pass later reads through update_is_active.
                time_remaining_shortest = Mathf.Min(time_remaining_shortest, s_active_timed_boosts[i].update_seconds_remaining());

                if (time_remaining_shortest < time_remaining_shortest_prev)
                {
                    sprite_name_shortest = s_active_timed_boosts[i].SpriteName;
                }
            }

            s_active_boosts_shortest_sprite_name.Value = sprite_name_shortest;

            if (time_remaining_shortest == float.PositiveInfinity)
            {
                s_active_boosts_shortest_time_remaining.Value = string.Empty;
            }
            else
            {
                s_active_boosts_shortest_time_remaining.Value = DateTimeUtilities.get_formatted_time_span(time_remaining_shortest, false);
            }

            yield return UPDATE_TIMED_BOOSTS_WAIT_FINE;
        }
    }

    private static IEnumerator update_timed_boosts_coarse_coroutine()
    {
        while (true)
        {
            // Waits first, so the first check runs one second after init. Boosts loaded with time
            // left become active on that pass, because init starts IsActive as false.
            yield return UPDATE_TIMED_BOOSTS_WAIT_COARSE;

            for (int i = 0; i < s_array_timed_boosts.Length; ++i)
            {
                TimedBoostBase boost = s_array_timed_boosts[i];

                bool was_active = boost.IsActive;
                bool is_active = boost.update_is_active();

                // Only a change of state touches the list and fires the activate or deactivate
                // hook, so each hook runs once per transition.
                if (is_active == was_active)
                {
                    continue;
                }

                if (is_active == true)
                {
                    s_active_timed_boosts.Add(boost);
                    boost.on_activate();
                }
                else
                {
                    s_active_timed_boosts.Remove(boost);
                    boost.on_deactivate();
                }
            }

            // Published once per pass, after all transitions of that pass.
            s_active_boosts_count.Value = s_active_timed_boosts.Count;
        }
    }

    /// <summary>
    /// Needs init to have run; each boost reads its stored values.
    /// </summary>
    public static void load()
    {
        for (int i = 0; i < s_array_boosts.Length; ++i)
        {
            s_array_boosts[i].load();
        }
    }

    public static void save()
    {
        for (int i = 0; i < s_array_boosts.Length; ++i)
        {
            s_array_boosts[i].save();
        }
    }

    /// <summary>
    /// Subscribed in init, so each before-save event raised by Main writes every boost's state.
    /// </summary>
    private static void on_before_save_listener()
    {
        save();
    }

    /// <summary>
    /// Calls to this exist only in editor builds. It checks that every concrete BoostBase subclass
    /// in the assembly has a registered component of exactly that type and a rarity other than
    /// Invalid, and logs an error for each miss.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private static void validity_checks()
    {
        Type type_boost = typeof(BoostBase);

        Type[] types = Assembly.GetAssembly(typeof(BoostManager)).GetTypes();
        for (int j = 0; j < types.Length; ++j)
        {
            Type type = types[j];
            if (type.IsClass == false || type.IsAbstract == true || type.IsSubclassOf(type_boost) == false)
            {
                continue;
            }

            BoostBase boost;

            if (s_dict_boosts.TryGetValue(type, out boost) == false)
            {
                UnityEngine.Debug.LogError(string.Format("BoostManager: s_dict_boosts does not contain an entry for {0}", type));
            }
            else
            {
                if (boost.GetType() != type)
                {
                    UnityEngine.Debug.LogError(string.Format("BoostManager: expected type {0}, found type {1}", type, boost.GetType()));
                }

                if (boost.Rarity == BoostRarity.Invalid)
                {
                    UnityEngine.Debug.LogError(string.Format("BoostManager: {0}.Rarity is Invalid", boost.GetType()));
                }
            }
        }
    }
}
