using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

/// <summary>
/// Routes rewarded video callbacks from AdSystem to the IncentiveReward child whose Identifier
/// matches the pending reward type. It also persists that pending reward and a play count capped
/// per reset window.
/// </summary>
public class IncentiveManager : MonoBehaviourSingleton<IncentiveManager>
{
	private const string PLACEMENT_CACHED_INCENTIVIZED = "DailyGift";
	private const string REWARD_TYPE_SAVE_KEY = "Incentive.Type";
	private const string REWARD_SAVE_KEY = "Incentive.Reward";

	private const string VIDEO_LIMIT_RESET_DATE_SAVE_KEY = "Incentive.VideoLimit.ResetDate";
	private const string VIDEO_LIMIT_NUM_PLAYS_SAVE_KEY = "Incentive.VideoLimit.NumPlays";

	[SerializeField] private ResourceID m_loading_video_blocker_resource_id;
	[SerializeField] private float m_loading_video_screen_timeout_seconds = 30f;

	private IncentiveReward[] m_list_rewards;
	private IncentiveRewardType m_reward_type;
	private string m_reward;

	public static event Action< IncentVideoPlacement, IncentiveRewardType > on_video_complete_event;
	public static event Action on_video_available_updated_event;
	public static event Action on_video_requested_event;

	private int m_current_global_videos_played = 0;
	public DateTime GlobalVideoLimitStartDate { get; private set; }
	public bool IsGlobalVideoLimitExceeded
	{
		get
		{
			// When the A/B flag is off the cap never applies, and the stored count is left
			// untouched.
			if (!ABVariables.GLOBAL_VIDEO_LIMIT_ENABLED.Value)
			{
				return false;
			}

			// A getter with a side effect: once the window has expired, reading this property
			// zeroes the count and fires on_video_available_updated_event. The start date is only
			// moved forward on the next successful play.
			if (IsGlobalVideoResetDateReady)
			{
				if (CurrentGlobalVideoCount > 0)
				{
					CurrentGlobalVideoCount = 0;
				}
			}

			// With a limit of 3, the cap applies from the third play in the window onward.
			return CurrentGlobalVideoCount >= ABVariables.GLOBAL_VIDEO_LIMIT_COUNT.Value;
		}
	}

	// Flag to know whether there is an incentivized ad cache ready for display early on in the loading sequence.
	// Note: This only checks a specific placement.
	public bool IsCachedVideoAvailable
	{
		get
		{
			// The editor always reports a cached video, because show_incentivized fakes the
			// playback there.
			return Application.isEditor || AdSystem.has_cached_incentivized(PLACEMENT_CACHED_INCENTIVIZED);
		}
	}

	public int CurrentGlobalVideoCount
	{
		get
		{
			return m_current_global_videos_played;
		}

		// Every change notifies UI listeners, including the load in init and resets to zero.
		private set
		{
			m_current_global_videos_played = value;

			if (on_video_available_updated_event != null)
			{
				on_video_available_updated_event();
			}
		}
	}

	/// <summary>
	/// On first run the start date is DateTime.MinValue, so the window is already expired and the
	/// first play starts a new one.
	/// </summary>
	public bool IsGlobalVideoResetDateReady { get { return DateTime.Now > GlobalVideoLimitResetDate; } }
	public DateTime GlobalVideoLimitResetDate
	{
		get
		{
			// Example: start 10:00 with a 24 hour reset gives 10:00 the next day.
			return GlobalVideoLimitStartDate.AddHours(ABVariables.GLOBAL_VIDEO_LIMIT_RESET_TIME_HOURS.Value);
		}
	}

	private GameObject m_loading_screen;
	public bool IsVideoLoadingScreenDisplayed
	{
		get
		{
			return m_loading_screen != null;
		}

		set
		{
			// Guarded on null, so a second request while the screen is up does not pause again or
			// start a second timeout.
			if (value && m_loading_screen == null)
			{
				MachineProxy.CurrentMachine.pause(true, false, "VideoLoading");

				// so the Shop Now sparkles do not show on top of the loading screen 
				Menus.Instance.DisableHUDSparkles = true;

				// as of now, only the create occurs in this class until 'ad playing' or 'ad missing'
				m_loading_screen = ResourceManager.Instance.create(m_loading_video_blocker_resource_id, UICamera.mainCamera.transform, true);
				StartCoroutine(check_video_loading_screen_timeout());
			}

			// as of now the destroy occurs in one of several places:
			// 1. if either the reward fails to play -OR-
			// 2. if the ad is skipped (i.e. the user quits the video before it is completed; this results in NO reward this way).
			//    when this occurs we want to re-enable the Shop Now sparkles
			// 3. also, if a video begins playing, we want to call MachineProxy.CurrentMachine.pause(false, false, "VideoLoading")
			//    to allow them to gamble & spin while the video is playing
			if (!value && m_loading_screen != null)
			{
				UnityEngine.Object.Destroy(m_loading_screen);

				// reset pause and sparkles so shop now sparkles show and user
				// doesn't get stuck in the machine
				MachineProxy.CurrentMachine.pause(false, false, "VideoLoading");
				Menus.Instance.DisableHUDSparkles = false;
				// Also cancels the pending timeout coroutine. This stops every coroutine on this
				// behaviour, not only the timeout.
				StopAllCoroutines();
			}
		}
	}

