/// <summary>
/// An A/B array of bool; the dashboard sends it as a JSON array.
/// </summary>
public class ABVariableArrayBool : ABVariable<bool[]> {

	public ABVariableArrayBool(string name, bool[] default_value) : base(name, default_value) {
	}

	protected override bool try_convert(object raw_value, out bool[] value) {
		return try_convert_array(raw_value, out value);
	}
}
