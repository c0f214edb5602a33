using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A manager component reached through a static Instance. A manager sets Instance in its Awake; when
/// the scene holds none, the first use of Instance finds one in the scene or creates it on its own
/// GameObject, kept across scene loads.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T s_instance = null;

	public static T Instance {
		get {
			if (s_instance == null) {
				s_instance = FindObjectOfType<T>();
			}
			if (s_instance == null) {
				GameObject singleton_object = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(singleton_object);
				s_instance = singleton_object.AddComponent<T>();
			}
			return s_instance;
		}
		set {
			s_instance = value;
		}
	}

	/// <summary>
	/// For the in-game unit tests: builds the manager with the given serialized fields and makes it
	/// the Instance.
	/// </summary>
	public static T create_unit_test_instance(GameObject host, Dictionary<string, object> fields) {
		Instance = UnitTest.UnityUnitTestHelper.create_unit_test_object<T>(host, fields);
		return s_instance;
	}
}
