/// <summary>
/// Multiplies how often crafting keys spawn while it runs.
/// </summary>
public sealed class TimedBoostMultiplierCraftingItemSpawnRate : TimedBoostMultiplier
{
	public const string SAVE_KEY_PREFIX = "TimedBoostMultiplierCraftingItemSpawnRate";

	public override string SaveKeyPrefix { get { return SAVE_KEY_PREFIX; } }
}
