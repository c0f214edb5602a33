/// <summary>
/// An A/B array of int; the dashboard sends it as a JSON array.
/// </summary>
public class ABVariableArrayInt : ABVariable<int[]> {

	public ABVariableArrayInt(string name, int[] default_value) : base(name, default_value) {
	}

	protected override bool try_convert(object raw_value, out int[] value) {
		return try_convert_array(raw_value, out value);
	}
}
