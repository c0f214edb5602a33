/*
 * Maps the seasonal bundle enum to DownloadManager bundle ids and asset path prefixes, and wraps
 * that manager's loading, downloading, deletion and progress queries behind the enum. setup must
 * run first: it subscribes to the manager's ready, init-failed and manifest events, creates the
 * auto-download list and initializes the manager. Once the manager reports ready, cached bundles
 * are queued for loading and each listed bundle that is missing or outdated is downloaded. A timed
 * call to the same cache loader lets the cache load even if ready never arrives. A forced download
 * of a bundle absent from the current manifest is held in a single pending slot and retried when a
 * new manifest arrives.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class AssetBundleManager
{
	/// <summary>
	/// Seconds passed to GameHelper.wait_to_call in setup for the scheduled load_cached_bundles
	/// call.
	/// </summary>
	private static float LOAD_CACHE_BUNDLES_TIMEOUT = 10.0f;
	/// <summary>
	/// Retry count passed to every download_bundle call made here.
	/// </summary>
	private static int RETRY_COUNT = 3;
	/// <summary>
	/// Save key set right after the first initialize call; while it is unset, initialize receives
	/// true.
	/// </summary>
	private static string BUNDLES_PURGED_SAVE_KEY = "AssetBundleManager.BundlesPurged";
	/// <summary>
	/// Ids used with DownloadManager. Invalid has an entry too, so get_asset_bundle_id and
	/// do_asset_bundle_type_and_id_match accept it even though is_valid_bundle_type rejects it.
	/// </summary>
	private static readonly Dictionary<AssetBundleType, string> ASSET_BUNDLE_ID = new Dictionary<AssetBundleType, string>()
	{
		{ AssetBundleType.Invalid, "invalid" },
		{ AssetBundleType.SeasonalNewYear, "seasonal_new_year" },
		{ AssetBundleType.SeasonalValentine, "seasonal_valentine" },
		{ AssetBundleType.SeasonalStPatrick, "seasonal_st_patrick" },
		{ AssetBundleType.SeasonalEaster, "seasonal_easter" },
		{ AssetBundleType.SeasonalMothersDay, "seasonal_mothers_day" },
		{ AssetBundleType.SeasonalFathersDay, "seasonal_fathers_day" },
		{ AssetBundleType.SeasonalFourthOfJuly, "seasonal_fourth_of_july" },
		{ AssetBundleType.SeasonalSummerSale, "seasonal_summer_sale" },
		{ AssetBundleType.SeasonalLaborDay, "seasonal_labor_day" },
		{ AssetBundleType.SeasonalHalloween, "seasonal_halloween" },
		{ AssetBundleType.SeasonalThanksgiving, "seasonal_thanksgiving" },
		{ AssetBundleType.SeasonalChristmas, "seasonal_christmas" }
	};

	/// <summary>
	/// Prefixes matched by get_asset_bundle_type; Invalid has no entry, so a path that matches none
	/// of them falls through to Invalid.
	/// </summary>
	private static readonly Dictionary<AssetBundleType, string> ASSET_BUNDLE_PATH = new Dictionary<AssetBundleType, string>()
	{
		{ AssetBundleType.SeasonalNewYear, "Assets/DLC/Seasonal/NewYear" },
		{ AssetBundleType.SeasonalValentine, "Assets/DLC/Seasonal/Valentine" },
		{ AssetBundleType.SeasonalStPatrick, "Assets/DLC/Seasonal/StPatrick" },
		{ AssetBundleType.SeasonalEaster, "Assets/DLC/Seasonal/Easter" },
		{ AssetBundleType.SeasonalMothersDay, "Assets/DLC/Seasonal/MothersDay" },
		{ AssetBundleType.SeasonalFathersDay, "Assets/DLC/Seasonal/FathersDay"},
		{ AssetBundleType.SeasonalFourthOfJuly, "Assets/DLC/Seasonal/FourthOfJuly" },
		{ AssetBundleType.SeasonalSummerSale, "Assets/DLC/Seasonal/SummerSale"},
		{ AssetBundleType.SeasonalLaborDay, "Assets/DLC/Seasonal/LaborDay"},
		{ AssetBundleType.SeasonalHalloween, "Assets/DLC/Seasonal/Halloween"},
		{ AssetBundleType.SeasonalThanksgiving, "Assets/DLC/Seasonal/Thanksgiving"},
		{ AssetBundleType.SeasonalChristmas, "Assets/DLC/Seasonal/Christmas"}
	};

	/// <summary>
	/// Holds at most one forced download waiting for a manifest that lists it; Invalid means
	/// nothing is waiting.
	/// </summary>
	private static AssetBundleType s_pending_asset_bundle_type = AssetBundleType.Invalid;
	private static bool s_can_use_mobile_data = true;
	/// <summary>
	/// Set once the cached bundles are queued, so the timed call and the ready listener between
	/// them load the cache only once.
	/// </summary>
	private static bool s_is_cache_loaded = false;
	/// <summary>
	/// Null until setup creates it, so add_bundle_to_auto_download_list must be called after setup.
	/// </summary>
	private static List<AssetBundleType> s_asset_bundle_auto_download_list = null;

	/******************************************************************************/
    // PUBLIC METHODS
    /******************************************************************************/
    static public event System.Action on_can_use_mobile_data_changed = null;
    /// <summary>
    /// The setter raises on_can_use_mobile_data_changed on every assignment, even when the value is
    /// unchanged.
    /// </summary>
    static public bool CanUseMobileData
    {
    	get { return s_can_use_mobile_data; }
    	set
    	{
    		s_can_use_mobile_data = value;
    		if (on_can_use_mobile_data_changed != null)
    		{
    			on_can_use_mobile_data_changed();
    		}
    	}
    }

    /// <summary>
    /// Entries are read only by auto_download_asset_bundles when the manager signals ready, so
    /// anything added after that is not auto-downloaded.
    /// </summary>
    static public void add_bundle_to_auto_download_list(AssetBundleType bundle)
    {
    	s_asset_bundle_auto_download_list.Add(bundle);
    }

    static public void setup()
    {
    	StopwatchHelper.Start();
    	// Listeners are attached before initialize, so ready or failure events raised during
    	// initialization are received.
    	add_listeners();

    	s_asset_bundle_auto_download_list = new List<AssetBundleType>();

		StopwatchHelper.Start("DownloadManager.initialize");
		// Passes true while the purge flag is unset; the flag is set immediately afterwards, so
		// any later setup reads it as set and passes false.
		DownloadManager.Instance.initialize(!SaveSystem.get_bool(BUNDLES_PURGED_SAVE_KEY));
		SaveSystem.set_bool(BUNDLES_PURGED_SAVE_KEY, true);
		StopwatchHelper.Stop("DownloadManager.initialize");

		// Schedules load_cached_bundles through GameHelper.wait_to_call, so the cache can load
		// even if the ready event never fires. s_is_cache_loaded turns whichever of this call and
		// on_system_ready_listener comes second into a no-op.
		GameHelper.wait_to_call(DownloadManager.Instance, load_cached_bundles, LOAD_CACHE_BUNDLES_TIMEOUT);

		StopwatchHelper.Stop();
	}

	static public bool is_valid_bundle_type(AssetBundleType asset_bundle_type)
	{
    	// IsDefined rejects integers cast to the enum that have no named member; Invalid is then
    	// rejected explicitly.
    	return System.Enum.IsDefined(typeof(AssetBundleType), asset_bundle_type) && asset_bundle_type != AssetBundleType.Invalid;
	}

	static public AssetBundleType get_asset_bundle_type(string path)
	{
		// Returns the first type whose prefix begins the argument, e.g.
		// Assets/DLC/Seasonal/Easter/egg.png gives SeasonalEaster; a null path throws.
		foreach(var path_pair in ASSET_BUNDLE_PATH)
		{
			if(path.StartsWith(path_pair.Value))
			{
				return path_pair.Key;
			}
		}

		return AssetBundleType.Invalid;
	}

	static public bool do_asset_bundle_type_and_id_match(string bundle_id, AssetBundleType type)
	{
		// Because Invalid has an id, passing Invalid with the string invalid returns true; an enum
		// value with no id returns false.
		string t_bundle_id = get_asset_bundle_id(type);
		if( string.IsNullOrEmpty( t_bundle_id ) )
		{
			return false;
		}
		return ( t_bundle_id == bundle_id );
	}

	/******************************************************************************/
    // CACHED BUNDLE HELPERS
    /******************************************************************************/
    static public AssetBundle get_asset_bundle( AssetBundleType asset_bundle_type )
	{
		// Invalid or undefined types return null before the id dictionary is indexed.
		if(!is_valid_bundle_type(asset_bundle_type))
		{
			return null;
		}

		string t_bundle_id = ASSET_BUNDLE_ID[ asset_bundle_type ];

		// Auto-load when needed.
		if(!DownloadManager.Instance.is_bundle_loaded( t_bundle_id ))
		{
			// Unlike load_cached_bundles, which uses load_bundle_async, this calls load_bundle
			// right before the bundle is read back.
			DownloadManager.Instance.load_bundle( t_bundle_id );
		}

		AssetBundle t_bundle = DownloadManager.Instance.get_loaded_bundle( t_bundle_id );
		return t_bundle;
	}

	static public string get_asset_bundle_id(AssetBundleType asset_bundle_type)
	{
		string t_bundle_id = null;
		// TryGetValue returns null for enum values without an id instead of throwing; Invalid
		// still yields its id.
		if(ASSET_BUNDLE_ID.TryGetValue(asset_bundle_type, out t_bundle_id))
		{
			return t_bundle_id;
		}

		return null;
	}

	/******************************************************************************/
    // DLC AVAILABILITY & DOWNLOAD CHECK METHODS
    /******************************************************************************/
	static public bool is_valid(AssetBundleType asset_bundle_type, string asset_path)
	{
		// Rejects only Invalid and a null or empty path; unlike is_valid_bundle_type, it does not
		// check that the value is a defined enum member.
		return (asset_bundle_type != AssetBundleType.Invalid) && !string.IsNullOrEmpty(asset_path);
	}

	/// <summary>
	/// asset_path is used only in the emptiness check; availability is decided for the whole
	/// bundle, not for the asset.
	/// </summary>
	static public bool is_available_on_disk(AssetBundleType asset_bundle_type, string asset_path)
	{
		// check for asset_type validity first
		if(!is_valid(asset_bundle_type, asset_path))
		{
			return false;
		}

		string t_bundle_id = ASSET_BUNDLE_ID[ asset_bundle_type ];
		return DownloadManager.Instance.is_bundle_downloaded( t_bundle_id );
	}

    /// <summary>
    /// Path-free overload that checks the type with is_valid_bundle_type instead of is_valid.
    /// </summary>
    static public bool is_available_on_disk(AssetBundleType asset_bundle_type)
    {
        if(!is_valid_bundle_type(asset_bundle_type))
        {
            return false;
        }

        string t_bundle_id = ASSET_BUNDLE_ID[ asset_bundle_type ];
        return DownloadManager.Instance.is_bundle_downloaded( t_bundle_id );
    }

	/// <summary>
	/// True while the bundle's download is running or queued in DownloadManager; false for invalid
	/// types.
	/// </summary>
	static public bool is_download_in_progress(AssetBundleType asset_bundle_type)
	{
		if(!is_valid_bundle_type(asset_bundle_type))
		{
			return false;
		}

		string t_bundle_id = ASSET_BUNDLE_ID[ asset_bundle_type ];
		return DownloadManager.Instance.is_bundle_download_active_or_queued( t_bundle_id );
	}

	/// <summary>
	/// Delegates to DownloadManager.has_new_version; invalid types report false.
	/// </summary>
	static public bool has_new_version(AssetBundleType asset_bundle_type)
	{
		if(!is_valid_bundle_type(asset_bundle_type))
		{
			return false;
		}

		string t_bundle_id = ASSET_BUNDLE_ID[ asset_bundle_type ];
		return DownloadManager.Instance.has_new_version( t_bundle_id );
	}

	/// <summary>
	/// A loaded bundle is unloaded through unload_bundle with true before delete_bundle is called;
	/// an unloaded bundle is only deleted.
	/// </summary>
	static public void delete_asset_bundle(AssetBundleType asset_bundle_type)
	{
		if(!is_valid_bundle_type(asset_bundle_type))
		{
			return;
		}

		string t_bundle_id = ASSET_BUNDLE_ID[ asset_bundle_type ];
		if(DownloadManager.Instance.is_bundle_loaded( t_bundle_id ))
		{
			DownloadManager.Instance.unload_bundle( t_bundle_id, true );
		}
		DownloadManager.Instance.delete_bundle( t_bundle_id );
	}

	/// <summary>
	/// Callers must pass a type present in ASSET_BUNDLE_ID, because the id is looked up by direct
	/// indexing.
	/// </summary>
	static public void force_download_asset_bundle(AssetBundleType asset_bundle_type)
	{
		// Clearing the slot first means a retry that succeeds leaves nothing pending, and a new
		// request replaces any earlier pending one.
		s_pending_asset_bundle_type = AssetBundleType.Invalid;

		string t_bundle_id = ASSET_BUNDLE_ID[ asset_bundle_type ];
		List<string> t_available_bundle_ids = DownloadManager.Instance.available_bundle_ids;
		// A bundle missing from available_bundle_ids is held as pending;
		// on_new_manifest_downloaded_listner retries it when the next manifest arrives.
		if(!t_available_bundle_ids.Contains(t_bundle_id))
		{
			s_pending_asset_bundle_type = asset_bundle_type;
			return;
		}

		// The existing copy is unloaded and deleted, then a fresh download starts with wifi_only
		// false and overwrite on.
		delete_asset_bundle(asset_bundle_type);
		DownloadManager.Instance.download_bundle( t_bundle_id
            					                , false // wifi only
		                                        , true  // overwrite
		                                        , true  // async
		                                        , RETRY_COUNT
		                                        , null
		                                        , null
		                                        , null
		                                        , null );
	}

	static public void download_asset_bundle(AssetBundleType asset_bundle_type, bool wifi_only)
	{
		if(!is_valid_bundle_type(asset_bundle_type))
		{
			return;
		}

		string t_bundle_id = ASSET_BUNDLE_ID[ asset_bundle_type ];

		// Unlike the forced path, this neither deletes the existing copy nor checks the manifest,
		// and it passes the caller's wifi_only through.
		DownloadManager.Instance.download_bundle( t_bundle_id
												, wifi_only
		                                        , true  // overwrite
		                                        , true  // async
		                                        , RETRY_COUNT
		                                        , null
		                                        , null
		                                        , null
		                                        , null );
	}

	public static float get_download_progress ( AssetBundleType asset_bundle_type )
	{
		// Invalid types report 0 progress instead of reaching DownloadManager.
		if( !is_valid_bundle_type( asset_bundle_type ) )
		{
			return 0f;
		}

		string t_bundle_id = ASSET_BUNDLE_ID[ asset_bundle_type ];

		return DownloadManager.Instance.get_download_progress( t_bundle_id );
	}

	/******************************************************************************/
    // LOAD BUNDLES METHODS
    /******************************************************************************/
    static private void auto_download_asset_bundles()
    {
    	// The debug flag skips every automatic download, including updates of outdated bundles.
    	if(ABVariables.DLC_DEBUG_SKIP_AUTO_DOWNLOAD.Value)
    		return;

    	List<string> t_available_bundle_ids = DownloadManager.Instance.available_bundle_ids;

    	// This is an temporary check if user does not update the game. It prevents bundle from trying to queue bundles that are not available in XML.
    	foreach(AssetBundleType type in s_asset_bundle_auto_download_list)
    	{
    		// A type with no id maps to an empty string and is skipped, as are Invalid and any id
    		// absent from the manifest.
    		string t_bundle_id = (ASSET_BUNDLE_ID.ContainsKey(type) ? ASSET_BUNDLE_ID[ type ] : string.Empty);
			if(string.IsNullOrEmpty(t_bundle_id) || type == AssetBundleType.Invalid || !t_available_bundle_ids.Contains(t_bundle_id))
			{
		    	continue;
			}

    		// A missing bundle is fetched. A downloaded one is fetched again only when
    		// has_new_version reports an update, after delete_asset_bundle has unloaded and
    		// removed the old copy.
    		if(!DownloadManager.Instance.is_bundle_downloaded( t_bundle_id ))
    		{
    			DownloadManager.Instance.download_bundle
    			( t_bundle_id
		        , false // wifi only
		        , true  // overwrite
		        , true  // async
		        , RETRY_COUNT
		        , null
		        , null
		        , null
		        , null );
    		}
    		else
    		{
    			if(DownloadManager.Instance.has_new_version( t_bundle_id ))
    			{
    				delete_asset_bundle(type);
    				DownloadManager.Instance.download_bundle
	    			( t_bundle_id
			        , false // wifi only
			        , true  // overwrite
			        , true  // async
			        , RETRY_COUNT
			        , null
			        , null
			        , null
			        , null );
    			}
    		}
    	}
    }

	// Load cached bundle to bundle dictionary for quick access later.
	static private void load_cached_bundles()
	{
		// Guards the two callers, the timed call from setup and on_system_ready_listener, so the
		// cache is queued only once.
		if(s_is_cache_loaded)
		{
			return;
		}

		// Each cached id is passed to load_bundle_async; the flag is set once all are queued, not
		// when they finish loading.
		List<string> t_cached_bundles = DownloadManager.Instance.cached_bundle_ids;
		for(int i = 0; i < t_cached_bundles.Count; ++i)
		{
			DownloadManager.Instance.load_bundle_async( t_cached_bundles[ i ] );
		}

		s_is_cache_loaded = true;
	}

	/******************************************************************************/
    // LISTENERS
    /******************************************************************************/
    static private void add_listeners()
    {
    	// Only the manifest listener stays attached after startup; whichever of the ready and
    	// init-failed listeners fires removes both of them.
    	DownloadManager.on_new_manifest_downloaded_event += on_new_manifest_downloaded_listner;
    	DownloadManager.on_system_ready_event += on_system_ready_listener;
    	DownloadManager.on_system_init_failed_event += on_system_init_failed_listener;
    }

	/// <summary>
	/// Retries a held forced download; if the new manifest still lacks the bundle,
	/// force_download_asset_bundle holds it again.
	/// </summary>
	static private void on_new_manifest_downloaded_listner()
	{
		if(s_pending_asset_bundle_type != AssetBundleType.Invalid)
		{
			force_download_asset_bundle(s_pending_asset_bundle_type);
		}
	}

    static private void on_system_ready_listener()
    {
		// Both startup listeners are removed, so this runs once and the failure listener can no
		// longer fire.
		DownloadManager.on_system_ready_event -= on_system_ready_listener;
		DownloadManager.on_system_init_failed_event -= on_system_init_failed_listener;

		//Get all downloaded bundle and load them
		load_cached_bundles();

		auto_download_asset_bundles();
    }

    /// <summary>
    /// On failure only the startup listeners are removed. The timed call from setup can still load
    /// cached bundles, but no auto download starts from here.
    /// </summary>
    static private void on_system_init_failed_listener()
    {
		DownloadManager.on_system_ready_event -= on_system_ready_listener;
		DownloadManager.on_system_init_failed_event -= on_system_init_failed_listener;
    }
}
