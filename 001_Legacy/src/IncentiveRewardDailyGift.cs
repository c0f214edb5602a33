/*
 * Passes the outcome of a daily gift reward video to static listeners. Success raises
 * on_video_complete_event and failure raises on_video_failed_event, each only when a subscriber
 * exists.
 */
using System.Diagnostics;

public class IncentiveRewardDailyGift : IncentiveReward
{
	public static event System.Action on_video_complete_event;

	public static event System.Action on_video_failed_event;

	public override IncentiveRewardType Identifier
	{
		get
		{
			return IncentiveRewardType.DailyGift;
		}
	}

	public override string DefaultReward
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// The reward string is not read here, and listeners receive no payload.
	/// </summary>
	public override void on_success(string reward)
	{
		if (IncentiveRewardDailyGift.on_video_complete_event != null)
			IncentiveRewardDailyGift.on_video_complete_event();
	}

	public override void on_failure()
	{
		if (IncentiveRewardDailyGift.on_video_failed_event != null)
			IncentiveRewardDailyGift.on_video_failed_event();
	}

	/// <summary>
	/// Because of the Conditional attributes, calls to these helpers are removed from builds that
	/// define neither UNITY_EDITOR nor DEBUG.
	/// </summary>
	[Conditional("UNITY_EDITOR"), Conditional("DEBUG")]
	public static void debug_video_complete()
	{
		if (IncentiveRewardDailyGift.on_video_complete_event != null)
			IncentiveRewardDailyGift.on_video_complete_event();
	}

	[Conditional("UNITY_EDITOR"), Conditional("DEBUG")]
	public static void debug_video_failed()
	{
		if (IncentiveRewardDailyGift.on_video_failed_event != null)
			IncentiveRewardDailyGift.on_video_failed_event();
	}
}
