/// <summary>
/// A timed boost as an entry of the active boosts list, sorted by the boost's sort weight.
/// </summary>
public class SortableActiveBoost : ISortable
{
	public SortableActiveBoost(TimedBoostBase timed_boost)
	{
		TimedBoost = timed_boost;
	}

	public TimedBoostBase TimedBoost { get; set; }

	public string DisplayName
	{
		get { return TimedBoost.DisplayName; }
	}

	public string UniqueID
	{
		get { return TimedBoost.SaveKeyPrefix; }
	}

	public int SortWeight
	{
		get { return TimedBoost.SortWeight; }
	}
}
