using System;
using UnityEngine;

/// <summary>
/// The jackpot machine's slot machine: the spins the player holds (saved), which the machine's
/// letters and dice award; a change in them is announced with the change.
/// </summary>
public class JackpotSlotMachine : MonoBehaviourSingleton<JackpotSlotMachine>
{
	private const string SPINS_SAVE_KEY = "JackpotSlotMachine.Spins";

	/// <summary>The change in spins.</summary>
	public static event Action<int> on_jackpot_slot_machine_spins_changed_event;

	public int Spins
	{
		get { return SaveSystemHelper.get_int(SPINS_SAVE_KEY, 0); }
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Adds spins (a negative change uses them); the spins never go below zero.
	/// </summary>
	public void add_spins(int delta)
	{
		int spins = Mathf.Max(0, Spins + delta);
		int change = spins - Spins;
		SaveSystemHelper.set_int(SPINS_SAVE_KEY, spins);
		if (change != 0)
		{
			on_jackpot_slot_machine_spins_changed_event?.Invoke(change);
		}
	}
}
