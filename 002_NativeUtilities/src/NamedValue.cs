using System;
using UnityEngine;

[Serializable]
public class NamedValue<T> : NamedValueBase where T : IComparable {

	[SerializeField]
	private T m_value = default(T);

	public NamedValue( string name, T default_value = default( T ) ) {
		Name = name;
		Value = default_value;
	}
	
	public T Value {
		get {
			return m_value;
		}
		set {
			// A null current value always counts as a change, so setting null over null still
			// notifies.
			if ( m_value == null || !m_value.Equals( value ) ) {
				m_value = value;
				if ( on_changed_event != null ) {
					on_changed_event( this );
				}
			}
		}
	}
	
	public override Type Type {
		get {
			// Falls back to the type parameter when Value is null, unlike the typed subclasses, which return a fixed type.
			return Value == null ? typeof( T ) : Value.GetType();
		}
	}
	
	public void set_time_tracked_value( T new_value ) {
		Value = new_value;
		// Stamped after the assignment even when the value was unchanged and no event fired.
		m_last_change_time = Time.time;
	}
	
	public static implicit operator T( NamedValue<T> cast_from ) {
		return cast_from.Value;
	} // End of T operator
	
	/// <summary>
	/// Lets one value be subscribed to another's on_changed_event so it mirrors it.
	/// </summary>
	public void on_changed_listener( NamedValue<T> update_from ) {
		Value = update_from.Value;
	}
		
}
