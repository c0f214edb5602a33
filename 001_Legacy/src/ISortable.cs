/// <summary>
/// An entry of a scrolling list: shown by its name, found by its id, ordered by its weight.
/// </summary>
public interface ISortable
{
	string DisplayName { get; }
	string UniqueID { get; }
	int SortWeight { get; }
}
