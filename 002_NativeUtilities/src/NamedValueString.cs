/*
 * Named, serializable string that raises on_changed_event when an assignment changes the value.
 * set_time_tracked_value also stamps the change time, and on_changed_listener copies another
 * instance's value.
 */
using System;
using UnityEngine;

[Serializable]
public class NamedValueString : NamedValueBase {

	[SerializeField]
	private string m_value = null;

	public NamedValueString( string name, string initial_value = null ) {
		Name = name;
		Value = initial_value;
	}
	
	public string Value {
		get {
			return m_value;
		}
		set {
			// A null current value always counts as a change, so assigning null while the value is
			// already null still raises the event. Otherwise string.Equals compares ordinally.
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
			return typeof(string);
		}
	}
	
	public void set_time_tracked_value( string new_value ) {
		Value = new_value;
		m_last_change_time = Time.time;
	}
	
	public static implicit operator string( NamedValueString cast_from ) {
		return cast_from.Value;
	} // End of T operator
	
	public void on_changed_listener( NamedValueString update_from ) {
		Value = update_from.Value;
	}
}
