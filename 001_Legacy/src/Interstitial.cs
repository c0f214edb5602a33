/*
 * Base placement that decides whether an interstitial ad may be shown and records when it was.
 * init reads cooldowns, coin thresholds and global-check flags from A/B values keyed by
 * VariableID. It also restores the last shown time and two persisted coin-cooldown flags, and sets
 * both flags for a new player or a new app version. can_show_interstitial runs an ordered series
 * of checks, any of which can refuse. shown stores the display time and clears both flags.
 * Subclasses call base init first, then use enable, disable and can_show_interstitial to time
 * their shows.
 */
using System;
using UnityEngine;

/// <summary>
/// Defines the properties that need to be shared amongst different populations of users:
/// The inital coin cooldown and the updating user coin cooldown are two examples of this.
/// When the user is "new", ShouldCheckNewPlayerCoinCooldown is true, and as soon as the user
/// is correctly determined as "updating", ShouldCheckNewPlayerCoinCooldown is set to false
/// and ShouldCheckUpdatingPlayerCoinCooldown becomes true. These two values are also indepedently 
/// serialized to disk to allow for state continuity between sesions.
/// </summary>
public class Interstitial : MonoBehaviour
{
	/// <summary>
	/// {0} is replaced by the A/B variable name, so each placement persists its own flags.
	/// </summary>
	private const string SHOULD_CHECK_NEW_PLAYER_COIN_COOLDOWN_SAVE_KEY		=	"Interstitial::{0}::ShouldCheckNewPlayerCoinCooldown";
	private const string SHOULD_CHECK_UPDATING_PLAYER_COIN_COOLDOWN_SAVE_KEY	=	"Interstitial::{0}::ShouldCheckUpdatingPlayerCoinCooldown";
	
	[SerializeField]protected string m_placement_name = string.Empty;
	[SerializeField]protected string m_placement_alias = string.Empty;
	[SerializeField]protected string m_ab_variable_name = string.Empty;
	
	/// <summary>
	/// Allowed is set from configuration by init, while Enabled is toggled at run time; both must
	/// be true to show.
	/// </summary>
	public bool Allowed { get; set; }
	public bool Enabled { get; set; }
	public bool GlobalCooldownEnabled { get; set; }
	public bool GlobalFrequencyCapEnabled { get; set; }
	
	public DateTime LastShownDate { get; private set; }
	
	public TimeSpan CooldownTimeSpan { get; private set; }
	public TimeSpan NewUserCooldownTimeSpan { get; private set; }
	public TimeSpan UpdatingUserCooldownTimeSpan { get; private set; }

	public int NewUserCooldownCoins { get; private set; }
	public int UpdatingUserCooldownCoins { get; private set; }
	
	public string Status { get; private set; }
	
	public bool ShouldCheckNewPlayerCoinCooldown { get; private set; }
	public bool ShouldCheckUpdatingPlayerCoinCooldown { get; private set; }
	
	public string Name 
	{
		get
		{
			return m_placement_name;
		}
	}
	
	public string PlacementID 
	{
		get
		{
			return m_placement_alias;
		}
	}
	
	public string VariableID 
	{
		get
		{
			return m_ab_variable_name;
		}
	}
	
