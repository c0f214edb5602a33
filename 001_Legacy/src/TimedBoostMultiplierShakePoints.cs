/// <summary>
/// Multiplies the shake points a shake changes while it runs.
/// </summary>
public sealed class TimedBoostMultiplierShakePoints : TimedBoostMultiplier
{
	public const string SAVE_KEY_PREFIX = "TimedBoostMultiplierShakePoints";

	public override string SaveKeyPrefix { get { return SAVE_KEY_PREFIX; } }
}
