/*
 * Tracks player XP and level, mirroring each value into named registry entries so other code can
 * read them by name, and persists them through the save system. init() seeds the first
 * requirement, loads at most once per process (guarded by the static HasLoadedXp) and computes
 * level progress. add_xp() optionally caps gains at low levels, then calls level_up() until XP
 * falls below the next requirement, saving and raising an event only when the level changed.
 * Requirements grow linearly for the first levels and then by a multiplier plus an increment.
 * Saves without level data are rebuilt with the older curve.
 */
using UnityEngine;
using System;

public class Progression : MonoBehaviourSingleton<Progression>
{
	public static bool HasLoadedXp
	{
		get { return s_has_loaded_xp; }
		private set { s_has_loaded_xp = value; }
	}
	private static bool s_has_loaded_xp = false;

	public static event Action<int, int> on_level_change_event;
	public static event Action<int, int> on_xp_changed_event;

	private const int XP_CAP_AT_ONE_MAX_LEVEL = 3;
	private const int XP_CAP_BEFORE_LEVEL_15 = 4;
	private const int MAX_LEVEL_FOR_LINEAR_XP = 3;
	private const int LINEAR_XP_INCREMENT = 60;
	private const int DEFAULT_UNLOADED_INT_VALUE = -1; // Invalid level and invalid xp are not allowed, so the default -1 defines these values as unloaded/doesn't exist in the save.

	/// <summary>
	/// Cumulative XP at which the current level began. Together with NextLevelXPRequirement it
	/// bounds the range used for progress, and it is saved alongside it.
	/// </summary>
	private int m_previous_level_xp_requirement = 0;

	public const int MIN_LEVEL_15_XP_COIN = 5;
	public const int MIN_LEVEL_30_XP_COIN = 12;
	public const int MIN_LEVEL_50_XP_COIN = 18;
	public const int MIN_LEVEL_75_XP_COIN = 50;
	public const int MIN_LEVEL_100_XP_COIN = 75;
	public const int MIN_LEVEL_125_XP_COIN = 100;
	public const int MIN_LEVEL_150_XP_COIN = 125;
	public const int MIN_LEVEL_200_XP_COIN = 150;

	private const int VERSION_1 = 1;
	private const int VERSION_2 = 2;
	private int Version { get; set; }

	private const int XP_REQUIRED_FOR_FIRST_LEVEL = 40;
	private const float LEVEL_XP_INCREASE_INCREMENT = 60f;
	private const float LEVEL_REQ_INCREASE_MULTIPLIER_VERSION_2 = 1.03f;

	private const int XP_REQUIRED_FOR_FIRST_LEVEL_VERSION_1 = 40;
	private const float LEVEL_XP_INCREASE_INCREMENT_VERSION_1 = 80f;
	private const float LEVEL_REQ_INCREASE_MULTIPLIER_VERSION_1 = 1.02f;

	private NamedValueInt		m_current_xp;
	public int CurrentXP
	{
		get { return m_current_xp.Value; }
		private set
		{
			m_current_xp.Value = value;

			// Set comma formatted string
			CurrentXPString = string.Format("{0:n0}", value);
		}
	}

	private NamedValueString	m_current_xp_string;
	public string CurrentXPString
	{
		get { return m_current_xp_string.Value; }
		private set { m_current_xp_string.Value = value; }
	}

	private NamedValueInt		m_current_level;
	public int CurrentLevel
	{
		get { return m_current_level.Value; }
		private set { m_current_level.Value = value; }
	}

	private NamedValueInt		m_next_level_xp_requirement;
	public int NextLevelXPRequirement
	{
		get { return m_next_level_xp_requirement.Value; }
		private set { m_next_level_xp_requirement.Value = value; }
	}

	private NamedValueFloat		m_level_progress;
	public float LevelProgress
	{
		get { return m_level_progress.Value; }
		private set { m_level_progress.Value = value; }
	}

	private NamedValueInt		m_level_progress_percentage;
	public int LevelProgressPercentage
	{
		get { return m_level_progress_percentage.Value; }
		private set { m_level_progress_percentage.Value = value; }
	}

	private void Awake()
	{
		// Awake must run before init(), because it registers the named values that every property
		// below reads and writes.
		MonoBehaviourSingleton<Progression>.Instance = this;

		// Setup our named values
		m_current_xp				= NamedValueRegistry.Root.set_int		("Progression.CurrentXP", DEFAULT_UNLOADED_INT_VALUE);
		m_current_xp_string			= NamedValueRegistry.Root.set_string	("Progression.CurrentXPString", string.Empty);
		m_level_progress			= NamedValueRegistry.Root.set_float		("Progression.LevelProgress", 0.0f);
		m_level_progress_percentage = NamedValueRegistry.Root.set_int		("Progression.LevelProgressPercentage", 0);
		m_current_level				= NamedValueRegistry.Root.set_int		("Progression.CurrentLevel", DEFAULT_UNLOADED_INT_VALUE);
		m_next_level_xp_requirement = NamedValueRegistry.Root.set_int		("Progression.NextLevelXPRequirement", 0);
	}

