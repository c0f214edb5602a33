using UnityEngine;

/// <summary>
/// Shows the game's errors on screen in development builds: each error or exception logged after
/// initialize is published as named values for the error widget.
/// </summary>
public class ErrorDisplay : MonoBehaviourSingleton<ErrorDisplay> {

	private NamedValueString m_last_error;
	private NamedValueInt m_error_count;

	public void initialize() {
		if (m_last_error != null) {
			return;
		}
		m_last_error = NamedValueRegistry.Root.set_string("ErrorDisplay.LastError", string.Empty);
		m_error_count = NamedValueRegistry.Root.set_int("ErrorDisplay.ErrorCount", 0);
		Application.logMessageReceived += on_log_message_received_listener;
	}

	private void OnDestroy() {
		Application.logMessageReceived -= on_log_message_received_listener;
	}

	private void on_log_message_received_listener(string condition, string stack_trace, LogType type) {
		if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) {
			m_last_error.Value = condition;
			m_error_count.Value++;
		}
	}
}
