/*
 * Met from a value looked up by name in NamedValueRegistry.Root. A bool is used as is. An int or
 * float is compared with m_reference_value using the chosen check. m_invert flips the result last.
 * The lookup is redone on each IsMet read, so the check follows whatever entry the registry holds
 * at that moment.
 */
using UnityEngine;

public class FeaturePrerequisiteValueBinding : FeaturePrerequisite
{
	private enum ReferenceCheckType
	{
		EqualToReference,
		LessThanReference,
		GreaterThanReference
	}

	[SerializeField]
	private string m_named_value;

	[SerializeField]
	private bool m_invert;

	[SerializeField]
	private ReferenceCheckType m_reference_check_type;

	[SerializeField]
	protected float m_reference_value;

	private NamedValueBool m_trigger_value_bool;

	private NamedValueInt m_trigger_value_int;

	private NamedValueFloat m_trigger_value_float;

	public override bool IsMet
	{
		get
		{
			determine_value_type();
			return calc_parameter_state();
		}
	}

	public bool calc_parameter_state()
	{
		// Stays false when nothing has been resolved, and becomes true if m_invert is set.
		bool parameter_state = false;
		if (m_trigger_value_bool != null)
		{
			parameter_state = m_trigger_value_bool.Value;
		}
		else
		{
			bool has_numeric_value = false;
			float numeric_value = 0f;
			if (m_trigger_value_float != null)
			{
				numeric_value = m_trigger_value_float.Value;
				has_numeric_value = true;
			}
			else if (m_trigger_value_int != null)
			{
				// An int value is widened to float before the comparison. For example, 5 with
				// LessThanReference and 10 gives true, and with m_invert set it gives false.
				numeric_value = m_trigger_value_int.Value;
				has_numeric_value = true;
			}
			if (has_numeric_value)
			{
				switch (m_reference_check_type)
				{
				case ReferenceCheckType.EqualToReference:
					// This is exact float equality, so for example 0.1 summed ten times may not
					// equal a reference of 1.
					parameter_state = numeric_value == m_reference_value;
					break;
				case ReferenceCheckType.LessThanReference:
					parameter_state = numeric_value < m_reference_value;
					break;
				case ReferenceCheckType.GreaterThanReference:
					parameter_state = numeric_value > m_reference_value;
					break;
				}
			}
		}
		// Applied after every branch, including the one where nothing resolved.
		if (m_invert)
		{
			parameter_state = !parameter_state;
		}
		return parameter_state;
	}

	private void determine_value_type()
	{
		// An empty name, or a name the registry does not know, keeps the previous resolution.
		// Before any successful lookup, all three fields are null.
		if (!string.IsNullOrEmpty(m_named_value))
		{
			NamedValueBase namedValue = NamedValueRegistry.Root.get_named_value(m_named_value);
			if (namedValue == null)
			{
				return;
			}
			// Each match clears the other two fields, so at most one value type is active at a
			// time.
			if (namedValue is NamedValueBool trigger_value_bool)
			{
				m_trigger_value_bool = trigger_value_bool;
				m_trigger_value_int = null;
				m_trigger_value_float = null;
				return;
			}
			if (namedValue is NamedValueInt trigger_value_int)
			{
				m_trigger_value_bool = null;
				m_trigger_value_int = trigger_value_int;
				m_trigger_value_float = null;
				return;
			}
			if (namedValue is NamedValueFloat trigger_value_float)
			{
				m_trigger_value_bool = null;
				m_trigger_value_int = null;
				m_trigger_value_float = trigger_value_float;
				return;
			}
		}
	}
}
