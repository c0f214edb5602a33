using UnityEngine;

/// <summary>
/// While it runs, the coin limit of regeneration is raised and coins regenerate faster while the
/// player is away. The seconds it had left when the player left are saved, so the offline coins
/// can be counted for that part of the absence.
/// </summary>
public sealed class TimedBoostOfflineRegen : TimedBoostBase
{
	public const string SAVE_KEY_PREFIX = "TimedBoostOfflineRegen";

	[SerializeField]
	private int m_factor_regen_limit_increase = 10;
	[SerializeField]
	private int m_factor_regen_extra_coins_offline = 1;

	private int m_active_factor_regen_limit_increase = 0;
	private int m_active_factor_regen_extra_coins_offline = 0;
	private string m_save_key_seconds_at_logoff;

	public override string SaveKeyPrefix { get { return SAVE_KEY_PREFIX; } }

	public int FactorRegenLimitIncrease { get { return m_factor_regen_limit_increase; } }
	public int FactorRegenExtraCoinsOffline { get { return m_factor_regen_extra_coins_offline; } }
	public int ActiveFactorRegenLimitIncrease { get { return m_active_factor_regen_limit_increase; } }
	public int ActiveFactorRegenExtraCoinsOffline { get { return m_active_factor_regen_extra_coins_offline; } }

	/// <summary>
	/// The seconds the boost had left at the last save before this start.
	/// </summary>
	public float SecondsRemainingAtLogoff { get; private set; }

	public override void init()
	{
		base.init();
		m_save_key_seconds_at_logoff = SaveKeyPrefix + DOT + "SecondsRemainingAtLogoff";
	}

	public override void load()
	{
		base.load();
		SecondsRemainingAtLogoff = SaveSystemHelper.get_float(m_save_key_seconds_at_logoff, 0.0f);
	}

	public override void save()
	{
		base.save();
		SaveSystemHelper.set_float(m_save_key_seconds_at_logoff, SecondsRemaining);
	}

	public override void on_activate()
	{
		m_active_factor_regen_limit_increase = m_factor_regen_limit_increase;
		m_active_factor_regen_extra_coins_offline = m_factor_regen_extra_coins_offline;
		base.on_activate();
	}

	public override void on_deactivate()
	{
		m_active_factor_regen_limit_increase = 0;
		m_active_factor_regen_extra_coins_offline = 0;
		base.on_deactivate();
	}
}
