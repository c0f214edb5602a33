/// <summary>
/// An A/B bool.
/// </summary>
public class ABVariableBool : ABVariable<bool> {

	public ABVariableBool(string name, bool default_value) : base(name, default_value) {
	}

	protected override bool try_convert(object raw_value, out bool value) {
		return try_convert_scalar(raw_value, out value);
	}
}
