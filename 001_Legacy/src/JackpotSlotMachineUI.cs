using UnityEngine;

/// <summary>
/// The jackpot slot machine's screen: its spin button ("JackpotSlotMachineUI.on_spin_button_clicked")
/// turns the camera to the slot machine and plays a spin, and the spins held are published as
/// "JackpotSlotMachineUI.Spins".
/// </summary>
public class JackpotSlotMachineUI : MonoBehaviourSingleton<JackpotSlotMachineUI>
{
	private NamedValueInt m_spins;

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		m_spins = NamedValueRegistry.Root.set_int("JackpotSlotMachineUI.Spins", MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Spins);
		JackpotSlotMachine.on_jackpot_slot_machine_spins_changed_event -= on_spins_changed_listener;
		JackpotSlotMachine.on_jackpot_slot_machine_spins_changed_event += on_spins_changed_listener;
		DefaultCallbackRegistry.Instance.register_callback("JackpotSlotMachineUI.on_spin_button_clicked", on_spin_button_clicked);
	}

	private void on_spins_changed_listener(int delta)
	{
		m_spins.Value = MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Spins;
	}

	private void on_spin_button_clicked(int index, GameObject button)
	{
		if (MonoBehaviourSingleton<JackpotSlotMachine>.Instance.Spins <= 0)
		{
			return;
		}
		MonoBehaviourSingleton<JackpotCameraAnimation>.Instance.view_slot_machine(true);
		MonoBehaviourSingleton<JackpotMachineAnimation>.Instance.play_lights(SlotMachineLightsType.Spinning, SlotMachineLightsType.Idle);
		MonoBehaviourSingleton<JackpotSlotMachine>.Instance.spin();
	}
}
