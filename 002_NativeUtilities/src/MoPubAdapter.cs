/*
 * Wraps the native MoPub interstitial and banner plugins behind the ad system's IInterstitial and
 * IBanner interfaces. On a device, initialize stores this instance in a static field, records
 * whether an ID exists for each format, registers the callback handler with both plugins, and
 * starts only the formats that have an ID. Interstitial show, cache and has_cached resolve their
 * ID the same way: a placement-specific ID if one is configured, otherwise the default. Banner
 * calls pass straight through to the plugin. Shutdown tears down only the formats marked
 * available.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Generic name for the native iOS MoPub plugins
/// </summary>
public sealed class MoPubAdapter : AdWrapperBase, IInterstitial, IBanner
{	
	/// <summary>
	/// Set by initialize and read by the static override methods, so those overrides assume
	/// initialize has already run outside the editor.
	/// </summary>
	private static MoPubAdapter s_instance = null;

	/// <summary>
	/// Availability flags decide what initialize starts and what shutdown tears down; the override
	/// methods can also set them to true.
	/// </summary>
	private bool m_banner_available = false;
	private bool m_interstitial_available = false;

	private string m_interstitial_default_placement = string.Empty;

	public MoPubAdapter()
	{
	}
	
	public override string get_identity() { return "MoPub"; }

	public override void initialize(string callback_handler)
	{
		// mopub doesn't support editor testing, so return and don't init
		if (Application.isEditor) { return; }
		
		s_instance = this;
		m_banner_available = AppIDs.has_string_id(ValidAppIDs.MoPubBannerID);
		m_interstitial_available = AppIDs.has_string_id(ValidAppIDs.MoPubInterstitialID);

		GCMoPubInterstitial.set_callback_handler(callback_handler);
		GCMoPubBanner.set_callback_handler(callback_handler);

		if (m_interstitial_available)
		{
			// Going to check for placement specific ids in request_interstitial so let's track what setting exists for the sake of performance.
			m_interstitial_default_placement = AppIDs.get_app_id_name_by_enum(ValidAppIDs.MoPubInterstitialID);
			// Uses the ID value itself, while the line above stored the ID's name, which is used
			// to build lookup keys.
			GCMoPubInterstitial.init(AppIDs.MoPubInterstitialID);
		}

		if (m_banner_available)
		{
			GCMoPubBanner.init(AppIDs.MoPubBannerID);
		}
	}

	public override void shutdown()
	{
		if (m_banner_available)
		{
			((IBanner)this).disable();
		}
		if (m_interstitial_available)
		{ 
			GCMoPubInterstitial.stop();
			GCMoPubInterstitial.destroy();
		}
	}

	public override void enable_test_mode() { }

	public override void create_platform_banner(Dictionary<string, object> value_table) { }

	public override void create_platform_interstitial(Dictionary<string, object> value_table) { }

	public static void set_mopub_interstitial_override(string interstitial_id)
	{
		// Marks the format available so shutdown will also stop and destroy this interstitial.
		s_instance.m_interstitial_available = true;
		GCMoPubInterstitial.init(interstitial_id);
	}
	
	public static void set_mopub_banner_override(string banner_id)
	{
		s_instance.m_banner_available = true;
		GCMoPubBanner.init(banner_id);
	}



	#region IInterstitial
	void IInterstitial.show(string placement_alias, string placement_id)
	{
		// For placement_id "menu", the key checked is the stored default name followed by "_menu";
		// if that key is absent, the default ID is used.
		string final_placement_id = AppIDs.MoPubInterstitialID;

		// see if theres a MoPub specific placement ID
		if (AppIDs.has_string_id(m_interstitial_default_placement + "_" + placement_id))
		{
			final_placement_id = AppIDs.get_string_id(m_interstitial_default_placement + "_" + placement_id);
		}
		
		// false here versus true in cache tells the plugin whether to display or only preload.
		GCMoPubInterstitial.request_interstitial(placement_alias, final_placement_id, false);
	}

	void IInterstitial.cache(string placement_alias, string placement_id)
	{
		string final_placement_id = AppIDs.MoPubInterstitialID;

		// see if theres a MoPub specific placement ID
		if (AppIDs.has_string_id(m_interstitial_default_placement + "_" + placement_id))
		{
			final_placement_id = AppIDs.get_string_id(m_interstitial_default_placement + "_" + placement_id);
		}
		
		GCMoPubInterstitial.request_interstitial(placement_alias, final_placement_id, true);
	}

	bool IInterstitial.has_cached(string placement_id)
	{
		string final_placement_id = AppIDs.MoPubInterstitialID;

		// see if theres a MoPub specific placement ID
		if (AppIDs.has_string_id(m_interstitial_default_placement + "_" + placement_id))
		{
			final_placement_id = AppIDs.get_string_id(m_interstitial_default_placement + "_" + placement_id);
		}
		
		// Checks the same resolved ID that show and cache would use, so the answer matches the ID
		// that would be shown.
		return GCMoPubInterstitial.has_cached_interstitial(final_placement_id);
	}

	void IInterstitial.on_pause() { }

	void IInterstitial.on_unpause()
	{
		GCMoPubInterstitial.unpaused();
	}

	void IInterstitial.on_quit() { }
	#endregion



	#region IBanner
	bool IBanner.enable(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in)
	{
		// mopub doesn't support editor testing
		if (Application.isEditor) { return false; }

		// Returning false lets the caller know no banner was created while offline.
		if(!NetworkStateManager.isConnected)
		{
			return false;
		}
		
		GCMoPubBanner.create_banner(refresh_frequency_in_sec, position);
		
		return true;
	}

	void IBanner.disable()
	{
		// shutdown reaches this through the IBanner cast.
		GCMoPubBanner.destroy_banner();
	}

	void IBanner.show()
	{
		GCMoPubBanner.show_banner();
	}

	void IBanner.hide()
	{
		GCMoPubBanner.hide_banner();
	}
	void IBanner.next()
	{
		GCMoPubBanner.refresh_banner();
	}
	#endregion
}
