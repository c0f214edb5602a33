/// <summary>
/// An A/B string.
/// </summary>
public class ABVariableString : ABVariable<string> {

	public ABVariableString(string name, string default_value) : base(name, default_value) {
	}
}
