using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generic name for the native iOS IronSource plugin
/// </summary>
public class IronSourceAdapter : AdWrapperBase, IIncentivized
{
	private const string GET_POINTS_HEARTBEAT_COROUTINE_NAME = "get_points_heartbeat_coroutine";
	private const string DEFAULT_OFFERWALL_PLACEMENT = "offerwall";
	private const string DEFAULT_OFFERWALL_PLACEMENT_SNAKE = "offer_wall";

	#region Local variables
	/// <summary>
	/// Poll delays in seconds, walked one step per tick and held at the last entry; an empty array
	/// makes initialize index -1 and the coroutine throw.
	/// </summary>
	[SerializeField] private float[] m_get_points_heartbeat_seconds = new float[] { 1f, 2f, 4f, 8f, 10f, 15f };

	[SerializeField] private bool m_offer_wall_enabled = true;
	[SerializeField] private bool m_incent_video_enabled = true;

	/// <summary>
	/// Static, so every instance shares these flags and show/cache treat the SDKs as started once
	/// any instance has started them.
	/// </summary>
	private static bool s_offerwall_initialized = false;
	private static bool s_incent_video_initialized = false;

	/// <summary>
	/// Starts at 5 so the first poll waits the longest default delay (15s); show() resets it to 0
	/// for fast polling.
	/// </summary>
	private int m_heartbeat_index = 5;
	private float m_heartbeat_elapsed = 0;
	private string m_callback_handler = string.Empty;
	#endregion

	public IronSourceAdapter() { }
	
	public override string get_identity() { return "IronSource"; }

	public override void initialize(string callback_handler)
	{
		// Nothing starts in the editor, so the flags stay false and every show, cache and
		// has_cached call returns early.
		if (Application.isEditor) { return; }

		m_callback_handler = callback_handler;

		//needs network connectivity to init the ad sdk
		if(!NetworkStateManager.isConnected)
		{
			// Deferred start; the listener removes itself and calls initialize again once
			// connected.
			NetworkStateManager.OnConnectedEvent += on_connected_changed_listener;
			return;
		}

		string GUID = UserIDs.get_user_id(UserIDType.UserGUID);

		// set it to the max index for starters
		m_heartbeat_index = m_get_points_heartbeat_seconds.Length - 1;

		GCIronSource.set_callback_handler(callback_handler);

		if (m_offer_wall_enabled)
		{
			GCIronSource.init_offerwall(AppIDs.get_string_id(ValidAppIDs.IronSourceAppKey), GUID);
			// Polling runs only when the offer wall is enabled, since it checks offer-wall account
			// points.
			CoroutineManager.Instance.start_coroutine(this, GET_POINTS_HEARTBEAT_COROUTINE_NAME, get_points_heartbeat_coroutine());
			s_offerwall_initialized = true;
		}

		if (m_incent_video_enabled)
		{
			GCIronSource.init_rewarded_video(AppIDs.get_string_id(ValidAppIDs.IronSourceAppKey), GUID);
			s_incent_video_initialized = true;
		}
	}

	private void on_connected_changed_listener(bool connected)
	{
		if(connected)
		{
			// Unsubscribe before re-entering initialize so a later connect event can't start the
			// SDKs twice.
			NetworkStateManager.OnConnectedEvent -= on_connected_changed_listener;
			initialize(m_callback_handler);
		}
	}

	public override void shutdown() { }

	public override void enable_test_mode() { }

	public override void create_platform_interstitial(Dictionary<string, object> value_table) { }

	public override void create_platform_incentivized(Dictionary<string, object> value_table) { }

	public override void create_platform_banner(Dictionary<string, object> value_table) { }



	#region IIncentivized
	void IIncentivized.show(string placement_alias, string placement_id)
	{
		// A show restarts polling from the shortest delay, so rewards are checked 1s, 2s, 4s later
		// and so on.
		m_heartbeat_index = 0;
		m_heartbeat_elapsed = 0;

		// cache this in case we call more than once in a frame
		string placement_id_lowercase = placement_id.ToLower();

		// Offerwall case
		if (placement_id_lowercase.Contains(DEFAULT_OFFERWALL_PLACEMENT) ||
			placement_id_lowercase.Contains(DEFAULT_OFFERWALL_PLACEMENT_SNAKE))
		{
			// Show silently does nothing if that SDK was never started.
			if (!s_offerwall_initialized) {return;}

			GCIronSource.show_offerwall(placement_alias);
		}

		// Incentvized video case
		else
		{
			if (!s_incent_video_initialized) {return;}

			GCIronSource.request_incentivized(placement_alias, placement_id, false);
		}
	}

	void IIncentivized.cache(string placement_alias, string placement_id)
	{
		// cache this in case we call more than once in a frame
		string placement_id_lowercase = placement_id.ToLower();

		// don't do anything if it's offerwall
		if (placement_id_lowercase.Contains(DEFAULT_OFFERWALL_PLACEMENT) ||
			placement_id_lowercase.Contains(DEFAULT_OFFERWALL_PLACEMENT_SNAKE))
		{
			// Offer-wall ids are never pre-requested; they show on demand.
			return;
		}

		if (!s_incent_video_initialized) {return;}

		GCIronSource.request_incentivized(placement_alias, placement_id, true);
	}

	bool IIncentivized.has_cached(string placement_id)
	{
		// cache this in case we call more than once in a frame
		string placement_id_lowercase = placement_id.ToLower();

		// they have no concept of caching with offerwall ever
		if (placement_id_lowercase.Contains(DEFAULT_OFFERWALL_PLACEMENT) ||
			placement_id_lowercase.Contains(DEFAULT_OFFERWALL_PLACEMENT_SNAKE))
		{
			return false;
		}

		if (!s_incent_video_initialized) {return false;}

		// Answers for rewarded video in general, not for the given placement id.
		return GCIronSource.has_cached_incentivized();
	}

	void IIncentivized.on_pause() { }

	void IIncentivized.on_unpause() { }

	void IIncentivized.on_quit() { }
	#endregion


	private void send_get_points_request()
	{
		// check for updated point values
		GCIronSource.check_offerwall_account();
	}

	#region Coroutines
	/// <summary>
	/// Coroutine slows hitting the get_points call the longer we wait, sometimes the rewards come super slow
	/// </summary>
	/// <returns>The points heartbeat coroutine.</returns>
	private IEnumerator get_points_heartbeat_coroutine()
	{
		while (true)
		{
			int current_index = m_heartbeat_index;
			// The index climbs to the last entry and stays there, so defaults go
			// 1,2,4,8,10,15,15,... seconds.
			if (m_heartbeat_index < (m_get_points_heartbeat_seconds.Length - 1)) { m_heartbeat_index++; }

			// Running total of waited seconds, reset by show() along with the index.
			m_heartbeat_elapsed += m_get_points_heartbeat_seconds[current_index];

			yield return new WaitForSeconds(m_get_points_heartbeat_seconds[current_index]);
			// Runs after the wait, so the first check comes one delay after start or reset.
			send_get_points_request();
		}
	}
	#endregion
}
