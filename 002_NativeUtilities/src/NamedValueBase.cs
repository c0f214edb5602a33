using System;
using UnityEngine;

[Serializable]
public abstract class NamedValueBase {

	[SerializeField]
	private string m_name = string.Empty;

	public delegate void NamedValueAction(NamedValueBase named_value);

	public NamedValueAction on_changed_event;
	public NamedValueAction on_disconnect_event;

	protected float m_last_change_time = 0;
	
	protected NamedValueBase() { }

	public string Name {
		get { return m_name; }
		protected set { m_name = value; }
	}

	public float SecondsSinceLastChange {
		// Counts from 0 until set_time_tracked_value is first called, so before that it equals
		// Time.time.
		get { return Time.time - m_last_change_time; }
	}

	public virtual Type Type {
		// Overridden by each typed subclass; the base has no value type.
		get { return null; }
	}

	/// <summary>
	/// Disconnect all subscribers from the subscribed events.
	/// Only call this function when you are sure you want to
	/// stop listening.  i.e. Application quits, or aren't 
	/// using the NamedValue anymore (if the NamedValue is just
	/// a member in a script maybe use).
	/// </summary>
	public void disconnect() {
		if ( on_disconnect_event != null ) {
			// Only raises the event; subscribers must unsubscribe themselves in their handler.
			on_disconnect_event( this );
		}
	}
}
