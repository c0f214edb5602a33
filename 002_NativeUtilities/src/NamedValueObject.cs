/*
 * Named, serializable GameObject reference that raises on_changed_event when an assignment changes
 * the reference. set_time_tracked_value also stamps the change time, and on_changed_listener
 * mirrors another instance.
 */
using System;
using UnityEngine;

[Serializable]
public class NamedValueObject : NamedValueBase {

	[SerializeField]
	private GameObject m_value;

	public NamedValueObject( string name, GameObject initial_value = null ) {
		Name = name;
		Value = initial_value;
	}

	public GameObject Value {
		get {
			return m_value;
		}
		set {
			// Unity's overloaded equality treats a destroyed object as null, so assigning null
			// over a destroyed object raises no event.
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
			return typeof(GameObject);
		}
	}
	
	public void set_time_tracked_value( GameObject new_value ) {
		Value = new_value;
		m_last_change_time = Time.time;
	}
	
	public static implicit operator GameObject( NamedValueObject cast_from ) {
		return cast_from.Value;
	} // End of T operator
	
	public void on_changed_listener( NamedValueObject update_from ) {
		Value = update_from.Value;
	}
}
