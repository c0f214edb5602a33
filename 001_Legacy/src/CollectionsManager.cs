/*
 * Manages prize items for the current machine. It keeps one list of prize prefabs for each
 * combination of prize line type and rarity, filled from child Collection components. It picks
 * from those lists to spawn prizes, and it settles each spawned prize as collected, guttered or
 * discarded. init must run once before any other call: it gathers the collections, creates the
 * empty lists and subscribes to machine and level changes, which refill the lists. Spawns go
 * through spawn_random_prize or spawn_specific_prize into spawn_trinket_from_prefab. A
 * forced-prize queue, shared by get_random_prize, the queue methods and the machine-set handler,
 * takes priority over the random pick whenever a queued prefab is currently available.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Diagnostics;

public class CollectionsManager : MonoBehaviourSingleton<CollectionsManager>
{
    public class PrizeIndexData
    {
        public string m_collection_name;
        public int m_item_index;
    }

    /// <summary>
    /// Raised once for each spawned prize with its MetricsId, the spawn type and its FTUE index,
    /// which is -1 unless the prize came from the FTUE path.
    /// </summary>
    public static event Action<string,PrizeSpawnType,int> on_prize_spawned_event = null;
    /// <summary>
    /// Raised from prize_received after a collected prize has been removed from play and counted in
    /// its collection.
    /// </summary>
    public static event Action on_trinket_received_event = null;
    /// <summary>
    /// Raised before the prize is removed, so listeners still see a live object; the int is the XP
    /// about to be granted and the bool tells whether the prize was rescued from the gutter.
    /// </summary>
    public static event Action<ItemCollectable,int,bool> on_prize_collected_event = null;
    /// <summary>
    /// Raised only for a guttered prize that was not rescued by the gutter-save bonus, just before
    /// it is destroyed.
    /// </summary>
    public static event Action<ItemCollectable> on_prize_guttered_event = null;

    public enum RandomPrizeType
    {
        NormalOnly,
        RareOnly,
        NormalAndRare
    }

    //prize spawn types
    public enum PrizeSpawnType
    {
        /// <summary>
        /// The ToString of these values is written to the automation log by
        /// spawn_trinket_from_prefab, so renaming a member changes that log output.
        /// </summary>
        Normal                             = 0,
        GiantCoinPrizeLineBonus            = 1,
        Debug                              = 2,
        BonusItemPrizeBox                  = 3,
        RewardPrizeSpawn                   = 4,
        FeaturedNewPrizeLine               = 5,
        FTUE                               = 6,
        FullMoonTransform                  = 7,
        FullMoonTransformRevert            = 8,
        FullMoonTransformNearMiss          = 9,
        ScratchOffReward                  = 10,
        SpinWheel                         = 11,
        DailyQuestReward                  = 12,
        RewardedChest                     = 13,
    }

    //prize object ids
    [SerializeField]
    public GameObject PREFAB_FX_NEW_PRIZE_SPARKLE = null;

    /// <summary>
    /// Compared with ItemCollectable.SystemId to reject items from other systems, and used as the
    /// key for counting prizes in ItemStorage.
    /// </summary>
    public const string ITEM_SYSTEM_IDENTIFIER = "Prize";

    /// <summary>
    /// Base XP for each collected prize before any XpBonus is added in process_prize_collected.
    /// </summary>
    private const int PRIZE_COLLECTION_XP = 5;

    private const string PRIZE_GAMEOBJECT_TAG = "Trinket";
    /// <summary>
    /// Save key holding 1 once any prize has spawned; read in setup and written by
    /// track_if_has_spawned_first_prize.
    /// </summary>
    private const string HAS_SPAWNED_A_PRIZE_SAVE_KEY = "got_prize_once";

    //the prize always needs some more Z velocity for balanced play. This value is what applied, then scaled with GameSpeed
    private const float PRIZE_VELOCITY_Z_ADJUST = -1.15f;

    //prize mass does not scale with game speed. set client-side.
    private const float PRIZE_RIGIDBODY_MASS = 0.05f;
    //makes prize not bounce off the sides, otherwise it's too slidey.
    private const float PRIZE_RIGIDBODY_DRAG = 0.05f;

    /// <summary>
    /// Turns the giant-coin Y offset into a Z offset pointing the other way: an offset of 0.16
    /// moves Z by -0.12.
    /// </summary>
    private const float PRIZE_BONUS_SPAWN_DISTANCE_Z_MULTIPLIER = -1f * 0.75f;
    /// <summary>
    /// Added mass per unlocked bonus when a prize has AdjustDrag set; with 3 bonuses the extra mass
    /// is 0.3.
    /// </summary>
    private const float PRIZE_MASS_BONUS_MULTIPLIER = 0.1f;
    /// <summary>
    /// Added drag per unlocked bonus when a prize has AdjustDrag set; with 3 bonuses the extra drag
    /// is 1.5.
    /// </summary>
    private const float PRIZE_DRAG_BONUS_MULTIPLIER = 0.5f;

    /// <summary>
    /// New spawns get an X position drawn uniformly from -0.03 to 0.03, replacing the spawn
    /// transform's X.
    /// </summary>
    private const float PRIZE_SPAWN_POSITION_X_RANGE = 0.03f;
    /// <summary>
    /// Scaled by the BonusSystem giant-coin distance multiplier to lift giant-coin prize spawns
    /// away from the coin.
    /// </summary>
    private const float GIANT_COIN_SPAWN_POSITION_YZ_OFFSET_BASE = 0.08f;
    /// <summary>
    /// Spawned prizes are turned a random amount between -45 and 45 degrees about the world up
    /// axis.
    /// </summary>
    private const float PRIZE_RANDOM_ROTATE_RANGE = 45.0f;

    /// <summary>
    /// Filled in init from child components; every method that loops over it needs init to have run
    /// first, or it hits a null array.
    /// </summary>
    private Collection[] m_collections = null;
    /// <summary>
    /// Number of PrizeLineType enum values, set in setup.
    /// </summary>
    public int NumPrizeLineTypes
    {
        get;
        private set;
    }
    /// <summary>
    /// Number of Rarity enum values, set in setup.
    /// </summary>
    public int NumPrizeRarities
    {
        get;
        private set;
    }

    /// <summary>
    /// Used by get_random_prize when the caller passes no line types.
    /// </summary>
    public static readonly PrizeLineType DEFAULT_RANDOM_PRIZE_TYPES = PrizeLineType.Prize;
    /// <summary>
    /// Used by get_random_prize when the caller passes no rarities.
    /// </summary>
    public static readonly Rarity DEFAULT_RANDOM_PRIZE_RARITIES = Rarity.Common | Rarity.Uncommon | Rarity.Rare | Rarity.SuperRare;
    
    /// <summary>
    /// Masks used by convert_type_rarity_int_to_string to split a combined key into its type and
    /// rarity parts.
    /// </summary>
    public static readonly PrizeLineType ALL_PRIZE_TYPES = PrizeLineType.Prize | PrizeLineType.Treasure;
    public static readonly Rarity ALL_PRIZE_RARITIES = Rarity.Common | Rarity.Uncommon | Rarity.Rare | Rarity.SuperRare;

    /// <summary>
    /// Each key is a PrizeLineType value ORed with a Rarity value, such as Prize|Common, and holds
    /// the prefabs from unlocked, available collections of that line type and rarity.
    /// </summary>
    private Dictionary<int, List<ItemTypePrize>> m_prizes = new Dictionary<int, List<ItemTypePrize>>();

    //boundary for get rid of out of bounds trinkets
    public static readonly Vector3 OUT_OF_BOUNDS_MIN_POINT = new Vector3(-1.3f, -1.1f, -4.5f);
    /// <summary>
    /// destroy_if_out_of_bounds removes a prize whose position lies outside the box between these
    /// two corners on any axis.
    /// </summary>
    public static readonly Vector3 OUT_OF_BOUNDS_MAX_POINT = new Vector3(1.3f, 1.5f, 1.6f);
    /// <summary>
    /// Fallback spawn position for create_item when the machine has no named spawn transform.
    /// </summary>
    private static readonly Vector3 DEFAULT_SPAWN_POSITION = new Vector3(0.1865917f, 0.2784545f, -1.350929f);
    /// <summary>
    /// Base limit on prizes in play, multiplied by the timed boost factor in
    /// spawn_random_prize_within_limits.
    /// </summary>
    private const int MAX_PRIZES_IN_PLAY = 2;
    /// <summary>
    /// Sums over every collection, available or not, and throws if init has not filled
    /// m_collections.
    /// </summary>
    public int TotalNumCollectedPrizes
    {
        get
        {
            int total_collected = 0;
            foreach (Collection collection in m_collections)
            {
                total_collected += collection.NumCollectedPrizes;
            }
            return total_collected;
        }
    }
    /// <summary>
    /// Sum of each collection's Tier across all collections.
    /// </summary>
    public int TotalTiersCompleted
    {
        get
        {
            int total_tiers = 0;
            foreach (Collection collection in m_collections)
            {
                total_tiers += collection.Tier;
            }
            return total_tiers;
        }
    }
    public Collection[] Collections
    {
        get
        {
            return m_collections;
        }
    }
    /// <summary>
    /// Builds a new filtered array on each read, so a caller that reads it more than once should
    /// cache the result.
    /// </summary>
    public Collection[] AvailableCollections
    {
        get
        {
            return Collections.Where(x => x.IsAvailable).ToArray();
        }
    }

    /// <summary>
    /// Unlock levels of collections; on_level_change_listener refreshes the prize lists only when
    /// the new level exactly matches one of these. The list may hold duplicates.
    /// </summary>
    private List<int> m_refresh_collection_levels = new List<int>();
    /// <summary>
    /// Loaded from save in setup, so it stays true across sessions once any prize has spawned.
    /// </summary>
    private bool m_has_spawned_a_prize;
    public bool HasSpawnedBefore
    {
        get
        {
            return m_has_spawned_a_prize;
        }
    }
    /// <summary>
    /// Fetched in setup; its max-prizes factor scales the cap in spawn_random_prize_within_limits.
    /// </summary>
    private TimedBoostBonusMode m_timed_boost_bonus_mode;

    /// <summary>
    /// Prefabs that get_random_prize returns ahead of a random pick, taking the first entry that is
    /// currently available. It is cleared whenever a new machine is set.
    /// </summary>
    private List<ItemTypePrize> m_pending_forced_prize_spawns = new List<ItemTypePrize>();
    public int NumPendingForcedSpawns => m_pending_forced_prize_spawns.Count;

    /// <summary>
    /// Sets the singleton instance as soon as the component wakes, so other objects can reach it
    /// before init runs.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Gathers the collections, subscribes to machine and level events and runs setup. The prize
    /// lists stay empty until refresh_prize_collection runs, which happens on the next machine set.
    /// </summary>
    public void init()
    {
        StopwatchHelper.Start(string.Empty);

        m_collections = GetComponentsInChildren<Collection>();

        MachineProxy.on_post_machine_set_event += on_post_machine_set_listener;
        Progression.on_level_change_event += on_level_change_listener;

        setup();

        StopwatchHelper.Stop(string.Empty);
    }

    //grabs the collections and sets up lists to hold the collections
    private void setup()
    {
        // Each collection is initialised before its UnlockLevel is read; collections with
        // UnlockLevel 0 or less never trigger a level-based refresh.
        for (int i = 0; i < m_collections.Length; ++i)
        {
            m_collections[i].init();

            if (m_collections[i].UnlockLevel > 0)
                m_refresh_collection_levels.Add(m_collections[i].UnlockLevel);
        }

        PrizeLineType[] prize_types = (PrizeLineType[])Enum.GetValues(typeof(PrizeLineType));
        Rarity[] prize_rarities = (Rarity[])Enum.GetValues(typeof(Rarity));

        this.NumPrizeLineTypes = prize_types.Length;
        this.NumPrizeRarities = prize_rarities.Length;

        // Creates an empty list for every type and rarity pair, so refresh_prize_collection can
        // index any of these keys without a missing-key exception.
        for (int i = 0; i < NumPrizeLineTypes; ++i)
        {
            for (int j = 0; j < NumPrizeRarities; ++j)
            {
                this.m_prizes[(int)prize_types[i] | (int)prize_rarities[j]] = new List<ItemTypePrize>();
            }
        }

        m_timed_boost_bonus_mode = BoostManager.get<TimedBoostBonusMode>();
        // Any saved value other than 1, including a missing key, which reads as 0, counts as never
        // spawned.
        m_has_spawned_a_prize = SaveSystemHelper.get_int(HAS_SPAWNED_A_PRIZE_SAVE_KEY, 0) == 1;
    }

    //rebuilds m_prizes, which holds a list for each type of Line and rarity combo
    public void refresh_prize_collection()
    {
        // clear out the existing list
        // clearing the list instead of making a new empty one hopefully allows for any in-transit members of the list to be properly self-destructing
        int[] keys = this.m_prizes.Keys.ToArray();
        for (int k = 0; k < keys.Length; ++k)
        {
            this.m_prizes[keys[k]].Clear();
        }

        int current_level = MonoBehaviourSingleton<Progression>.Instance.CurrentLevel;
        for (int i = 0; i < m_collections.Length; ++i)
        {
            Collection collection = m_collections[i];
            // Collections whose unlock level the player has reached are unlocked here, before the
            // availability and lock checks that follow.
            if ((0 < collection.UnlockLevel) && (collection.UnlockLevel <= current_level))
            {
                collection.unlock_collection(3);
            }
            if (false == collection.IsAvailable)
            {
                continue;
            }
            if (collection.IsLocked)
            {
                continue;
            }

            // Each prefab goes into the list for its collection's line type combined with the
            // prefab's own rarity, so a collection can feed several lists.
            for (int j = 0; j < collection.ItemPrefabs.Length; ++j)
            {
                ItemTypePrize item = collection.ItemPrefabs[j];
                this.m_prizes[(int)collection.PrizeLineType | (int)item.Rarity].Add(item);
            }
        }
    }

    /// <summary>
    /// The forced queue is cleared before the lists are rebuilt, so prizes queued for the previous
    /// machine are never served on the new one.
    /// </summary>
    private void on_post_machine_set_listener(Machine machine)
    {
        this.m_pending_forced_prize_spawns.Clear();
        refresh_prize_collection();
    }

    private void on_level_change_listener(int current_level, int prior_level)
    {
        // Refreshes only when the new level exactly equals a stored unlock level; skipping past a
        // level in one change does not trigger a refresh.
        if (this.m_refresh_collection_levels.Contains(current_level))
        {
            refresh_prize_collection();
        }
    }

    //makes sure all prizes within the list are present
    [Conditional("UNITY_EDITOR")]
    private void validity_checks()
    {
        if (m_collections.Length == 0) 
        {
            UnityEngine.Debug.LogError("m_collections is empty!",this);
        }
        for (int i = 0; i < m_collections.Length;++i)
        {
            //yes this should just log error
            if (m_collections[i] == null)
            {
                UnityEngine.Debug.LogError("m_collections["+i+"] is null!",this);
            }
        }

        if (PREFAB_FX_NEW_PRIZE_SPARKLE == null)
        {
            UnityEngine.Debug.LogError("PREFAB_FX_NEW_PRIZE_SPARKLE not hooked up!",this);
        }
    }

    //identifier is the name of the machine
    public Collection find_collection_by_identifier(string identifier)
    {
        // Returns the first collection whose PrizeLineIdentifier equals the given string, or null
        // when none matches.
        for (int i = 0; i < m_collections.Length; i++)
        {
            if (m_collections[i].PrizeLineIdentifier == identifier)
            {
                return m_collections[i];
            }
        }

        return null;
    }

    //used in the case that multiple bonuses should refer to a single collection
    public Collection find_collection_by_bonus_identifier(string bonus_identifier)
    {
        // Returns the first collection with a matching BonusIdentifier, so several bonuses can
        // share one collection.
        for (int i = 0; i < m_collections.Length; i++)
        {
            if (m_collections[i].BonusIdentifier == bonus_identifier)
            {
                return m_collections[i];
            }
        }

        return null;
    }

    //used to adjust properties, sometimes need to wait first for a frame to be created
    public void adjust_trinket_properties(ItemTypePrize new_trinket, GameObject new_sparkle, float original_mass, float original_drag)
    {
        // Runs on this manager, not on the prize, so the coroutine keeps running if the prize is
        // destroyed; the null checks inside handle that case.
        StartCoroutine(adjust_trinket_properties_coroutine(new_trinket, new_sparkle, original_mass, original_drag));
    }

    private IEnumerator adjust_trinket_properties_coroutine(ItemTypePrize new_trinket, GameObject new_sparkle, float original_mass, float original_drag)
    {
        if (new_trinket == null)
        {
            yield break;
        }

        float bonus_mass = 0f;
        float bonus_drag = 0f;
        // Bonus mass and drag apply only to prizes with AdjustDrag set and scale with the number
        // of bonuses unlocked; other prizes go back to exactly their prefab mass and drag.
        if (new_trinket.AdjustDrag)
        {
            bonus_mass = MonoBehaviourSingleton<BonusSystem>.Instance.NumBonusesUnlocked * PRIZE_MASS_BONUS_MULTIPLIER;
            bonus_drag = MonoBehaviourSingleton<BonusSystem>.Instance.NumBonusesUnlocked * PRIZE_DRAG_BONUS_MULTIPLIER;
        }

        Rigidbody new_trinket_rigid_body = new_trinket.GetComponent<Rigidbody>();
        // With an ActivatorDrag component, the restored mass and drag apply at once and the wait
        // only delays stopping the sparkle; without one, the values apply after the wait.
        if (new_trinket.GetComponent<ActivatorDrag>() != null)
        {
            new_trinket_rigid_body.mass = original_mass + bonus_mass;
            new_trinket_rigid_body.drag = original_drag + bonus_drag;
            // The wait length in seconds is GameSpeed.Speed.
            yield return new WaitForSeconds(GameSpeed.Speed);
        }
        else
        {
            //wait one frame before checking for activator drag
            yield return new WaitForSeconds(GameSpeed.Speed);
            // The prize may have been destroyed during the wait, for example collected or
            // guttered, so the coroutine stops before touching its Rigidbody.
            if (new_trinket == null)
            {
                //this can sometimes happen, if the coin is gone, stop. This should also fix the random "missing reference to gameObject destroyed" errors.
                yield break;
            }
            new_trinket_rigid_body.mass = original_mass + bonus_mass;
            new_trinket_rigid_body.drag = original_drag + bonus_drag;
        }

        // The sparkle is stopped, not destroyed, after the wait.
        if (new_sparkle != null)
        {
            new_sparkle.GetComponent<ParticleSystem>().Stop();
        }
        yield break;
    }

#region SPAWN AND CREATION

    //Spawn a prefab, set its mass and drag, and adjust its velocity and spawn position
    //DO NOT USE THIS, USE spawn_random_prize in all other cases
    private GameObject 
        spawn_trinket_from_prefab(PrizeSpawnType spawn_type, ItemTypePrize prefab, int ftue_index = -1, bool use_random_spawn_location = false)
    {
        // Instantiates the prefab at the machine's spawn transform; the FTUE index is -1 for every
        // non-FTUE spawn.
        ItemTypePrize new_trinket = create_item(prefab.gameObject, use_random_spawn_location);
        new_trinket.FTUEIndex = ftue_index;

        // Registering with ItemStorage is what counts the prize toward the in-play limit checked
        // by spawn_random_prize_within_limits.
        MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(new_trinket);

        GameObject new_trinket_gameobject = new_trinket.gameObject;

        Rigidbody new_trinket_rigid_body = new_trinket_gameobject.GetComponent<Rigidbody>();
        // The prefab's mass and drag are saved before being replaced, so the coroutine can restore
        // them later plus any bonus.
        float original_mass = new_trinket_rigid_body.mass;
        float original_drag = new_trinket_rigid_body.drag;

        // The temporary light mass and drag hold only until adjust_trinket_properties restores the
        // saved values.
        new_trinket_rigid_body.mass = PRIZE_RIGIDBODY_MASS;
        new_trinket_rigid_body.drag = PRIZE_RIGIDBODY_DRAG;

        Vector3 new_velocity = new_trinket_rigid_body.velocity;
        // Only Z is overwritten, with a fixed value; X and Y velocity are left as they were after
        // instantiation.
        new_velocity.z = PRIZE_VELOCITY_Z_ADJUST;
        new_trinket_rigid_body.velocity = new_velocity;

        // Runs after the velocity change, so the prize is rotated and moved with its new velocity
        // already set.
        adjust_trinket_transform(new_trinket_gameobject.transform, spawn_type, use_random_spawn_location);

        GameObject new_prize_sparkle = Utility.instantiate_child_to_parent(PREFAB_FX_NEW_PRIZE_SPARKLE, new_trinket_gameobject);

        track_if_has_spawned_first_prize();

        // Starts the delayed mass and drag restore and the sparkle stop described in the
        // coroutine.
        adjust_trinket_properties(new_trinket, new_prize_sparkle, original_mass, original_drag);
        

        // OnSpawn activators run before the spawn event is raised, so listeners see the prize
        // after its activators have run.
        Activator.activate_all_activators(new_trinket,Activator.TriggerType.OnSpawn);

        if(new_trinket != null && on_prize_spawned_event != null)
        {
            on_prize_spawned_event(new_trinket.MetricsId,spawn_type,new_trinket.FTUEIndex);
        }

        Utility.automation_log_spawn_info(ITEM_SYSTEM_IDENTIFIER,new_trinket.MetricsId,spawn_type.ToString());
        return new_trinket_gameobject;
    }


    public GameObject spawn_random_prize_within_limits(string machine_name, PrizeSpawnType spawn_type = PrizeSpawnType.Normal)
    {
        // The cap is MAX_PRIZES_IN_PLAY times the boost factor; with a factor of 2 a prize spawns
        // only while fewer than 4 prizes are registered.
        var currentPrizeCount = MonoBehaviourSingleton<ItemStorage>.Instance.count_items(ITEM_SYSTEM_IDENTIFIER);
        var maxAllowed = MAX_PRIZES_IN_PLAY * m_timed_boost_bonus_mode.ActiveFactorMaxPrizesOnField;
        if (currentPrizeCount < maxAllowed)
        {
            // The spawn type is passed through unchanged, so Normal spawns here still go through
            // the puzzle and FTUE checks in spawn_random_prize.
            return spawn_random_prize(machine_name, spawn_type, PrizeLineType.Prize | PrizeLineType.Treasure);
        }
        else
        {
            return null;
        }
    }

    //Move the prize to the spawn point, and place it random angle between left and right
    private void adjust_trinket_transform(Transform trinket_transform, PrizeSpawnType spawn_type, bool preserve_position)
    {
        //change angle of trinket to be random so it always falls different ways
        float angle = UnityEngine.Random.Range(-1f * PRIZE_RANDOM_ROTATE_RANGE, PRIZE_RANDOM_ROTATE_RANGE);
        // The rotation is about the world up axis through the prize's own position, so it turns in
        // place without moving.
        Vector3 up_facing = MathHelper.VECTOR3_UP;
        trinket_transform.RotateAround(trinket_transform.position, up_facing, angle);

        // Prize box spawns keep their instantiated position; only the random rotation above
        // applies to them.
        if (spawn_type != PrizeSpawnType.BonusItemPrizeBox)
        {
            Vector3 trinket_spawn_position = trinket_transform.position;
            // X is replaced, not offset: the result is a value between -0.03 and 0.03 whatever the
            // spawn transform's X was.
            trinket_spawn_position.x = UnityEngine.Random.Range(-1f * PRIZE_SPAWN_POSITION_X_RANGE, PRIZE_SPAWN_POSITION_X_RANGE);
            if (spawn_type == PrizeSpawnType.GiantCoinPrizeLineBonus)
            {
                //add more offset so that the prizes don't feel suspicious and spawn directly from the giant coin itself
                float giant_coin_spawn_position_yz_offset = (MonoBehaviourSingleton<BonusSystem>.Instance.GiantCoinRewardPrizeSpawnDistanceMultiplier.Value * GIANT_COIN_SPAWN_POSITION_YZ_OFFSET_BASE);
                trinket_spawn_position.y += giant_coin_spawn_position_yz_offset;
                trinket_spawn_position.z += giant_coin_spawn_position_yz_offset * PRIZE_BONUS_SPAWN_DISTANCE_Z_MULTIPLIER;
            }

            // When the position is preserved, the X jitter and giant-coin offset computed above
            // are discarded.
            if (!preserve_position)
            {
                trinket_transform.position = trinket_spawn_position;
            }
        }
    }

    public bool has_available_prizes_for_specification(PrizeLineType allowed_types,
        Rarity allowed_rarities)
    {
        // A key qualifies only when every bit it has is among the allowed bits; Prize|Common
        // passes for Prize with Common|Rare, while Treasure|Common does not. Unlike
        // get_random_prize, zero masks are not replaced with defaults here.
        int allowed = (int)allowed_types | (int)allowed_rarities;
        int[] keys = this.m_prizes.Keys.ToArray();
        for (int i = 0; i < keys.Length; ++i)
        {
            // Returns true as soon as one qualifying key has a non-empty list, without counting
            // the others.
            if (((keys[i] & allowed) == keys[i]) && !this.m_prizes[keys[i]].is_null_or_empty())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Searches the prefabs of every available collection, including locked ones, and returns the
    /// first prefab with the given ID, or null.
    /// </summary>
    public ItemTypePrize get_specific_prize(ItemCollectableID item_id)
    {
        for (int k = 0; k < m_collections.Length; k++)
        {
            Collection collection = m_collections[k];

            if (false == collection.IsAvailable)
            {
                continue;
            }

            for (int i = 0; i < collection.ItemPrefabs.Length; i++)
            {
                ItemTypePrize item = collection.ItemPrefabs[i];
                if (item.ItemCollectableID == item_id)
                {
                    return item;
                }
            }
        }

        return null;
    }

    // returns a trinket that would be eligible to be spawned in the given machine based on the various limits
    // specified by the limits parameters 
    public ItemTypePrize get_random_prize(string machine_name,
        PrizeLineType allowed_types = PrizeLineType.Prize | PrizeLineType.Treasure,
        Rarity allowed_rarities = 0)
    {
        // A zero type mask would only match keys with no type bits, so it is replaced with the
        // default line types.
        if ((int)allowed_types == 0)
        {
            // if the caller doesn't specify the types of prize they are willing to accept,
            // then default to standard prizes
            allowed_types = DEFAULT_RANDOM_PRIZE_TYPES;
        }

        if ((int)allowed_rarities == 0)
        {
            allowed_rarities = DEFAULT_RANDOM_PRIZE_RARITIES;
        }

        List<ItemTypePrize> available_prizes = new List<ItemTypePrize>();
        // The same subset test as in has_available_prizes_for_specification, collecting every
        // prefab from the qualifying lists.
        int allowed = (int)allowed_types | (int)allowed_rarities;
        int[] keys = this.m_prizes.Keys.ToArray();
        for (int i = 0; i < keys.Length; ++i)
        {
            if ((keys[i] & allowed) == keys[i])
            {
                available_prizes.AddRange(m_prizes[keys[i]]);
            }
        }

        // With no available prize the forced queue is left untouched, so queued entries wait for a
        // later call.
        if (available_prizes.is_null_or_empty())
        {
            //no available prizes, give a null
            return null;
        }
        else if (0 < m_pending_forced_prize_spawns.Count)
        {
            // Takes the first queued prefab that is in the available set; queued prefabs from
            // locked, unavailable or excluded collections stay in the queue.
            var forced_prize = m_pending_forced_prize_spawns.FirstOrDefault(x => available_prizes.Contains(x));
            if (forced_prize != null)
            {
                m_pending_forced_prize_spawns.Remove(forced_prize);
                return forced_prize;
            }
        }

        // Without a matching forced prize, the pick is weighted by the list's random-weighted
        // helper over every qualifying prefab.
        return available_prizes.get_random_weighted_entry();
    }

    public ItemTypePrize get_random_prize_prefab_for_group(string group_id, PrizeSpawnType spawn_type, Rarity rarity = Rarity.Common)
    {
        // Looks only at the first collection with this identifier, and returns null if it does not
        // have the requested rarity.
        Collection require_collection = m_collections.FirstOrDefault(x => x.PrizeLineIdentifier == group_id);
        if (require_collection == null)
        {
            return null;
        }

        if (require_collection.contains_rarity(rarity) == false)
        {
            return null;
        }

        // build a list so we can exclude rare items
        List<ItemTypePrize> available_prizes = new List<ItemTypePrize>();
        foreach (ItemTypePrize item in require_collection.ItemPrefabs)
        {
            if (null == item)
            {
                continue;
            }

            // A prefab is kept if it shares any bit with the requested rarity, so a combined mask
            // such as Common|Rare accepts either.
            if ((item.Rarity & rarity) != 0)
            {
                available_prizes.Add(item);
            }
        }

        // return random
        if (0 < available_prizes.Count)
        {
            // An unweighted pick, unlike the weighted pick used in get_random_prize.
            return available_prizes.get_random_entry();
        }
        else
        {
            return null;
        }
    }

    //Gives prize while handling all the rules for debug spawning device and debug prize spawn
    public GameObject spawn_random_prize(string machine_name, PrizeSpawnType spawn_type = PrizeSpawnType.Normal,
        PrizeLineType prize_types = PrizeLineType.Prize | PrizeLineType.Treasure, Rarity rarities = 0, bool use_random_spawn_location = false)
    {
        //only allow puzzle manager to spawn certain prize types
        if (spawn_type == PrizeSpawnType.Normal
            || spawn_type == PrizeSpawnType.Debug)
        {
            // For Normal and Debug spawns the puzzle counter is tried first; when it returns true,
            // this call spawns nothing and returns null.
            if (MonoBehaviourSingleton<PuzzleManager>.Instance.try_to_spawn_item_via_counter() == true)
            {
                return null;
            }
        }

        if (spawn_type == PrizeSpawnType.Normal)
        {
            //try early FTUE second
            int current_prize_index = MonoBehaviourSingleton<FTUESpawnManager>.Instance.CurrentPrizeIndex;
            ItemTypePrize new_prize_prefab = MonoBehaviourSingleton<FTUESpawnManager>.Instance.get_next_prize();
            if (new_prize_prefab != null)
            {
                // FTUE prizes are spawned with the FTUE type whatever type the caller asked for,
                // which the spawn event and log then report.
                GameObject new_trinket = spawn_trinket_from_prefab(PrizeSpawnType.FTUE,
                    new_prize_prefab, current_prize_index, use_random_spawn_location);
                return new_trinket;
            }
        }

        //then try normal spawn logic
        ItemTypePrize spawn_prefab = get_random_prize(machine_name, prize_types, rarities);
        if (spawn_prefab == null)
        {
            return null;
        }
        return spawn_trinket_from_prefab(spawn_type, spawn_prefab);
    }

    //gets a specific prize from it's index in the list of prizes and gives it
    public GameObject spawn_specific_prize(string group_id, int item_index, PrizeSpawnType spawn_type, bool use_random_spawn_location = false)
    {
        Collection require_collection = m_collections.FirstOrDefault(x => x.PrizeLineIdentifier == group_id);
        if (require_collection == null)
        {
            return null;
        }

        // item_index must be a valid index into the collection's ItemPrefabs, or the array access
        // throws.
        ItemTypePrize spawn_prefab = require_collection.ItemPrefabs[item_index];
        return spawn_trinket_from_prefab(spawn_type, spawn_prefab, -1, use_random_spawn_location);
    }

    /// <summary>
    /// The same prefab can be queued more than once, and each entry is served separately by
    /// get_random_prize. An unknown group_id does nothing.
    /// </summary>
    public void queue_specific_prize(string group_id, int item_index)
    {
        Collection require_collection = m_collections.FirstOrDefault(x => x.PrizeLineIdentifier == group_id);
        if (require_collection == null)
        {
            return;
        }

        ItemTypePrize spawn_prefab = require_collection.ItemPrefabs[item_index];
        m_pending_forced_prize_spawns.Add(spawn_prefab);
    }

    /// <summary>
    /// Also done automatically whenever a new machine is set.
    /// </summary>
    public void clear_forced_prize_queue()
    {
        m_pending_forced_prize_spawns.Clear();
    }

    public GameObject spawn_specific_prize(string group_id, string item_id, PrizeSpawnType spawn_type, bool use_random_spawn_location = false)
    {
        Collection require_collection = m_collections.FirstOrDefault(x => x.PrizeLineIdentifier == group_id);
        if (require_collection == null)
        {
            return null;
        }

        // Null prefab slots are skipped; the first prefab whose ItemId matches is spawned, and
        // null is returned when none does.
        foreach (ItemTypePrize item in require_collection.ItemPrefabs)
        {
            if (null == item)
            {
                continue;
            }

            if (item_id == item.ItemId)
            {
                return spawn_trinket_from_prefab(spawn_type, item, -1, use_random_spawn_location);
            }
        }

        return null;
    }

    //Removes the prize from play, adds to collection, and destroys it
    private void prize_received(ItemCollectable prize)
    {
        // Removing with collect set to true also adds the prize to its collection's count before
        // the event is raised.
        remove_prize_from_play(prize, true);
        if (on_trinket_received_event != null)
        {
            on_trinket_received_event();
        }
    }

    //Remove a prize from play, update counters if specified to. Destroy GameObject.
    public void remove_prize_from_play(ItemCollectable prize, bool collect)
    {
        // The order matters: the prize leaves ItemStorage and is counted before
        // prepare_for_deletion and Destroy, while the object is still intact.
        MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(prize);
        if (collect)
        {
            add_to_collection(prize.GroupId, prize.ItemId);
        }

        prize.prepare_for_deletion();
        UnityEngine.Object.Destroy(prize.gameObject);
    }

    //adds a prize to the relevant collection
    private void add_to_collection(string group_id, string item_id)
    {
        // group_id must match a collection's PrizeLineIdentifier, because the lookup result is
        // used without a null check.
        Collection collection = find_collection_by_identifier(group_id);

        collection.modify_prize_count(item_id,1);
    }
#endregion
#region CHECK AND MODIFY

    //Destroy a prize if it is out of bounds
    private void destroy_if_out_of_bounds(ItemCollectable item)
    {
        Transform prize_transform = item.transform;
        // Each axis is checked on its own against the two corners, so leaving the box on any one
        // axis removes the prize without collecting it.
        if (prize_transform.position.x < OUT_OF_BOUNDS_MIN_POINT.x ||
            prize_transform.position.x > OUT_OF_BOUNDS_MAX_POINT.x ||
            prize_transform.position.y < OUT_OF_BOUNDS_MIN_POINT.y ||
            prize_transform.position.y > OUT_OF_BOUNDS_MAX_POINT.y ||
            prize_transform.position.z < OUT_OF_BOUNDS_MIN_POINT.z ||
            prize_transform.position.z > OUT_OF_BOUNDS_MAX_POINT.z)
        {
            remove_prize_from_play(item,false);
        }
    }

    public void track_if_has_spawned_first_prize()
    {
        // Only the first spawn writes to the save system; later calls do nothing.
        if(!m_has_spawned_a_prize)
        {
            m_has_spawned_a_prize = true;
            SaveSystemHelper.set_int(HAS_SPAWNED_A_PRIZE_SAVE_KEY, 1);
        }
    }

    //create an item of a particular group and index. 
    public ItemTypePrize create_item(string group_id, string item_id, bool display_only = false)
    {
        // Returns null while no machine is set, before any collection lookup.
        if (!MachineProxy.HasCurrentMachine)
        {
            return null;
        }

        Collection require_collection = find_collection_by_identifier(group_id);
        if (require_collection == null)
        {
            return null;
        }

        // e.g. for item stores
        if (display_only)
        {
            // Display-only requests return the component on the prefab itself, without
            // instantiating, so callers must not change or destroy it.
            return require_collection.get_prefab_by_item_id(item_id).GetComponent<ItemTypePrize>();
        }
        else
        {
            return create_item(require_collection.get_prefab_by_item_id(item_id));
        }
    }

    //Spawn an object into the machine
    private ItemTypePrize create_item(GameObject prefab, bool use_random_spawn_location = false)
    {
        if (prefab == null)
        {
            return null;
        }
        // Instantiate your object where you need it.
        Transform prize_spawn_transform = MachineProxy.CurrentMachine.get_named_transform("TrinketSpawnTransform");

        if (use_random_spawn_location)
        {
            Transform ftue_prize_spawn_transform = MachineProxy.CurrentMachine.get_random_transform(null);
            if (ftue_prize_spawn_transform != null)
            {
                prize_spawn_transform = ftue_prize_spawn_transform;
            }
        }

        // Falls back to the fixed default position when the machine has no named transform; the
        // rotation always comes from the prefab.
        Vector3 spawn_position = (prize_spawn_transform != null) ? prize_spawn_transform.position : DEFAULT_SPAWN_POSITION;
        Quaternion spawn_rotation = prefab.transform.rotation;
        GameObject object_return = Instantiate(prefab, spawn_position, spawn_rotation) as GameObject;
        return object_return.GetComponent<ItemTypePrize>();
    }
#endregion
#region COLLECT AND DESTROY

    //Check that the item is a prize and collect it
    public void collect_item(ItemCollectable item)
    {
        if (item == null)
        {
            return;
        }
        //make sure the item system is prize and the tag is also correct in case collection manager somehow received a pinball
        if (item.SystemId != ITEM_SYSTEM_IDENTIFIER)
        {
            return;
        }
        // Both the system ID and the tag must match; an item that fails either is ignored without
        // being destroyed.
        if (item.gameObject.tag == PRIZE_GAMEOBJECT_TAG)
        {
            process_prize_collected(item);
            return;
        }
    }

    //Check that the item is a prize and gutter it
    public void gutter_item(ItemCollectable item)
    {
        if (item == null)
        {
            return;
        }
        //make sure the item system is prize and the tag is also correct in case collection manager somehow received a pinball
        if (item.SystemId != ITEM_SYSTEM_IDENTIFIER)
        {
            return;
        }
        // Uses the same checks as collect_item, then lets process_guttered_prize decide between
        // rescue and removal.
        if (item.gameObject.tag == PRIZE_GAMEOBJECT_TAG)
        {
            process_guttered_prize(item);
            return;
        }
    }

    //Just destroys the prize without checking anything
    public void discard_item(ItemCollectable item)
    {
        // Checks only the system ID, not the tag, and destroys the object directly without
        // removing it from ItemStorage or calling prepare_for_deletion, unlike
        // remove_prize_from_play.
        if (item == null)
        {
            return;
        }
        //make sure the item system is prize and the tag is also correct in case collection manager somehow received a pinball
        if (item.SystemId != ITEM_SYSTEM_IDENTIFIER)
        {
            return;
        }

        Destroy(item.gameObject);
    }

    //rescues a prize from the gutter. acts exactly like a collected prize
    private void process_rescued_prize_from_gutter(ItemCollectable prize)
    {
        // A rescued prize goes down the full collection path, with the rescued flag raised in the
        // collected event.
        process_prize_collected(prize, true);
    }

    //collects a prize and processes all the logic related including activators and giving xp
    private void process_prize_collected(ItemCollectable prize, bool rescued_from_gutter = false)
    {
        if (prize == null)
        {
            return;
        }

        int xp_to_give = PRIZE_COLLECTION_XP;
        // A positive bonus adds one more than its value: with XpBonus 2 the prize gives 5 + 3 = 8
        // XP.
        if (MonoBehaviourSingleton<BonusSystem>.Instance.XpBonus.Value > 0)
        {
            xp_to_give += MonoBehaviourSingleton<BonusSystem>.Instance.XpBonus.Value + 1;
        }

        // The event and the OnCollection activators both run before prize_received destroys the
        // prize.
        if (on_prize_collected_event != null)
        {
            on_prize_collected_event(prize,xp_to_give,rescued_from_gutter);
        }

        Activator.activate_all_activators(prize,Activator.TriggerType.OnCollection);

        prize_received(prize);
        if (0 < xp_to_give)
        {
            // XP is added only after the prize has been removed and counted.
            MonoBehaviourSingleton<Progression>.Instance.add_xp(xp_to_give, true);
        }
    }

    //determine if should recover prize, or remove from the game
    private void process_guttered_prize(ItemCollectable item)
    {
        //attempt to recover first
        if (redeemed_prize_via_recover_bonus(item))
        {
            return;
        }

        Activator.activate_all_activators(item,Activator.TriggerType.OnGutter);
        if (on_prize_guttered_event != null)
        {
            on_prize_guttered_event(item);
        }
        remove_prize_from_play(item, false);
    }

    private bool redeemed_prize_via_recover_bonus(ItemCollectable prize)
    {
        // A rescue happens when the gutter-save bonus's random chance check, called with 1.0f,
        // returns true.
        if (MonoBehaviourSingleton<BonusSystem>.Instance.SavePrizeFromGutter.get_random_chance(1.0f))
        {
            process_rescued_prize_from_gutter(prize);
            return true;
        }

        return false;
    }

#endregion
#region UTILITY FUNCTIONS

    public static string convert_type_rarity_int_to_string(string input)
    {
        int int_value;
        // Input that is not an integer gives an empty string rather than an exception.
        if (int.TryParse(input, out int_value))
        {
            return convert_type_rarity_int_to_string(int_value);
        }

        return string.Empty;
    }

    public static string convert_type_rarity_int_to_string(int input)
    {
        // Splits a combined key into its type part and rarity part by masking, then joins the two
        // enum names with a colon, as in Prize:Common.
        PrizeLineType type = (PrizeLineType)(input & (int)ALL_PRIZE_TYPES);
        Rarity rarity = (Rarity)(input & (int)ALL_PRIZE_RARITIES);

        return type.ToString() + ":" + rarity.ToString();
    }
#endregion
#region DEBUG UTILS

    public void queue_all_available_prizes()
    {
        List<ItemTypePrize> items = new List<ItemTypePrize>();
        // Takes every prefab currently in the lists, so only unlocked, available collections
        // contribute.
        foreach(var prize_kvp in this.m_prizes)
        {
            items.AddRange(prize_kvp.Value);
        }

        //sort by series, so to the end user it makes sense
        items.Sort((x, y) => x.GroupId.CompareTo(y.GroupId));
        m_pending_forced_prize_spawns.AddRange(items);
    }

    /// <summary>
    /// Calls to this method are compiled only when DEBUG is defined.
    /// </summary>
    [Conditional("DEBUG")]
    public void log_current_prizes()
    {
        PrizeLineType[] prize_types = (PrizeLineType[])Enum.GetValues(typeof(PrizeLineType));
        int all_prize_types = 0;
        foreach (PrizeLineType prize_type in prize_types)
        {
            // ORs together all line type values to form a mask of the type bits.
            all_prize_types |= (int)prize_type;
        }
        StringBuilder builder = new StringBuilder();
        builder.Append("CollectionsManager: log_current_prizes: current prizes for machine " + MachineProxy.CurrentMachineIdentifier);
        foreach (var prize_kvp in this.m_prizes)
        {
            // The type part is the key masked with all type bits; XOR with it leaves the rest, so
            // Prize|Rare splits into Prize and Rare.
            int lt = prize_kvp.Key & all_prize_types;
            builder.AppendFormat("\n{0} {1}", (PrizeLineType)lt, (Rarity)(prize_kvp.Key ^ lt));
            foreach (var prize in this.m_prizes[prize_kvp.Key])
            {
                builder.Append("\n\t\t" + prize.GroupId + " " + prize.ItemId);
            }
        }
    }

    [Conditional("DEBUG")]
    public void unlock_secondary_prize_tiers_debug()
    {
        for (int i = 0; i < m_collections.Length; ++i)
        {
            // Calls unlock_available_tiers on every collection, available or not.
            m_collections[i].unlock_available_tiers();
        }
    }

    //give one prize from every collection
    [Conditional("DEBUG")]
    public void give_all_prizes_debug(uint prizes_to_give = 1, string machine_name = null) 
    {
        //for each collection we hold
        for (int i = 0; i < m_collections.Length; ++i)
        {
            //for each number of prize tiers we can have (4 on each collection)
            for (int tier = 0; tier < 4; ++tier)
            {
                //for each prize we want to give per collection
                for (uint j = 0; j < prizes_to_give; ++j)
                {
                    Collection collection = m_collections[i];
                    if (collection.IsAvailable)
                        add_to_collection(collection.PrizeLineIdentifier, collection.get_item_id_from_index(tier));
                }
            }
        }
    }

    /// <summary>
    /// With two Conditional attributes the method is kept when either DEBUG or UNITY_EDITOR is
    /// defined.
    /// </summary>
    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    private void run_random_spawn_test(PrizeLineType types, Rarity rarities, int sample_size = 10000)
    {
        // Sorts every available prefab into matching and non-matching groups with the same subset
        // test as get_random_prize, but without replacing zero masks with defaults.
        int allowed = (int)types | (int)rarities;
        Dictionary<ItemTypePrize, int> matching_prizes = new Dictionary<ItemTypePrize, int>();
        Dictionary<ItemTypePrize, int> non_matching_prizes = new Dictionary<ItemTypePrize, int>();
        foreach (Collection collection in this.m_collections)
        {
            if (false == collection.IsAvailable)
            {
                continue;
            }
            foreach (ItemTypePrize prize in collection.ItemPrefabs)
            {
                int prize_mask = (int)collection.PrizeLineType | (int)prize.Rarity;
                if ((allowed & prize_mask) == prize_mask)
                {
                    matching_prizes[prize] = 0;
                }
                else
                {
                    non_matching_prizes[prize] = 0;
                }
            }
        }

        // Draws up to sample_size prizes through the real selection path, so queued forced prizes
        // are consumed and counted too.
        for (int i = 0; i < sample_size; ++i)
        {
            ItemTypePrize prize = get_random_prize(MachineProxy.CurrentMachineIdentifier, types, rarities);
            if (prize != null)
            {
                if (matching_prizes.ContainsKey(prize))
                {
                    ++matching_prizes[prize];
                }
                else
                {
                    ++non_matching_prizes[prize];
                }
            }
            else
            {
                // The test stops at the first null pick without building its report.
                return;
            }
        }

        StringBuilder message = new StringBuilder();
        message.AppendFormat("CollectionsManager: run_random_spawn_test: PrizeLineTypes: {0}  &&  PrizeRarities: {1}", types, rarities);
        message.Append(string.Format("\n\t {0}, {1}, {2}, {3}, {4}", "Prize", "Type", "Rarity", "Count", "Percentage"));
        foreach (KeyValuePair<ItemTypePrize, int> test_result_kvp in matching_prizes)
        {
            // The percentage is count divided by sample_size; 2500 draws out of 10000 shows as
            // 25.00%.
            message.AppendFormat("\n\t {0, 20}, {1, 10}, {2, 15}, {3, 8}, {4:P}", test_result_kvp.Key.MetricsId, find_collection_by_identifier(test_result_kvp.Key.GroupId).PrizeLineType,
                test_result_kvp.Key.Rarity, test_result_kvp.Value, (float)test_result_kvp.Value / sample_size);
        }

        message.AppendFormat("\n\n--------------------------------------NonMatching Prizes-------------------------------------------------");
        foreach (KeyValuePair<ItemTypePrize, int> test_result_kvp in non_matching_prizes)
        {
            message.AppendFormat("\n\t {0, 20}, {1, 10}, {2, 15}, {3, 8}, {4:P}", test_result_kvp.Key.MetricsId, find_collection_by_identifier(test_result_kvp.Key.GroupId).PrizeLineType,
                test_result_kvp.Key.Rarity, test_result_kvp.Value, (float)test_result_kvp.Value / sample_size);
        }
    }
    
    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    public void run_random_spawn_test()
    {
    }
#endregion
}
