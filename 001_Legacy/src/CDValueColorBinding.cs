/*
 * Keeps the UIWidget's color in step with a named color value. Update polls first for the registry
 * and then for the value, which must be a NamedValue<CDComparableColor>. Once the value is found,
 * Update subscribes to it and applies the color, and each change reapplies it. A disconnect
 * unsubscribes and clears the reference, so Update starts searching again.
 */
#pragma warning disable 0168

using UnityEngine;
using System.Diagnostics;

[RequireComponent(typeof(UIWidget))]
public class CDValueColorBinding : MonoBehaviour
{
	[SerializeField] string m_named_value;
	
	ICDNamedValueRegistry m_value_registry;

	UIWidget m_cached_ui_widget = null;
	NamedValue<CDComparableColor> m_color_value = null;
	
	[Conditional("UNITY_EDITOR")]
	void validity_checks ()
	{
		if (string.IsNullOrEmpty(m_named_value))
		{
			UnityEngine.Debug.LogError("Invalid m_named_value!", this);
		}
	}

	void Awake()
	{
		// Cached once; RequireComponent ensures a UIWidget exists on the same GameObject.
		m_cached_ui_widget = this.GetComponent<UIWidget>();
	}
	
	void OnDestroy()
	{
		// Only needed while a value is still hooked; a disconnect has already removed these
		// handlers.
		if (m_color_value != null)
		{
			m_color_value.on_changed_event -= on_color_value_changed_listener;
			m_color_value.on_disconnect_event -= on_color_value_disconnect_listener;
		}
	}
	
	bool cache_value_registry()
	{
		if (m_value_registry == null)
		{
			m_value_registry = CDNamedValueRegistry.find_registry(this.gameObject, m_named_value);
			if (m_value_registry == null)
				return false; // The face have not been created yet, probably, or have been destroyed
		}
		return true;
	}

	void on_color_value_changed_listener(CDNamedValue value_in)
	{
		set_color();
	}
	
	void on_color_value_disconnect_listener(CDNamedValue value_in)
	{
		value_in.on_changed_event -= on_color_value_changed_listener;
		value_in.on_disconnect_event -= on_color_value_disconnect_listener;
		m_color_value = null;
	}
	
	void set_color()
	{
		// White is used when the value is gone or holds null.
		Color new_color = Color.white;
		if (m_color_value != null && m_color_value.Value != null)
		{
			new_color = m_color_value.Value.Color;
		}
		
		m_cached_ui_widget.color = new_color;
	}
	
	void Update()
	{
		if (m_color_value != null)
		{
			// Value exists, and we have connected up to it already
			return;
		}
		
		if (!cache_value_registry())
		{
			return;
		}
		
		CDNamedValue named_value = m_value_registry.get_named_value(m_named_value);
		
		// A value of another type casts to null, so the lookup repeats every frame.
		m_color_value = named_value as NamedValue<CDComparableColor>;
		if (m_color_value != null)
		{
			m_color_value.on_changed_event += on_color_value_changed_listener;
			m_color_value.on_disconnect_event += on_color_value_disconnect_listener;
		}

		if (m_color_value != null)
		{
			set_color();
		}
	}
}
