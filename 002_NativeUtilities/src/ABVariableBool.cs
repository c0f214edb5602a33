/// <summary>
/// An A/B bool.
/// </summary>
public class ABVariableBool : ABVariable<bool> {

	public ABVariableBool(string name, bool default_value) : base(name, default_value) {
	}
}
