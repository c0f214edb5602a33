using System.Collections.Generic;

/// <summary>
/// An A/B-tested value, registered under its Leanplum name when it is created. Its value is, in order:
/// a local override (OverrideEnabled), the value downloaded from the dashboard, or its default.
/// </summary>
public abstract class ABVariableBase {

	private static readonly Dictionary<string, ABVariableBase> s_variables = new Dictionary<string, ABVariableBase>();

	protected ABVariableBase(string name) {
		Name = name;
		s_variables[name] = this;
	}

	public string Name { get; private set; }

	public bool OverrideEnabled { get; protected set; }

	/// <summary>
	/// The value as the dashboard sent it; null before the download.
	/// </summary>
	public object RawValue { get; protected set; }

	public abstract object BoxedValue { get; }

	public abstract object BoxedDefaultValue { get; }

	public static List<ABVariableBase> AllVariables {
		get {
			ABTestManager.register_variables();
			return new List<ABVariableBase>(s_variables.Values);
		}
	}

	/// <summary>
	/// The variable of that name; null for a null or unknown name.
	/// </summary>
	public static ABVariableBase find(string name) {
		ABTestManager.register_variables();
		ABVariableBase variable;
		return name != null && s_variables.TryGetValue(name, out variable) ? variable : null;
	}

	/// <summary>
	/// Takes the dashboard's value; one that does not convert to the variable's type is ignored.
	/// </summary>
	public abstract void set_dashboard_value(object raw_value);

	/// <summary>
	/// Overrides the value locally; null clears the override.
	/// </summary>
	public abstract void set_override(object raw_value);
}
