/*
 * Holds the premium currency balance and the feature-locked flag as named values, loading each one
 * lazily from a saved int on first access. Every change is written back at once, and again before
 * the game saves. Spending and adding reject amounts that are zero or negative, and spending also
 * needs enough balance; each successful change raises an event. Adding also plays a sound and,
 * except for puzzle-piece and spin-wheel earnings, requests a popup. init must create the named
 * values before any property is read, because the lazy loads write into them.
 */
using System;
using UnityEngine;

public class DozerDollarManager : MonoBehaviourSingleton<DozerDollarManager>
{
	[SerializeField] private string   m_premium_currency_name_singular = null;
	[SerializeField] private string   m_premium_currency_name_plural   = null;
	[SerializeField] private string   m_popup_name                     = null;
	[SerializeField] private string   m_popup_style                    = null;
	[SerializeField] private string   m_premium_currency_sprite_name   = null;
	[SerializeField] private UIAtlas  m_premium_currency_atlas         = null;

	/// <summary>
	/// The save methods skip until these are set, so defaults are never written over saved data.
	/// </summary>
	private bool           m_loaded_dozer_dollars_feature_locked;
	private bool           m_loaded_dozer_dollars;
	private NamedValueBool m_dozer_dollars_feature_locked;
	private NamedValueInt  m_player_dozer_dollars;

	public bool DozerDollarsFeatureLocked
	{
		get
		{
			if (!m_loaded_dozer_dollars_feature_locked)
			{
				load_dozer_dollars_feature_locked_state();
			}
			return m_dozer_dollars_feature_locked.Value;
		}
		private set { m_dozer_dollars_feature_locked.Value = value; }
	}
    
	public int PlayerDozerDollars
	{
		get
		{
			if (!m_loaded_dozer_dollars)
			{
				load_dozer_dollars();
			}
			return m_player_dozer_dollars.Value;
		}
		private set { m_player_dozer_dollars.Value = value; }
	}

	public string PremiumCurrencyNameSingular          { get { return m_premium_currency_name_singular; } }
	public string PremiumCurrencyNamePlural            { get { return m_premium_currency_name_plural; } }
	public string PopupName                            { get { return m_popup_name; } }
	public string PopupStyle                           { get { return m_popup_style; } }
	public string PremiumCurrencySpriteName            { get { return m_premium_currency_sprite_name; } }
	public UIAtlas PremiumCurrencyAtlas                { get { return m_premium_currency_atlas; } }

	public static event Action on_dozer_dollars_unlocked_event;
	public static event Action<int, DozerDollarEarnType, string> on_dozer_dollar_earned_event;
	public static event Action<int, DozerDollarSpendType, string, string> on_dozer_dollar_spent_event;

	public void init()
	{
		m_dozer_dollars_feature_locked        = NamedValueRegistry.Root.set_bool("DozerDollarManager.DozerDollarsFeatureLocked", false);
		m_player_dozer_dollars                = NamedValueRegistry.Root.set_int("DozerDollarManager.PlayerDozerDollars", 0);
		load_dozer_dollars_feature_locked_state();
		load_dozer_dollars();
		Main.on_before_save_event += on_before_save_listener;
	}

	private void load_dozer_dollars_feature_locked_state()
	{
		if (m_loaded_dozer_dollars_feature_locked)
		{
			return;
		}
		m_loaded_dozer_dollars_feature_locked = true;
		// A missing or zero saved value means locked; any other value means unlocked.
		DozerDollarsFeatureLocked = SaveSystemHelper.get_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.DozerDollarsUnlocked), 0) == 0;
	}

	private void load_dozer_dollars()
	{
		if (m_loaded_dozer_dollars)
		{
			return;
		}
		m_loaded_dozer_dollars = true;
		// A player with no saved balance starts with the AB-configured starting amount.
		PlayerDozerDollars = SaveSystemHelper.get_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.PlayerDozerDollars), ABVariables.PREMIUM_CURRENCY_STARTING_AMOUNT.Value);
	}

	private void save_dozer_dollars_feature_locked_state()
	{
		if (!m_loaded_dozer_dollars_feature_locked)
		{
			return;
		}
		// Inverse of the load mapping: 0 means locked and 1 means unlocked.
		SaveSystemHelper.set_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.DozerDollarsUnlocked), DozerDollarsFeatureLocked ? 0 : 1);
	}
	
	private void save_dozer_dollars()
	{
		if (!m_loaded_dozer_dollars)
		{
			return;
		}
		SaveSystemHelper.set_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.PlayerDozerDollars), PlayerDozerDollars);
	}

	public void unlock_dozer_dollars()
	{
		DozerDollarsFeatureLocked = false;
		save_dozer_dollars_feature_locked_state();

		if (on_dozer_dollars_unlocked_event != null) on_dozer_dollars_unlocked_event();
	}

	public bool can_spend_dozer_dollars(int cost)
	{
		// Zero or negative costs always report false, for example a cost of 0 with any balance.
		if (cost <= 0)
		{
			return false;
		}
		return PlayerDozerDollars >= cost;
	}

	public void spend_dozer_dollars(int dozer_dollars, DozerDollarSpendType spend_type, string id = null, string source = null)
	{
		if (dozer_dollars <= 0)
		{
			return;
		}
		
		if (!m_loaded_dozer_dollars)
		{
			load_dozer_dollars();
		}

		if (!can_spend_dozer_dollars(dozer_dollars))
		{
			return;
		}

		// With a balance of 50, spending 20 leaves 30, saved immediately.
		PlayerDozerDollars -= dozer_dollars;
		save_dozer_dollars();

		if (on_dozer_dollar_spent_event != null) on_dozer_dollar_spent_event(dozer_dollars, spend_type, id, source);
	}

	public void add_dozer_dollars(int delta, DozerDollarEarnType earn_type, string metrics_id = null)
	{
		// Debug earnings are ignored outside debug builds.
		if (!Debug.isDebugBuild && earn_type == DozerDollarEarnType.Debug)
			return;

		if (delta <= 0)
		{
			return;
		}

		if (!m_loaded_dozer_dollars)
		{
			load_dozer_dollars();
		}
		PlayerDozerDollars += delta;
		save_dozer_dollars();

		if (on_dozer_dollar_earned_event != null) on_dozer_dollar_earned_event(delta, earn_type, metrics_id);

		MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.PrizeReceived);
		// Puzzle-piece and spin-wheel earnings skip the center popup; the sound still plays.
		if (earn_type != DozerDollarEarnType.PuzzlePieceReward && earn_type != DozerDollarEarnType.SpinWheel)
		{
			MonoBehaviourSingleton<PopupManager>.Instance.request_popup(false, PopupManager.PopupLocations.Center, m_popup_name, m_popup_style);
		}
	}

	private void on_before_save_listener()
	{
		save_dozer_dollars();
	}

	private void Awake()
	{
		MonoBehaviourSingleton<DozerDollarManager>.Instance = this;
	}
}
