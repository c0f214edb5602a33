/*
 * Base ScriptableObject for leaderboard adapters, so each adapter is an asset that
 * LeaderboardsAdapterConfig can list and LeaderboardsManager can drive through
 * ILeaderboardsAdapter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class LeaderboardsAdapterBase : ScriptableObject, ILeaderboardsAdapter
{
	/// <summary>
	/// The default accessors discard every subscriber, so an adapter that does not override these
	/// events never notifies the manager.
	/// </summary>
	public virtual event Action<string> 		 LeaderboardsLoadedEvent { add { } remove { } } // adapter_name
	public virtual event Action<string>			 PostSuccessEvent { add { } remove { } } // adapter_name
	public virtual event Action<string, string>	 PostFailEvent { add { } remove { } } // adapter_name, error

	/// <summary>
	/// LeaderboardsManager matches adapter names against this value, so adapters that keep the
	/// default empty name cannot be told apart.
	/// </summary>
	public virtual string AdapterName { get { return string.Empty; } }

	public 	   abstract void init();
	public 	   abstract void post_score(Dictionary<string,int> level_value_pairs);
	public     abstract void show_leaderboards(string board = null);
	public 	   abstract List<string>					  get_loaded_level_ids();
	public     abstract List<LevelUserScorePair> 	      get_level_leaderboard(string level_id);
	public     abstract int get_user_num_levels_completed(string user_id);
	public     abstract int get_user_time_of_last_session(string user_id);
}
