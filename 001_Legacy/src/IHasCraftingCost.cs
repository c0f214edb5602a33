using System;

/// <summary>
/// Something bought with crafting keys (a crafting chest, the boost of the day): its cost, and an
/// event raised when the cost changes so the screen can show the new one.
/// </summary>
public interface IHasCraftingCost
{
	event Action on_refresh_cost_event;

	CraftingCost Cost { get; }
}
