/*
 * Sends a periodic JSON heartbeat by HTTP POST. The payload carries device identifiers, play time,
 * a running counter and, once set, a progression level. initialize starts a 30-second poll
 * coroutine and hooks the session resume, pause and quit events: resume triggers an extra send,
 * and pause and quit persist state. The counter and the first and last timestamps of an unbroken
 * run of failed sends are kept in PlayerPrefs. That way a failure streak survives a restart and
 * goes out with the next heartbeat. The m_is_sending_heartbeat flag keeps at most one request in
 * flight.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class MetricsHeartbeat : Singleton<MetricsHeartbeat> {
	private const string HEARTBEAT_DEVELOPMENT_URL = "https://gc-heartbeat-dev.dalratec.com";
	private const string HEARTBEAT_PRODUCTION_URL = "https://gc-heartbeat.dalratec.com";
	/// <summary>
	/// One shared instance is reused by every poll iteration. WaitForSeconds counts scaled game
	/// time.
	/// </summary>
	private static readonly YieldInstruction HEARTBEAT_POLL_YIELD = new WaitForSeconds(30);

	private const string HEARTBEAT_COUNTER_SAVE_KEY = "CoreTech.Metrics.HeartbeatCounter";
	private const string HEARTBEAT_FAILURE_TIMESTAMPS_SAVE_KEY = "CoreTech.Metrics.HeartbeatFailureTimestamps";
	/// <summary>
	/// Prefixes for the two entries in the saved failure string, whose form is
	/// FIRST:&lt;timestamp&gt;|LAST:&lt;timestamp&gt;.
	/// </summary>
	private const string HEARTBEAT_FAILURE_FIRST_KEY = "FIRST:";
	private const string HEARTBEAT_FAILURE_LAST_KEY = "LAST:";

	private bool m_is_sending_heartbeat;
	private bool m_is_initialized;
	private long m_heartbeat_counter;
	/// <summary>
	/// Null until set_progression_level is called. While it is null, the lvl field is left out of
	/// payloads.
	/// </summary>
	private int? m_progression_level;

	private string m_first_failure_timestamp = string.Empty;
	private string m_last_failure_timestamp = string.Empty;

	public string HeartbeatUrl {
		get {
			return Debug.isDebugBuild ? HEARTBEAT_DEVELOPMENT_URL : HEARTBEAT_PRODUCTION_URL;
		}
	}

	#region Initialization

	public void initialize() {
		// Repeated calls do nothing once initialized. When the metrics flag is off, nothing is
		// loaded, subscribed or started, and m_is_initialized stays false, which also keeps save
		// from writing.
		if (m_is_initialized) {
			return;
		}

		if (!ABVariables.METRICS_HEARTBEAT_ENABLED.Value) {
			return;
		}

		load();

		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
		SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
		SessionManager.OnApplicationQuitEvent += on_application_quit_listener;

		// Started after load, so the first heartbeat, which the loop sends immediately, already
		// carries the restored counter and any saved failure streak.
		CoroutineManager.Instance.start_coroutine(this, "heartbeat_poll_coroutine", heartbeat_poll_coroutine());

		m_is_initialized = true;
	}

	/// <summary>
	/// Loads the MetricsHeartbeat values from disk.
	/// </summary>
	private void load() {
		string counter_value = PlayerPrefs.GetString(HEARTBEAT_COUNTER_SAVE_KEY, string.Empty);
		// A missing or malformed value leaves the counter at 0, since TryParse writes 0 on
		// failure.
		long.TryParse(counter_value, out m_heartbeat_counter);

		//If the heartbeat fails and the app is closed, we want to save the first and last failure timestamps on disk.
		//On the next loading sequence, we send these saved timestamps with the next heartbeat.
		string saved_timestamps_value = PlayerPrefs.GetString(HEARTBEAT_FAILURE_TIMESTAMPS_SAVE_KEY, string.Empty);
		if (string.IsNullOrEmpty(saved_timestamps_value)) {
			return;
		}

		string[] timestamp_entries = saved_timestamps_value.Split(new char[] { '|' },
			System.StringSplitOptions.RemoveEmptyEntries);
		// Entries are parsed in order. The first entry that fails date parsing, or that has
		// neither prefix, stops the loop.
		foreach (string timestamp_entry in timestamp_entries) {
			bool parsed_successfully = false;
			if (timestamp_entry.StartsWith(HEARTBEAT_FAILURE_FIRST_KEY)) {
				parsed_successfully = parse_saved_timestamp(timestamp_entry, HEARTBEAT_FAILURE_FIRST_KEY,
					out m_first_failure_timestamp);
			}
			else if (timestamp_entry.StartsWith(HEARTBEAT_FAILURE_LAST_KEY)) {
				parsed_successfully = parse_saved_timestamp(timestamp_entry, HEARTBEAT_FAILURE_LAST_KEY,
					out m_last_failure_timestamp);
			}

			if (!parsed_successfully) {
				break;
			}
		}

		// Both timestamps must survive parsing or both are dropped. For example, FIRST:<valid
		// date>|LAST:<unparsable> leaves both empty.
		if (string.IsNullOrEmpty(m_first_failure_timestamp) || string.IsNullOrEmpty(m_last_failure_timestamp)) {
			m_first_failure_timestamp = string.Empty;
			m_last_failure_timestamp = string.Empty;
		}
	}

	private bool parse_saved_timestamp(string key_and_timestamp, string key, out string out_timestamp) {
		// Strips the prefix and only checks that the rest parses as a DateTime. The original text
		// is stored, not a reformatted value.
		string timestamp = key_and_timestamp.Substring(key.Length);
		System.DateTime unused;
		if (!System.DateTime.TryParse(timestamp, out unused)) {
			out_timestamp = string.Empty;
			return false;
		}

		out_timestamp = timestamp;
		return true;
	}

	/// <summary>
	/// Saves the MetricsHeartbeat values to disk.
	/// </summary>
	private void save() {
		// Skipped before initialization, so a disabled heartbeat does not write to PlayerPrefs.
		if (!m_is_initialized) {
			return;
		}

		PlayerPrefs.SetString(HEARTBEAT_COUNTER_SAVE_KEY, m_heartbeat_counter.ToString());

		// With no failure pending the saved failure key is cleared.
		if (string.IsNullOrEmpty(m_first_failure_timestamp)) {
			PlayerPrefs.DeleteKey(HEARTBEAT_FAILURE_TIMESTAMPS_SAVE_KEY);
			return;
		}

		// Written in the format load expects. The literal "|LAST:" has to stay equal to the '|'
		// separator followed by HEARTBEAT_FAILURE_LAST_KEY.
		string failure_timestamps_value = HEARTBEAT_FAILURE_FIRST_KEY + m_first_failure_timestamp + "|LAST:" +
			m_last_failure_timestamp;
		PlayerPrefs.SetString(HEARTBEAT_FAILURE_TIMESTAMPS_SAVE_KEY, failure_timestamps_value);
	}

	#endregion

	#region Coroutines

	private IEnumerator heartbeat_poll_coroutine() {
		while (true) {
			send_heartbeat();
			yield return HEARTBEAT_POLL_YIELD;
		}
	}

	#endregion

	#region Heartbeat Calls

	private void send_heartbeat() {
		// Drops the call while a request is pending, so a poll tick or resume during a slow
		// request does not stack sends. Only the send coroutine's success or failure path clears
		// the flag.
		if (m_is_sending_heartbeat) {
			return;
		}

		m_is_sending_heartbeat = true;

		// Local time in round-trip ("O") format. The same string goes into the payload and is
		// passed on, so a failure records the exact send time.
		string timestamp = System.DateTime.Now.ToString("O");

		Dictionary<string, object> payload = new Dictionary<string, object>();
		payload["a_id"] = AppIDs.InternalCrossPromotionID;
		payload["d_id"] = DeviceUtilities.get_vendor_id();
		payload["idfa"] = DeviceUtilities.AdvertiserID;
		payload["ts"] = timestamp;
		payload["time"] = SessionManager.TotalSecondsInGame;
		// Post-increment: the payload carries the value before incrementing, so the first
		// heartbeat with no saved counter sends 0. The counter advances even if the send later
		// fails.
		payload["hb_count"] = m_heartbeat_counter++;

		// Failure fields are sent only while a streak is pending, and a successful response clears
		// them.
		if (!string.IsNullOrEmpty(m_first_failure_timestamp)) {
			payload["hb_fail_first"] = m_first_failure_timestamp;
			payload["hb_fail_last"] = m_last_failure_timestamp;
		}

		if (m_progression_level != null) {
			payload["lvl"] = m_progression_level.Value.ToString();
		}

		string payload_json = payload.to_json();

		CoroutineManager.Instance.start_coroutine(this, "send_heartbeat_coroutine", send_heartbeat_coroutine(payload_json, timestamp));
	}

	private IEnumerator send_heartbeat_coroutine(string json, string send_timestamp) {
		byte[] send_bytes = System.Text.Encoding.UTF8.GetBytes(json);
		UnityWebRequest request = new UnityWebRequest(HeartbeatUrl, "POST");
		request.uploadHandler = new UploadHandlerRaw(send_bytes);
		request.uploadHandler.contentType = "application/json";
		request.downloadHandler = new DownloadHandlerBuffer();

		yield return request.SendWebRequest();

		// Three failures share one path: a network error, an empty response body, and any body
		// other than exactly "1". HTTP error statuses are not checked on their own, so the body
		// decides.
		if (request.isNetworkError) {
			on_heartbeat_failure(send_timestamp);
			yield break;
		}

		byte[] response_bytes = request.downloadHandler.data;
		if (response_bytes == null || response_bytes.Length <= 0) {
			on_heartbeat_failure(send_timestamp);
			yield break;
		}

		string response_text = System.Text.Encoding.UTF8.GetString(response_bytes, 0, response_bytes.Length);
		if (response_text != "1") {
			on_heartbeat_failure(send_timestamp);
			yield break;
		}

		// Success clears the streak in memory only. PlayerPrefs keeps the old streak until the
		// next save.
		m_first_failure_timestamp = string.Empty;
		m_last_failure_timestamp = string.Empty;
		m_is_sending_heartbeat = false;
	}

	private void on_heartbeat_failure(string send_timestamp) {
		// The first failure of a streak sets both timestamps, and later failures only move the
		// last one. For example, failed sends at 10:00 and 10:30 give first 10:00 and last 10:30.
		if (string.IsNullOrEmpty(m_first_failure_timestamp)) {
			m_first_failure_timestamp = send_timestamp;
			m_last_failure_timestamp = send_timestamp;
		}
		else {
			m_last_failure_timestamp = send_timestamp;
		}

		m_is_sending_heartbeat = false;
	}

	#endregion

	#region Listeners

	private void on_application_resume_listener(bool should_start_new_session) {
		send_heartbeat();
	}

	/// <summary>
	/// State is saved on pause as well as on quit, so the counter and streak get written even when
	/// no quit event arrives.
	/// </summary>
	private void on_application_pause_listener(bool start_new_session_on_next_resume) {
		save();
	}

	private void on_application_quit_listener() {
		save();
	}

	#endregion

	#region Setters
	public void set_progression_level(int level) {
		m_progression_level = level;
	}

	#endregion
}
