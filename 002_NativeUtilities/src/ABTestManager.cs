using System;
using System.Collections.Generic;
using System.Reflection;
using Leanplum;
using UnityEngine;

/// <summary>
/// The game's side of Leanplum: it registers every A/B variable with the SDK, applies the local
/// overrides, starts the session with the player's attributes, and takes the downloaded values.
/// </summary>
public class ABTestManager : Singleton<ABTestManager> {

	public enum VariableValueType {
		Dashboard,
		Local
	}

	/// <summary>
	/// A variable as the debug widget lists it: its Leanplum name, its field in ABVariables and the
	/// value the dashboard sent.
	/// </summary>
	public class ABVariableData {
		public string LeanplumName;
		public string LocalName;
		public object RawValue;
	}

	public static event Action OnDownloadsFinished;

	private readonly Dictionary<string, object> m_user_attributes = new Dictionary<string, object>();

	public bool Initialized { get; private set; }

	/// <summary>
	/// Makes sure every variable that ABVariables declares exists before any is looked up by name.
	/// </summary>
	public static void register_variables() {
		ABVariables.initialize();
	}

	public void initialize(string user_id, Dictionary<string, object> user_attributes) {
		if (Initialized) {
			return;
		}
		Initialized = true;
		foreach (ABVariableBase variable in ABVariableBase.AllVariables) {
			LeanplumClient.define_variable(variable.Name, variable.BoxedDefaultValue);
		}
		ABVariableFileOverrides.Instance.load_overrides();
		set_user_attributes(user_attributes, false);
		LeanplumClient.start(user_id, m_user_attributes, on_variables_changed_listener);
	}

	/// <summary>
	/// Adds the attributes to the player's (a key given again takes the new value) and sends them.
	/// </summary>
	public Dictionary<string, object> user_attributes {
		set { set_user_attributes(value, true); }
	}

	public void set_user_attribute(string key, object value, bool send_now) {
		set_user_attributes(new Dictionary<string, object> { { key, value } }, send_now);
	}

	private void set_user_attributes(Dictionary<string, object> attributes, bool send_now) {
		if (attributes == null) {
			return;
		}
		foreach (KeyValuePair<string, object> pair in attributes) {
			m_user_attributes[pair.Key] = pair.Value;
		}
		if (send_now && LeanplumClient.HasStarted) {
			LeanplumClient.set_user_attributes(attributes);
		}
	}

	private void on_variables_changed_listener() {
		foreach (ABVariableBase variable in ABVariableBase.AllVariables) {
			variable.set_dashboard_value(LeanplumClient.get_variable(variable.Name));
		}
		if (OnDownloadsFinished != null) {
			OnDownloadsFinished();
		}
	}

	/// <summary>
	/// Every variable of ABVariables, with the name of its field (an element of an array field as
	/// FIELD[i]).
	/// </summary>
	public static List<ABVariableData> all_ab_variable_data {
		get {
			register_variables();
			List<ABVariableData> all = new List<ABVariableData>();
			foreach (FieldInfo variable_field in typeof(ABVariables).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)) {
				object value = variable_field.GetValue(null);
				if (value is ABVariableBase) {
					add_data(all, variable_field.Name, (ABVariableBase)value);
				}
				else if (value is ABVariableBase[]) {
					ABVariableBase[] variables = (ABVariableBase[])value;
					for (int i = 0; i < variables.Length; i++) {
						add_data(all, variable_field.Name + "[" + i + "]", variables[i]);
					}
				}
			}
			return all;
		}
	}

	private static void add_data(List<ABVariableData> all, string local_name, ABVariableBase variable) {
		all.Add(new ABVariableData { LeanplumName = variable.Name, LocalName = local_name, RawValue = variable.RawValue });
	}

	public static void debug_log_variable_values() {
		foreach (ABVariableBase variable in ABVariableBase.AllVariables) {
			object value = variable.BoxedValue;
			string text = value is System.Collections.IList ? ((System.Collections.IList)value).to_json() : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
			Debug.Log(string.Format("ABVariable {0} = {1}{2}", variable.Name, text, variable.OverrideEnabled ? " (override)" : string.Empty));
		}
	}
}
