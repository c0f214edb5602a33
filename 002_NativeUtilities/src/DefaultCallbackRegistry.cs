using UnityEngine;

/// <summary>
/// The game-wide registry: managers register the callbacks that UI buttons call by name.
/// </summary>
public class DefaultCallbackRegistry : MonoBehaviourSingleton<DefaultCallbackRegistry>, ICallbackRegistry {

	private readonly CallbackRegistry m_callbacks = new CallbackRegistry();

	public void register_callback(string name, CallbackRegistryDelegate callback) {
		m_callbacks.register_callback(name, callback);
	}

	public void unregister_callback(string name) {
		m_callbacks.unregister_callback(name);
	}

	public bool call(string name, int index, GameObject game_object) {
		return m_callbacks.call(name, index, game_object);
	}
}
