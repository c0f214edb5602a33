/// <summary>
/// Where the rest of the game finds the machine being played. Until a machine is set, there is none
/// and its identifier is null.
/// </summary>
public static class MachineProxy
{
	public static string CurrentMachineIdentifier { get; private set; }

	public static bool HasCurrentMachine
	{
		get { return !string.IsNullOrEmpty(CurrentMachineIdentifier); }
	}
}
