using System;
using System.Collections.Generic;

/// <summary>
/// Extension methods on the collections the game keeps.
/// </summary>
public static class CollectionExtensions {

	/// <summary>
	/// The last element of the list; the list must not be empty.
	/// </summary>
	public static T last<T>(this List<T> list) {
		return list[list.Count - 1];
	}

	public static bool is_null_or_empty<T>(this ICollection<T> collection) {
		return collection == null || collection.Count == 0;
	}

	public static bool is_index_valid<T>(this IList<T> list, int index) {
		return list != null && index >= 0 && index < list.Count;
	}

	/// <summary>
	/// -1 for an empty list.
	/// </summary>
	public static int get_random_index<T>(this IList<T> list) {
		return list.is_null_or_empty() ? -1 : UnityEngine.Random.Range(0, list.Count);
	}

	public static T get_random_entry<T>(this IList<T> list) {
		int index = list.get_random_index();
		return index < 0 ? default(T) : list[index];
	}

	/// <summary>
	/// Shuffles in place (Fisher-Yates).
	/// </summary>
	public static void shuffle<T>(this IList<T> list) {
		for (int i = list.Count - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}

	/// <summary>
	/// The next value of the enum in declaration order; after the last one, the first when wrap is
	/// true, else the last again.
	/// </summary>
	public static T get_next<T>(this T value, bool wrap) where T : struct, Enum {
		T[] values = (T[])Enum.GetValues(typeof(T));
		int index = Array.IndexOf(values, value) + 1;
		if (index >= values.Length) {
			index = wrap ? 0 : values.Length - 1;
		}
		return values[index];
	}
}