	public void init()
	{
		StopwatchHelper.Start("");

		// We need to initialize/set the value for NextLevelXPRequirement before we load.
		NextLevelXPRequirement = XP_REQUIRED_FOR_FIRST_LEVEL;

		// load() does nothing once HasLoadedXp is set, so a later init() leaves the values as they
		// stand, apart from the requirement reset just above.
		load();

		recalculate_current_level_progress();

		StopwatchHelper.Stop("");
	}

	private void recalculate_current_level_progress()
	{
		int level_xp_range = NextLevelXPRequirement - m_previous_level_xp_requirement;
		// A zero range would divide by zero, so progress is left unchanged in that case. Example:
		// previous 100, next 160 and XP 130 give 30/60 = 0.5, or 50 percent.
		if( level_xp_range != 0 )
		{
			LevelProgress = (float)(CurrentXP - m_previous_level_xp_requirement) / (float)level_xp_range;
			LevelProgressPercentage = Mathf.FloorToInt( LevelProgress * 100f );
		}
	}

	public int apply_xp_cap_for_early_levels( int xp )
	{
		// Zero or negative gains become 0. Through level 3, any positive gain counts as exactly 1.
		// From level 4 to 14 a gain is capped at 4, so 7 becomes 4. From level 15 on it passes
		// through unchanged.
		if( xp < 1 )
			return 0;

		if( this.CurrentLevel <= XP_CAP_AT_ONE_MAX_LEVEL )
			return 1;

		if( this.CurrentLevel < 15 )
			return Mathf.Min( xp, XP_CAP_BEFORE_LEVEL_15 );

		return xp;
	}

	public void add_xp( int delta, bool use_xp_cap )
	{
		if( use_xp_cap )
			delta = this.apply_xp_cap_for_early_levels( delta );

		int original_level = this.CurrentLevel;
		// The XP event fires with the new total and the applied delta before any level-up is
		// processed.
		this.CurrentXP += delta;

		if( Progression.on_xp_changed_event != null )
			Progression.on_xp_changed_event( this.CurrentXP, delta );

		// A loop rather than a single check, so one large gain can cross several levels; each
		// level_up() moves the requirement window forward.
		while( this.CurrentXP >= this.NextLevelXPRequirement )
		{
			this.level_up();
		}

		if( this.CurrentLevel != original_level )
		{
			// Saving happens only on a level change; gains that stay within a level are not
			// written here.
			this.save();

			if( Progression.on_level_change_event != null )
				Progression.on_level_change_event( this.CurrentLevel, original_level );
		}

		this.recalculate_current_level_progress();
	}

	private void calc_level_and_level_requirements_version_1( int xp )
	{
		// Rebuilds the level and requirement window from total XP using the older curve. For 100
		// XP, the requirements run 40, 100, 160, so the loop stops at level 3 with window 100–160.
		// Past level 3 the requirement grows as ceil(r × 1.02 + 80), so 220 XP leaves the loop at
		// level 4 and ends at level 5 with window 220–305.
		m_previous_level_xp_requirement = 0;
		NextLevelXPRequirement = XP_REQUIRED_FOR_FIRST_LEVEL_VERSION_1;
		
		int i = VERSION_1;
		for( ; i<=MAX_LEVEL_FOR_LINEAR_XP; i++ )
		{
			if( xp < NextLevelXPRequirement )
			{
				CurrentLevel = i;
				return;
			}
			
			m_previous_level_xp_requirement = NextLevelXPRequirement;
			NextLevelXPRequirement += LINEAR_XP_INCREMENT;
		}
		
		while( xp >= NextLevelXPRequirement )
		{
			m_previous_level_xp_requirement = NextLevelXPRequirement;
			NextLevelXPRequirement = Mathf.CeilToInt( NextLevelXPRequirement*LEVEL_REQ_INCREASE_MULTIPLIER_VERSION_1 + LEVEL_XP_INCREASE_INCREMENT_VERSION_1 );
			
			++i;
		}
		
		CurrentLevel = i;
	}

