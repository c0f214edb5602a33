/*
 * Named, serializable int that raises on_changed_event only when an assignment changes the value.
 * set_time_tracked_value also records Time.time for SecondsSinceLastChange, and
 * on_changed_listener copies another instance's value.
 */
using System;
using UnityEngine;

[Serializable]
public class NamedValueInt : NamedValueBase {

	[SerializeField]
	private int m_value = 0;

	public NamedValueInt( string name, int initial_value = 0 ) {
		Name = name;
		Value = initial_value;
	}
	
	public int Value {
		get {
			return m_value;
		}
		set {
			if ( m_value != value ) {
				m_value = value;
				if ( on_changed_event != null ) {
					on_changed_event( this );
				}
			}
		}
	}

	public override Type Type {
		get {
			return typeof(int);
		}
	}
	
	public void set_time_tracked_value( int new_value ) {
		Value = new_value;
		m_last_change_time = Time.time;
	}
	
	public static implicit operator int( NamedValueInt cast_from ) {
		return cast_from.Value;
	} // End of T operator
	
	public void on_changed_listener( NamedValueInt update_from ) {
		Value = update_from.Value;
	}
}
