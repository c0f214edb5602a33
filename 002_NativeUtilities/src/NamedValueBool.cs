/*
 * Named, serializable bool that raises on_changed_event only when an assignment actually changes
 * the value. set_time_tracked_value also stamps the change time, and on_changed_listener copies
 * another instance's value so this one can mirror it.
 */
using System;
using UnityEngine;

[Serializable]
public class NamedValueBool : NamedValueBase {

	[SerializeField]
	private bool m_value = false;

	public NamedValueBool( string name, bool initial_value = false ) {
		Name = name;
		Value = initial_value;
	}
	
	public bool Value {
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
			return typeof(bool);
		}
	}
	
	public void set_time_tracked_value( bool new_value ) {
		Value = new_value;
		m_last_change_time = Time.time;
	}
	
	public static implicit operator bool( NamedValueBool cast_from ) {
		return cast_from.Value;
	} // End of T operator
	
	public void on_changed_listener( NamedValueBool update_from ) {
		Value = update_from.Value;
	}
}