	// Version matters as we may change the XP charts every x months; saved in the save
	// level: the level the player is at
	// xp_at_level_start: is the XP the player had when they reached that level, not the xp needed for that level
	// version_number: Progression version, only 2 support for now, VERSION_1 and VERSION_2
	private int calc_xp_to_reach_next_level( int level, int xp_at_level_start, int version_number )
	{
		// Returns the size of the next level's range, not a cumulative total. Level 1 needs 40 in
		// both versions, and levels 2 to 4 each need 60. Beyond that, the end of the range is
		// ceil(start × multiplier + increment). For version 2 at start 220 this gives ceil(226.6 +
		// 60) − 220 = 67.
		if (level == 1)	{
			return get_value_for_version( version_number, XP_REQUIRED_FOR_FIRST_LEVEL_VERSION_1, XP_REQUIRED_FOR_FIRST_LEVEL );
		}

		if( level <= 4 ) { // up to level 3 (2->3) 
			return LINEAR_XP_INCREMENT;
		}

		float exp_mult = get_value_for_version( version_number, LEVEL_REQ_INCREASE_MULTIPLIER_VERSION_1, LEVEL_REQ_INCREASE_MULTIPLIER_VERSION_2 );
		float lin_exp = get_value_for_version( version_number, LEVEL_XP_INCREASE_INCREMENT_VERSION_1, LEVEL_XP_INCREASE_INCREMENT );

		return Mathf.CeilToInt( xp_at_level_start * exp_mult + lin_exp ) - xp_at_level_start;
	}
	
	private T get_value_for_version<T>( int version_number, T version_1_value, T version_2_value )
	{
		// Any version number other than VERSION_1 selects the version 2 value.
		return version_number == VERSION_1 ? version_1_value : version_2_value;
	}

	private void calc_xp_requirements_from_level()
	{
		// Must run after CurrentLevel has been incremented. The old requirement becomes the new
		// range start, and the new range is sized for the new level on the version 2 curve. From a
		// fresh start this yields requirements 40, 100, 160, 220, 287.
		m_previous_level_xp_requirement = NextLevelXPRequirement;
		NextLevelXPRequirement = m_previous_level_xp_requirement + calc_xp_to_reach_next_level( CurrentLevel, m_previous_level_xp_requirement, VERSION_2 );
	}

	private void level_up()
	{
		CurrentLevel++;
		// Progress here is computed against the range about to be replaced; add_xp() recalculates
		// it again once all level-ups are done.
		this.recalculate_current_level_progress();

		this.calc_xp_requirements_from_level();
	}

	private void load()
	{
		// Loading happens at most once per process, and save() refuses to write until this flag is
		// set.
		if( Progression.HasLoadedXp )
			return;

		CurrentXP = SaveSystemHelper.get_int( GameSaveKeys.get_save_key( GameSaveKeys.Ids.PlayerXp ) );

		// Three cases. A save with a level key uses the stored level and window, rebuilding them
		// with the older curve if any reads as -1. A save without a level key and with zero XP
		// starts at level 1. A save with XP but no level key is rebuilt with the older curve.
		if( SaveSystemHelper.has_key( GameSaveKeys.get_save_key( GameSaveKeys.Ids.PlayerLevel ) ) )
		{
			this.CurrentLevel				= SaveSystemHelper.get_int( GameSaveKeys.get_save_key( GameSaveKeys.Ids.PlayerLevel ) );
			this.m_previous_level_xp_requirement = SaveSystemHelper.get_int( GameSaveKeys.get_save_key( GameSaveKeys.Ids.PlayerPrevLevelXp ), DEFAULT_UNLOADED_INT_VALUE);
			this.NextLevelXPRequirement		= SaveSystemHelper.get_int( GameSaveKeys.get_save_key( GameSaveKeys.Ids.PlayerNextLevelXp ), DEFAULT_UNLOADED_INT_VALUE);
			
			// If these values were not set or loaded, this means we have a weird save state and must recalculate the level requirements and use version 1
			if (this.CurrentLevel == DEFAULT_UNLOADED_INT_VALUE || this.m_previous_level_xp_requirement == DEFAULT_UNLOADED_INT_VALUE || this.NextLevelXPRequirement == DEFAULT_UNLOADED_INT_VALUE) {
				calc_level_and_level_requirements_version_1( this.CurrentXP );
			}
		}
		else
		{
			if( this.CurrentXP == 0 )
			{
				this.CurrentLevel = 1;
				this.m_previous_level_xp_requirement = 0;
				this.NextLevelXPRequirement = XP_REQUIRED_FOR_FIRST_LEVEL;
			}
			else
			{
				// we don't have level in the save file, that means we have a save from before
				// version, so we use version 1
				calc_level_and_level_requirements_version_1( this.CurrentXP );
			}
		}
		
		this.Version = VERSION_2;
		Progression.HasLoadedXp = true;
	}

