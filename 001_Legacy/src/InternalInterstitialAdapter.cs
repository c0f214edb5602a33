using System;
using System.Collections.Generic;

/// <summary>
/// The waterfall of the maker's own interstitials for each ad placement: the internal
/// interstitials tried, in order, for a placement; and the internal interstitials themselves.
/// </summary>
public static class InternalInterstitialAdapter
{
	private static readonly Dictionary<string, string[]> s_placements = new Dictionary<string, string[]>();
	private static Dictionary<string, InternalInterstitial> s_interstitials;

	/// <summary>
	/// Every internal interstitial of the game (one of each InternalInterstitial class), by its
	/// identifier; made the first time it is asked for.
	/// </summary>
	public static Dictionary<string, InternalInterstitial> all_interstitials
	{
		get
		{
			if (s_interstitials == null)
			{
				s_interstitials = new Dictionary<string, InternalInterstitial>();
				foreach (Type type in typeof(InternalInterstitial).Assembly.GetTypes())
				{
					if (!type.IsAbstract && typeof(InternalInterstitial).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
					{
						InternalInterstitial interstitial = (InternalInterstitial)System.Activator.CreateInstance(type);
						s_interstitials[interstitial.Identifier] = interstitial;
					}
				}
			}
			return s_interstitials;
		}
	}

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
