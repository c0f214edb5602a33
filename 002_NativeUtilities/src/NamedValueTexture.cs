/*
 * Named, serializable Texture reference that raises on_changed_event when an assignment changes
 * the reference. set_time_tracked_value also stamps the change time, and on_changed_listener
 * mirrors another instance.
 */
using System;
using UnityEngine;

[Serializable]
public class NamedValueTexture : NamedValueBase {

	[SerializeField]
	private Texture m_value;

	public NamedValueTexture( string name, Texture initial_value = null ) {
		Name = name;
		Value = initial_value;
	}
	
	public Texture Value {
		get {
			return m_value;
		}
		set {
			// Texture uses Unity's overloaded equality, so a destroyed texture compares equal to
			// null and replacing it with null raises no event.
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
			return typeof(Texture);
		}
	}
	
	public void set_time_tracked_value( Texture new_value ) {
		Value = new_value;
		m_last_change_time = Time.time;
	}
	
	public static implicit operator Texture( NamedValueTexture cast_from ) {
		return cast_from.Value;
	} // End of T operator
	
	public void on_changed_listener( NamedValueTexture update_from ) {
		Value = update_from.Value;
	}
}
