/// <summary>
/// The states of the full moon mode.
/// </summary>
public enum FullMoonStateIDs
{
	Inactive,
	Active,
	Ending
}
