/// <summary>
/// The machines by their identifiers (Machine.MachineNameEnum parses a machine's Identifier).
/// </summary>
public enum MachineNames
{
	RedBrick,
	Casino,
	Jackpot,
	Haunted,
	Pirates
}