	[System.Diagnostics.Conditional("DEBUG")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void set_status(string s)
	{
		if(Status != null && Status.Equals(s))
		{
			return;
		}
		
		Status = s;
	}

	public virtual void init()
	{
		float cooldown = get_interstitial_value(this.VariableID, "Cooldown");
		// A negative Cooldown disables the placement, and zero allows it with no cooldown. Values
		// are minutes, so 2.5 gives 150 seconds.
		Allowed = cooldown >= 0;
		CooldownTimeSpan = TimeSpan.FromMinutes(cooldown);
		
		NewUserCooldownTimeSpan = TimeSpan.FromMinutes(get_interstitial_value(this.VariableID, "NewUserCooldown"));
		UpdatingUserCooldownTimeSpan = TimeSpan.FromMinutes(get_interstitial_value(this.VariableID, "UpdatingUserCooldown"));
		
		NewUserCooldownCoins = (int)get_interstitial_value(this.VariableID, "NewUserCooldownCoins");
		UpdatingUserCooldownCoins = (int)get_interstitial_value(this.VariableID, "UpdatingUserCooldownCoins");
		
		GlobalCooldownEnabled = get_interstitial_value(this.VariableID, "GlobalCoolDownEnabled") > 0;
		GlobalFrequencyCapEnabled = get_interstitial_value(this.VariableID, "GlobalFrequencyCapEnabled") > 0;

		Enabled = true;
		Status = "Waiting";
		// With no saved time, the default is now minus the cooldown, so a fresh placement is past
		// its own cooldown as soon as any time elapses.
		LastShownDate = TimeUtility.get_date_from_key(TIME_KEY_PREFIX + m_ab_variable_name + LAST_DISPLAY_TIME_SUFFIX, DateTime.Now.Subtract(CooldownTimeSpan));
		
		// Saved flags load first; the new-player and new-version checks below can only set them to
		// true, and only shown clears them.
		ShouldCheckNewPlayerCoinCooldown = SaveSystemHelper.load_bool(string.Format(SHOULD_CHECK_NEW_PLAYER_COIN_COOLDOWN_SAVE_KEY, m_ab_variable_name), false);
		ShouldCheckUpdatingPlayerCoinCooldown = SaveSystemHelper.load_bool(string.Format(SHOULD_CHECK_UPDATING_PLAYER_COIN_COOLDOWN_SAVE_KEY, m_ab_variable_name), false);
		
		// New player Logic
		if(StateScript.IsNewPlayer)
		{
			ShouldCheckNewPlayerCoinCooldown = true;
			
			SaveSystemHelper.save_bool(string.Format(SHOULD_CHECK_NEW_PLAYER_COIN_COOLDOWN_SAVE_KEY, m_ab_variable_name), true);
		}
		
		// New update Logic
		if(sGame.IsNewVersion)
		{
			ShouldCheckUpdatingPlayerCoinCooldown = true;
			
			SaveSystemHelper.save_bool(string.Format(SHOULD_CHECK_UPDATING_PLAYER_COIN_COOLDOWN_SAVE_KEY, m_ab_variable_name), true);
		}
	}
	
	public static float get_interstitial_value(string variable_id, string variable)
	{
		return ABVariables.get_float("InterstitialValues." + variable_id + "." + variable);
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	protected virtual void validity_checks()
	{
		if(string.IsNullOrEmpty(m_placement_name))
		{
		}

		if(string.IsNullOrEmpty(m_placement_alias))
		{
		}

		if(string.IsNullOrEmpty(this.VariableID))
		{
		}
	}

	/// <summary>
	/// Checks run in order and the first failure refuses. They cover configuration and enable
	/// state, time since install, time since the last update, coin thresholds while their flags are
	/// set, this placement's cooldown, the optional global cooldown and frequency cap, and then
	/// open UI such as the shop, scratch-off game, an ads-off tutorial or screen feedback.
	/// </summary>
	public virtual bool can_show_interstitial()
	{
		if(!Allowed)
		{
			return false;
		}
		
		if(!Enabled)
		{
			return false;
		}
		
		DateTime install_date = TimeManager.InstallDate;
		
		// Strict less-than: with a 10-minute new-user cooldown, a player 9 minutes past install is
		// refused and one at exactly 10 minutes passes.
		if(DateTime.Now.Subtract(install_date) < NewUserCooldownTimeSpan)
		{
			return false;
		}
		
		// Without a saved update time, the install date is used instead.
		DateTime app_update_date = TimeUtility.get_date_from_key(GAME_UPDATE_TIME_KEY, install_date);
		
		if(DateTime.Now.Subtract(app_update_date) <= UpdatingUserCooldownTimeSpan)
		{
			return false;
		}
		
		// Uses <=, so a threshold of 500 needs at least 501 coins dropped.
		if(ShouldCheckNewPlayerCoinCooldown && Statistics.CoinsDroppedLifetime <= NewUserCooldownCoins)
		{
			return false;
		}
			
		if(ShouldCheckUpdatingPlayerCoinCooldown && Statistics.CoinsDroppedThisVersion <= UpdatingUserCooldownCoins)
		{
			return false;
		}
		
		if(DateTime.Now.Subtract(LastShownDate) <= CooldownTimeSpan)
		{
			return false;
		}
		
		if(GlobalCooldownEnabled)
		{
			// A missing saved time defaults to one global cooldown before now.
			DateTime global_interstitial_last_displayed_date = TimeUtility.get_date_from_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.GlobalLastDisplayTime), DateTime.Now.Subtract(InterstitialInfo.GlobalCooldown));
					
			if(DateTime.Now.Subtract(global_interstitial_last_displayed_date) <= InterstitialInfo.GlobalCooldown)
			{
				return false;
			}
		}
		
		if(GlobalFrequencyCapEnabled)
		{
			// A negative cap disables the limit. Otherwise showing is refused only once the count
			// exceeds the cap, so with a cap of 3 the check still passes at 3 shows.
			if(InterstitialInfo.GlobalFrequencyCap >= 0 && InterstitialInfo.GlobalFrequencyCapTimesShown > InterstitialInfo.GlobalFrequencyCap)
			{
				return false;
			}
		}
		
		if(DialogShop.IsVisible)
		{
			return false;
		}

		if(ScratchOffManager.IsGameShowing)
		{
			return false;
		}
		
		if(MonoBehaviourSingleton<TutorialManager>.Instance.IsTutorialShowing && MonoBehaviourSingleton<TutorialManager>.Instance.CurrentTutorial.TurnOffAdsWhileShown)
		{
			return false;
		}
		
		if(ScreenFeedback.IsShowing)
		{
			return false;
		}
		
		return true;
	}

	private const string TIME_KEY_PREFIX = "AdSystem::";
	private const string LAST_DISPLAY_TIME_SUFFIX = "LastDisplayTime";
	private const string GAME_UPDATE_TIME_KEY = "Game::UpdateTime";

	/// <summary>
	/// Stores the display time under the same key init reads, and clears the coin flags so later
	/// checks rely on the time cooldowns.
	/// </summary>
	public void shown()
	{
		LastShownDate = DateTime.Now;
		
		TimeUtility.save_date_with_key(TIME_KEY_PREFIX + m_ab_variable_name + LAST_DISPLAY_TIME_SUFFIX, LastShownDate);

		// New Player, New Update Checks
		if(ShouldCheckNewPlayerCoinCooldown)
		{
			ShouldCheckNewPlayerCoinCooldown = false;
			SaveSystemHelper.save_bool(string.Format(SHOULD_CHECK_NEW_PLAYER_COIN_COOLDOWN_SAVE_KEY, m_ab_variable_name), false);
		}
		
		if(ShouldCheckUpdatingPlayerCoinCooldown)
		{
			ShouldCheckUpdatingPlayerCoinCooldown = false;
			SaveSystemHelper.save_bool(string.Format(SHOULD_CHECK_UPDATING_PLAYER_COIN_COOLDOWN_SAVE_KEY, m_ab_variable_name), false);
		}
	}

	public virtual void enable()
	{
		Enabled = true;
	}
	
	public virtual void disable()
	{
		Enabled = false;
	}
}
