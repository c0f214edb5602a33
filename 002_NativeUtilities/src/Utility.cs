using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Shared helpers of the game.
/// </summary>
public static class Utility {

	/// <summary>
	/// Two values, changeable in place (a class, so an element of a list can be changed through it).
	/// </summary>
	public class Pair<T1, T2> {
		public T1 First;
		public T2 Second;

		public Pair(T1 first, T2 second) {
			First = first;
			Second = second;
		}
	}

	public static readonly Color COLOR_BLACK = Color.black;
	public static readonly Color COLOR_WHITE = Color.white;
	public static readonly Color COLOR_YELLOW = Color.yellow;

	public const int NumPerformanceLevels = 5;

	public static bool VibrationEnabled { get; set; } = true;

	public static void vibrate() {
		if (VibrationEnabled) {
			Handheld.Vibrate();
		}
	}

	public static int increment_pref(string key, int amount = 1) {
		int value = SaveSystemHelper.get_int(key) + amount;
		SaveSystemHelper.set_int(key, value);
		return value;
	}

	public static void swap<T>(ref T a, ref T b) {
		T temp = a;
		a = b;
		b = temp;
	}

	public static float random_euler_angle() {
		return UnityEngine.Random.Range(0f, 360f);
	}

	/// <summary>
	/// An instance of the prefab under the parent; with reset_local_transform it sits at the parent's
	/// origin, unrotated and unscaled, otherwise it keeps the prefab's local transform.
	/// </summary>
	public static GameObject instantiate_child_to_parent(GameObject prefab, GameObject parent, bool reset_local_transform = true) {
		if (prefab == null || parent == null) {
			return null;
		}
		GameObject child = UnityEngine.Object.Instantiate(prefab, parent.transform, false);
		if (reset_local_transform) {
			child.transform.localPosition = Vector3.zero;
			child.transform.localRotation = Quaternion.identity;
			child.transform.localScale = Vector3.one;
		}
		return child;
	}

	/// <summary>
	/// 1 (weakest) to NumPerformanceLevels, from the device's memory.
	/// </summary>
	public static int get_performance_level() {
		return Mathf.Clamp(SystemInfo.systemMemorySize / 1024 + 1, 1, NumPerformanceLevels);
	}

	public static void automation_log_spawn_info(string system, string item_id, string spawn_type) {
		Automation.log(string.Format("Spawn: {0} {1} ({2})", system, item_id, spawn_type));
	}

	/// <summary>
	/// Logs an error for each serialized object reference of the component that is not hooked up.
	/// </summary>
	public static bool serialized_field_null_check(MonoBehaviour component) {
		bool all_set = true;
		for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				bool serialized = field.IsPublic || field.GetCustomAttribute<SerializeField>() != null;
				if (serialized && typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) && (UnityEngine.Object)field.GetValue(component) == null) {
					Debug.LogError(component.GetType().Name + "." + field.Name + " not hooked up!", component);
					all_set = false;
				}
			}
		}
		return all_set;
	}

	public static bool validity_check_array<T>(T[] array, UnityEngine.Object context = null, bool log_warning = true) where T : class {
		return NamedValueUtility.validity_check_array(array, context, log_warning);
	}

	public static bool validity_check_array<T>(T[] array, T min_value, UnityEngine.Object context = null, bool log_warning = true) where T : struct, IComparable {
		return NamedValueUtility.validity_check_array(array, min_value, context, log_warning);
	}

	/// <summary>
	/// Fails on a null array or one that holds the invalid value.
	/// </summary>
	public static bool validity_check_enum_array<T>(T[] array, T invalid_value, UnityEngine.Object context = null, bool log_warning = true) where T : struct {
		if (array == null) {
			if (log_warning) {
				Debug.LogWarning("array is null!", context);
			}
			return false;
		}
		for (int i = 0; i < array.Length; i++) {
			if (array[i].Equals(invalid_value)) {
				if (log_warning) {
					Debug.LogWarning("array[" + i + "] is " + invalid_value, context);
				}
				return false;
			}
		}
		return true;
	}
}
