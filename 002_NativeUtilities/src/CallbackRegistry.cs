using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Callbacks by name; and the search for the registries around a UI element, from the element outward.
/// </summary>
public class CallbackRegistry : ICallbackRegistry {

	private readonly Dictionary<string, CallbackRegistryDelegate> m_callbacks = new Dictionary<string, CallbackRegistryDelegate>();

	public void register_callback(string name, CallbackRegistryDelegate callback) {
		m_callbacks[name] = callback;
	}

	public void unregister_callback(string name) {
		m_callbacks.Remove(name);
	}

	public bool call(string name, int index, GameObject game_object) {
		CallbackRegistryDelegate callback;
		if (name == null || !m_callbacks.TryGetValue(name, out callback) || callback == null) {
			return false;
		}
		callback(index, game_object);
		return true;
	}

	/// <summary>
	/// The nearest registry component on the object or its parents; with after given, the next one
	/// outward from it. Null when there is none.
	/// </summary>
	public static ICallbackRegistry find_registry(GameObject game_object, ICallbackRegistry after = null) {
		bool passed = after == null;
		for (Transform t = game_object != null ? game_object.transform : null; t != null; t = t.parent) {
			foreach (ICallbackRegistry registry in t.GetComponents<ICallbackRegistry>()) {
				if (passed) {
					return registry;
				}
				passed = ReferenceEquals(registry, after);
			}
		}
		return null;
	}
}
