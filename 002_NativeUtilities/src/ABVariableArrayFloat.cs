/// <summary>
/// An A/B array of float; the dashboard sends it as a JSON array.
/// </summary>
public class ABVariableArrayFloat : ABVariable<float[]> {

	public ABVariableArrayFloat(string name, float[] default_value) : base(name, default_value) {
	}

	protected override bool try_convert(object raw_value, out float[] value) {
		return try_convert_array(raw_value, out value);
	}
}
