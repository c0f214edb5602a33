/*
 * Animates the on-screen coin count toward the player's real primary currency amount instead of
 * jumping to it. Awake registers named values for the displayed amount and a scaling flag. init,
 * called separately, subscribes to resource changes and builds the IncrementCoroutineInfo holding
 * the target, getter, setter and timing constants. Each currency change moves the target and
 * starts property_increment_coroutine if it is not already running. The coroutine steps one coin
 * at a time for small gaps, lerps over a fixed time for large ones, and pulses the counter
 * periodically.
 */
using System;
using System.Collections;
using UnityEngine;

public class DisplayValueManager : MonoBehaviourSingleton<DisplayValueManager>
{
	private class IncrementCoroutineInfo
	{
		public bool m_coroutine_running;
		public bool m_duration_fixed;

		// target
		public int m_target_value;

		//funcs
		public Action<int> m_set_display_value;
		public Func<int> m_get_display_value;
		public Action m_periodic_function_call;

		// constants
		public float m_time_steps = 0.25f;
		public float m_total_time = 3f;
		/// <summary>
		/// set_constants keeps this equal to 1 / m_total_time, so the coroutine multiplies instead
		/// of dividing each frame; 0.33 approximates the default of 3 s.
		/// </summary>
		public float m_inverse_total_time = 0.33f;
		public float m_time_between_periodic_action = 0.75f;
		/// <summary>
		/// Gaps larger than this use the fixed-duration lerp; gaps at or below it step by one coin.
		/// </summary>
		public int m_difference_before_time_based_mode = 10;

		public IncrementCoroutineInfo(int base_value, Action<int> value_setter, Func<int> value_getter, Action periodic_function_call = null)
		{
			m_target_value = base_value;
			m_set_display_value = value_setter;
			m_get_display_value = value_getter;
			m_periodic_function_call = periodic_function_call;
		}

		public void set_constants(float time_step, float total_time, float time_between_action, int difference_before_switch)
		{
			m_time_steps = time_step;
			m_total_time = total_time;
			m_time_between_periodic_action = time_between_action;
			m_difference_before_time_based_mode = difference_before_switch;

			m_inverse_total_time = 1f / m_total_time;
		}
	}

	[SerializeField] private float m_time_step_coin_display = 0.25f;
	[SerializeField] private float m_total_time_coin_display = 3f;
	[SerializeField] private float m_time_between_pulses_coin_display = 0.75f;
	[SerializeField] private int m_coins_before_time_based_mode = 10;
	private IncrementCoroutineInfo m_display_coin_coroutine_info;

	private static NamedValueBool s_player_coins_scaling_active;
	private static NamedValueInt s_display_coins = null;

	public static int DisplayCoins
	{
		// Usable only after Awake has registered the named value.
		get { return s_display_coins.Value; }
		set { s_display_coins.Value = value; }
	}

	public static bool PlayerCoinsScalingActive
	{
		get { return s_player_coins_scaling_active.Value; }
		set { s_player_coins_scaling_active.Value = value; }
	}

	void Awake()
	{
		MonoBehaviourSingleton<DisplayValueManager>.Instance = this;
		s_display_coins = NamedValueRegistry.Root.set_int("DisplayValueManager.DisplayCoins", 0);
		s_player_coins_scaling_active = NamedValueRegistry.Root.set_bool("DisplayValueManager.PlayerCoinsScalingActive", true);
	}

	public void init()
	{
		StopwatchHelper.Start();

		PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
		DisplayCoins = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency);

		m_display_coin_coroutine_info = new IncrementCoroutineInfo
			(DisplayCoins, set_coin_display_value, get_coin_display_value, pulse_coin_counter);
		m_display_coin_coroutine_info.set_constants(m_time_step_coin_display, m_total_time_coin_display, m_time_between_pulses_coin_display,
			m_coins_before_time_based_mode);

