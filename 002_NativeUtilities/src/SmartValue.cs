using System;

/// <summary>
/// The older name of NamedValue&lt;T&gt;, whose listeners receive the SmartValue itself.
/// </summary>
public class SmartValue<T> : NamedValue<T> where T : IComparable {

	public new event Action<SmartValue<T>> on_changed_event;
	public new event Action<SmartValue<T>> on_disconnect_event;

	public SmartValue(string name, T default_value = default(T)) : base(name, default_value) {
		base.on_changed_event += value => {
			if (on_changed_event != null) {
				on_changed_event(this);
			}
		};
		base.on_disconnect_event += value => {
			if (on_disconnect_event != null) {
				on_disconnect_event(this);
			}
		};
	}
}
