/// <summary>
/// An A/B string.
/// </summary>
public class ABVariableString : ABVariable<string> {

	public ABVariableString(string name, string default_value) : base(name, default_value) {
	}

	protected override bool try_convert(object raw_value, out string value) {
		return try_convert_scalar(raw_value, out value);
	}
}
