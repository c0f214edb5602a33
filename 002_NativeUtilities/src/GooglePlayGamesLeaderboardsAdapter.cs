using System;
using System.Collections.Generic;

/// <summary>
/// The leaderboards of Google Play Games: each score is posted to the leaderboard of its key, and
/// the service's answer raises PostSuccessEvent or PostFailEvent. No leaderboard data is read back
/// into the game, so the queries answer "no result".
/// </summary>
public class GooglePlayGamesLeaderboardsAdapter : LeaderboardsAdapterBase
{
	public const string ADAPTER_NAME = "GooglePlayGamesLeaderboardsAdapter";

	private event Action<string> m_leaderboards_loaded_event;
	private event Action<string> m_post_success_event;
	private event Action<string, string> m_post_fail_event;

	public override event Action<string> LeaderboardsLoadedEvent { add { m_leaderboards_loaded_event += value; } remove { m_leaderboards_loaded_event -= value; } }
	public override event Action<string> PostSuccessEvent { add { m_post_success_event += value; } remove { m_post_success_event -= value; } }
	public override event Action<string, string> PostFailEvent { add { m_post_fail_event += value; } remove { m_post_fail_event -= value; } }

	public override string AdapterName { get { return ADAPTER_NAME; } }

	public override void init()
	{
	}

	public override void post_score(Dictionary<string, int> level_value_pairs)
	{
		foreach (KeyValuePair<string, int> pair in level_value_pairs)
		{
			GCGooglePlayGamesManager.Instance.submit_score(pair.Key, pair.Value, (posted, error) =>
			{
				if (posted)
				{
					m_post_success_event?.Invoke(AdapterName);
				}
				else
				{
					m_post_fail_event?.Invoke(AdapterName, error);
				}
			});
		}
	}

	public override void show_leaderboards(string board = null)
	{
		GCGooglePlayGamesManager.Instance.show_leaderboard_ui(board);
	}

	public override List<string> get_loaded_level_ids()
	{
		return null;
	}

	public override List<LevelUserScorePair> get_level_leaderboard(string level_id)
	{
		return null;
	}

	public override int get_user_num_levels_completed(string user_id)
	{
		return LeaderboardsManager.ERROR_CODE_NO_DATA_FOUND;
	}

	public override int get_user_time_of_last_session(string user_id)
	{
		return LeaderboardsManager.ERROR_CODE_NO_DATA_FOUND;
	}
}
