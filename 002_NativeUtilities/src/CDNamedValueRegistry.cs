using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen's own named values, and the search a binding makes for the registry that holds its
/// value: from its object outward through the parents' registries, then the root NamedValueRegistry.
/// </summary>
public class CDNamedValueRegistry : ICDNamedValueRegistry {

	private readonly List<CDNamedValue> m_values = new List<CDNamedValue>();

	public void register_value(string name, CDNamedValue value_in) {
		m_values.RemoveAll(value => value.Name == name);
		m_values.Add(value_in);
	}

	public CDNamedValue get_named_value(string name) {
		return m_values.Find(value => value.Name == name);
	}

	public T get_named_value<T>(string name) where T : IComparable {
		NamedValue<T> value = get_named_value(name) as NamedValue<T>;
		return value != null ? value.Value : default(T);
	}

	public void output_debug_info() {
		foreach (CDNamedValue value in m_values) {
			Debug.Log("CDNamedValueRegistry: " + value.Name + " (" + value.GetType().Name + ")");
		}
	}

	/// <summary>
	/// The nearest registry that holds the name; null when none does.
	/// </summary>
	public static ICDNamedValueRegistry find_registry(GameObject game_object, string name) {
		for (Transform t = game_object != null ? game_object.transform : null; t != null; t = t.parent) {
			foreach (ICDNamedValueRegistry registry in t.GetComponents<ICDNamedValueRegistry>()) {
				if (registry.get_named_value(name) != null) {
					return registry;
				}
			}
		}
		return NamedValueRegistry.Root.get_named_value(name) != null ? NamedValueRegistry.Root : null;
	}
}
