/// <summary>
/// The machine's place in the game: the first machine a player plays, or a second one unlocked
/// later. The HUD and some rewards differ by type.
/// </summary>
public enum MachineType
{
	First,
	Second
}
