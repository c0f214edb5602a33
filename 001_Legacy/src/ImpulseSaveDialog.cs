/*
 * Dialog for buying back a guttered item: on Awake it registers its two button callbacks,
 * publishes the impulse-save cost and shows the pending item on a rotating display. While the
 * dialog is enabled, new guttered items cannot replace the saved one. Confirm buys the item
 * through BonusItemsManager and, on success, raises on_dialog_resolved_event and closes. Close
 * clears the saved item, raises the same event and closes.
 */
using System;
using UnityEngine;

public class ImpulseSaveDialog : MonoBehaviour
{
    [SerializeField]
    private RotatingObject m_rotating_object_component;

    public static event Action on_dialog_resolved_event;

    private ImpulseSavePremiumItem m_impulse_save_premium_item;

    private void Awake()
    {
        DefaultCallbackRegistry.Instance.register_callback("ImpulseSave.on_confirm_button_clicked_receiver", on_confirm_button_clicked_receiver);
        DefaultCallbackRegistry.Instance.register_callback("ImpulseSave.on_close_button_clicked_receiver", on_close_button_clicked_receiver);
        m_impulse_save_premium_item = MonoBehaviourSingleton<BonusItemsManager>.Instance.get_item("ImpulseSave") as ImpulseSavePremiumItem;
        NamedValueRegistry.Root.set_int("ImpulseSave.Cost", m_impulse_save_premium_item.PremiumCurrencyCost);

        m_rotating_object_component.create_display_object(ImpulseSavePremiumItem.ItemToSave);
    }

    private void OnEnable()
    {
        ImpulseSavePremiumItem.AllowNewItemsToBeSaved = false;
    }

    private void OnDisable()
    {
        ImpulseSavePremiumItem.AllowNewItemsToBeSaved = true;
    }

    private void on_confirm_button_clicked_receiver(int index, GameObject button)
    {
        // With nothing left to save, the dialog closes without a purchase and without raising the
        // resolved event.
        if (ImpulseSavePremiumItem.ItemToSave == null || ImpulseSavePremiumItem.ItemToSave.IsEmpty)
        {
            MonoBehaviourSingleton<DialogManager>.Instance.close(gameObject);
        }
        else if (MonoBehaviourSingleton<BonusItemsManager>.Instance.purchase_item("ImpulseSave", "ImpulseSave"))
        {
            if (on_dialog_resolved_event != null)
            {
                on_dialog_resolved_event();
            }
            MonoBehaviourSingleton<DialogManager>.Instance.close(gameObject);
        }
        else
        {
            PremiumItem item = MonoBehaviourSingleton<BonusItemsManager>.Instance.get_item("ImpulseSave");
            // On a failed purchase the dialog is not closed and no resolved event is raised.
            MonoBehaviourSingleton<NotEnoughCurrencyDialogManager>.Instance.open_not_enough_currency_dialog(NotEnoughCurrencyDialogManager.CurrencyType.Premium, "ImpulseSave", item.PremiumCurrencyCost, true);
        }
    }

    private void on_close_button_clicked_receiver(int index, GameObject button)
    {
        if (m_impulse_save_premium_item != null)
        {
            m_impulse_save_premium_item.reset_saved_item();
        }

        if (on_dialog_resolved_event != null)
        {
            on_dialog_resolved_event();
        }
        MonoBehaviourSingleton<DialogManager>.Instance.close(gameObject);
    }
}
