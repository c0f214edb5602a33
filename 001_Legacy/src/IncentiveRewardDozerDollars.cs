/// <summary>
/// Grants premium currency after a rewarded video and keeps a saved count of the videos watched on
/// the current day. One lazily created instance serves all callers. On success it adds currency and
/// then updates the saved date and count; on failure it opens the video-not-ready dialog.
/// </summary>
public class IncentiveRewardDozerDollars : IncentiveReward
{
	private const int DOZER_DOLLARS_REWARDED_PER_VIDEO_AD = 1;

	private static IncentiveRewardDozerDollars s_instance = null;

	public static IncentiveRewardDozerDollars Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new IncentiveRewardDozerDollars();
			return s_instance;
		}
	}

	public override IncentiveRewardType Identifier
	{
		get
		{
			return IncentiveRewardType.PremiumCurrency;
		}
	}

	public override string DefaultReward
	{
		get
		{
			return 1.ToString();
		}
	}

	public override void on_success(string reward)
	{
		int reward_amount = 0;
		// Parsing only decides whether the grant happens: the amount added comes from
		// ABVariables.DOZER_DOLLAR_VIDEO_ADS_REWARD. A reward string that does not parse adds
		// nothing and leaves the daily count unchanged.
		if (int.TryParse(reward, out reward_amount))
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PremiumCurrency, ABVariables.DOZER_DOLLAR_VIDEO_ADS_REWARD.Value, PlayerResourceChangeType.IncentiveAd);
			update_videos_watched_for_current_date();
		}
	}

	public override void on_failure()
	{
		MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(Legacy.ResourceManager.ResourceId.VideoNotReady, (System.Collections.Generic.Dictionary<DialogParamType, object>)null);
	}

	private void update_videos_watched_for_current_date()
	{
		System.DateTime last_video_watched_time = TimeUtility.get_date_from_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.VideoAdLastDisplayTime), System.DateTime.MinValue);
		int num_videos_watched_today = SaveSystemHelper.get_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.VideoAdsWatchedToday), 0);
		// Trace: a stored count of 2 with the last watch today becomes 3. A last watch on an
		// earlier day, or none at all (DateTime.MinValue), resets the count to 0.
		if (last_video_watched_time.Date == System.DateTime.Now.Date)
			num_videos_watched_today++;
		else
			num_videos_watched_today = 0;

		TimeUtility.save_date_with_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.VideoAdLastDisplayTime), System.DateTime.Now);
		SaveSystemHelper.set_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.VideoAdsWatchedToday), num_videos_watched_today);
	}

	public static int num_videos_watched_for_current_date()
	{
		int num_videos_watched_today = SaveSystemHelper.get_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.VideoAdsWatchedToday), 0);
		return (num_videos_watched_today);
	}
}
