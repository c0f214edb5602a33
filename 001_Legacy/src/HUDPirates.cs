/*
 * Handles the HUD's spin button for the slot machine mini game. With no spins left it opens the
 * purchase dialog and raises an event; otherwise it switches to the main screen and starts the
 * game after a zero-delay wait. It also implements ICallbackRegistry by forwarding both calls to
 * its own CallbackRegistry.
 */
using System;
using UnityEngine;

public class HUDPirates : MonoBehaviour, ICallbackRegistry 
{
	public static event Action on_spin_purchase_dialog_shown_event;

	[SerializeField] private ResourceID m_purchase_spins_dialog_resource_id = null;

	private CallbackRegistry m_callbacks = new CallbackRegistry();
	
	private void Start()
	{
		DefaultCallbackRegistry.Instance.register_callback("OnSpinButtonClicked", on_spin_button_clicked_listener);
	}
	
	private void on_spin_button_clicked_listener(int index, GameObject button)
	{
		MiniGameSlots game_slots = MonoBehaviourSingleton<MiniGameManager>.Instance.get_mini_game_by_name("SlotMachine") as MiniGameSlots;

		// A missing SlotMachine mini game, or one that is not a MiniGameSlots, makes the click do
		// nothing.
		if (game_slots == null)
		{
			return;
		}
		
		if (game_slots.ConsumableCount == 0)
		{
			MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_purchase_spins_dialog_resource_id);
			
			// Added this so we can track when the dialog opens.
			if (on_spin_purchase_dialog_shown_event != null)
			{
				on_spin_purchase_dialog_shown_event();
			}
		}
		else
		{
			Menus.set_screen(ScreenType.Main);
			
			GameHelper.wait_to_call(this, () =>
			{
				MonoBehaviourSingleton<MiniGameManager>.Instance.activate_mini_game("SlotMachine");
			}, 0f);
		}
	}
	
	bool ICallbackRegistry.call(string name, int index, GameObject game_object)
	{
		return m_callbacks.call(name, index, game_object);
	}
	
	void ICallbackRegistry.register_callback(string name, CallbackRegistryDelegate callback)
	{
		m_callbacks.register_callback(name, callback);
	}
}
