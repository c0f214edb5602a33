using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The analytics client. There is no metrics server for this build, so each event is recorded with
/// the global event data and logged, never sent. Events tracked before initialize wait for it.
/// </summary>
public class Metrics : Singleton<Metrics> {

	private readonly List<MetricEventData> m_pending_events = new List<MetricEventData>();
	private readonly List<MetricEventData> m_tracked_events = new List<MetricEventData>();
	private readonly Dictionary<string, object> m_global_event_data = new Dictionary<string, object>();
	private bool m_log_events = true;

	public bool Initialized { get; private set; }

	public List<MetricEventData> TrackedEvents {
		get { return m_tracked_events; }
	}

	public string GlobalEventDataJsonString {
		get { return m_global_event_data.to_json(); }
	}

	public static void initialize(string user_id, bool is_new_player, bool log_events = true) {
		Metrics metrics = Instance;
		metrics.m_global_event_data["user_id"] = user_id;
		metrics.m_global_event_data["new_player"] = is_new_player;
		metrics.m_global_event_data["platform"] = Platforms.platform.ToString();
		metrics.m_global_event_data["app_version"] = Application.version;
		metrics.m_log_events = log_events;
		metrics.Initialized = true;
		foreach (MetricEventData pending in metrics.m_pending_events) {
			metrics.record(pending);
		}
		metrics.m_pending_events.Clear();
	}

	public static void track_event(MetricEventData event_data) {
		if (event_data == null) {
			return;
		}
		if (Instance.Initialized) {
			Instance.record(event_data);
		}
		else {
			Instance.m_pending_events.Add(event_data);
		}
	}

	private void record(MetricEventData event_data) {
		m_tracked_events.Add(event_data);
		if (m_log_events) {
			Debug.Log("Metrics: " + event_data.to_json());
		}
	}
}
