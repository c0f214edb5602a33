/*
 * Gates an internal interstitial behind a randomized cooldown kept per Identifier in the save
 * system. can_show refuses during the tutorial, while another interstitial or the welcome-back
 * dialog is open, and otherwise compares elapsed time with Cooldown. show stores the current time
 * and draws a fresh cooldown from a "min,max" AB variable. Subclasses must set m_identifier and
 * m_ab_variable_name, since every key is formatted from them.
 */
using UnityEngine;
using System;

public abstract class InternalInterstitialBase : InternalInterstitial
{
	private const string AB_VARIABLE_KEY_COOLDOWN_RANGE = "InterstitialValues.Internal.{0}Cooldown";
	private const string SAVE_KEY_TIME_LAST_SHOWN = "InternalInterstitial.{0}.TimeLastShown";
	private const string SAVE_KEY_TIME_CURRENT_COOLDOWN = "InternalInterstitial.{0}.CurrentCooldown";

	protected float? m_min_cooldown;
	protected float? m_max_cooldown;
	protected string m_identifier = string.Empty;
	protected string m_ab_variable_name = string.Empty;
	/// <summary>
	/// Negative means not yet loaded or drawn.
	/// </summary>
	private double m_current_cooldown = -1.0;

	public override string Identifier
	{
		get
		{
			return m_identifier;
		}
	}
	public double Cooldown
	{
		get
		{
			// Tries the memory cache, then the saved value, and only then draws and saves a new
			// one, so a cooldown survives restarts.
			if (m_current_cooldown >= 0d)
			{
				return m_current_cooldown;
			}
			string save_key = string.Format(SAVE_KEY_TIME_CURRENT_COOLDOWN, Identifier);
			m_current_cooldown = SaveSystem.get_double(save_key, -1d);
			if (m_current_cooldown >= 0d)
			{
				return m_current_cooldown;
			}
			if (!m_min_cooldown.HasValue || !m_max_cooldown.HasValue)
			{
				setup_ab_variables();
			}
			m_current_cooldown = UnityEngine.Random.Range(m_min_cooldown.Value, m_max_cooldown.Value);
			SaveSystem.set_double(save_key, m_current_cooldown);
			return m_current_cooldown;
		}
		set
		{
			// Only debug builds take the value, and it is never saved.
			if (!UnityEngine.Debug.isDebugBuild)
			{
				return;
			}
			m_current_cooldown = value;
		}
	}
	public double TimeLastShown
	{
		get
		{
			// With no saved value this returns the current time, so elapsed time reads as zero
			// until show stores one.
			return SaveSystem.get_double(string.Format(SAVE_KEY_TIME_LAST_SHOWN, Identifier), TimeManager.DeviceCurrentTime);
		}
		private set
		{
			SaveSystem.set_double(string.Format(SAVE_KEY_TIME_LAST_SHOWN, Identifier), value);
		}
	}
	public double CooldownRemaining
	{
		get
		{
			// For example, a 45 second cooldown with 10 seconds elapsed leaves 35.
			return Math.Max(0d, Cooldown - SecondsSinceLastShown);
		}
	}
	public double SecondsSinceLastShown
	{
		get
		{
			return Math.Max(0d, TimeManager.DeviceCurrentTime - TimeLastShown);
		}
	}
	public override bool can_show()
	{
		// do not show if in tutorial
		if (MonoBehaviourSingleton< TutorialManager >.Instance.IsTutorialShowing)
		{
			return false;
		}

		// do not show if other ad is already open
		if (InternalInterstitial.IsShowingAny)
		{
			return false;
		}

		if (DialogWelcomeBack.IsDisplayed)
		{
			return false;
		}

		// check if enough time has passed since the interstitial was last seen for a cooldown
		if (SecondsSinceLastShown >= Cooldown)
		{
			return true;
		}
		return false;
	}

	public override void show(string placement_alias, string placement_id)
	{
		base.show(placement_alias, placement_id);
		if (!m_min_cooldown.HasValue || !m_max_cooldown.HasValue)
		{
			setup_ab_variables();
		}
		// Both range ends are inclusive: "30,60" gives a value from 30 to 60.
		m_current_cooldown = UnityEngine.Random.Range(m_min_cooldown.Value, m_max_cooldown.Value);
		SaveSystem.set_double(string.Format(SAVE_KEY_TIME_CURRENT_COOLDOWN, Identifier), m_current_cooldown);
		TimeLastShown = TimeManager.DeviceCurrentTime;
	}

	private void setup_ab_variables()
	{
		// first time showing ad, so generate the cool down using the values from ab test
		m_min_cooldown = float.MaxValue;
		m_max_cooldown = float.MaxValue;
		string ab_value = ABVariables.get_string(string.Format(AB_VARIABLE_KEY_COOLDOWN_RANGE, m_ab_variable_name), "0,0");
		string[] ab_split = ab_value.Split(',');
		if (ab_split.is_null_or_empty() || ab_split.Length < 2)
		{
			return;
		}
		float min = 0.0f;
		float max = 0.0f;
		if (!float.TryParse(ab_split[0], out min) || !float.TryParse(ab_split[1], out max))
		{
			return;
		}
		m_min_cooldown = min;
		m_max_cooldown = max;
	}

	[System.Diagnostics.Conditional("DEBUG")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public virtual void debug_skip_popup_interstitial_cooldown()
	{
		// Backdates the last showing by one cooldown so the time check in can_show passes.
		TimeLastShown = TimeManager.DeviceCurrentTime - Cooldown;
	}
}