	[Conditional("DEBUG")]
	public void debug_reset_global_limit()
	{
		CurrentGlobalVideoCount = 0;
	}
	
	public void init()
	{
		// The init steps below run between these two stopwatch calls.
		StopwatchHelper.Start(string.Empty);

		AdSystem.OnIncentivizedFailedEvent += on_incentivized_failed_listener;
		AdSystem.OnIncentivizedLoadedEvent += on_incentivized_loaded_listener;
		AdSystem.OnIncentivizedDismissedEvent += on_incentivized_dismissed_listener;
		AdSystem.OnRewardGrantedEvent += on_video_success;
		AdSystem.OnRewardFailedToGrantEvent += on_reward_failure;
		// OnIncentivizedFailedEvent has two handlers. One removes the loading screen and the other
		// fails the reward.
		AdSystem.OnIncentivizedFailedEvent += on_display_failure;

		Main.on_before_save_event += on_before_save_listener;

		load();
		// The save may come from an earlier session whose window has since expired.
		if (IsGlobalVideoResetDateReady)
		{
			CurrentGlobalVideoCount = 0;
		}

		StopwatchHelper.Stop(string.Empty);
	}

	private void on_incentivized_dismissed_listener(string provider, string placement)
	{
		IsVideoLoadingScreenDisplayed = false;
	}

	private void on_incentivized_loaded_listener(string provider, string placement)
	{
		// Have to refresh all the relevant UI things on load.
		if (on_video_available_updated_event != null)
		{
			on_video_available_updated_event();
		}
	}

	private void on_incentivized_failed_listener(string provider, string placement)
	{
		// Remove the loading screen on failure.
		IsVideoLoadingScreenDisplayed = false;
	}

	/// <summary>
	/// Hides the blocker after the configured seconds even if no ad callback arrives. It is stopped
	/// when the screen is hidden first.
	/// </summary>
	public IEnumerator check_video_loading_screen_timeout()
	{
		yield return new WaitForSeconds(m_loading_video_screen_timeout_seconds);
		IsVideoLoadingScreenDisplayed = false;
	}

	/// <summary>
	/// When no reward string is given, the handler's DefaultReward is used, and that may itself be
	/// null. The state is saved at once so that a pending reward survives the app being killed
	/// mid-video.
	/// </summary>
	public void set_current_incentive(IncentiveRewardType incentive_reward_type, string incentive_reward = null)
	{
		m_reward_type = incentive_reward_type;
		m_reward = incentive_reward;

		if (string.IsNullOrEmpty(m_reward))
		{
			IncentiveReward incentive_reward_object = get_reward();
			if (incentive_reward_object != null)
			{
				m_reward = incentive_reward_object.DefaultReward;
			}
		}

		save();
	}

	public void show_incentivized(IncentVideoPlacement placement, IncentiveRewardType incentive_reward_type)
	{
		// The screen has to be shown before the ad request so the machine is paused during
		// loading.
		IsVideoLoadingScreenDisplayed = true;

		MonoBehaviourSingleton<IncentiveManager>.Instance.set_current_incentive(incentive_reward_type);

		// we are in the editor, so the video will not work and we are responsible to call on_video_success
		if (Application.isEditor)
		{
			// The editor simulates a dismissal followed by a one-coin grant after 2 seconds.
			GameHelper.wait_to_call(this, () =>
			{
				on_incentivized_dismissed_listener(null, null);
				RewardInfo info = new RewardInfo(string.Empty, placement.ToString(), string.Empty, false, 1, string.Empty, string.Empty);
				on_video_success(ref info);
			}, 2f, false);
		}
		// otherwise show the ad & see callback below
		else
		{
			if (on_video_requested_event != null)
			{
				on_video_requested_event();
			}

			// currently this works for all incentivized videos -- currently AdColony & Vungle.
			// when/if we add support for extra placement ids going toward the same placement id this will have to change
			Dictionary< string, string > chartboost_specfic_data = CoinDozerMetricsHandler.build_progression_snapshot();
			AdSystem.show_incentivized(placement.ToString(), chartboost_specfic_data);
		}
	}

