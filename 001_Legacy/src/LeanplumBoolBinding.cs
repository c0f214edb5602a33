/*
 * Turns an AB variable, looked up by the name in m_leanplum_value, into a bool and passes it to
 * trigger_binding, which subclasses override to apply it. Update retries the lookup each frame
 * until a variable is found, then stops, and OnEnable recomputes and reapplies the state each time
 * the component is enabled. Bool variables are used directly, int and float variables are compared
 * with m_reference_value, and m_invert flips the result.
 */
using UnityEngine;
using System.Diagnostics;
#pragma warning disable 0219

// This feature is very similar to NamedValueObserver
using Debug = UnityEngine.Debug;

public class LeanplumBoolBinding : MonoBehaviour
{
	/// <summary>
	/// Used only for int and float variables; bool variables ignore it.
	/// </summary>
	private enum ReferenceCheckType
	{
		EqualToReference,
		LessThanReference,
		GreaterThanReference
	}
		
	[SerializeField] private string m_leanplum_value = null;
	[SerializeField] private bool m_invert = false;
	[SerializeField] ReferenceCheckType m_reference_check_type = ReferenceCheckType.EqualToReference;
	[SerializeField] protected float m_reference_value;

	[Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if (string.IsNullOrEmpty(m_leanplum_value))
		{
			Debug.LogError("Invalid m_leanplum_value!", this);
		}
	}
	
	public virtual void Awake()
	{
		// Runs the lookup once at startup so a variable that already exists is applied before the
		// first frame.
		Update();
	}
	
	private void OnDisable()
	{	
	}

	// NOTE: this is needed as the NamedValueRegistry persists between scenes.
	// If you enable this binding back on after you disable it, you need to cause the binding to refresh itself
	private void OnEnable()
	{	
		// Before the lookup has succeeded this does nothing, because set_value returns early while
		// no variable is held.
		set_value(calc_parameter_state());
	}

	private ABVariableBool m_trigger_value_bool;
	private ABVariableInt m_trigger_value_int;
	private ABVariableFloat m_trigger_value_float;
	
	private void on_value_changed_listener_bool(NamedValueBase value_in)
	{
		if (value_in != null)
		{
			set_value(calc_parameter_state());
		}
	}
	
	private void on_value_changed_listener_int(NamedValueBase value_in)
	{
		if (value_in != null)
		{
			set_value(calc_parameter_state());
		}
	}

	private void on_value_changed_listener_float(NamedValueBase value_in)
	{
		if (value_in != null)
		{
			set_value(calc_parameter_state());
		}
	}
	
	private void set_value(bool bool_value)
	{
		set_value(gameObject, bool_value);
	}
	
	private void set_value(GameObject game_object, bool bool_value)
	{
		if (m_trigger_value_bool == null && m_trigger_value_int == null && m_trigger_value_float == null)
		{
			return;
		}
		
		trigger_binding(game_object, bool_value);
	}

	protected virtual void trigger_binding(GameObject game_object, bool bool_value)
	{
		
	}
		
	/// <summary>
	/// A float variable is checked before an int one, though the lookup fills only one. With no
	/// variable it returns false without applying m_invert. Example: an int of 3, a reference of 5
	/// and LessThanReference give true, or false with m_invert set. EqualToReference compares
	/// floats exactly.
	/// </summary>
	public bool calc_parameter_state()
	{
		bool parameter_state = false;
		if (m_trigger_value_bool != null)
		{
			parameter_state = m_trigger_value_bool.Value;
		}
		else
		{
			// handle int or float
			bool valid_value = false;
			float check_value = 0.0f;
			if (m_trigger_value_float != null)
			{
				check_value = m_trigger_value_float.Value;
				valid_value = true;
			}
			else if (m_trigger_value_int != null)
			{
				check_value = m_trigger_value_int.Value;
				valid_value = true;
			}
			
			if (valid_value)
			{
				switch (m_reference_check_type)
				{
					case ReferenceCheckType.EqualToReference:
						parameter_state = (check_value == m_reference_value);
						break;
						
					case ReferenceCheckType.LessThanReference:
						parameter_state = (check_value < m_reference_value);
						break;
						
					case ReferenceCheckType.GreaterThanReference:
						parameter_state = (check_value > m_reference_value);
						break;
				}
			}
			else
			{
				return false;
			}
		}
		
		if (m_invert)
		{
			parameter_state = !parameter_state;
		}
		
		return parameter_state;
	}
	
	private void Update()
	{						
		// Once a variable is held the lookup is skipped. A found variable of any other type leaves
		// all three fields null, so the search repeats every frame.
		if (m_trigger_value_bool != null || m_trigger_value_int != null|| m_trigger_value_float != null)
		{
			return;
		}
		
		if (m_trigger_value_bool == null && m_trigger_value_int == null && m_trigger_value_float == null)
		{
			ABVariableBase ab_variable = ABVariableBase.find(m_leanplum_value);

			if (ab_variable != null)
			{
				if (ab_variable is ABVariableBool)
				{
					m_trigger_value_bool = ab_variable as ABVariableBool;
				}
				else if (ab_variable is ABVariableInt)
				{
					m_trigger_value_int = ab_variable as ABVariableInt;
				}
				else if (ab_variable is ABVariableFloat)
				{
					m_trigger_value_float = ab_variable as ABVariableFloat;
				}
				
				set_value(calc_parameter_state());
			}
		}
	}
}
