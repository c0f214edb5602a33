/// <summary>
/// How rare a boost is; a boost left at Invalid is skipped by BoostManager.
/// </summary>
public enum BoostRarity
{
	Invalid,
	Common
}