		StopwatchHelper.Stop();
	}

	private void set_coin_display_value(int display_value) { DisplayCoins = display_value; }
	private int get_coin_display_value() { return DisplayCoins; }

	private void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
	{
		if (resource_type != PlayerResourceType.PrimaryCurrency)
		{
			return;
		}

		//Just intstantly jump to the new value
		if (Mathf.Abs(DisplayCoins - amount) <= 1)
		{
			// Changes of one coin or less snap at once. The target is still updated, so a running
			// coroutine stops at the new value.
			m_display_coin_coroutine_info.m_target_value = amount;
			DisplayCoins = amount;
			return;
		}

		m_display_coin_coroutine_info.m_target_value = amount;
		// Only one coroutine runs at a time; a change that arrives while it runs only moves the
		// target it is chasing.
		if (!m_display_coin_coroutine_info.m_coroutine_running)
		{
			StartCoroutine(property_increment_coroutine(m_display_coin_coroutine_info));
		}
	}

	private IEnumerator property_increment_coroutine(IncrementCoroutineInfo increment_info)
	{
		increment_info.m_coroutine_running = true;
		// The mode is decided here and rechecked in the loop only while stepping. A gap that grows
		// past the threshold switches to the lerp and restarts t, and the lerp never switches
		// back.
		check_set_duration_fixed(increment_info);

		float t = 0f;
		// Starting at the full interval makes the first pulse fire on the first frame.
		float periodic_t = increment_info.m_time_between_periodic_action;
		// The lerp always runs from this value, captured once when the coroutine starts.
		float start_value = increment_info.m_get_display_value();

		while (increment_info.m_get_display_value() != increment_info.m_target_value)
		{
			//Check if we have surpassed the threshold of increments.
			if (!increment_info.m_duration_fixed && check_set_duration_fixed(increment_info))
			{
				t = 0f;
			}

			if (increment_info.m_duration_fixed)
			{
				//Fixed amount of time per count regardless of the value changed
				t += Time.deltaTime * increment_info.m_inverse_total_time;
				// Example: from 100 to 200 over 3 s, t rises by deltaTime/3, giving 150 at 1.5 s.
				// Lerp clamps t at 1, so the target is reached and the loop ends.
				float next_value = Mathf.Lerp(start_value, increment_info.m_target_value, t);
				increment_info.m_set_display_value(Mathf.RoundToInt(next_value));
			}
			else
			{
				//Time per count is a set amount, so larger value change will take longer
				t += Time.deltaTime;
				// Example: from 100 to 105 with 0.25 s steps, one coin is added every 0.25 s,
				// reaching 105 after about 1.25 s. Sign makes the count go down when the target is
				// lower.
				if (t >= increment_info.m_time_steps)
				{
					t -= increment_info.m_time_steps;
					increment_info.m_set_display_value(increment_info.m_get_display_value() + (int)Mathf.Sign(increment_info.m_target_value - increment_info.m_get_display_value()));
				}
			}

			if (increment_info.m_periodic_function_call != null)
			{
				periodic_t += Time.deltaTime;
				if (periodic_t >= increment_info.m_time_between_periodic_action)
				{
					// Subtracting the interval instead of zeroing it carries leftover time into
					// the next period.
					periodic_t -= increment_info.m_time_between_periodic_action;
					increment_info.m_periodic_function_call();
				}
			}

			yield return new WaitForEndOfFrame();
		}

		increment_info.m_coroutine_running = false;
	}

	private bool check_set_duration_fixed(IncrementCoroutineInfo increment_info)
	{
		// Uses the current gap between display and target, so the result can change as the target
		// moves.
		increment_info.m_duration_fixed = Mathf.Abs(increment_info.m_get_display_value() - increment_info.m_target_value) > increment_info.m_difference_before_time_based_mode;
		return increment_info.m_duration_fixed;
	}

	public static void pulse_coin_counter()
	{
		// Only sets the named flag to true; nothing in this class clears it.
		PlayerCoinsScalingActive = true;
	}
}
