using System;

/// <summary>
/// Simple class for organizing the cost for crafting chest types.
/// </summary>
[Serializable]
public sealed class CraftingCost
{
	/// Number of Chest->Cost entries (used by constructors)
	private const int NUM_COST_TYPES = 4;

	/// <summary>
	/// Each field is the minimum owned count of the matching crafting item needed to open a chest.
	/// A field of 0 places no requirement.
	/// </summary>
	public int Common;
	public int Uncommon;
	public int Rare;
	public int SuperRare;

	/// Default constructor
	public CraftingCost()
		: this(0, 0, 0, 0)
	{}
	
	/// Chest cost based on an abtest constant
	public CraftingCost(ABVariableArrayInt costs_variable)
	{
		// An A/B value that is missing or not exactly 4 long falls back to the default, for
		// example length 3 goes to DefaultValue. The default itself is not checked.
		int[] costs = costs_variable.Value;
		if (costs == null || costs.Length != NUM_COST_TYPES)
			costs = costs_variable.DefaultValue;
		Common = costs[0];
		Uncommon = costs[1];
		Rare = costs[2];
		SuperRare = costs[3];
	}

	/// Use this constructor to set cost on the fly
	public CraftingCost(int common, int uncommon, int rare, int super_rare)
	{
		Common = common;
		Uncommon = uncommon;
		Rare = rare;
		SuperRare = super_rare;
	}

	/// Validate costs for purchase
	public bool can_purchase()
	{
		PlayerResourceManager player_resource_manager = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
		// All four counts must be met. This only checks and never spends items.
		return player_resource_manager.get_amount(PlayerResourceType.CraftingItemCommon) >= Common
			&& player_resource_manager.get_amount(PlayerResourceType.CraftingItemUncommon) >= Uncommon
			&& player_resource_manager.get_amount(PlayerResourceType.CraftingItemRare) >= Rare
			&& player_resource_manager.get_amount(PlayerResourceType.CraftingItemSuperRare) >= SuperRare;
	}
}
