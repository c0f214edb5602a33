using System.Collections.Generic;

/// <summary>
/// Draws an entry at random in proportion to its weight; entries of weight 0 or less are never drawn,
/// and an empty or weightless list gives default(T).
/// </summary>
public static class WeightedObjectHelper {

	public static T get_random_weighted_entry<T>(this IList<T> entries) where T : IWeightedObject {
		if (entries == null) {
			return default(T);
		}
		float total_weight = 0f;
		foreach (T entry in entries) {
			if (entry != null && entry.Weight > 0f) {
				total_weight += entry.Weight;
			}
		}
		if (total_weight <= 0f) {
			return default(T);
		}
		float roll = UnityEngine.Random.value * total_weight;
		T last_weighted = default(T);
		foreach (T entry in entries) {
			if (entry == null || entry.Weight <= 0f) {
				continue;
			}
			last_weighted = entry;
			if (roll < entry.Weight) {
				return entry;
			}
			roll -= entry.Weight;
		}
		return last_weighted;
	}
}
