using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Local A/B overrides for testing a build: a JSON object of Leanplum names and values in
/// ABVariableOverrides.json in the data folder. The variables' state can also be exported there.
/// </summary>
public class ABVariableFileOverrides : Singleton<ABVariableFileOverrides> {

	public const string OVERRIDES_FILE_NAME = "ABVariableOverrides.json";
	private const string EXPORT_FILE_NAME = "ABVariableState.json";

	/// <summary>
	/// Applies the overrides in the file; a variable the file does not name has its override cleared.
	/// </summary>
	public void load_overrides() {
		string path = Path.Combine(Application.persistentDataPath, OVERRIDES_FILE_NAME);
		Dictionary<string, object> overrides = File.Exists(path) ? File.ReadAllText(path).dictionary_from_json() : null;
		if (File.Exists(path) && overrides == null) {
			Debug.LogError("ABVariableFileOverrides: " + path + " is not a JSON object");
		}
		foreach (ABVariableBase variable in ABVariableBase.AllVariables) {
			object value = null;
			if (overrides != null) {
				overrides.TryGetValue(variable.Name, out value);
			}
			variable.set_override(value);
		}
	}

	/// <summary>
	/// Writes each variable's dashboard value (or its local default) to a JSON file in the data folder.
	/// </summary>
	public string export_variable_state(string file_name = "", ABTestManager.VariableValueType value_type = ABTestManager.VariableValueType.Dashboard) {
		Dictionary<string, object> state = new Dictionary<string, object>();
		foreach (ABVariableBase variable in ABVariableBase.AllVariables) {
			state[variable.Name] = value_type == ABTestManager.VariableValueType.Local ? variable.BoxedDefaultValue : variable.RawValue;
		}
		string path = Path.Combine(Application.persistentDataPath, string.IsNullOrEmpty(file_name) ? EXPORT_FILE_NAME : file_name);
		File.WriteAllText(path, state.to_json());
		return path;
	}
}
