/*
 * Keeps the adapter list in a Resources asset and exposes it through a lazily loaded static
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class LeaderboardsAdapterConfig : ScriptableObject
{
	public const 		 string ASSET_FILE_NAME 	  = "LeaderboardsAdapterConfig";
	public const 		 string ASSET_FILE_PATH 	  = "Assets/Resources/" + ASSET_FILE_NAME + ".asset";

	[SerializeField] private List<LeaderboardsAdapterBase> m_leaderboards_adapters = new List<LeaderboardsAdapterBase>();

	private static LeaderboardsAdapterConfig s_instance = null;
	public static LeaderboardsAdapterConfig Instance
	{
		get
		{
			// Loads on first access and then caches; if the asset is missing, the result is null
			// and the load is tried again on the next access.
			if (s_instance == null)
				s_instance = Resources.Load(ASSET_FILE_NAME) as LeaderboardsAdapterConfig;
			
			return s_instance;
		}
	}
	
	/// <summary>
	/// Wraps the serialized list without copying it, so later changes show through; the asset must
	/// exist, since Instance is dereferenced here.
	/// </summary>
	public static ReadOnlyCollection<LeaderboardsAdapterBase> LeaderboardsAdapters { get { return new ReadOnlyCollection<LeaderboardsAdapterBase>(Instance.m_leaderboards_adapters); } }
}
