using System;
using UnityEngine;

/// <summary>
/// The device's hardware buttons: the back button (Escape) raises on_hardware_back_button_up_event
/// when it is released, while the buttons are enabled.
/// </summary>
public class HardwareButtonInputManager : MonoBehaviourSingleton<HardwareButtonInputManager>
{
	public static event Action on_hardware_button_pressed_event;

	public event Action on_hardware_back_button_up_event;

	public bool AreHardwareButtonsEnabled { get; set; } = true;

	public bool IsBackButtonEnabled { get; set; } = true;

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		if (!AreHardwareButtonsEnabled)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape) && on_hardware_button_pressed_event != null)
		{
			on_hardware_button_pressed_event();
		}
		if (Input.GetKeyUp(KeyCode.Escape) && IsBackButtonEnabled && on_hardware_back_button_up_event != null)
		{
			on_hardware_back_button_up_event();
		}
	}
}
