/*
 * Routes leaderboard calls from the game to the adapters listed in LeaderboardsAdapterConfig.
 * initialize must run before any other call: it fills s_leaderboards_adapters, starts each adapter
 * and hooks private listeners that forward adapter events to the public static callbacks. Scores
 * go to all adapters or to a named subset, and leaderboards are shown by one named adapter. Each
 * query returns the first usable answer in config order, or an empty list or zero when no adapter
 * has one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using UnityEngine;

/// <summary>
/// Immutable pair of a user ID and that user's score on one level, the element type of leaderboard
/// lists.
/// </summary>
public struct LevelUserScorePair
{
	public readonly string ID;
	public readonly int    Score;

	public LevelUserScorePair(string user_id, int level_score)
	{
		ID    = user_id;
		Score = level_score;
	}
}

public static class LeaderboardsManager
{
	/// <summary>
	/// Negative codes; the count and session-time queries treat any negative result as no answer
	/// and move on to the next adapter.
	/// </summary>
	public const  int ERROR_CODE_NO_DATA_FOUND   = -1;
	public const  int ERROR_CODE_NO_PLAYER_FOUND = -2;
	
	public static Action<string> 	   s_post_success_event = null;
	public static Action<string,string> s_post_fail_event = null;
	public static Action<string> s_data_loaded_event = null;

	private static ReadOnlyCollection<LeaderboardsAdapterBase> 	 s_leaderboards_adapters;

	public static void initialize()
	{
		// Each call subscribes the listeners again, so calling initialize twice can relay each
		// adapter event twice.
		s_leaderboards_adapters = LeaderboardsAdapterConfig.LeaderboardsAdapters;

		foreach(ILeaderboardsAdapter adapter in s_leaderboards_adapters)
		{
			adapter.init();
			adapter.LeaderboardsLoadedEvent += on_leaderboards_loaded_listener;
			adapter.PostSuccessEvent += on_post_success_listener;
			adapter.PostFailEvent 	 += on_post_fail_listener;
		}
	}

	// if adapters is null, post to all adapters
	public static void post_score(Dictionary<string,int> level_value_pairs, List<string> adapters = null)
	{
		// An empty dictionary returns before any adapter is called.
		if (level_value_pairs.Count == 0)
			return;
		
		List<LeaderboardsAdapterBase> list = s_leaderboards_adapters.ToList();

		if (adapters != null)
			list = list.FindAll(x => adapters.Contains(x.AdapterName));

		foreach(ILeaderboardsAdapter adapter in list)
		{
			adapter.post_score(level_value_pairs);
		}
	}
	
	public static void show_leaderboards(string adapter_name, string leaderboard = null)
	{
		LeaderboardsAdapterBase adapter = s_leaderboards_adapters.ToList().Find(x => x.AdapterName == adapter_name);
		// An unknown adapter name returns silently.
		if (adapter == null)
			return;
		adapter.show_leaderboards(leaderboard);
	}
	
	public static List<string> get_loaded_level_ids()
	{
		foreach(ILeaderboardsAdapter library in s_leaderboards_adapters)
		{
			List<string> ids = library.get_loaded_level_ids();
			// A non-null list ends the search, even when it is empty; later adapters are asked
			// only when earlier ones return null.
			if (ids != null)
				return ids;
		}
		return new List<string>();
	}
	
	public static List<LevelUserScorePair> get_level_leaderboard(string level_id)
	{
		foreach (ILeaderboardsAdapter library in s_leaderboards_adapters)
		{
			List<LevelUserScorePair> scores = library.get_level_leaderboard(level_id);
			if (scores != null)
				return scores;
		}

		return new List<LevelUserScorePair>();
	}

	public static int get_user_num_levels_completed(string user_id)
	{
		foreach (ILeaderboardsAdapter library in s_leaderboards_adapters)
		{
			int level_count = library.get_user_num_levels_completed(user_id);
			// Zero counts as an answer; only negative values pass to the next adapter.
			if (level_count >= 0)
				return level_count;
		}

		return 0;
	}

	public static int get_user_time_of_last_session(string user_id)
	{
		foreach (ILeaderboardsAdapter library in s_leaderboards_adapters)
		{
			int last_session_time = library.get_user_time_of_last_session(user_id);
			if (last_session_time >= 0)
				return last_session_time;
		}

		DateTime day_0 = DateTime.MinValue;
		// DateTime.MinValue.Second is 0, so the fallback result is 0.
		return day_0.Second;
	}

	private static void on_leaderboards_loaded_listener(string adapter_name)
	{
		// Adapter events are dropped when no callback is assigned.
		if (s_data_loaded_event != null)
			s_data_loaded_event(adapter_name);
	}

	private static void on_post_success_listener(string adapter_name)
	{
		if (s_post_success_event != null)
			s_post_success_event(adapter_name);
	}
	
	private static void on_post_fail_listener(string adapter_name, string error)
	{
		if (s_post_fail_event != null)
			s_post_fail_event(adapter_name, error);
	}
}