	public void on_video_success(ref RewardInfo info)
	{
		// Offerwall grants are not videos. They do not notify handlers, count toward the cap, or
		// clear the pending reward.
		if (info.m_is_offerwall)
		{
			return;
		}

		// A grant of zero or less is sent through the failure path, so handlers hear a failure.
		if (info.m_reward_amount <= 0)
		{
			RewardInfo reward_info = new RewardInfo(info.m_provider_name, info.m_placement_alias, info.m_placement_id, false, 0, "Amount non-rewardable.", string.Empty);
			on_reward_failure(ref reward_info);
			return;
		}

		IncentiveReward incentive_reward = get_reward();
		if (incentive_reward != null)
		{
			incentive_reward.on_success(m_reward);
		}

		// The play is counted before on_video_complete_event fires, so listeners already see the
		// updated cap.
		increment_video_play_count();

		if (on_video_complete_event != null)
		{
			IncentVideoPlacement placement = IncentVideoPlacement.Invalid;
			try
			{
				// An alias that is not a member of the enum leaves the placement as Invalid,
				// because the parse exception is swallowed.
				placement = (IncentVideoPlacement)Enum.Parse(typeof(IncentVideoPlacement), info.m_placement_alias);
			}
			catch { }
			on_video_complete_event(placement, m_reward_type);
		}

		// Clearing resets the pending state and saves it, so the same reward cannot be granted
		// twice after a reload.
		clear_values();
	}

	public void on_reward_failure(ref RewardInfo info)
	{
		IncentiveReward incentive_reward = get_reward();
		if (incentive_reward != null)
		{
			incentive_reward.on_failure();
		}

		clear_values();
	}

	public void on_display_failure(string provider, string placement)
	{
		IncentiveReward incentive_reward = get_reward();
		if (incentive_reward != null)
		{
			incentive_reward.on_failure();
		}

		clear_values();
	}

	public void increment_video_play_count()
	{
		// Increment the video watched count. If the video watched count has been reset, then update the video played date.
		if (IsGlobalVideoResetDateReady)
		{
			m_current_global_videos_played = 0;
			GlobalVideoLimitStartDate = DateTime.Now;
		}
		CurrentGlobalVideoCount++;
	}

	private IncentiveReward get_reward()
	{
		// The first child with a matching Identifier wins. Null means no handler exists, for
		// example when the type is Invalid.
		for (int i = 0; i < m_list_rewards.Length; i++)
		{
			if (m_list_rewards[i].Identifier == m_reward_type)
			{
				return m_list_rewards[i];
			}
		}

		return null;
	}

	private void clear_values()
	{
		m_reward_type = IncentiveRewardType.Invalid;
		m_reward = string.Empty;
		save();
	}

	private void load()
	{
		// This has to run before the typed read so that an old name-based value is converted
		// first.
		legacy_load();
		m_reward_type = SaveSystemHelper.get_enum< IncentiveRewardType >(REWARD_TYPE_SAVE_KEY, IncentiveRewardType.Invalid);
		m_reward = SaveSystemHelper.get_string(REWARD_SAVE_KEY, string.Empty);
		GlobalVideoLimitStartDate = SaveSystemHelper.get_date(VIDEO_LIMIT_RESET_DATE_SAVE_KEY, DateTime.MinValue);
		CurrentGlobalVideoCount = SaveSystemHelper.get_int(VIDEO_LIMIT_NUM_PLAYS_SAVE_KEY, 0);
	}

	private void save()
	{
		SaveSystemHelper.set_enum< IncentiveRewardType >(REWARD_TYPE_SAVE_KEY, m_reward_type);
		SaveSystemHelper.set_string(REWARD_SAVE_KEY, m_reward);
		SaveSystemHelper.set_date(VIDEO_LIMIT_RESET_DATE_SAVE_KEY, GlobalVideoLimitStartDate);
		SaveSystemHelper.set_int(VIDEO_LIMIT_NUM_PLAYS_SAVE_KEY, m_current_global_videos_played);
	}

	private void on_before_save_listener()
	{
		save();
	}

	private void Awake()
	{
		MonoBehaviourSingleton<IncentiveManager>.Instance = this;
		// Reward handlers are the IncentiveReward components on this object and its children.
		m_list_rewards = GetComponentsInChildren< IncentiveReward >();
	}

	private void legacy_load()
	{
		// Converts a reward type saved as its name into the enum format. A name that matches no
		// member becomes the enum's default value.
		if (SaveSystemHelper.has_key(REWARD_TYPE_SAVE_KEY))
		{
			string string_value = SaveSystemHelper.get_string(REWARD_TYPE_SAVE_KEY, string.Empty);
			SaveSystemHelper.delete_key(REWARD_TYPE_SAVE_KEY);
			SaveSystemHelper.set_enum< IncentiveRewardType >(REWARD_TYPE_SAVE_KEY, ((IncentiveRewardType[])Enum.GetValues(typeof(IncentiveRewardType))).FirstOrDefault(x => x.ToString() == string_value));
		}
	}
}
