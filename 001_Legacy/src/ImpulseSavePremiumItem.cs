/*
 * Impulse save boost: remembers one guttered item so the player can buy it back, and apply_effects
 * respawns it at the machine's impulse-save transform. Guttered puzzles and prizes fill the static
 * ItemToSave; a puzzle takes priority over a prize and locks the slot until reset. The slot is
 * frozen while AllowNewItemsToBeSaved is false, which ImpulseSaveDialog sets while it is enabled.
 * Dismissing the impulse-save button clears the slot unless a press already opened its dialog.
 * Nothing is subscribed when the feature is switched off.
 */
using System;
using UnityEngine;

public class ImpulseSavePremiumItem : PremiumItem
{
    public const string IDENTIFIER = "ImpulseSave";
    private const string IMPULSE_SAVE_TRANSFORM = "ImpulseSaveTransform";

    public static event Action<string, string> on_impulse_save_premium_event;

    /// <summary>
    /// Shared by all instances and read by ImpulseSaveDialog; null or empty means nothing is
    /// waiting to be saved.
    /// </summary>
    public static ItemCollectableID ItemToSave { get; private set; }

    public static bool AllowNewItemsToBeSaved { get; set; }

    /// <summary>
    /// Set once a puzzle is stored; after that, no later gutter replaces it until reset_saved_item.
    /// </summary>
    private bool m_puzzle_saved;
    private bool m_dialog_open;

    public override void init()
    {
        if (!ABVariables.IsImpulseSaveEnabled)
        {
            return;
        }
        AllowNewItemsToBeSaved = true;

        Singleton<ItemCollector>.Instance.on_item_guttered_event += on_item_guttered_listener;

        CollectionsManager.on_prize_guttered_event += on_prize_guttered_listener;

        BonusItemSlideInButtonsManager.on_bonus_button_dismissed += on_button_dismissed;
        BonusItemSlideInButtonsManager.on_button_pressed_event += on_bonus_dialog_open;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Singleton<ItemCollector>.Instance.on_item_guttered_event -= on_item_guttered_listener;
        CollectionsManager.on_prize_guttered_event -= on_prize_guttered_listener;
        BonusItemSlideInButtonsManager.on_bonus_button_dismissed -= on_button_dismissed;
        BonusItemSlideInButtonsManager.on_button_pressed_event -= on_bonus_dialog_open;
    }

    public override int PremiumCurrencyBaseCost { get { return ABVariables.PREMIUM_CURRENCY_COST_IMPULSE_SAVE.Value; } }

    public override void apply_effects()
    {
        if (!MachineProxy.HasCurrentMachine)
        {
            return;
        }

        if (ItemToSave == null)
        {
            return;
        }

        // If the item cannot be recreated, the saved item is kept and nothing is spawned.
        ItemCollectable item = Singleton<ItemCollector>.Instance.create_item(ItemToSave, false);
        if (item == null)
        {
            return;
        }

        MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(item);
        Transform impulse_save_transform = MachineProxy.CurrentMachine.get_named_transform(IMPULSE_SAVE_TRANSFORM);
        item.transform.position = impulse_save_transform.position;

        // Only prizes get the sparkle effect and trinket physics adjustment, and only this path
        // raises the activation count.
        if (ItemToSave.SystemID == "Prize")
        {
            GameObject trinket = (item as ItemTypePrize).gameObject;
            GameObject prize_sparkle_fx = Utility.instantiate_child_to_parent(MonoBehaviourSingleton<CollectionsManager>.Instance.PREFAB_FX_NEW_PRIZE_SPARKLE, trinket, false);
            MonoBehaviourSingleton<CollectionsManager>.Instance.adjust_trinket_properties(item as ItemTypePrize, prize_sparkle_fx, trinket.GetComponent<Rigidbody>().mass, trinket.GetComponent<Rigidbody>().drag);
            ActivationsLifetime += 1;
        }
        Activator.activate_all_activators(item, Activator.TriggerType.OnSpawn);
        if (on_impulse_save_premium_event != null)
        {
            on_impulse_save_premium_event(item.SystemId, item.MetricsId);
        }
        // Clears the slot after a spawn, so a second call finds ItemToSave null and does nothing.
        reset_saved_item();
    }

    private void on_item_guttered_listener(ItemCollectable item)
    {
        if (m_puzzle_saved || !AllowNewItemsToBeSaved)
        {
            return;
        }
        if (item.SystemId == "Puzzle")
        {
            // A puzzle may overwrite a stored prize but not another puzzle; e.g. a prize followed
            // by a puzzle keeps the puzzle.
            if (ItemToSave == null || ItemToSave.IsEmpty || ItemToSave.SystemID == "Prize")
            {
                ItemToSave = item.ItemCollectableID;
                m_puzzle_saved = true;
            }
        }
    }

    private void on_prize_guttered_listener(ItemCollectable item)
    {
        if (m_puzzle_saved || !AllowNewItemsToBeSaved)
        {
            return;
        }
        // A prize fills only an empty slot, so the first guttered prize is kept.
        if (ItemToSave == null || ItemToSave.IsEmpty)
        {
            ItemToSave = item.ItemCollectableID;
        }
    }

    private void on_button_dismissed(string button_name)
    {
        // Once the button has been pressed, the dialog's close button or the purchase resets the
        // slot instead.
        if (!m_dialog_open && button_name == Identifier)
        {
            reset_saved_item();
        }
    }

    private void on_bonus_dialog_open(string button_name, bool comfirmation)
    {
        if (button_name == Identifier)
        {
            m_dialog_open = true;
        }
    }

    public void reset_saved_item()
    {
        ItemToSave = null;
        m_puzzle_saved = false;
        m_dialog_open = false;
    }

    protected override void update_cost()
    {
       
    }
}