	public void save()
	{
		if( !Progression.HasLoadedXp )
			return;

		// Negative XP, such as the registry default of -1, is written back into the property as 0
		// before the comparison below.
		if (CurrentXP < 0)
		{
			CurrentXP = 0;
		}

		//Make sure we're not overwriting a save with data that loaded incorrectly
		int old_xp = SaveSystemHelper.get_int( GameSaveKeys.get_save_key( GameSaveKeys.Ids.PlayerXp ) );
		if( old_xp < 0 ) old_xp = 0;
		// Writing is skipped when in-memory XP is below the stored value, so a lower total never
		// replaces a saved one; stored negatives compare as 0.
		if( this.CurrentXP < old_xp )
			return;

		// All four keys are written together, so a later load finds a matching level and window.
		SaveSystemHelper.set_int( GameSaveKeys.get_save_key( GameSaveKeys.Ids.PlayerXp ), this.CurrentXP );
		SaveSystemHelper.set_int( GameSaveKeys.get_save_key( GameSaveKeys.Ids.PlayerLevel ), this.CurrentLevel );
		SaveSystemHelper.set_int( GameSaveKeys.get_save_key( GameSaveKeys.Ids.PlayerPrevLevelXp ), this.m_previous_level_xp_requirement );
		SaveSystemHelper.set_int( GameSaveKeys.get_save_key( GameSaveKeys.Ids.PlayerNextLevelXp ), this.NextLevelXPRequirement );
	}

	[System.Diagnostics.Conditional( "DEBUG" )]
	public void debug_increase_level( uint num_levels )
	{
		// Each step adds exactly the XP missing to the next requirement, with no cap, so there is
		// one level per call. Calls are compiled out unless DEBUG is defined.
		for( uint i=0; i<num_levels; i++ )
			this.debug_increase_level();
	}

	[System.Diagnostics.Conditional( "DEBUG" )]
	private void debug_increase_level()
	{
		int xp = Mathf.CeilToInt( this.NextLevelXPRequirement ) - this.CurrentXP;
		this.add_xp( xp, false );
	}

	private int debug_calc_xp_to_reach_level_version_1( int level )
	{
		// Cumulative XP needed to reach a level on the older curve. Level 1 needs 0 and level 2
		// needs 40. Levels 3 to 5 add 60 each, reaching 220 at level 5. Each further level applies
		// ceil(x × 1.02 + 80), giving 305 at level 6.
		int num_levels_linear = Mathf.Max( 0, Mathf.Min( level-2, MAX_LEVEL_FOR_LINEAR_XP ) );
		int num_levels_increased = Mathf.Max( 0, level-MAX_LEVEL_FOR_LINEAR_XP-2 );

		int xp = 0;
		if( level > 1 )
			xp += XP_REQUIRED_FOR_FIRST_LEVEL;

		xp += num_levels_linear * LINEAR_XP_INCREMENT;

		for( ; num_levels_increased>0; num_levels_increased-- )
		{
			xp = Mathf.CeilToInt( xp*LEVEL_REQ_INCREASE_MULTIPLIER_VERSION_1 + LEVEL_XP_INCREASE_INCREMENT_VERSION_1 );
		}

		return xp;
	}

	[System.Diagnostics.Conditional( "DEBUG" )]
	private void debug_print_xp_for_levels( int level_to_calculate_up_to )
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append("Progression levels: " + Platforms.platform + "\n");

		// xp_to_level_start_v2 holds the cumulative total at the start of level i and xp_v2 the
		// total at its end, so their difference is the range printed for version 2.
		int xp_v2 = 0;

		int xp_to_level_start_v2 = 0;

		for( int i=1; i<=level_to_calculate_up_to; i++ )
		{
			// Version 1
			int xp_v1 = this.debug_calc_xp_to_reach_level_version_1( i );

			sb.Append( string.Format( "V1: XP to reach level {0:D3}:  {1:D5}\n", i, xp_v1	) );
			sb.Append( string.Format( "V1: XP to reach next level: {0:D5}\n", this.calc_xp_to_reach_next_level( i, xp_v1, VERSION_1 ) ) );

			//Version 2
			xp_v2 += calc_xp_to_reach_next_level( i, xp_to_level_start_v2, VERSION_2 );

			sb.Append( string.Format( "V2: XP to reach level {0:D3}:  {1:D5}\n", i, xp_to_level_start_v2 ) );
			sb.Append( string.Format( "V2: XP to reach next level: {0:D5}\n", xp_v2 - xp_to_level_start_v2 ) );
			sb.Append( "\n" );

			xp_to_level_start_v2 = xp_v2;
		}

		Debug.LogWarning( sb.ToString() );
	}
}
