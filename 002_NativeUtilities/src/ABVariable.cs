using System;

/// <summary>
/// An A/B variable of one type: Value is the override, else the dashboard value, else the default,
/// limited by the subclass (the min and max of numbers).
/// </summary>
public abstract class ABVariable<T> : ABVariableBase {

	private readonly T m_default_value;
	private T m_dashboard_value;
	private bool m_has_dashboard_value = false;
	private T m_override_value;

	protected ABVariable(string name, T default_value) : base(name) {
		m_default_value = default_value;
	}

	public T DefaultValue {
		get { return m_default_value; }
	}

	public T Value {
		get {
			if (OverrideEnabled) {
				return limit(m_override_value);
			}
			return limit(m_has_dashboard_value ? m_dashboard_value : m_default_value);
		}
	}

	public override object BoxedValue {
		get { return Value; }
	}

	public override object BoxedDefaultValue {
		get { return m_default_value; }
	}

	public static implicit operator T(ABVariable<T> variable) {
		return variable.Value;
	}

	public override void set_dashboard_value(object raw_value) {
		T value;
		RawValue = raw_value;
		if (try_convert(raw_value, out value)) {
			m_dashboard_value = value;
			m_has_dashboard_value = true;
		}
	}

	public override void set_override(object raw_value) {
		T value = default(T);
		OverrideEnabled = raw_value != null && try_convert(raw_value, out value);
		m_override_value = value;
	}

	protected virtual T limit(T value) {
		return value;
	}

	/// <summary>
	/// A number, bool or text converts to the variable's type; arrays convert in their own classes.
	/// </summary>
	protected virtual bool try_convert(object raw_value, out T value) {
		return try_convert_scalar(raw_value, out value);
	}

	/// <summary>
	/// Numbers, bools and text as JSON and the dashboard give them.
	/// </summary>
	protected static bool try_convert_scalar<TValue>(object raw_value, out TValue value) {
		value = default(TValue);
		if (raw_value == null) {
			return false;
		}
		if (raw_value is TValue) {
			value = (TValue)raw_value;
			return true;
		}
		try {
			value = (TValue)Convert.ChangeType(raw_value, typeof(TValue), System.Globalization.CultureInfo.InvariantCulture);
			return true;
		}
		catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) {
			return false;
		}
	}

	protected static bool try_convert_array<TValue>(object raw_value, out TValue[] value) {
		value = null;
		System.Collections.IList list = raw_value as System.Collections.IList;
		if (list == null && raw_value is string) {
			list = ((string)raw_value).list_from_json();
		}
		if (list == null) {
			return false;
		}
		TValue[] result = new TValue[list.Count];
		for (int i = 0; i < list.Count; i++) {
			if (!try_convert_scalar(list[i], out result[i])) {
				return false;
			}
		}
		value = result;
		return true;
	}
}
