using System;
using UnityEngine;

/**
Tracks information relating to one particular seasonal prize collectable and the collection of them.
 */
public class SeasonalPrizeManager : MonoBehaviourSingleton<SeasonalPrizeManager>
{
    // Constants
    // The identifier used when registering with the ItemInterface class.
    public const string ITEM_SYSTEM_IDENTIFIER = "SeasonalPrize";

    /// <summary>
    /// Used only when the machine has no transform named "TrinketSpawnTransform".
    /// </summary>
    private static readonly Vector3 DEFAULT_SPAWN_POSITION = new Vector3(0.1865917f, 0.2784545f, -1.350929f);

    /// <summary>
    /// Raised after the prize is destroyed; handlers get the destroyed component, so they should
    /// read its data and not its GameObject.
    /// </summary>
    public static event Action<ItemCollectable> on_seasonal_prize_collected_event;               // Seasonal prize was collected, includes the prize item.
    /// <summary>
    /// Guttered and spawned events pass the prize's MetricsId rather than the item itself.
    /// </summary>
    public static event Action<string> on_seasonal_prize_guttered_event;                        // Seasonal prize was guttered, includes prize progress id.
    public static event Action<string> on_seasonal_prize_spawned_event;                         // Seasonal prize was spawned, includes prize progress id.

    /// <summary>
    /// Registers the handlers with the item collector under SystemType.SeasonalPrize; calling it
    /// twice would register a second interface.
    /// </summary>
    public void init()
    {
        // Register the SeasonalPrize with the item collector.
        ItemInterface item_interface = new ItemInterface();
        item_interface.on_item_collected_event += MonoBehaviourSingleton<SeasonalPrizeManager>.Instance.collect_item;
        item_interface.on_item_guttered_event += MonoBehaviourSingleton<SeasonalPrizeManager>.Instance.gutter_item;
        item_interface.on_item_discarded_event += MonoBehaviourSingleton<SeasonalPrizeManager>.Instance.discard_item;
        item_interface.on_item_created_event += MonoBehaviourSingleton<SeasonalPrizeManager>.Instance.create_item;
        // Delisting goes straight to ItemStorage, without destroying the object or raising any
        // event.
        item_interface.on_item_delist_event += MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable;
        Singleton<ItemCollector>.Instance.add_interface(ItemInterface.SystemType.SeasonalPrize, item_interface);
    }

    // Called when we collect the seasonal prize, which moves it into the machine.
    public void collect_item(ItemCollectable item)
    {
        // Ignore if we don't have a valid item.
        if (item == null)
        {
            return;
        }

        // Basically, do the same things that get done when the item hits the gutter.
        Activator.activate_all_activators(item, Activator.TriggerType.OnCollection);
        // Removed from storage before Destroy, so CollectablesOnField never lists an item that is
        // being destroyed.
        MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(item);
        // Destroy is deferred to the end of the frame, so the item stays readable for the event
        // below.
        UnityEngine.Object.Destroy(item.gameObject);

        if (on_seasonal_prize_collected_event != null)
        {
            on_seasonal_prize_collected_event(item);
        }
    }

    // Called when we gutter the seasonal pirze, we basically discard it.
    public void gutter_item(ItemCollectable item)
    {
        // Ignore if we don't have a valid item
        if (item == null)
        {
            return;
        }

        // Do common gutter actions.
        Activator.activate_all_activators(item, Activator.TriggerType.OnGutter);
        // Same order as collection: activators first, while the item is still stored and alive.
        MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(item);
        UnityEngine.Object.Destroy(item.gameObject);

        if (on_seasonal_prize_guttered_event != null)
        {
            on_seasonal_prize_guttered_event(item.MetricsId);
        }
    }

    /// <summary>
    /// Returns the ItemCollectable on the prefab asset itself, not an instance; null if the group
    /// has no content or no prize prefab.
    /// </summary>
    private ItemCollectable get_seasonal_prize_prefab(string group_id)
    {
        // Get the template reference (prefab) from the seasonal content manager.
        SeasonalContentBase seasonal_content = MonoBehaviourSingleton<SeasonalContentManager>.Instance.get_seasonal_content(group_id);

        // No seasonal content, get out.
        if (seasonal_content == null)
        {
            return null;
        }

        // Get underlying prefab seasonal content object.
        GameObject go_prefab = seasonal_content.SeasonalPrize;
        if (go_prefab == null)
        {
            return null;
        }

        return go_prefab.GetComponent<ItemCollectable>();
    }

