using UnityEngine;

/// <summary>
/// Something that UI elements below it can call by name.
/// </summary>
public interface ICallbackRegistry {
	void register_callback(string name, CallbackRegistryDelegate callback);

	/// <summary>
	/// True when a callback of that name was called.
	/// </summary>
	bool call(string name, int index, GameObject game_object);
}
