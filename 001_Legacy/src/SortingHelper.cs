/*
 * Sorts entries in place by display name, unique id or sort weight, either way, keeping the
 * earlier order of ties by sorting positions with the original index as the last key.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Orders list entries in place; entries that compare equal keep their order.
/// </summary>
public static class SortingHelper
{
	public static void sort<T>(IList<T> entries, SortType sort_type, bool is_ascending) where T : ISortable
	{
		if (entries == null)
		{
			return;
		}
		// A copy of the entries is kept, so they can be overwritten while the old order is read.
		List<T> ordered = new List<T>(entries);
		Comparison<T> compare = get_comparison<T>(sort_type);
		List<int> positions = new List<int>();
		for (int i = 0; i < ordered.Count; i++)
		{
			positions.Add(i);
		}
		positions.Sort((a, b) =>
		{
			int result = compare(ordered[a], ordered[b]);
			result = is_ascending ? result : -result;
			// Only the key comparison is reversed. For example, weights 2, 1, 2 sorted descending
			// give positions 0, 2, 1.
			return result != 0 ? result : a.CompareTo(b);
		});
		for (int i = 0; i < positions.Count; i++)
		{
			entries[i] = ordered[positions[i]];
		}
	}

	private static Comparison<T> get_comparison<T>(SortType sort_type) where T : ISortable
	{
		switch (sort_type)
		{
			case SortType.DisplayName:
				return (a, b) => string.Compare(a.DisplayName, b.DisplayName, StringComparison.Ordinal);
			case SortType.UniqueID:
				return (a, b) => string.Compare(a.UniqueID, b.UniqueID, StringComparison.Ordinal);
			default:
				return (a, b) => a.SortWeight.CompareTo(b.SortWeight);
		}
	}
}
