using System.Collections.Generic;

/// <summary>
/// The waterfall of the maker's own interstitials for each ad placement: the internal
/// interstitials tried, in order, for a placement.
/// </summary>
public static class InternalInterstitialAdapter
{
	private static readonly Dictionary<string, string[]> s_placements = new Dictionary<string, string[]>();

	public static void add_placement(string placement_id, string[] internal_interstitial_ids)
	{
		s_placements[placement_id] = internal_interstitial_ids;
	}

	/// <summary>
	/// The internal interstitials of the placement, in order; none for a placement not added.
	/// </summary>
	public static string[] get_interstitials_for_placement(string placement_id)
	{
		string[] ids;
		return s_placements.TryGetValue(placement_id, out ids) ? ids : new string[0];
	}
}
