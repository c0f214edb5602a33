/// <summary>
/// An A/B array of string; the dashboard sends it as a JSON array.
/// </summary>
public class ABVariableArrayString : ABVariable<string[]> {

	public ABVariableArrayString(string name, string[] default_value) : base(name, default_value) {
	}

	protected override bool try_convert(object raw_value, out string[] value) {
		return try_convert_array(raw_value, out value);
	}
}