    /// <summary>
    /// Returns a new scene instance, or the prefab itself when display_only is true; item_id is not
    /// used in picking the prefab.
    /// </summary>
    public ItemCollectable create_item(string group_id, string item_id, bool display_only = false)
    {
        // No current machine, get out.
        if (!MachineProxy.HasCurrentMachine)
        {
            return null;
        }

        // Get the template reference (prefab) from the seasonal content manager.
        ItemCollectable seasonal_prize = get_seasonal_prize_prefab(group_id);
        if (seasonal_prize == null)
        {
            return null;
        }

        // When this is display only, return the template object, don't spawn anything.
        if (display_only)
        {
            // Callers must not destroy or change this object, because it is the shared prefab.
            return seasonal_prize;
        }

        // Find the transform where the item needs to be spawned.
        Transform spawn_transform = MachineProxy.CurrentMachine.get_named_transform("TrinketSpawnTransform");

        // If we found the transform, use its values.
        Vector3 spawn_pos = (spawn_transform != null) ? spawn_transform.position : DEFAULT_SPAWN_POSITION;
        // Keeps the prefab's own rotation; the spawn transform supplies only the position.
        Quaternion spawn_rotation = seasonal_prize.gameObject.transform.rotation;

        // Instantiate our seasonal prize.
        GameObject instantiatedObject = UnityEngine.Object.Instantiate(seasonal_prize.gameObject, spawn_pos, spawn_rotation);
        return instantiatedObject.GetComponent<ItemCollectable>();
    }

    /// <summary>
    /// Only destroys the object; no activators run, no event is raised, and ItemStorage is not
    /// updated.
    /// </summary>
    public void discard_item(ItemCollectable item)
    {
        // Ignore if we don't have a valid item
        if (item == null)
        {
            return;
        }

        UnityEngine.Object.Destroy(item.gameObject);
    }

    /// <summary>
    /// Unlike get_seasonal_prize_prefab, this looks up the active seasonal content instead of a
    /// group by id.
    /// </summary>
    public ItemCollectable get_active_seasonal_prize_prefab()
    {
        SeasonalContentBase seasonal_content = MonoBehaviourSingleton<SeasonalContentManager>.Instance.get_active_seasonal_content();
        if (seasonal_content != null && seasonal_content.SeasonalPrize != null)
        {
            return seasonal_content.SeasonalPrize.GetComponent<ItemCollectable>();
        }

        return null;
    }

    // Tells the item storage to create the active seasonal prize on the field if seasonal content is unlocked.
    public void spawn_seasonal_prize()
    {
        // Spawns nothing when there is no active content or it has no prize prefab.
        ItemCollectable seasonal_prize = get_active_seasonal_prize_prefab();
        if (seasonal_prize != null)
        {
            spawn_seasonal_prize(seasonal_prize);
        }
    }

    public void spawn_seasonal_prize(string group_id)
    {
        ItemCollectable seasonal_prize = get_seasonal_prize_prefab(group_id);
        if (seasonal_prize != null)
        {
            spawn_seasonal_prize(seasonal_prize);
        }
    }

    // Returns true if seasonal prize is on field
    public bool SeasonalPrizeOnField
    {
        get
        {
            // A linear scan; true if any field item has the seasonal system id, so several prizes
            // may be on the field.
            foreach (ItemCollectable item in MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField)
            {
                if (item.SystemId == ITEM_SYSTEM_IDENTIFIER)
                {
                    return true;
                }
            }
            return false;
        }
    }

    // Tells the item storage to create a seasonal prize on the field if seasonal content is unlocked.
    public void spawn_seasonal_prize(ItemCollectable seasonal_prize)
    {
        // No current machine, get out.
        if (!MachineProxy.HasCurrentMachine)
        {
            return;
        }

        // No unlocked events, get out.
        if (!MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsUnlocked)
        {
            return;
        }

        // Spawn the prize.
        ItemCollectable item = create_item(seasonal_prize.GroupId, seasonal_prize.ItemId);
        if (item == null)
        {
            return;
        }

        // Add the item collectable to the item storage, which updates the field
        MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(item);
        Activator.activate_all_activators(item, Activator.TriggerType.OnSpawn);

        if (on_seasonal_prize_spawned_event != null)
        {
            on_seasonal_prize_spawned_event(item.MetricsId);
        }
    }

    // MONOBEHAVIOR ---

    // Initialize the singleton instance.
    private void Awake()
    {
        MonoBehaviourSingleton<SeasonalPrizeManager>.Instance = this;
    }
}
