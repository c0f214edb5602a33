using System;

/// <summary>
/// Named values that bindings below an object can find by name: a screen's own values, or the
/// root NamedValueRegistry's.
/// </summary>
public interface ICDNamedValueRegistry {
	void register_value(string name, CDNamedValue value_in);
	CDNamedValue get_named_value(string name);
	T get_named_value<T>(string name) where T : IComparable;
	void output_debug_info();
}
