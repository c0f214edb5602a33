/*
 * Runs a seasonal event through the Inactive, ManualDownload, Preview, Active and Claim phases,
 * using four dates from ABVariables or, for a built-in event, dates generated and saved locally.
 * init registers bound UI values, callbacks and a one-second timer ticked from Update; each tick
 * check_for_phase_change compares the clock with the dates and sets CurrentPhase, whose setter
 * runs update_phase to load, start or end the event. Listeners attached only once the dates are
 * valid can turn landed gold coins seasonal, queue reward minigames from collected prizes and
 * follow theme bundle downloads, while save and load persist spawn state and the minigame queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class SeasonalContentManager : MonoBehaviourSingleton<SeasonalContentManager>
{
    /// <summary>
    /// Static events let listeners subscribe before an instance exists, and each is raised only
    /// when it has subscribers. on_event_over_event carries the theme name, the claimed-reward list
    /// built in process_event_over and the point total that was removed.
    /// </summary>
    public static event System.Action on_active_seasonal_theme_changed_event;
    public static event System.Action on_availability_updated_event;
    public static event System.Action on_phase_changed_event;
    public static event System.Action<string, string, int> on_event_over_event;
    public static event System.Action<string> on_event_started_event;

    public enum SeasonalContentPhase
    {
        /*0*/Inactive,		// set when an event does not exist or is over
        /*1*/Preview,		// when an event is available for preview but hasn't officially started yet
        /*2*/Active,		// when an event can be played
        /*3*/Claim,			// when an event is over but there is a time period in which rewards can still be claimed
        /*4*/ManualDownload // when an event has not downloaded and no download had been attempted yet
    }

    /// <summary>
    /// The four event dates must be set and strictly increasing, PreviewStartDate &lt; StartDate
    /// &lt; EndDate &lt; ClaimEndDate, for hook_up_events to attach the gameplay listeners;
    /// check_for_phase_change reads them on every tick to pick the phase.
    /// </summary>
    public DateTime PreviewStartDate { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public DateTime ClaimEndDate { get; set; }
	/// <summary>
	/// LastSpawnDate plus the reset hours in NextSpawnResetDate gates the daily prize. A default
	/// DateTime puts the next reset in the past, so a spawn is allowed at once.
	/// </summary>
	public DateTime LastSpawnDate { get; set; }
    public SeasonalContentThemeType Theme { get; set; }
	/// <summary>
	/// The coin regeneration settings are static so the static properties can read them without the
	/// instance; load fills them from the save and save writes them back.
	/// </summary>
	private static int s_coin_regen_rate_offline_seconds = 0;
	private static int s_coin_regen_rate_online_seconds = 0;
	private static int s_coin_regen_limit = 0;
	/// <summary>
	/// Counts gold coins turned seasonal since the last reset. on_coin_landed_listener compares it
	/// with the transform limit to choose between the normal chance and the post-limit chance.
	/// reset_spawn, process_event_over and a theme change at field load set it back to zero.
	/// </summary>
	public int CoinDropTransformationCount { get; private set; }
	/// <summary>
	/// The one shared effect that convert_seasonal_coins_to_silver_coins hands to CoinBurst.
	/// </summary>
	private static ICoinBurstEffect s_coin_burst_effect_seasonal_end = new CoinBurstEffectRandom("Seasonal", "Silver");

	/// <summary>
	/// The preloaded-event keys receive the theme's enum name through string.Format, so each
	/// built-in theme keeps its own flags and dates.
	/// </summary>
	private const string PRELOADED_EVENT_CAN_BE_SEEN_SAVE_KEY = "PreloadedEvent.{0}.CanBeSeen";
	private const string PRELOADED_EVENT_HAS_BEEN_SHOWN_SAVE_KEY = "PreloadedEvent.{0}.HasBeenShown";
	private const string PRELOADED_EVENT_PREVIEW_DATE_SAVE_KEY = "PreloadedEvent.{0}.PreviewDate";
	private const string PRELOADED_EVENT_START_DATE_SAVE_KEY = "PreloadedEvent.{0}.StartDate";
	private const string PRELOADED_EVENT_END_DATE_SAVE_KEY = "PreloadedEvent.{0}.EndDate";
	private const string PRELOADED_EVENT_CLAIM_DATE_SAVE_KEY = "PreloadedEvent.{0}.ClaimDate";
	private const string SEASONAL_CONTENT_BUTTON_TUTORIAL_EVENT_OVER_SAVE_KEY = "SeasonalContentBase.ButtonTutorialEventOverShown";
	private const string SEASONAL_CONTENT_LAST_THEME_SAVE_KEY = "SeasonalContent.LastTheme";
	private const string SEASONAL_CONTENT_DAILY_SPAWN_RESET_DATE_SAVE_KEY = "SeasonalContent.DailySpawnResetDate";
	private const string SEASONAL_CONTENT_CURRENT_GAME_THEME_TYPES_SAVE_KEY = "SeasonalContent.CurrentGameThemeTypes";
	private const string SEASONAL_CONTENT_COIN_DROP_TRANSFORMATION_COUNT_SAVE_KEY = "SeasonalContent.CoinDropTransformationCount";
	private const string SEASONAL_CONTENT_COIN_REGEN_RATE_OFFLINE_SECONDS_SAVE_KEY = "SeasonalContent.CoinRegenRateOfflineSeconds";
	private const string SEASONAL_CONTENT_COIN_REGEN_RATE_ONLINE_SECONDS_SAVE_KEY = "SeasonalContent.CoinRegenRateOnlineSeconds";
	private const string SEASONAL_CONTENT_COIN_REGEN_LIMIT = "SeasonalContent.CoinRegenLimit";
	/// <summary>
	/// Never used alone: process_event_started prefixes it with the remote start-date string, so
	/// the started notification is recorded once per distinct start date.
	/// </summary>
	private const string SEASONAL_CONTENT_EVENT_STARTED_SENT_SAVE_KEY = "SeasonalEventStartedSent";

	private const string SEASONAL_COIN_GROUP_IDENTIFIER = "Seasonal";
	/// <summary>
	/// get_seasonal_content formats this with the bundle type's enum name to find the definition
	/// prefab inside that theme's asset bundle.
	/// </summary>
	private const string SEASONAL_BUNDLE_DEFINITION_PATH = "Assets/DLC/BundleDefinitions/{0}.prefab";	
	private const string CURRENT_EVENT_ATTRIBUTE_KEY = "CurrentSeasonalEvent";

	[SerializeField] private ResourceID m_screen_seasonal_content_objectives;
	[SerializeField] private ResourceID m_screen_dozer_is_full;
	[SerializeField] private ResourceID m_seasonal_content_preview_dialog;

	[SerializeField] private ResourceID m_manual_download_dialog_resource_id;

	[SerializeField] private TutorialPrompt m_seasonal_content_tutorial_prompt;
	[SerializeField] private TutorialPrompt m_seasonal_content_event_over_tutorial_prompt;

	/// <summary>
	/// These are events bundled with the app. init loads each prefab, initializes its
	/// SeasonalContentBase and adds it to m_seasonal_content, so get_seasonal_content finds them
	/// without a bundle lookup.
	/// </summary>
	[SerializeField] private ResourceLoader[] m_built_in_event_resource_loaders;

	/// <summary>
	/// Values published to NamedValueRegistry for the UI to bind to. init creates them, so they are
	/// null until then, and some getters guard against that.
	/// </summary>
	private NamedValueInt m_seasonal_content_active_theme;
	private NamedValueInt m_music_playing_for_theme;
	private NamedValueBool m_can_acquire_via_boosts;
	private NamedValueString m_phase_time_remaining;
	private NamedValueInt m_seasonal_points;
	private NamedValueBool m_seasonal_event_visible;
	private NamedValueInt m_current_phase_value;
	private NamedValueBool m_has_claimable_reward;
	private NamedValueBool m_pulse_seasonal_hud_button;
	
	private NamedValueString m_seasonal_holiday_name;
	private NamedValueString m_seasonal_coin_name;
	private NamedValueTexture m_seasonal_coin_object_texture;
	private NamedValueString m_seasonal_coin_sprite_name;
	private NamedValueString m_seasonal_prize_name;
	private NamedValueObject m_seasonal_prize_object;
	private NamedValueString m_seasonal_prize_sprite_name;
	private NamedValueObject m_seasonal_atlas;

	private NamedValueBool m_seasonal_content_downloaded;
	private NamedValueBool m_show_manual_download_button;
	private NamedValueBool m_is_download_in_progress;
	private NamedValueInt m_download_progress;
	private NamedValueString m_download_fail_reason;
	private NamedValueString m_download_fail_description;
	private NamedValueBool m_download_has_failed;

	private NamedValueBool m_show_pre_loaded_event;

	private NamedValueString m_objective_screen_title;

	/// <summary>
	/// m_current_seasonal_content is the event tied to the current phase.
	/// m_minigame_seasonal_content is the event whose reward minigame is open, and it is null
	/// otherwise. The queue holds events whose minigames are waiting to open. m_seasonal_content
	/// caches every SeasonalContentBase already built.
	/// </summary>
	private SeasonalContentBase m_current_seasonal_content;
	private SeasonalContentBase m_minigame_seasonal_content;
	private Queue<SeasonalContentBase> m_seasonal_content_queue;
	private List<SeasonalContentBase> m_seasonal_content = new List<SeasonalContentBase>();
	private SeasonalContentPhase m_current_phase;

	/// <summary>
	/// Keeps show_reward_game from starting a second coroutine while one is still draining the
	/// queue.
	/// </summary>
	private bool m_show_game_coroutine_running = false;

	private bool m_is_enabled;
	private bool m_is_music_overridden;
	private bool m_fake_download_failure = false;

	/// <summary>
	/// Set only after hook_up_events passes its date checks. This attaches the listeners once, and
	/// a failed check is retried on later calls.
	/// </summary>
	bool m_hooked_up_events = false;
	/// <summary>
	/// Cleared when a minigame opens and set again by the rewards-spawn-completed event.
	/// ReadyForPlay waits for it, so the next minigame does not open while rewards are still
	/// spawning.
	/// </summary>
	bool m_minigame_rewards_spawn_done =  true;

	Timer m_phase_timer;
	GameObject m_minigame_dialog;
	GameObject m_preview_dialog;
	GameObject m_manual_download_dialog;

	private GameObject m_objectives_screen;

	/// <summary>
	/// The last value sent for the CurrentSeasonalEvent user attribute, so check_for_phase_change
	/// sends only changes.
	/// </summary>
	private string m_current_event_user_attribute = string.Empty;
    #region Public Methods and Properties
    public List<SeasonalContentBase> SeasonalContent
    {
        get { return m_seasonal_content; }
    }

    public bool IsEnabled
    {
        get { return m_is_enabled; }
        set
        {
            m_is_enabled = value;

            // Turning the flag on retries hook_up_events; turning it off does not detach listeners
            // that are already attached.
            if (m_is_enabled)
            {
                hook_up_events();
            }
        }
    }

    public bool IsPhaseActive
    {
        get { return CurrentPhase == SeasonalContentPhase.Active; }
    }

    public SeasonalContentPhase CurrentPhase
    {
        get { return m_current_phase; }
        private set
        {
            // Assigning the same phase does nothing, so the event and update_phase run only on a
            // real change. Because the checks in check_for_phase_change cascade, one tick can pass
            // through several phases, and each of them raises its own event and update_phase call.
            if (m_current_phase == value)
            {
                return;
            }

            m_current_phase = value;

            // Mirrors the phase as an int for UI bindings before listeners run, so they see the
            // new value.
            m_current_phase_value.Value = (int)value;
            
            if (on_phase_changed_event != null)
            {
                on_phase_changed_event();
            }

            update_phase();
        }
    }

    public bool IsCurrentThemeDownloaded
    {
	    get 
	    { 
			// While the preloaded event is shown, the bundle check is skipped and the theme counts
			// as downloaded. The download-in-progress getter likewise reports false in that case.
			if (ShowPreloadedEvent)
			{
				return true;
			}

		    // Reports false before init creates the bound value. After that, each read asks
		    // AssetBundleManager again and stores the answer in the bound value, so reading this
		    // getter also refreshes the UI.
		    if (m_seasonal_content_downloaded == null) 
		    {
			    return false;
		    }
		    else
		    {
				m_seasonal_content_downloaded.Value = AssetBundleManager.is_available_on_disk((AssetBundleType)Theme);
			    return m_seasonal_content_downloaded.Value;
		    }
	    }
    }

    public bool IsCurrentThemeDownloadInProgress
    {
		get 
	    {
			if (ShowPreloadedEvent)
			{
				return false;
			}

		    // Same pattern as IsCurrentThemeDownloaded: false before init, otherwise a fresh query
		    // that also updates the bound value.
		    if (m_is_download_in_progress == null)
		    {
			    return false;
		    }
		    else
		    {
				m_is_download_in_progress.Value = AssetBundleManager.is_download_in_progress((AssetBundleType)Theme);
				return m_is_download_in_progress.Value;
		    }
	    }
    }

    public bool ShowPreloadedEvent
    {
	    get
	    {
		    // Reads false until the bound value exists. The private setter creates it on first
		    // write if init has not yet done so.
		    if (m_show_pre_loaded_event == null)
		    {
				return false;
		    }
		    else
		    {
			    return m_show_pre_loaded_event.Value;
		    }
	    }
		private set
		{
			if (m_show_pre_loaded_event == null)
			{
				m_show_pre_loaded_event = NamedValueRegistry.Root.set_bool("Seasonalcontent.ShowPreloadedEvent", false);
			}
			m_show_pre_loaded_event.Value = value;
		}
    }

	public int SeasonalPoints
	{
		get
		{
			// Read live from PlayerResourceManager each time. m_seasonal_points holds the number
			// for the UI, and on_player_resource_changed_listener refreshes it.
			PlayerResourceManager resource_manager = PlayerResourceManager.Instance;
			return resource_manager.get_amount(PlayerResourceType.SeasonalPoints);
		}
	}

	public SeasonalContentBase CurrentSeasonalContent
	{
		get { return m_current_seasonal_content; }
		private set
		{
			// Only a change of reference refreshes the bound atlas, names and sprites through
			// activate_seasonal_values, and setting null clears them.
			if (m_current_seasonal_content != value)
			{
				m_current_seasonal_content = value;
				activate_seasonal_values();
			}
		}
	}

	public bool IsRewardMiniGameVisible
	{
		get
		{
			// Visible means the dialog exists and is active in the hierarchy.
			// IsRewardMiniGameActive instead tracks the content from dequeue until its dialog is
			// destroyed.
			return (m_minigame_dialog != null) && m_minigame_dialog.activeInHierarchy;
		}
	}

	public bool IsRewardMiniGameActive
	{
		get { return m_minigame_seasonal_content != null; }
	}

    /// <summary>
    /// Returns whether seasonal content is unlocked for the player.
    /// </summary>
    public bool IsUnlocked
    {
        get
        {        
            // The preloaded event uses its own lifecycle switch and unlock level and ignores
            // IsEnabled and the new-player flag. Remote events need IsEnabled, a player who is not
            // new, and the seasonal unlock level.
            if (ShowPreloadedEvent)
            {
                return ABVariables.LIFE_CYCLE_EVENT_ENABLED.Value && MonoBehaviourSingleton<Progression>.Instance.CurrentLevel >= ABVariables.LIFE_CYCLE_EVENT_UNLOCK.Value;
            }
            else
            {
                return IsEnabled && !StateScript.IsNewPlayer && MonoBehaviourSingleton<Progression>.Instance.CurrentLevel >= ABVariables.SEASONAL_CONTENT_UNLOCK_LEVEL.Value;
            }
        }
    }
	/// <summary>
	/// Returns the theme of the currently active event. If Invalid is returned, no event is active.
	/// </summary>
	public SeasonalContentThemeType ActiveTheme	
	{
		get
		{
            // Both ends are inclusive, so the theme is active at exactly StartDate and exactly
            // EndDate. Any other time, or a locked player, gives Invalid, which callers treat as
            // no event.
            if (IsUnlocked && DateTime.Now >= StartDate && DateTime.Now <= EndDate)
			{
				return Theme;
			}
			else
			{
				return SeasonalContentThemeType.Invalid;
			}
		}
	}

    public bool ShowSeasonalContentWelcomeBackImage
		{
        get
        {
            // True when content is ready and the daily spawn reset time has passed. This is the
            // same reset condition that CanSpawnDailySeasonalPrize uses.
            if (IsContentReadyForActiveDateRange && NextSpawnResetDate < DateTime.Now)
            {
                return true;
			}
            else
			{
                return false;
			}
		}
    }

    public bool IsContentReadyForActiveDateRange
    {
        get { 
            DateTime now = DateTime.Now;
            // Unlike ActiveTheme, EndDate itself is excluded here. The last machine played must
            // also not be the one named "Casino".
            if (IsCurrentThemeDownloaded && IsUnlocked && StartDate <= now && now < EndDate && MonoBehaviourSingleton<MachineInfo>.Instance.LastMachinePlayed != "Casino")
            {
                return true;
            }
            else 
            {
                return false;
            }
        }
    }

	public bool CanSpawnDailySeasonalPrize
	{
		get
		{
			// All four must hold: the Active phase, loaded content, content valid for the last
			// machine played, and the spawn reset time passed. Example: with a 24-hour reset and
			// LastSpawnDate at 09:00, spawning opens again at 09:00 the next day.
			return (CurrentPhase == SeasonalContentPhase.Active) && (CurrentSeasonalContent != null) && CurrentSeasonalContent.is_valid_for_machine(MachineInfo.Instance.LastMachinePlayed) && (NextSpawnResetDate < DateTime.Now);
		}
	}

    public bool CanAcquireViaBoosts
    {
        get { return m_can_acquire_via_boosts.Value; }
        set
        {
            // The difference is measured before storing, so on_availability_updated_event fires
            // only when the value actually flips.
            bool was_different = (m_can_acquire_via_boosts.Value != value);

            m_can_acquire_via_boosts.Value = value;

            if (was_different && on_availability_updated_event != null)
            {
                on_availability_updated_event();
            }
        }
	}

	public bool IsWaitingtoShowRewardGame
	{
		get
		{
			// True when minigames are queued but none is open right now.
			return (m_seasonal_content_queue.Count > 0) && !IsRewardMiniGameActive;
		}
	}

	public DateTime NextSpawnResetDate
	{
		// Example: a LastSpawnDate of 08:30 and a reset of 20 hours gives 04:30 the following day.
		// reset_spawn moves LastSpawnDate to now, which pushes this forward by a full period.
		get { return LastSpawnDate.AddHours(ABVariables.SEASONAL_CONTENT_PURCHASE_RESET_TIME_IN_HOURS.Value); }
	}

	public static int CoinRegenRateOfflineSeconds
	{
		get { return s_coin_regen_rate_offline_seconds; }
		set { s_coin_regen_rate_offline_seconds = value; }
	}

	public static int CoinRegenRateOnlineSeconds
	{
		get { return s_coin_regen_rate_online_seconds; }
		set { s_coin_regen_rate_online_seconds = value; }
	}

	public static int CoinRegenLimit
	{
		get { return s_coin_regen_limit; }
		set { s_coin_regen_limit = value; }
	}

	public ResourceID ObjectivesScreenResourceID { get { return m_screen_seasonal_content_objectives; } }

	public ResourceID PopUpDozerFullResourceID { get { return m_screen_dozer_is_full; } }

	public bool IsFakeDownloadErrorEnabled { get { return m_fake_download_failure; } }
    #endregion
    #region Cache
    private void Awake()
    {
		// Registers this component as the singleton instance in Awake, before init runs.
		MonoBehaviourSingleton<SeasonalContentManager>.Instance = this;
    }
    #endregion
	#region Preloaded Event
    /// <summary>
    /// Returns if the player has seen a pre-loaded event.
    /// </summary>
    public bool has_pre_loaded_event_completed(SeasonalContentThemeType theme)
    {
        // process_event_over sets this flag when a preloaded event ends, so for that theme it
        // stays true afterwards.
        return SaveSystemHelper.load_bool(string.Format(PRELOADED_EVENT_HAS_BEEN_SHOWN_SAVE_KEY, theme));
    }

    /// <summary>
    /// Returns if any pre-loaded event is allowed.
    /// </summary>
    private bool can_show_preloaded_event(SeasonalContentThemeType theme, int unlock_level, bool enabled)
    {
        return false;
    }

    /// <summary>
    /// Sets up the pre-loaded event.  Checks to see if the event was already setup by looking at the start date 
    /// (We could alternatively just do a bool since the preview will always be set on setup)
    /// </summary>
    private void setup_preloaded_event(SeasonalContentThemeType theme, int active_duration, int claim_duration)
    {
        // The saved preview date is read first. Any value other than DateTime.MinValue means this
        // theme was set up before, so the stored dates are reused and the event keeps its original
        // window across restarts.
        DateTime preview_start_date = SaveSystemHelper.get_date(string.Format(PRELOADED_EVENT_PREVIEW_DATE_SAVE_KEY, theme));

		// An event that is already running keeps its current dates.
		if (ShowPreloadedEvent)
		{
			return;
		}

        if (preview_start_date != DateTime.MinValue)
        {
            PreviewStartDate = preview_start_date;
            StartDate = SaveSystemHelper.get_date(string.Format(PRELOADED_EVENT_START_DATE_SAVE_KEY, theme));
            EndDate = SaveSystemHelper.get_date(string.Format(PRELOADED_EVENT_END_DATE_SAVE_KEY, theme));
            ClaimEndDate = SaveSystemHelper.get_date(string.Format(PRELOADED_EVENT_CLAIM_DATE_SAVE_KEY, theme));
        }
        else
        {
            // Set and save the dates
            DateTime now = DateTime.Now;

            //preview start and start are basically the same since we want to keep parity with the remote events.  at this time now is fine.
            PreviewStartDate = now.AddSeconds(-1);
            // One second before StartDate keeps PreviewStartDate strictly earlier, which
            // hook_up_events requires. Example: active_duration 48 and claim_duration 24 put
            // EndDate 48 hours and ClaimEndDate 72 hours after now. A claim_duration of 0 would
            // make EndDate equal ClaimEndDate and fail that same check.
            StartDate = now;
            EndDate = now.AddHours(active_duration);
            ClaimEndDate = EndDate.AddHours(claim_duration);

            // The dates are saved right away, so a restart restores this window through the branch
            // above instead of starting a new one.
            SaveSystemHelper.set_date(string.Format(PRELOADED_EVENT_PREVIEW_DATE_SAVE_KEY, theme), PreviewStartDate);
            SaveSystemHelper.set_date(string.Format(PRELOADED_EVENT_START_DATE_SAVE_KEY, theme), StartDate);
            SaveSystemHelper.set_date(string.Format(PRELOADED_EVENT_END_DATE_SAVE_KEY, theme), EndDate);
            SaveSystemHelper.set_date(string.Format(PRELOADED_EVENT_CLAIM_DATE_SAVE_KEY, theme), ClaimEndDate);
        }
			
        // Turn on the event
        Theme = theme;
		// Once the flag is on, IsUnlocked, IsCurrentThemeDownloaded and the phase timer follow the
		// preloaded rules from the next check on.
		ShowPreloadedEvent = true;
    }
	#endregion
	#region Leanplum Methods
	/// <summary>
	/// Loads all the theme data values from Leanplum.  Should be called before any validation during init.
	/// </summary>
	public void load_theme_data_from_leanplum()
	{
		// Theme and the enabled flag are taken only on these platforms, and only when the remote
		// theme number names a defined enum member. Otherwise the theme restored by load stays.
		if(Platforms.IsVanilla || Platforms.IsJackpot)
		{
			if (Enum.IsDefined(typeof(SeasonalContentThemeType), ABVariables.SEASONAL_CONTENT_DETAILS_THEME.Value))
			{
				m_is_enabled = ABVariables.SEASONAL_CONTENT_ENABLED.Value;
				Theme = (SeasonalContentThemeType)ABVariables.SEASONAL_CONTENT_DETAILS_THEME.Value;
			}
		}
		
		DateTime preview_start_date;
		// A failed TryParse leaves the date at DateTime.MinValue, which hook_up_events rejects. A
		// missing or malformed remote date therefore keeps the gameplay listeners off.
		DateTime.TryParse(ABVariables.SEASONAL_CONTENT_DETAILS_PREVIEW_START_DATE.Value, out preview_start_date);

		DateTime start_date;
		DateTime.TryParse(ABVariables.SEASONAL_CONTENT_DETAILS_START_DATE.Value, out start_date);

		DateTime end_date;
		DateTime.TryParse(ABVariables.SEASONAL_CONTENT_DETAILS_END_DATE.Value, out end_date);

		DateTime claim_end_date;
		DateTime.TryParse(ABVariables.SEASONAL_CONTENT_DETAILS_CLAIM_END_DATE.Value, out claim_end_date);

		// The dates are assigned unconditionally and replace any preloaded dates.
		// process_event_over relies on this to return to the remote event after a preloaded one
		// ends.
		PreviewStartDate = preview_start_date;
		StartDate = start_date;
		EndDate = end_date;
		ClaimEndDate = claim_end_date;
	}

    /// <summary>
    /// Adds the current theme to the auto-download list if it's still current.
    /// </summary>
    private void add_current_theme_to_auto_download()
    {
	   // A bundle with a newer version is deleted first, so the download check below reports false
	   // and the new version gets queued.
	   if (AssetBundleManager.has_new_version((AssetBundleType)Theme))
	   {
		   AssetBundleManager.delete_asset_bundle((AssetBundleType)Theme);
	    }

	    DateTime now = DateTime.Now;
	    // The window opens one day before PreviewStartDate and closes at ClaimEndDate. For
	    // example, a preview starting at noon makes the bundle eligible from noon the day before.
	    if (PreviewStartDate.AddDays(-1) <= now && now < ClaimEndDate && !IsCurrentThemeDownloaded)
        {
		    AssetBundleManager.add_bundle_to_auto_download_list((AssetBundleType)Theme);
        }
    }
	#endregion
	#region Initialization
    public void init()
    {
		StopwatchHelper.Start(string.Empty);

		// Turn on the pre-loaded event for cold starts
		if (StateScript.IsNewPlayer && ABVariables.LIFE_CYCLE_EVENT_ENABLED.Value)
		{
			SaveSystemHelper.save_bool(string.Format(PRELOADED_EVENT_CAN_BE_SEEN_SAVE_KEY, SeasonalContentThemeType.Theme13), true);
		}

		// This listener is attached unconditionally, unlike the gameplay listeners, which wait for
		// valid dates in hook_up_events.
		ItemStorage.on_collectables_on_field_loaded_event += on_collectables_on_field_loaded_listener;

		SeasonalPrizeManager.Instance.init();

	    // The queue must exist before load, because load_hunt_queue may run right away and enqueue
	    // saved minigames.
	    m_seasonal_content_queue = new Queue<SeasonalContentBase>();
		m_objective_screen_title = NamedValueRegistry.Root.set_string("SeasonalContent.ObjectiveScreenTitle", "Seasonal Prizes");

		// Order matters here. load restores the saved Theme, m_old_theme keeps that value, and
		// only then does load_theme_data_from_leanplum overwrite Theme. A later difference between
		// the two signals that the event changed.
		load();

		m_old_theme = Theme;

		load_theme_data_from_leanplum();
	
	    // Registers the bound preloaded flag with false. setup_preloaded_event below may then turn
	    // it on.
	    m_show_pre_loaded_event = NamedValueRegistry.Root.set_bool("Seasonalcontent.ShowPreloadedEvent", false);

		// Null entries, failed loads and prefabs without a SeasonalContentBase are skipped.
		if (m_built_in_event_resource_loaders != null)
		{
			for (int i = 0; i < m_built_in_event_resource_loaders.Length; ++i)
			{
				if (m_built_in_event_resource_loaders[i] == null)
				{
					continue;
				}

				GameObject built_in_event_prefab = m_built_in_event_resource_loaders[i].load();
				if (built_in_event_prefab == null)
				{
					continue;
				}

				SeasonalContentBase seasonal_content = built_in_event_prefab.GetComponent<SeasonalContentBase>();
				if (seasonal_content != null)
				{
					seasonal_content.init();
					m_seasonal_content.Add(seasonal_content);
				}
				else
				{
					continue;
				}
			}
		}

	    // Below the lifecycle unlock level the manager waits for level changes; at or above it,
	    // the built-in event may be set up immediately.
	    if (MonoBehaviourSingleton<Progression>.Instance.CurrentLevel < ABVariables.LIFE_CYCLE_EVENT_UNLOCK.Value)
	    {
		    Progression.on_level_change_event += on_level_change_listener;
	    }
	    else if (can_show_preloaded_event(SeasonalContentThemeType.Theme13, ABVariables.LIFE_CYCLE_EVENT_UNLOCK.Value, ABVariables.LIFE_CYCLE_EVENT_ENABLED.Value))
	    {
			setup_preloaded_event(SeasonalContentThemeType.Theme13, ABVariables.LIFE_CYCLE_EVENT_ACTIVE_DURATION.Value, ABVariables.LIFE_CYCLE_EVENT_CLAIM_DURATION.Value);
		}
	    
		// The bound values are created only from here on. Members that read them without a null
		// check must not run before this point.
		m_current_phase_value = NamedValueRegistry.Root.set_int("SeasonalContent.CurrentPhase", (int)SeasonalContentPhase.Inactive);

		m_seasonal_atlas = NamedValueRegistry.Root.set_object("SeasonalContent.SeasonalAtlas", null);
		m_seasonal_prize_sprite_name = NamedValueRegistry.Root.set_string("SeasonalContent.SeasonalPrizeSprite", string.Empty);
		m_seasonal_prize_object = NamedValueRegistry.Root.set_object("SeasonalContent.SeasonalPrizeObject", null);
		m_seasonal_coin_sprite_name = NamedValueRegistry.Root.set_string("SeasonalContent.SeasonalCoinSprite", string.Empty);
		m_seasonal_prize_name = NamedValueRegistry.Root.set_string("SeasonalContent.SeasonalPrizeName", string.Empty);
		m_seasonal_holiday_name = NamedValueRegistry.Root.set_string("SeasonalContent.SeasonalHolidayName", string.Empty);
		
		m_seasonal_coin_name = NamedValueRegistry.Root.set_string("SeasonalContent.SeasonalCoinName", string.Empty);
		m_seasonal_coin_object_texture = NamedValueRegistry.Root.set_texture("SeasonalContent.SeasonalCoinObjectTexture", null);

		m_seasonal_event_visible = NamedValueRegistry.Root.set_bool("SeasonalContent.IsVisible", false);
		
		// Both start from ActiveTheme, which depends on the dates just loaded; update_active_theme
		// keeps them in sync afterwards.
		m_seasonal_content_active_theme = NamedValueRegistry.Root.set_int("SeasonalContent.ActiveTheme", (int)ActiveTheme);
		m_music_playing_for_theme = NamedValueRegistry.Root.set_int("SeasonalContent.MusicPlayingForTheme", (int)ActiveTheme);

        m_can_acquire_via_boosts = NamedValueRegistry.Root.set_bool("SeasonalContent.CanAcquireViaBoosts", false);

        m_phase_time_remaining = NamedValueRegistry.Root.set_string("SeasonalContent.TimeRemaining", string.Empty);

        m_seasonal_points = NamedValueRegistry.Root.set_int("SeasonalContent.Points", 0);

		m_has_claimable_reward = NamedValueRegistry.Root.set_bool("SeasonalContent.HasClaimableReward", false);
		m_pulse_seasonal_hud_button = NamedValueRegistry.Root.set_bool("SeasonalContent.PulseSeasonalHUDButton", false);

		m_seasonal_content_downloaded = NamedValueRegistry.Root.set_bool("SeasonalContent.IsDownloaded", false);

		m_is_download_in_progress = NamedValueRegistry.Root.set_bool("SeasonalContent.IsDownloadInProgress", false);
		m_download_progress = NamedValueRegistry.Root.set_int("SeasonalContent.DownloadProgress", 0);
		m_show_manual_download_button = NamedValueRegistry.Root.set_bool("SeasonalContent.ShowManualDownload", false);

		// These defaults stay until show_failed_download writes a real failure.
		m_download_fail_reason = NamedValueRegistry.Root.set_string("SeasonalContent.DownloadFailReason", DownloadManager.ErrorStatus.UNKNOWN_ERROR.ToString());
		m_download_fail_description = NamedValueRegistry.Root.set_string("SeasonalContent.DownloadFailDescription", "Unknown Error");
		m_download_has_failed = NamedValueRegistry.Root.set_bool("SeasonalContent.DownloadHasFailed", false);

		m_seasonal_event_visible.Value = false;
		m_seasonal_points.Value = SeasonalPoints;

        SessionManager.OnApplicationResumeEvent += on_application_resume_listener;

		// First attempt to attach the gameplay listeners. It succeeds only if the player is
		// unlocked and the dates are valid; otherwise later calls retry.
		hook_up_events();

		// Named callbacks let UI elements open the objectives screen or the manual download
		// dialog, and start a download, by string key.
		DefaultCallbackRegistry.Instance.register_callback("SeasonalContent.OpenObjectivesScreen", show_objective_screen);
		DefaultCallbackRegistry.Instance.register_callback("SeasonalContent.OpenManualDownloadDialog", show_manual_download_dialog);
		DefaultCallbackRegistry.Instance.register_callback("SeasonalContent.on_manual_download_click", on_manual_download_click_listener);

		// The phase is re-evaluated once per second. The timer is ticked from Update, so phases
		// advance only while this component updates.
		m_phase_timer = new Timer();
		m_phase_timer.init_repeating_timer(1.0f, on_phase_timer_update_listener);

		StopwatchHelper.Stop(string.Empty);
    }

    private void on_level_change_listener(int current_level, int previous_level)
    {
	    // The level is compared with equality, so only reaching exactly the unlock level triggers
	    // setup. The listener stays subscribed until setup happens.
	    if (MonoBehaviourSingleton<Progression>.Instance.CurrentLevel == ABVariables.LIFE_CYCLE_EVENT_UNLOCK.Value)
	    {
		    if (can_show_preloaded_event(SeasonalContentThemeType.Theme13, ABVariables.LIFE_CYCLE_EVENT_UNLOCK.Value, ABVariables.LIFE_CYCLE_EVENT_ENABLED.Value))
		    {
				setup_preloaded_event(SeasonalContentThemeType.Theme13, ABVariables.LIFE_CYCLE_EVENT_ACTIVE_DURATION.Value, ABVariables.LIFE_CYCLE_EVENT_CLAIM_DURATION.Value);
				Progression.on_level_change_event -= on_level_change_listener;
		    }
	    }
    }

    private void hook_up_events()
    {
        if (!m_hooked_up_events)
        {
			// All four dates must be set and strictly ordered. Any failing check returns without
			// setting m_hooked_up_events, so the next call retries.
			if (IsUnlocked 	&& 
				PreviewStartDate != DateTime.MinValue 	&&
				StartDate != DateTime.MinValue 	&&
				EndDate != DateTime.MinValue		&&
				ClaimEndDate != DateTime.MinValue)
			{
				if (PreviewStartDate >= StartDate)
				{
					return;
				}

				if (StartDate >= EndDate)
				{
					return;
				}

				if (EndDate >= ClaimEndDate)
				{
					return;
				}
                
                // The flag is set before subscribing, so the listeners are added only once however
                // many callers retry.
                m_hooked_up_events = true;

				// Remote events queue their bundle for automatic download.
				if (!ShowPreloadedEvent)
				{
					add_current_theme_to_auto_download();
				}

				// From here the manager reacts to saves, prizes, points, landed coins, claims,
				// music overrides, machine changes, and bundle download and load results. None of
				// these listeners are removed in this class.
				Main.on_before_save_event += on_before_save_listener;
				SeasonalPrizeManager.on_seasonal_prize_collected_event += on_seasonal_prize_collected_listener;
				SeasonalPrizeManager.on_seasonal_prize_guttered_event += on_seasonal_prize_guttered_listener;
				SeasonalPrizeManager.on_seasonal_prize_spawned_event += on_seasonal_prize_spawned_listener;
				PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
				CoinLandingTrigger.on_coin_landed_event += on_coin_landed_listener;
				SeasonalContentObjectiveTier.on_objective_tier_claimed_event += on_reward_claimed_listener;
				SeasonalContentObjective.on_objective_claimed_event += on_reward_claimed_listener;
				SeasonalContentBase.on_minigame_rewards_spawn_completed_event += on_minigame_rewards_spawn_completed_listener;
				Sound.on_music_overridden_event += on_music_overridden_listener;
				Sound.on_overriding_music_stopped_event += on_overriding_music_stopped_listener;
				MachineProxy.on_post_machine_set_event += on_machine_loaded_listener;
				DownloadManager.on_bundle_download_failed_event += on_bundle_download_failed_listener;
				DownloadManager.on_bundle_download_succeeded_event += on_bundle_download_succeeded_listener;
				DownloadManager.on_bundle_load_failed_event += on_bundle_load_failed_listener;
				DownloadManager.on_bundle_load_succeeded_event += on_bundle_load_succeeded_listener;
			}
        }
    }

	public SeasonalContentBase get_seasonal_content(string event_id)
	{
		// Enum.IsDefined on a string matches member names exactly. An unknown or differently cased
		// id therefore returns null before Enum.Parse is reached.
		if (!Enum.IsDefined(typeof(SeasonalContentThemeType), event_id))
		{
			return null;
		}
		return get_seasonal_content((SeasonalContentThemeType)Enum.Parse(typeof(SeasonalContentThemeType), event_id));
	}

	public SeasonalContentBase get_seasonal_content(SeasonalContentThemeType event_type)
	{
		if (event_type == SeasonalContentThemeType.Invalid)
		{
			return null;
		}

		// Cached content is returned first. Otherwise the theme's bundle must already be loaded;
		// its definition prefab is then instantiated, initialized, cached and parented under this
		// manager. A missing bundle, object or component returns null, and nothing is cached.
		SeasonalContentBase seasonal_event = m_seasonal_content.Find(x => x.ThemeType == event_type);
		if (seasonal_event == null)
		{
			AssetBundle asset_bundle = AssetBundleManager.get_asset_bundle((AssetBundleType)event_type);

			if (asset_bundle == null)
			{
				return null;
			}

			GameObject build_event = UnityEngine.Object.Instantiate(asset_bundle.LoadAsset<GameObject>(string.Format(SEASONAL_BUNDLE_DEFINITION_PATH, (AssetBundleType)event_type)));
			if (build_event == null)
			{
				return null;
			}

			seasonal_event = build_event.GetComponent<SeasonalContentBase>();
		
			if (seasonal_event == null)
			{
				return null;
			}

			seasonal_event.init();

			m_seasonal_content.Add(seasonal_event);

			build_event.name = event_type.ToString();
			build_event.transform.parent = this.transform;
		}

		// Every successful lookup also sets the objectives screen title to that event's title, so
		// the event looked up last determines the title.
		m_objective_screen_title.Value = seasonal_event.SeasonalObjectiveScreenTitle;
        return seasonal_event;
	}

	public SeasonalContentBase get_active_seasonal_content()
	{
		// Returns null when no event is active, because ActiveTheme is then Invalid.
		return get_seasonal_content(SeasonalContentManager.Instance.ActiveTheme);
	}

	private void show_seasonal_content_manual_download()
	{
		// Retries attaching the listeners, which include the download result listeners, before the
		// manual download button is shown.
		hook_up_events();

		if (!m_show_manual_download_button.Value)
		{
			m_show_manual_download_button.Value = true;
		}
	}

	private void activate_seasonal_values()
	{
		SeasonalContentBase current_content = CurrentSeasonalContent;
		if (current_content != null)
		{
			// Atlas may be missing, so its GameObject is published only when it is present.
			m_seasonal_atlas.Value = current_content.Atlas == null ? null : current_content.Atlas.gameObject;
			m_seasonal_holiday_name.Value = current_content.HolidayName;
			m_seasonal_coin_name.Value = current_content.SeasonalCoinName;
			m_seasonal_coin_object_texture.Value = current_content.SeasonalCoinObjectTexture;
			m_seasonal_prize_name.Value = current_content.SeasonalPrizeName;
			m_seasonal_prize_sprite_name.Value = current_content.PrizeSpriteName;
			m_seasonal_prize_object.Value = current_content.SeasonalPrize;
			m_seasonal_coin_sprite_name.Value = current_content.PointSpriteName;
		}
		else
		{
			// With no content, every bound value is cleared so the UI shows nothing stale.
			m_seasonal_atlas.Value = null;
			m_seasonal_holiday_name.Value = string.Empty;
			m_seasonal_coin_name.Value = string.Empty;
			m_seasonal_coin_object_texture.Value = null;
			m_seasonal_prize_name.Value = string.Empty;
			m_seasonal_prize_sprite_name.Value = string.Empty;
			m_seasonal_prize_object.Value = null;
			m_seasonal_coin_sprite_name.Value = string.Empty;
		}
	}

    private void update_has_claimable_reward()
    {
		// The HUD button pulses for a claimable reward and also throughout Preview and Claim.
		m_has_claimable_reward.Value = (CurrentSeasonalContent != null) && CurrentSeasonalContent.HasClaimableReward;
		m_pulse_seasonal_hud_button.Value = m_has_claimable_reward.Value || (CurrentPhase == SeasonalContentPhase.Preview) || (CurrentPhase == SeasonalContentPhase.Claim);
    }

	public void spawn_daily_seasonal_prize()
	{
		// Spawning and resetting go together, so the next daily spawn waits a full reset period.
		SeasonalPrizeManager.Instance.spawn_seasonal_prize();

		reset_spawn();
	}

	public void reset_spawn()
	{
		// Starts the reset period now and zeroes the coin transform count, so the daily prize and
		// the coin transform chance both start over. The premium item's purchase counter is reset
		// alongside.
		LastSpawnDate = DateTime.Now;
		CoinDropTransformationCount = 0;
		
		SeasonalPrizePremiumItem item = MonoBehaviourSingleton<BonusItemsManager>.Instance.get_item("SeasonalPrize") as SeasonalPrizePremiumItem;
		item.reset_purchase_counter();
	}

	public void update_active_theme()
	{
		// The previous value is kept so that on_active_seasonal_theme_changed_event is raised only
		// on a change.
		int previous_value = m_seasonal_content_active_theme.Value;
		m_seasonal_content_active_theme.Value = (int)ActiveTheme;

		// While other music overrides the theme music, the music binding keeps Invalid;
		// on_overriding_music_stopped_listener restores it.
		if (!m_is_music_overridden)
		{
			m_music_playing_for_theme.Value = m_seasonal_content_active_theme.Value;
		}

		if (on_active_seasonal_theme_changed_event != null && previous_value != m_seasonal_content_active_theme.Value)
		{
			on_active_seasonal_theme_changed_event();
		}
	}

    /// <summary>
    /// m_field_is_ready marks that the field's collectables have loaded.
    /// m_seasonal_coins_removed_from_field is set once and never cleared here, so the Inactive coin
    /// conversion in check_for_phase_change happens at most once per manager instance. m_old_theme
    /// holds the theme saved before remote data replaced it.
    /// </summary>
    private bool m_field_is_ready;
	private bool m_seasonal_coins_removed_from_field;
	private SeasonalContentThemeType m_old_theme;
	private void on_collectables_on_field_loaded_listener()
	{
		m_field_is_ready = true;

		DateTime now = DateTime.Now;
		bool is_downloaded = AssetBundleManager.is_available_on_disk((AssetBundleType)Theme);
		// With the bundle on disk and now inside the window from preview to claim end, content is
		// created at field load rather than waiting for a phase change.
		if (is_downloaded && PreviewStartDate <= now && now < ClaimEndDate)
		{
			CurrentSeasonalContent = get_seasonal_content(Theme);
			check_for_phase_change();	// this makes sure the "redeem" button shows
		}

		// Stale state is wiped when the saved theme differs from the current one, when there is no
		// theme, or when now is outside the preview-to-claim window. The wipe resets the spawn
		// date and counter, removes all seasonal points and converts seasonal coins. Updating
		// m_old_theme afterwards stops this from firing again for the same theme.
		if ((m_old_theme != SeasonalContentThemeType.Invalid && m_old_theme != Theme) || 
            (Theme == SeasonalContentThemeType.Invalid || ClaimEndDate <= now || now < PreviewStartDate))
		{
			LastSpawnDate = new DateTime();
			CoinDropTransformationCount = 0;

			// remove seasonal content points
			int current_amount = PlayerResourceManager.Instance.get_amount(PlayerResourceType.SeasonalPoints);
			PlayerResourceManager.Instance.remove_amount(PlayerResourceType.SeasonalPoints, current_amount, PlayerResourceChangeType.SeasonalEventEnded);

			convert_seasonal_coins_to_silver_coins();
			SaveSystemHelper.save_bool(SEASONAL_CONTENT_BUTTON_TUTORIAL_EVENT_OVER_SAVE_KEY, false);
			m_old_theme = Theme;
		}
		
		// Coins left from the active phase are converted again when the field loads during Claim.
		if (CurrentPhase == SeasonalContentPhase.Claim)
		{
			convert_seasonal_coins_to_silver_coins();
		}
	}

    private void on_application_resume_listener(bool is_new_session)
	{
        // Only a new session re-evaluates the active theme.
        if (is_new_session)
        {
            update_active_theme();
        }

		// A bundle that finished while the app was paused hides the manual download UI. Content is
		// created here if a phase is under way without it.
		if (IsCurrentThemeDownloaded)
		{
			m_show_manual_download_button.Value = false;
			m_is_download_in_progress.Value = false;

			if (CurrentPhase != SeasonalContentPhase.Inactive && CurrentSeasonalContent == null)
			{
				CurrentSeasonalContent = get_seasonal_content(Theme);
				update_event_visibility();
			}
		}

		// Resuming is another retry point for attaching the gameplay listeners.
		hook_up_events();
	}

	private void on_seasonal_prize_spawned_listener(string metric_id)
	{
        update_can_acquire_via_boosts();
	}

    private void on_seasonal_prize_guttered_listener(string item)
    {
        update_can_acquire_via_boosts();
    }

	private void on_seasonal_prize_collected_listener(ItemCollectable item)
	{
		// The prize's GroupId must be a theme enum name. The matching event's minigame is queued,
		// and show_reward_game starts draining the queue if no coroutine is already doing so.
		SeasonalContentThemeType event_type = (SeasonalContentThemeType)Enum.Parse(typeof(SeasonalContentThemeType), item.GroupId);
		SeasonalContentBase event_content = get_seasonal_content(event_type);
		m_seasonal_content_queue.Enqueue(event_content);

		show_reward_game();
	}

    private void update_can_acquire_via_boosts()
    {
        // Uses the current machine's identifier when a machine is loaded and falls back to the
        // last machine played.
        bool is_valid_machine = false;
        if (CurrentSeasonalContent != null)
        {
            is_valid_machine = CurrentSeasonalContent.is_valid_for_machine(MachineProxy.CurrentMachine != null ? MachineProxy.CurrentMachine.Identifier : MachineInfo.Instance.LastMachinePlayed);
        }

		// All three conditions must hold. The setter raises on_availability_updated_event only
		// when the result differs.
		CanAcquireViaBoosts = (ActiveTheme != SeasonalContentThemeType.Invalid) && is_valid_machine && (CurrentPhase == SeasonalContentPhase.Active);
    }

	private void on_phase_timer_update_listener()
	{
		// Phase checks wait while the download system is not ready and the theme is not on disk,
		// unless the preloaded event is shown.
		if (!ShowPreloadedEvent && !DownloadManager.Instance.IsSystemReady && !IsCurrentThemeDownloaded)
		{
			return;
		}

		check_for_phase_change();
	}

    private void check_for_phase_change()
    {
        // A locked player is forced to Inactive, which runs process_event_over through
        // update_phase if the phase changes.
        if (!IsUnlocked)
        {
            CurrentPhase = SeasonalContentPhase.Inactive;
            return;
        }

        DateTime now = DateTime.Now;

        // Preview
        if (CurrentPhase == SeasonalContentPhase.Inactive)
        {
            // From Inactive, a time before EndDate goes to Preview if the theme is downloaded, or
            // to ManualDownload if no download is running. A running download leaves the phase
            // Inactive until a later tick. A time between EndDate and ClaimEndDate jumps straight
            // to Claim.
            if (PreviewStartDate <= now && now < EndDate)
            {
                if (IsCurrentThemeDownloaded)
                {
                    CurrentPhase = SeasonalContentPhase.Preview;
                }
                else if (!IsCurrentThemeDownloadInProgress)
                {
                    CurrentPhase = SeasonalContentPhase.ManualDownload;
                }
            }
            else if (EndDate <= now && now < ClaimEndDate)
            {
                CurrentPhase = SeasonalContentPhase.Claim;
            }
        }
		
		// Manual Download
		if (CurrentPhase == SeasonalContentPhase.ManualDownload)
		{
			if (IsCurrentThemeDownloaded)
			{
				CurrentPhase = SeasonalContentPhase.Preview;
			}			
			else if (IsCurrentThemeDownloadInProgress)
			{
				m_download_progress.Value = Mathf.RoundToInt(AssetBundleManager.get_download_progress((AssetBundleType)Theme) * 100);
			}
			else
			{
				show_seasonal_content_manual_download();
			}
		}

        if (CurrentPhase == SeasonalContentPhase.Preview)
        {
            // The ifs run in sequence, so a phase set above is handled in the same call. Example:
            // a downloaded theme found Inactive between StartDate and EndDate goes to Preview and
            // then to Active in one tick, with update_phase run for each.
            m_phase_time_remaining.Value = DateTimeUtilities.get_formatted_time_remaining(now, StartDate);
            if (ActiveTheme != SeasonalContentThemeType.Invalid)
            {
                CurrentPhase = SeasonalContentPhase.Active;
            }
        }

        // Active
        if (CurrentPhase == SeasonalContentPhase.Active)
        {
            m_phase_time_remaining.Value = DateTimeUtilities.get_formatted_time_remaining(now, EndDate);

            // This is strictly after EndDate, whereas the Inactive branch uses EndDate <= now. At
            // exactly EndDate, an Active event stays Active for that tick.
            if (now > EndDate)
            {
                CurrentPhase = SeasonalContentPhase.Claim;
            }
        }

        // Claim
        if (CurrentPhase == SeasonalContentPhase.Claim)
        {
            m_phase_time_remaining.Value = DateTimeUtilities.get_formatted_time_remaining(now, ClaimEndDate);

            if (now > ClaimEndDate)
            {
                CurrentPhase = SeasonalContentPhase.Inactive;
            }
            
            // The claimable flags are recomputed every tick in Claim, so the HUD follows claims
            // made in the meantime.
            update_has_claimable_reward();

			// A preloaded event ends early once nothing is left to claim.
			if (ShowPreloadedEvent && !m_has_claimable_reward.Value)
			{
				CurrentPhase = SeasonalContentPhase.Inactive;
			}
        }

        // reset the coins on the field when you reach phase 0 for 
        // events that do not have Claim phase, like pre-loaded event
        if (CurrentPhase == SeasonalContentPhase.Inactive && m_field_is_ready && ! m_seasonal_coins_removed_from_field)
        {
            m_seasonal_coins_removed_from_field = true;
            convert_seasonal_coins_to_silver_coins();
            SaveSystemHelper.save_bool(SEASONAL_CONTENT_BUTTON_TUTORIAL_EVENT_OVER_SAVE_KEY, false);
        }

		// The attribute is the content's theme name while a phase is under way, and the Inactive
		// name otherwise. It is sent only when it changes.
		string event_theme = ((CurrentSeasonalContent != null) && (CurrentPhase != SeasonalContentPhase.Inactive)) ? m_current_seasonal_content.ThemeType.ToString() : SeasonalContentPhase.Inactive.ToString();
		if (m_current_event_user_attribute != event_theme)
		{
			m_current_event_user_attribute = event_theme;
			Singleton<ABTestManager>.Instance.set_user_attribute(CURRENT_EVENT_ATTRIBUTE_KEY, m_current_event_user_attribute, true);
		}
	}

    private void update_event_visibility()
    {
		// if content doesn't exist don't go any further
        if (CurrentSeasonalContent == null)
        {
            m_seasonal_event_visible.Value = false;
            return;
        }

        // The event is visible in Preview and Active, and in Claim only while a reward is still
        // claimable.
        m_seasonal_event_visible.Value = IsUnlocked && (m_current_phase == SeasonalContentPhase.Preview || m_current_phase == SeasonalContentPhase.Active ||
            (m_current_phase == SeasonalContentPhase.Claim && CurrentSeasonalContent.HasClaimableReward));

        // The UI overrides follow visibility. Closing an open objectives screen on hide happens
        // only for content that has UI override settings.
        if (CurrentSeasonalContent.UIOverrideSettings != null)
        {
            CurrentSeasonalContent.UIOverrideSettings.set_active(m_seasonal_event_visible.Value);

            if (!m_seasonal_event_visible.Value)
            {
                if (m_objectives_screen != null)
                {
                    DialogManager.Instance.close(m_objectives_screen);
                }
            }
        }

    }
    #endregion
    #region Phase Control
    private void on_event_over_tutorial_dismissed()
    {
        // Records the event-over tutorial as shown, then opens the objectives screen so the player
        // can claim.
        if (CurrentSeasonalContent != null)
        {
            SaveSystemHelper.save_bool(SEASONAL_CONTENT_BUTTON_TUTORIAL_EVENT_OVER_SAVE_KEY, true);
        }

        show_objective_screen();
    }
	
    private void update_phase()
    {
        // Inactive ends the event. Any other phase loads the theme's content, which is null if its
        // bundle is not available.
        if (CurrentPhase == SeasonalContentPhase.Inactive)
        {
            process_event_over();
        }
        else
        {
            CurrentSeasonalContent = get_seasonal_content(Theme);
        }

        // Only the Active phase publishes seasonal points as the offer packs' secondary currency;
        // every other phase clears it.
        if (CurrentPhase == SeasonalContentPhase.Active)
        {
            process_event_started();
        }
        else
        {
            MonoBehaviourSingleton<OfferPackManager>.Instance.clear_current_secondary_currency_type(PlayerResourceType.SeasonalPoints);
        }

        // Entering Claim converts seasonal coins. If a reward is claimable, it also shows the
        // event-over tutorial, whose dismissal opens the objectives screen.
        if (CurrentPhase == SeasonalContentPhase.Claim)
        {
            convert_seasonal_coins_to_silver_coins();

            if (CurrentSeasonalContent != null && CurrentSeasonalContent.HasClaimableReward)
            {
                TutorialManager.Instance.add_tutorial(m_seasonal_content_event_over_tutorial_prompt, on_event_over_tutorial_dismissed);
                TutorialManager.Instance.show_tutorial(m_seasonal_content_event_over_tutorial_prompt);
            }
        }

        update_event_visibility();
        update_can_acquire_via_boosts();
        update_active_theme();
		// Applies the pulse rule of update_has_claimable_reward with the last computed claimable
		// flag, so the HUD follows the new phase at once.
		m_pulse_seasonal_hud_button.Value = m_has_claimable_reward.Value || (CurrentPhase == SeasonalContentPhase.Preview) || (CurrentPhase == SeasonalContentPhase.Claim);
    }

    private void process_event_started()
    {
        // A preview dialog opened by show_objective_screen during Preview is closed once the event
        // starts.
        if (m_preview_dialog != null)
        {
			DialogManager.Instance.close(m_preview_dialog);
        }

        hook_up_events();
        try_show_seasonal_content_button_tutorial ();

        update_has_claimable_reward();

		if (CurrentSeasonalContent != null && CurrentSeasonalContent.Atlas != null)
		{
			MonoBehaviourSingleton<OfferPackManager>.Instance.set_current_secondary_currency_type(PlayerResourceType.SeasonalPoints, CurrentSeasonalContent.Atlas, CurrentSeasonalContent.PointSpriteName);
		}

		// The key joins the remote start-date string with the sent key, so a new start date begins
		// with no saved flag. The flag is saved only when a listener received the event. The first
		// daily prize is spawned at that moment if the current machine qualifies.
		bool event_started_sent = SaveSystemHelper.load_bool(ABVariables.SEASONAL_CONTENT_DETAILS_START_DATE.Value + SEASONAL_CONTENT_EVENT_STARTED_SENT_SAVE_KEY);

		if (CurrentSeasonalContent != null && !event_started_sent && on_event_started_event != null)
        {
			on_event_started_event(CurrentSeasonalContent.ThemeType.ToString());
			SaveSystemHelper.save_bool(ABVariables.SEASONAL_CONTENT_DETAILS_START_DATE.Value + SEASONAL_CONTENT_EVENT_STARTED_SENT_SAVE_KEY, true);
			if (CurrentSeasonalContent.is_valid_for_machine(MachineProxy.CurrentMachine.MachineNameEnum))
			{
				spawn_daily_seasonal_prize();
			}
        }
    }

    private void process_event_over()
    {
        // Ending clears the transform counter, removes every seasonal point and resets the
        // event-over tutorial flag, even when no content is loaded.
        CoinDropTransformationCount = 0;

        // remove seasonal content points
        int current_amount = PlayerResourceManager.Instance.get_amount(PlayerResourceType.SeasonalPoints);
        PlayerResourceManager.Instance.remove_amount(PlayerResourceType.SeasonalPoints, current_amount, PlayerResourceChangeType.SeasonalEventEnded);
        SaveSystemHelper.save_bool(SEASONAL_CONTENT_BUTTON_TUTORIAL_EVENT_OVER_SAVE_KEY, false);

        if (CurrentSeasonalContent == null)
        {
            return;
        }

        if (on_event_over_event != null)
        {
			// Builds a comma-terminated list of claimed rewards: "tier.0" for a tier reward and
			// "tier.objective" for an objective, both one-based. Example: tier 1 rewarded and
			// objective 2 of tier 2 rewarded gives "1.0,2.2,".
			string claimed_rewards = string.Empty;
			for (int tier_index = 0; tier_index < CurrentSeasonalContent.Tiers.Length; ++tier_index)
			{
				SeasonalContentObjectiveTier tier = CurrentSeasonalContent.Tiers[tier_index];

				if (tier.HasBeenRewarded)
				{
					claimed_rewards += string.Format("{0}.0,", tier_index + 1);
				}

				for (int objective_index = 0; objective_index < tier.Objectives.Length; ++objective_index)
				{
					SeasonalContentObjective objective = tier.Objectives[objective_index];

					if (objective.HasBeenRewarded)
					{
						claimed_rewards += string.Format("{0}.{1},", tier_index + 1, objective_index + 1);
					}
				}
			}

            // The point total passed is the amount just removed above.
            on_event_over_event(CurrentSeasonalContent.ThemeType.ToString(), claimed_rewards, current_amount);
        }

        if (m_objectives_screen != null)
        {
            DialogManager.Instance.close(m_objectives_screen);
        }
        
        // Clearing the content also empties the bound UI values through the setter.
        CurrentSeasonalContent = null;
        // After a preloaded event ends, its shown flag is saved and the spawn date is reset. The
        // remote event data is then reloaded and queued for download, so the remote event can take
        // over.
        if (ShowPreloadedEvent)
        {
            ShowPreloadedEvent = false;
            SaveSystemHelper.save_bool(string.Format(PRELOADED_EVENT_HAS_BEEN_SHOWN_SAVE_KEY, Theme), true);
            LastSpawnDate = new DateTime();
            load_theme_data_from_leanplum();
            add_current_theme_to_auto_download();
        }
    }
    #endregion
    #region Download Manual Logic
    private void show_manual_download_dialog(int index_in, GameObject object_in)
    {
	    // The dialog reference is kept so a successful bundle load can close it.
	    m_manual_download_dialog = DialogManager.Instance.open_from_id(m_manual_download_dialog_resource_id);
    }

    private void on_manual_download_click_listener(int index_in, GameObject object_in)
    {
		// The normal path starts the download and records its state. The fake path reports
		// ASSET_BUNDLE_NOT_FOUND through the failure listener after 3 seconds.
		if (!m_fake_download_failure)
		{
			AssetBundleManager.download_asset_bundle((AssetBundleType)Theme, false);
			m_is_download_in_progress.Value = AssetBundleManager.is_download_in_progress((AssetBundleType)Theme);
		}
		else
		{
			GameHelper.wait_to_call(this, delegate { on_bundle_download_failed_listener(AssetBundleManager.get_asset_bundle_id((AssetBundleType)Theme), DownloadManager.ErrorStatus.ASSET_BUNDLE_NOT_FOUND); }, 3.0f);
		}

	    // The failed flag is cleared on every click, so a retry starts from a state without
	    // failure.
	    m_download_has_failed.Value = false;
    }

    private void on_bundle_download_failed_listener(string bundle_id, DownloadManager.ErrorStatus error_status)
    {
	    // Download results for other bundles are ignored.
	    if (!AssetBundleManager.do_asset_bundle_type_and_id_match(bundle_id, (AssetBundleType)Theme))
	    {
		    return;
	    }
	
	    StartCoroutine(show_failed_download(error_status));
    }
	
    private void on_bundle_download_succeeded_listener(string bundle_id)
    {
	    if (!AssetBundleManager.do_asset_bundle_type_and_id_match(bundle_id, (AssetBundleType)Theme))
	    {
		    return;
	    }

	    // Progress is refreshed once more on success. Loading the bundle is reported separately,
	    // through on_bundle_load_succeeded_listener.
	    m_download_progress.Value = Mathf.RoundToInt(AssetBundleManager.get_download_progress((AssetBundleType)Theme)* 100);
    }

    private IEnumerator show_failed_download(DownloadManager.ErrorStatus error_status)
	{
		// The reason is the raw status name and the description is the player-facing text. Every
		// status not listed falls back to the connection hint.
		m_download_fail_reason.Value = error_status.ToString();
		switch (error_status)
		{
			case (DownloadManager.ErrorStatus.IO_ERROR):
				m_download_fail_description.Value = "Unable to write to disk";
				break;
			case (DownloadManager.ErrorStatus.DISK_FULL):
				m_download_fail_description.Value = "Your device storage is full, free up more space.";
				break;
			case (DownloadManager.ErrorStatus.VERSION_NUMBER_MISMATCH):
				m_download_fail_description.Value = "Make sure your app is fully updated";
				break;
			default:
				m_download_fail_description.Value = "Be sure to have a strong internet connection when downloading";
				break;
		}
		
		// The flag and the dialog are set at the end of the frame, after the texts above are in
		// place.
		yield return new WaitForEndOfFrame();
	    m_download_has_failed.Value = true;
	    m_manual_download_dialog = DialogManager.Instance.open_from_id(m_manual_download_dialog_resource_id);
    }
	
    private void on_bundle_load_failed_listener(string bundle_id)
    {
	    if (!AssetBundleManager.do_asset_bundle_type_and_id_match(bundle_id, (AssetBundleType)Theme))
	    {
		    return;
	    }
		
		// A bundle that downloaded but failed to load is reported as UNKNOWN_ERROR and then
		// deleted.
		StartCoroutine(show_failed_download(DownloadManager.ErrorStatus.UNKNOWN_ERROR));

	    AssetBundleManager.delete_asset_bundle((AssetBundleType)Theme);
    }
	
    private void on_bundle_load_succeeded_listener(string bundle_id, AssetBundle bundle)
    {
	    if (!AssetBundleManager.do_asset_bundle_type_and_id_match(bundle_id, (AssetBundleType)Theme))
	    {
		    return;
	    }

		// Only a loaded bundle hides the manual download UI and closes its dialog.
		m_show_manual_download_button.Value = false;
		m_is_download_in_progress.Value = false;

		if (m_manual_download_dialog != null)
		{
			DialogManager.Instance.close(m_manual_download_dialog);
		}

		// Content is created here if a phase started while the bundle was missing.
		if (CurrentSeasonalContent == null && CurrentPhase != SeasonalContentPhase.Inactive)
		{
			CurrentSeasonalContent = get_seasonal_content(Theme);
			update_event_visibility();
		}
    }
    #endregion
    #region Pts
    private void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
    {
		// Only real changes to seasonal points refresh the bound total and the claimable flags.
		if (resource_type == PlayerResourceType.SeasonalPoints && delta != 0)
		{
			m_seasonal_points.Value = SeasonalPoints;
			update_has_claimable_reward();
		}
    }
    #endregion
    #region Coins
    private void on_coin_landed_listener(Coin coin)
    {
        // Only gold coins that land during Active, with content loaded, can transform.
        if (CurrentPhase != SeasonalContentPhase.Active || coin.CoinType != "Gold")
        {
            return;
        }
		
		if (CurrentSeasonalContent == null)
		{
			return;
		}
			
		// Example: with a limit of 5, a count of 5 switches to the post-limit chance, and any
		// count below 5 uses the normal chance. Each hit swaps the coin for the machine's seasonal
		// coin prefab and adds one to the count.
		float seasonal_coin_percent_chance = ABVariables.SEASONAL_CONTENT_DETAILS_GAMEPLAY_DROP_TRANSFORM_CHANCE.Value;
		if (CoinDropTransformationCount >= ABVariables.SEASONAL_CONTENT_DETAILS_GAMEPLAY_DROP_TRANSFORM_LIMIT.Value)
		{
			seasonal_coin_percent_chance = ABVariables.SEASONAL_CONTENT_DETAILS_GAMEPLAY_DROP_TRANSFORM_POST_LIMIT_CHANCE.Value;
		}
		
		if (UnityHelper.get_random_chance_from_0_to_1(seasonal_coin_percent_chance))
		{
			CoinConverter.convert_coin_to_special(coin, MachineProxy.CurrentMachine.get_coin_prefab_from_type(SEASONAL_COIN_GROUP_IDENTIFIER), true, Coin.CoinSpawnType.Seasonal);
			CoinDropTransformationCount++;
		}
    }

    public void convert_seasonal_coins_to_silver_coins()
    {
		Singleton<CoinBurst>.Instance.apply(s_coin_burst_effect_seasonal_end);
    }
    #endregion
    #region Music
    private void on_music_overridden_listener()
    {
		// Invalid stops the theme music binding while something else overrides the music.
		m_music_playing_for_theme.Value = (int)SeasonalContentThemeType.Invalid;
		m_is_music_overridden = true;
    }

    private void on_overriding_music_stopped_listener()
    {
		// Returns to the active theme, or to Invalid if no event is active now.
		m_music_playing_for_theme.Value = (int)ActiveTheme;
		m_is_music_overridden = false;
    }
    #endregion
    #region Rewards Game
    private void on_reward_claimed_listener()
    {
	    // A claim can end visibility during Claim, so visibility is recomputed along with the
	    // flags.
	    update_event_visibility();
	    update_has_claimable_reward();
    }

    public void show_reward_game()
    {
	    if (!m_show_game_coroutine_running)
	    {
		    StartCoroutine(show_reward_game_coroutine());
	    }
    }

    private IEnumerator show_reward_game_coroutine()
	{
		// Polls once a second and opens the next minigame only when ReadyForPlay allows. The loop
		// ends when the queue is empty, even while the last minigame is still open.
		m_show_game_coroutine_running = true;

	    YieldInstruction yield_instruction = new WaitForSeconds(1.0f);
		while (m_seasonal_content_queue.Count > 0)
		{
			show_reward_game_internal();

			yield return yield_instruction;
		}

		m_show_game_coroutine_running = false;
    }

    public bool ReadyForPlay
    {
	    get
	    {
		    // Requires the main screen, no open dialogs, no minigame in progress, rewards from the
		    // previous minigame finished spawning, a screen that is neither locked nor changing,
		    // and a running time scale.
		    return (Menus.CurrentScreen == ScreenType.Main) &&  
		           !IsRewardMiniGameActive &&
		           m_seasonal_content_queue.Count > 0 &&
				   m_minigame_rewards_spawn_done &&  
		           (DialogManager.Instance.NumDialogs == 0) &&
		           !Menus.IsScreenLocked &&
		           !Menus.IsScreenChanging &&
		           !Mathf.Approximately(Time.timeScale, 0.0f);
	    }
    }

    private void show_reward_game_internal()
    {
		if (ReadyForPlay)
		{
            // Locks the screen, disables popups and the banner, and pauses the machine under a
            // reason string. on_reward_dialog_destroyed_listener undoes each of these with the
            // same reason.
            MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.disable_banner();
			Menus.IsScreenLocked = true;

			PopupManager.Instance.disable_popups();
			// The dequeued content becomes the open minigame until its dialog is destroyed, which
			// is what IsRewardMiniGameActive reports.
			m_minigame_seasonal_content = m_seasonal_content_queue.Dequeue();
			m_minigame_dialog = m_minigame_seasonal_content.open_reward_minigame();
			m_minigame_rewards_spawn_done = false;
			m_minigame_dialog.GetComponent<DialogBase>().on_destroy_event += on_reward_dialog_destroyed_listener;
			MachineProxy.CurrentMachine.pause(true, false, "SeasonalContentShowRewardGame");
		}
    }

    private void on_minigame_rewards_spawn_completed_listener()
    {
	    m_minigame_rewards_spawn_done = true;
    }

    public void show_objective_screen()
    {
		if (CurrentSeasonalContent != null)
        {
            // In Preview only the preview dialog opens; process_event_started closes it when the
            // event starts.
            if (CurrentPhase == SeasonalContentPhase.Preview)
            {
                m_preview_dialog = DialogManager.Instance.open_from_id(m_seasonal_content_preview_dialog);
            }
            else
            {
                // only show the objective screen when no rewards are spawning
                if (!CurrentSeasonalContent.RewardsAreSpawning)
                {
					// Everything switched off here is switched back on in
					// on_objectives_dialog_destroyed_listener. That listener also drops the
					// claimed rewards and unpauses with the same reason string.
					Menus.IsScreenLocked = true;
					MonoBehaviourSingleton<RateUsSystem>.Instance.IsEnabled = false;
					HUDManager.Instance.hide_hud();
					ShakeSystem.Instance.ShakeEnabled = false;
                    MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.disable_banner();
                    MachineProxy.CurrentMachine.activate_flush_surface(true);
                    PopupManager.Instance.disable_popups();
                    m_objectives_screen = CurrentSeasonalContent.open_objectives_screen();
                    m_objectives_screen.GetComponent<DialogBase>().on_destroy_event += on_objectives_dialog_destroyed_listener;
                    MachineProxy.CurrentMachine.pause(true, false, "SeasonalContentShowObjectiveScreen");
                }
            }
        }
    }

    /// <summary>
    /// Matches the registered callback's signature; the index and object are not used.
    /// </summary>
    private void show_objective_screen(int index_in, GameObject object_in)
    {
        show_objective_screen();
    }

	#endregion
	#region Serialization
	private void load()
    {
        // Restores the saved Theme before remote data can replace it, along with the spawn date,
        // the transform count and the static regen settings.
        Theme = (SeasonalContentThemeType)SaveSystemHelper.get_int(SEASONAL_CONTENT_LAST_THEME_SAVE_KEY);
		
		LastSpawnDate = SaveSystemHelper.get_date(SEASONAL_CONTENT_DAILY_SPAWN_RESET_DATE_SAVE_KEY);
		CoinDropTransformationCount = SaveSystemHelper.get_int(SEASONAL_CONTENT_COIN_DROP_TRANSFORMATION_COUNT_SAVE_KEY);

		CoinRegenRateOfflineSeconds = SaveSystemHelper.get_int(SEASONAL_CONTENT_COIN_REGEN_RATE_OFFLINE_SECONDS_SAVE_KEY);
		CoinRegenRateOnlineSeconds = SaveSystemHelper.get_int(SEASONAL_CONTENT_COIN_REGEN_RATE_ONLINE_SECONDS_SAVE_KEY);
		CoinRegenLimit = SaveSystemHelper.get_int(SEASONAL_CONTENT_COIN_REGEN_LIMIT);

	    // Saved minigames are built from bundles. The queue is loaded now if the download system
	    // is ready, and otherwise when it reports ready.
	    if (DownloadManager.Instance.IsSystemReady)
	    {
			load_hunt_queue();
	    }
	    else
	    {
		    DownloadManager.on_system_ready_event += load_hunt_queue;
	    }
    }

	private void load_hunt_queue()
	{
		// Unsubscribes first so the handler runs once; removing a handler that was never added has
		// no effect.
		DownloadManager.on_system_ready_event -= load_hunt_queue;

		// Entries are pipe-separated theme numbers, as written by save. An empty string splits
		// into one empty entry, which TryParse rejects, so nothing is queued. Invalid themes are
		// skipped as well.
		string[] save_game_theme_types = SaveSystemHelper.get_string(SEASONAL_CONTENT_CURRENT_GAME_THEME_TYPES_SAVE_KEY).Split("|"[0]);
		
		for (int i = 0; i < save_game_theme_types.Length; ++i)
		{
			int saved_seasonal_theme_type;
			if (!int.TryParse(save_game_theme_types[i], out saved_seasonal_theme_type))
			{
				continue;
			}
			
			SeasonalContentThemeType seasonal_theme_type = (SeasonalContentThemeType)saved_seasonal_theme_type;
			if (seasonal_theme_type == SeasonalContentThemeType.Invalid)
			{
				continue;
			}
			
			// This can return null if the theme's bundle is not on disk. Only a found result is
			// enqueued.
			SeasonalContentBase seasonal_content = get_seasonal_content(seasonal_theme_type);
			
			if (seasonal_content != null)
			{
				m_seasonal_content_queue.Enqueue(seasonal_content);
			}
		}
		
		// Only the head restores game state. This matches save, which writes the open minigame's
		// theme first and stores that minigame's state.
		if (m_seasonal_content_queue.Count > 0)
		{
			m_seasonal_content_queue.Peek().load_game_state();
		}
	}
	
    private void save()
    {
        SaveSystemHelper.set_int(SEASONAL_CONTENT_LAST_THEME_SAVE_KEY, (int)Theme);
		SaveSystemHelper.set_date(SEASONAL_CONTENT_DAILY_SPAWN_RESET_DATE_SAVE_KEY, LastSpawnDate);
		SaveSystemHelper.set_int(SEASONAL_CONTENT_COIN_DROP_TRANSFORMATION_COUNT_SAVE_KEY, CoinDropTransformationCount);
		
		// One extra slot holds the open minigame's theme, and only the filled slots are joined.
		// Example: an open minigame of theme 4 and queued themes 2 and 7 save "4|2|7".
		string[] save_game_theme_types = new string[1 + m_seasonal_content_queue.Count];
		
		int save_game_theme_index = 0;
		if (m_minigame_seasonal_content != null)
		{
			save_game_theme_types[save_game_theme_index++] = ((int)m_minigame_seasonal_content.ThemeType).ToString();
		}
		
		// Each item is dequeued and then re-enqueued, so the loop visits the queue once in order
		// and leaves it unchanged. Count stays constant throughout.
		for (int i = 0; i < m_seasonal_content_queue.Count; ++i)
		{
			SeasonalContentBase seasonal_content = m_seasonal_content_queue.Dequeue();
			
			save_game_theme_types[save_game_theme_index++] = ((int)seasonal_content.ThemeType).ToString();
			
			m_seasonal_content_queue.Enqueue(seasonal_content);
		}
		
		SaveSystemHelper.set_string(SEASONAL_CONTENT_CURRENT_GAME_THEME_TYPES_SAVE_KEY, string.Join("|", save_game_theme_types, 0, save_game_theme_index));

		SaveSystemHelper.set_int(SEASONAL_CONTENT_COIN_REGEN_RATE_OFFLINE_SECONDS_SAVE_KEY, CoinRegenRateOfflineSeconds);
		SaveSystemHelper.set_int(SEASONAL_CONTENT_COIN_REGEN_RATE_ONLINE_SECONDS_SAVE_KEY, CoinRegenRateOnlineSeconds);
		SaveSystemHelper.set_int(SEASONAL_CONTENT_COIN_REGEN_LIMIT, CoinRegenLimit);
		
		// Only the open minigame's progress is saved; queued minigames are stored by theme alone.
		if (m_minigame_seasonal_content != null)
		{
			m_minigame_seasonal_content.save_game_state();
		}
	}

    private void on_before_save_listener()
    {
        save();
    }
	#endregion
	#region Hardware Events
	public void on_hardware_back_button_pressed()
	{
		// The currency dialog is closed first; the shop closes only when no currency dialog is
		// open.
		if (NotEnoughCurrencyDialogManager.Instance.IsDialogOpen)
		{
			NotEnoughCurrencyDialogManager.Instance.close();
		}
		else if (DialogShop.IsVisible)
		{
			DialogShop.close_shop();
		}
	}
	#endregion
	#region Minigame Callbacks
	private void on_reward_dialog_destroyed_listener(DialogBase dialog)
	{
		// Undoes show_reward_game_internal. Clearing m_minigame_seasonal_content lets ReadyForPlay
		// open the next queued game once rewards finish spawning.
		Menus.IsScreenLocked = false;
		PopupManager.Instance.enable_popups(false);
		m_minigame_seasonal_content = null;
		m_minigame_dialog = null;

		// Resume the machine
        MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.enable_banner(false);
		MachineProxy.CurrentMachine.pause(false, false, "SeasonalContentShowRewardGame");
	}
	#endregion
	#region Objective Screen Callbacks
	private void on_objectives_dialog_destroyed_listener(DialogBase dialog)
	{
		Menus.IsScreenLocked = false;
		PopupManager.Instance.enable_popups(false);
		MonoBehaviourSingleton<RateUsSystem>.Instance.IsEnabled = true;
		HUDManager.Instance.show_hud();
		ShakeSystem.Instance.ShakeEnabled = true;

		MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.enable_banner(true);

		MachineProxy.CurrentMachine.activate_flush_surface(false);

		// Claimed objective rewards are dropped onto the field after the screen closes and before
		// the machine resumes.
		if (CurrentSeasonalContent != null)
		{
			CurrentSeasonalContent.drop_objective_rewards();
		}

		MachineProxy.CurrentMachine.pause(false, false, "SeasonalContentShowObjectiveScreen");

		m_objectives_screen = null;
	}
	#endregion
    #region Unity Methods
    private void Update()
    {
        // The timer exists only after init, so no phase checks run before it.
        if (m_phase_timer != null)
        {
            m_phase_timer.update();
        }
    }
    #endregion
    #region Tutorial Prompt
    private void on_machine_loaded_listener(Machine machine)
    {
        // A new machine can change boost eligibility and the result of the tutorial's machine
        // check.
        update_can_acquire_via_boosts();
        try_show_seasonal_content_button_tutorial();
    }

    public void try_show_seasonal_content_button_tutorial()
    {
		// The button tutorial is shown once per content, tracked by that content's own save key,
		// and only in Active on a valid machine.
		if (CurrentSeasonalContent != null &&
			CurrentPhase == SeasonalContentPhase.Active && CurrentSeasonalContent.is_valid_for_machine(MachineProxy.CurrentMachine.MachineNameEnum))
        {
			bool tutorial_shown = SaveSystemHelper.load_bool(CurrentSeasonalContent.SeasonalContentButtonTutorialSaveKey);
            if (!tutorial_shown)
            {
                TutorialManager.Instance.add_tutorial(m_seasonal_content_tutorial_prompt, on_seasonal_content_tutorial_dismissed);
                TutorialManager.Instance.show_tutorial(m_seasonal_content_tutorial_prompt);
            }
        }
    }

    private void on_seasonal_content_tutorial_dismissed()
    {
        if (CurrentSeasonalContent != null)
        {
            // Marks the button tutorial as seen, then opens the objectives screen.
            SaveSystemHelper.save_bool(CurrentSeasonalContent.SeasonalContentButtonTutorialSaveKey, true);
        }
        show_objective_screen();
    }
    #endregion
    #region Debug
    /// <summary>
    /// Conditional removes calls to these debug methods unless DEBUG or UNITY_EDITOR is defined.
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public void debug_set_current_phase_timer_to_remaining_minutes(int minutes_remaining)
    {
	    // Moves the remaining dates so the next phase begins after the given minutes. Example: 10
	    // minutes while Inactive sets preview, start, end and claim end to 10, 20, 30 and 40
	    // minutes from now. This keeps the strict order hook_up_events needs.
	    if (CurrentPhase == SeasonalContentPhase.Inactive)
	    {
		    PreviewStartDate = DateTime.Now.AddMinutes(minutes_remaining);
		    StartDate = DateTime.Now.AddMinutes(minutes_remaining * 2);
		    EndDate = DateTime.Now.AddMinutes(minutes_remaining * 3);
		    ClaimEndDate = DateTime.Now.AddMinutes(minutes_remaining * 4);
	    }
	    else if (CurrentPhase == SeasonalContentPhase.Preview)
	    {
		    StartDate = DateTime.Now.AddMinutes(minutes_remaining);
		    EndDate = DateTime.Now.AddMinutes(minutes_remaining * 2);
		    ClaimEndDate = DateTime.Now.AddMinutes(minutes_remaining * 3);
	    }
	    else if (CurrentPhase == SeasonalContentPhase.Active)
	    {
		    EndDate = DateTime.Now.AddMinutes(minutes_remaining);
		    ClaimEndDate = DateTime.Now.AddMinutes(minutes_remaining * 2);
	    }
	    else if (CurrentPhase == SeasonalContentPhase.Claim)
	    {
		    ClaimEndDate = DateTime.Now.AddMinutes(minutes_remaining);	
	    }
	    
	    update_active_theme();
    }

    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public void debug_clear_all_claimed_rewards()
    {
		if (CurrentSeasonalContent != null)
		{
			save();
		}
    }

    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public void debug_force_claim_all_rewards()
    {
	    if (CurrentSeasonalContent != null)
	    {
		    // Each tier's claimable objectives are claimed before the tier itself is checked.
		    // After every tier, all objective rewards are dropped.
		    for (int i = 0; i < CurrentSeasonalContent.Tiers.Length; i++)
		    {
			    SeasonalContentObjectiveTier tier = CurrentSeasonalContent.Tiers[i];

			    for (int j = 0; j < tier.Objectives.Length; j++)
			    {
				    SeasonalContentObjective objective = tier.Objectives[j];
				    if (objective.IsClaimable)
				    {
					    objective.claim();
				    }
			    }

			    if (tier.IsClaimable)
			    {
				    tier.claim();
			    }
		    }
		    
		    CurrentSeasonalContent.drop_objective_rewards();
	    }
    }
	
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public void toggle_fake_download_failure()
    {
	    // Switches the manual download click between a real download and the simulated failure.
	    m_fake_download_failure = !m_fake_download_failure;
    }
    #endregion
}
