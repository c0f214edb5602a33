/*
 * Turns either a dialog parameter or a named value from a registry into one bool and hands it to
 * the virtual trigger_binding, which does nothing here, so subclasses decide what the bool drives.
 * A dialog parameter arrives through on_parameters. Otherwise Update polls each frame until the
 * registry and the named value exist, then subscribes to the value's change and disconnect events.
 * Each change, each OnEnable and each new parameter recomputes the bool with calc_parameter_state
 * and pushes it. A disconnect drops all subscriptions, so the next Update searches for the value
 * again in the registry it already cached.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

public class CDValueBoolBinding : MonoBehaviour, IDialogCallbacks
{
	/// <summary>
	/// How a numeric source is compared with m_reference_value; a bool named value skips this
	/// comparison.
	/// </summary>
	private enum ReferenceCheckType
	{
		EqualToReference,
		LessThanReference,
		GreaterThanReference
	};

	[SerializeField] DialogParamType m_parameter;
	[SerializeField] string m_named_value;
	[SerializeField] bool m_invert;
	[SerializeField] ReferenceCheckType m_reference_check_type;
	/// <summary>
	/// Threshold for int, float and dialog parameter sources. Equality is an exact float
	/// comparison, so an int 3 matches 3 but a float 2.9999 does not.
	/// </summary>
	[SerializeField] protected float m_reference_value;

	/// <summary>
	/// Looked up once and then kept, never cleared, so lookups after a disconnect reuse the same
	/// registry.
	/// </summary>
	ICDNamedValueRegistry m_value_registry;
	
	/// <summary>
	/// These three hold the hooked value; any of them being non-null also tells Update to stop
	/// searching.
	/// </summary>
	NamedValueBool m_trigger_value_bool = null;
	NamedValueInt m_trigger_value_int = null;
	NamedValueFloat m_trigger_value_float = null;

	/// <summary>
	/// Last numeric dialog parameter. An int is widened to float, and any other type leaves the
	/// previous value in place.
	/// </summary>
	float m_float_param = 0;
	/// <summary>
	/// Set on the first Update in parameter mode, after which Update returns at once.
	/// </summary>
	bool m_param_has_been_set = false;

	void IDialogCallbacks.on_parameters(Dictionary<DialogParamType, object> param_list)
	{
		// Invalid means this binding uses a named value instead, so dialog parameters are ignored.
		if (m_parameter == DialogParamType.Invalid)
		{
			return;
		}

		object param = null;
		// A list without this component's parameter leaves the current state untouched.
		if (!param_list.TryGetValue(m_parameter, out param))
		{
			return;
		}

		if (param is float)
		{
			m_float_param = (float)param;
		}
		else if (param is int)
		{
			m_float_param = (int)param;
		}
		else
		{
		}

		// Runs even when the parameter was neither float nor int, re-pushing the state computed
		// from the old m_float_param.
		set_value(calc_parameter_state());
	}

	void IDialogCallbacks.on_create()
	{}

	void IDialogCallbacks.on_destroy()
	{}

	void IDialogCallbacks.on_enable()
	{}

	void IDialogCallbacks.on_disable()
	{}

	void IDialogCallbacks.on_showing()
	{}

	void IDialogCallbacks.on_shown()
	{}

	void IDialogCallbacks.on_covering()
	{}

	void IDialogCallbacks.on_covered()
	{}

	void IDialogCallbacks.on_uncovering()
	{}

	void IDialogCallbacks.on_uncovered()
	{}

	void IDialogCallbacks.on_hiding()
	{}

	void IDialogCallbacks.on_hidden()
	{}

	/// <summary>
	/// Calls to this method are compiled only when UNITY_EDITOR is defined; it reports a binding
	/// that has neither a named value nor a parameter.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	void validity_checks ()
	{
		if (string.IsNullOrEmpty(m_named_value) && m_parameter == DialogParamType.Invalid)
		{
			UnityEngine.Debug.LogError("Invalid m_named_value and m_parameter!", this);
		}
	}

	public virtual void Awake()
	{}
	
	void OnDisable()
	{}
	
	void OnEnable()
	{
		// Re-pushes the current state on every enable, even before any source is hooked, in which
		// case calc_parameter_state gives false.
		set_value(calc_parameter_state());
	}
	
	void OnDestroy()
	{
		// Unsubscribes so the named values stop calling into a destroyed component.
		disconnect_trigger();
	}

	bool cache_value_registry()
	{
		// Returns false while find_registry finds nothing; Update then tries again next frame.
		if (m_value_registry == null)
		{
			m_value_registry = CDNamedValueRegistry.find_registry(this.gameObject, m_named_value);
			if (m_value_registry == null)
				return false; // The face have not been created yet, probably, or have been destroyed
		}
		return true;
	}

	void on_value_changed_listener_bool(CDNamedValue value_in)
	{
		// A null value is ignored and the last pushed state stays.
		if (value_in != null)
		{
			set_value(calc_parameter_state());
		}
	}
	
	void on_value_disconnect_listener_bool(CDNamedValue value_in)
	{
		// Any disconnect clears all three hooks, not only the one that fired; Update then looks
		// the value up again.
		disconnect_trigger();
	}
	
	void on_value_changed_listener_int(CDNamedValue value_in)
	{
		if (value_in != null)
		{
			set_value(calc_parameter_state());
		}
	}
	
	void on_value_disconnect_listener_int(CDNamedValue value_in)
	{
		disconnect_trigger();
	}
	
	void on_value_changed_listener_float(CDNamedValue value_in)
	{
		if (value_in != null)
		{
			set_value(calc_parameter_state());
		}
	}
	
	void on_value_disconnect_listener_float(CDNamedValue value_in)
	{
		disconnect_trigger();
	}
	
	/// <summary>
	/// Removes both handlers before nulling each reference, so no listener stays attached to a
	/// value this binding has forgotten.
	/// </summary>
	void disconnect_trigger()
	{
		if (m_trigger_value_bool != null)
		{
			m_trigger_value_bool.on_changed_event -= on_value_changed_listener_bool;
			m_trigger_value_bool.on_disconnect_event -= on_value_disconnect_listener_bool;
			m_trigger_value_bool = null;
		}
		if (m_trigger_value_int != null)
		{
			m_trigger_value_int.on_changed_event -= on_value_changed_listener_int;
			m_trigger_value_int.on_disconnect_event -= on_value_disconnect_listener_int;
			m_trigger_value_int = null;
		}
		if (m_trigger_value_float != null)
		{
			m_trigger_value_float.on_changed_event -= on_value_changed_listener_float;
			m_trigger_value_float.on_disconnect_event -= on_value_disconnect_listener_float;
			m_trigger_value_float = null;
		}
	}
	
	void set_value(bool bool_value)
	{
		set_value(this.gameObject, bool_value);
	}

	void set_value(GameObject game_object, bool bool_value)
	{
		trigger_binding(game_object, bool_value);
	}
	
	/// <summary>
	/// Extension point for subclasses; receives the owning GameObject and the final bool, with
	/// inversion already applied.
	/// </summary>
	protected virtual void trigger_binding(GameObject game_object, bool bool_value)
	{}
	
	/// <summary>
	/// Source priority is the hooked bool, then the dialog parameter, then float, then int.
	/// Example: parameter 2, reference 3 and LessThanReference give true, and m_invert turns that
	/// into false.
	/// </summary>
	public bool calc_parameter_state()
	{
		bool bool_value = false;

        if (m_trigger_value_bool != null)
        {
            bool_value = m_trigger_value_bool.Value;
        }
        else
        {
            // We have something to check, do the check
            bool needs_reference_check = false;
            float check_val = 0f;

            if (m_parameter != DialogParamType.Invalid)
            {
                check_val = m_float_param;
                needs_reference_check = true;
            }
            else if (m_trigger_value_float != null)
            {
                check_val = m_trigger_value_float.Value;
                needs_reference_check = true;
            }
            else if (m_trigger_value_int != null)
            {
                check_val = m_trigger_value_int.Value;
                needs_reference_check = true;
            }

            if (needs_reference_check)
            {
                switch (m_reference_check_type) {
                    case ReferenceCheckType.EqualToReference:
                        bool_value = check_val == m_reference_value;
                        break;

                    case ReferenceCheckType.LessThanReference:
                        bool_value = check_val < m_reference_value;
                        break;

                    case ReferenceCheckType.GreaterThanReference:
                        bool_value = check_val > m_reference_value;
                        break;
                }
            }
            else
            {
                // With no source yet this returns false straight away and skips m_invert, so an
                // inverted binding also reports false here.
                return false;
            }
        }
		
		// Inversion applies both to a bool value and to every comparison result.
		if (m_invert)
		{
			bool_value = !bool_value;
		}
		
		return bool_value;
	}
	
	void Update()
	{
		if (m_param_has_been_set)
		{
			// Param value has been set, nothing more to do
			return;
		}
		
		// Parameter mode never touches the registry; the flag only stops all later work in Update.
		if (m_parameter != DialogParamType.Invalid)
		{
			// We're hooking up a dialog paramet, and the float paramenter has been update, set the value
			m_param_has_been_set = true;
			return;
		}
		
		if (m_trigger_value_bool != null || m_trigger_value_int != null || m_trigger_value_float != null)
		{
			// We should look up something, but we have already found something, no need to go further
			return;
		}

		if (!cache_value_registry())
		{
			return;
		}

		// Look for the trigger value
		if (m_trigger_value_bool == null && m_trigger_value_int == null && m_trigger_value_float == null)
		{
			// A missing value leaves every hook null, so the whole lookup repeats next frame.
			CDNamedValue named_value = m_value_registry.get_named_value(m_named_value);

			NamedValueBool bool_value = named_value as NamedValueBool;
			NamedValueInt int_value = named_value as NamedValueInt;
			NamedValueFloat float_value = named_value as NamedValueFloat;
			if (named_value != null)
			{
				// We found a value, hook up to it
				if (bool_value != null)
				{
					m_trigger_value_bool = bool_value;
					m_trigger_value_bool.on_changed_event += on_value_changed_listener_bool;
					m_trigger_value_bool.on_disconnect_event += on_value_disconnect_listener_bool;
				}
				if (int_value != null)
				{
					m_trigger_value_int = int_value;
					m_trigger_value_int.on_changed_event += on_value_changed_listener_int;
					m_trigger_value_int.on_disconnect_event += on_value_disconnect_listener_int;
				}
				if (float_value != null)
				{
					m_trigger_value_float = float_value;
					m_trigger_value_float.on_changed_event += on_value_changed_listener_float;
					m_trigger_value_float.on_disconnect_event += on_value_disconnect_listener_float;
				}
				
				// Pushes the state right away rather than waiting for the first change event.
				set_value(calc_parameter_state());
			}
			
			// Value exists, and we have connected up to it already
			return;
		}
	}
}
