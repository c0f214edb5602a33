using UnityEngine;
using System;
using System.Diagnostics;

/// <summary>
/// Handler for SeasonalPrize. It ignores the reward string and only relays the outcome through
/// static events.
/// </summary>
public class IncentiveRewardSeasonalPrize : IncentiveReward
{
	/// <summary>
	/// Subscribe to this to hear back if the video is successfully watched.
	/// </summary>
	public static event Action on_video_complete_event;
	/// <summary>
	/// Subscribe to this to hear back if the video is NOT successfully watched.
	/// </summary>
	public static event Action on_video_failed_event;

	public override IncentiveRewardType Identifier
	{
		get
		{
			return IncentiveRewardType.SeasonalPrize;
		}
	}

	public override void on_success(string reward)
	{
		// Broadcast a success if someone is listening.
		if (on_video_complete_event != null)
		{
			on_video_complete_event();
		}
	}

	public override void on_failure()
	{
		// Broadcast a failure if someone is listening.
		if (on_video_failed_event != null)
		{
			on_video_failed_event();
		}
	}

	/// <summary>
	/// These calls are compiled out unless DEBUG or UNITY_EDITOR is defined, so listeners can be
	/// tested without an ad.
	/// </summary>
	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public static void debug_video_complete()
	{
		// Broadcast a success if someone is listening.
		if (on_video_complete_event != null)
		{
			on_video_complete_event();
		}
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public static void debug_video_failed()
	{
		// Broadcast a failure if someone is listening.
		if (on_video_failed_event != null)
		{
			on_video_failed_event();
		}
	}
}
