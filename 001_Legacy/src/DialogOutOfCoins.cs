/*
 * Drives an out-of-coins dialog whose two buttons reach this code by name through the callback
 * registry. The free button routes the player to an offer wall, and the buy button closes the
 * dialog and opens the shop. While the dialog is shown, it listens for added coins and closes
 * itself when a positive amount arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogOutOfCoins : MonoBehaviour, IDialogCallbacks, ICallbackRegistry
{
    private CallbackRegistry m_callbacks = new CallbackRegistry();

    void IDialogCallbacks.on_enable()
    {

    }

    void IDialogCallbacks.on_disable()
    {

    }

    /// <summary>
    /// Paired with the removal in on_hidden, so coin events close the dialog only while it is on
    /// screen.
    /// </summary>
    void IDialogCallbacks.on_shown()
    {
        CoinManager.on_coins_added_event += on_coins_added_listener;
    }

    void IDialogCallbacks.on_hidden()
    {
        CoinManager.on_coins_added_event -= on_coins_added_listener;
    }

    bool ICallbackRegistry.call(string name, int index, GameObject game_object)
    {
        return m_callbacks.call(name, index, game_object);
    }

    void ICallbackRegistry.register_callback(string name, CallbackRegistryDelegate callback)
    {
        m_callbacks.register_callback(name, callback);
    }

    void IDialogCallbacks.on_parameters(Dictionary<DialogParamType, object> param_list)
    {

    }

    void IDialogCallbacks.on_create()
    {

    }

    void IDialogCallbacks.on_destroy()
    {

    }

    void IDialogCallbacks.on_showing()
    {

    }

    void IDialogCallbacks.on_covering()
    {

    }

    void IDialogCallbacks.on_covered()
    {

    }

    void IDialogCallbacks.on_uncovering()
    {

    }

    void IDialogCallbacks.on_uncovered()
    {

    }

    void IDialogCallbacks.on_hiding()
    {

    }

    private void Awake()
    {
        // The dialog's buttons pass these strings to ICallbackRegistry.call to reach the handlers
        // below.
        m_callbacks.register_callback("OnFreeButtonClicked", free_button_clicked);
        m_callbacks.register_callback("OnBuyButtonClicked", buy_button_clicked);
    }

    private void on_coins_added_listener(int amount, int delta, PlayerResourceChangeSource source)
    {
        // Only a positive amount closes the dialog.
        if (amount > 0)
        {
            close_dialog();
        }
    }

    /// <summary>
    /// Leaves the dialog open; it closes through on_coins_added_listener once coins are actually
    /// added.
    /// </summary>
    private void free_button_clicked(int index, GameObject button)
    {
        MonoBehaviourSingleton<IncentiveManager>.Instance.set_current_incentive(IncentiveRewardType.PrimaryCurrency, null);
        MonoBehaviourSingleton<OfferWallManagerCoinDozer>.Instance.show_offerwall(OfferWallPlacement.OutOfCurrencyFreeCoins);
    }

    private void buy_button_clicked(int index, GameObject button)
    {
        close_dialog();
        DialogShop.open_shop("OutOfCoinsDialog");
    }

    /// <summary>
    /// Closes through DialogManager using the DialogBase found for this object, and does nothing
    /// when none is found.
    /// </summary>
    private void close_dialog()
    {
        DialogBase dialog = DialogBase.find_dialog_base(gameObject);
        if (dialog != null)
        {
            MonoBehaviourSingleton<DialogManager>.Instance.close(dialog.gameObject);
        }
    }
}
