/// <summary>
/// Multiplies the weight of the rare crafting keys in the spawn pick while it runs.
/// </summary>
public sealed class TimedBoostMultiplierCraftingItemRareSpawnWeight : TimedBoostMultiplier
{
	public const string SAVE_KEY_PREFIX = "TimedBoostMultiplierCraftingItemRareSpawnWeight";

	public override string SaveKeyPrefix { get { return SAVE_KEY_PREFIX; } }
}
