using System;

/// <summary>
/// Where the rest of the game finds the machine being played. set_current_machine closes the
/// machine played before (on_machine_close_event, then its shutdown) and announces the new one
/// (on_post_machine_set_event), after which the machine's systems set it up. Until a machine is
/// set, there is none and its identifier is null.
/// </summary>
public static class MachineProxy
{
	public static event Action<Machine> on_post_machine_set_event;
	public static event Action on_machine_close_event;

	public static Machine CurrentMachine { get; private set; }

	public static string CurrentMachineIdentifier
	{
		get { return CurrentMachine != null ? CurrentMachine.Identifier : null; }
	}

	public static bool HasCurrentMachine
	{
		get { return CurrentMachine != null; }
	}

	public static void set_current_machine(Machine machine)
	{
		if (machine == CurrentMachine)
		{
			return;
		}
		if (CurrentMachine != null)
		{
			if (on_machine_close_event != null)
			{
				on_machine_close_event();
			}
			CurrentMachine.shutdown();
		}
		CurrentMachine = machine;
		if (machine != null && on_post_machine_set_event != null)
		{
			on_post_machine_set_event(machine);
		}
	}
}
