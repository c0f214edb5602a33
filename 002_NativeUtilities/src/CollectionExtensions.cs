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
}
