/*
 * Named, serializable float that raises on_changed_event only when an assignment changes the
 * value. set_time_tracked_value also stamps the change time, and on_changed_listener mirrors
 * another instance.
 */
using System;
using UnityEngine;

[Serializable]
public class NamedValueFloat : NamedValueBase {

	[SerializeField]
	private float m_value = 0.0f;

	public NamedValueFloat( string name, float initial_value = 0.0f ) {
		Name = name;
		Value = initial_value;
	}
	
	public float Value {
		get {
			return m_value;
		}
		set {
			// Uses != as the test, so assigning NaN raises the event every time, since NaN never
			// equals itself.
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
			return typeof(float);
		}
	}
	
	public void set_time_tracked_value( float new_value ) {
		Value = new_value;
		m_last_change_time = Time.time;
	}
	
	public static implicit operator float( NamedValueFloat cast_from ) {
		return cast_from.Value;
	} // End of T operator

	public void on_changed_listener( NamedValueFloat update_from ) {
		Value = update_from.Value;
	}
}
