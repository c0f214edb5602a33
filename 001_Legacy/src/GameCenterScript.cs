/*
 * Keeps a saved on/off setting for Game Center and signs the player in on iOS when it is on. init
 * reads the saved flag and subscribes to application pause events. set_game_center_enabled_state
 * and its toggle write the flag back, but refuse to change it while offline. Achievement updates
 * return early unless the player is signed in.
 */
using UnityEngine;

public class GameCenterScript : MonoBehaviourSingleton<GameCenterScript>
{
	/// <summary>
	/// Saved as 1 when enabled and 0 when disabled; a missing key reads as 0, so a new install
	/// starts disabled.
	/// </summary>
	private const string GAME_CENTER_ENABLED_PLAYER_PREF_KEY = "gc_on";

	private bool m_player_authenticated;

	private bool m_game_center_enabled;

	private void Awake()
	{
		MonoBehaviourSingleton<GameCenterScript>.Instance = this;
	}

	public void init()
	{
		SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
		m_game_center_enabled = (SaveSystemHelper.get_int(GAME_CENTER_ENABLED_PLAYER_PREF_KEY, 0) == 1);
		if (m_game_center_enabled && Platforms.platform == Platform.IOS)
		{
			authenticate_player();
		}
	}

	public void toggle_game_center_enabled_state()
	{
		set_game_center_enabled_state(!m_game_center_enabled);
	}

	/// <summary>
	/// When offline, the method returns before touching the field or the saved value, so the
	/// setting stays as it was. Turning it off only shows a restart notice; turning it on signs the
	/// player in right away if that has not happened yet.
	/// </summary>
	public void set_game_center_enabled_state(bool state_in)
	{
		if (!NetworkStateManager.isConnected)
		{
			StatusMessage.show_message("Internet Connection Required", 3f, false, false);
			return;
		}
		m_game_center_enabled = state_in;
		SaveSystemHelper.set_int(GAME_CENTER_ENABLED_PLAYER_PREF_KEY, m_game_center_enabled ? 1 : 0);
		if (m_game_center_enabled)
		{
			if (!m_player_authenticated)
			{
				authenticate_player();
			}
		}
		else
		{
			StatusMessage.show_message("Restart for this setting to take effect.", 3f, false, false);
		}
	}

	private void update_game_center_achievements()
	{
		if (!m_player_authenticated)
		{
			return;
		}
		init_achievements();
	}

	private void init_achievements()
	{

	}

	private void authenticate_player()
	{
	}

	private void reset_achievements()
	{
	}

	public void updateCoinAchievements(int gc_objs_collected, bool initial_update)
	{
	}

	public void updatePrizeAchievements(bool initial_update)
	{
		if (Platforms.platform != Platform.IOS)
		{
			return;
		}
		if (!m_player_authenticated)
		{
			return;
		}
		BonusSystem bonus_system = MonoBehaviourSingleton<BonusSystem>.Instance;
		double maxed_bonus_count = 0d;
		double owned_bonus_count = 0d;
		int[] bonus_levels = new int[]
		{
			bonus_system.CoinRegenRateOne.Level,
			bonus_system.BarrierDuration.Level,
			bonus_system.SpecialCoinReward.Level,
			bonus_system.SpecialDropFrequencyModifier.Level,
			bonus_system.SaveFromGutter.Level,
			bonus_system.CoinRegenLimitOne.Level,
			bonus_system.CoinShower.Level,
			bonus_system.XpBonusOne.Level,
			bonus_system.GiantCoinReward.Level,
			bonus_system.ChanceToChangeBasicToSilverOnLanding.Level,
			bonus_system.ExtraCoinsAfterGiantBonus.Level
		};
		// A level above 0 counts as owned, and a level of 6 or more also counts as maxed; levels
		// {0, 3, 7} give owned 2 and maxed 1.
		foreach (int bonus_level in bonus_levels)
		{
			if (bonus_level > 0)
			{
				owned_bonus_count++;
				if (bonus_level >= 6)
				{
					maxed_bonus_count++;
				}
			}
		}
	}

	private void set_ids()
	{
	}

	private void post_scores()
	{
	}

	private void on_application_pause_listener(bool session_ending)
	{
	}
}
