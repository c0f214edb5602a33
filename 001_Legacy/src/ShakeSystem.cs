using System.Collections;
using UnityEngine;

/**
System for 'shaking' coins forward as one way to get value out of the machine.
*/
public class ShakeSystem : MonoBehaviourSingleton<ShakeSystem>
{
    // Note: the order of these must match the order of the shake cost and bar color arrays.
    public enum ShakeLevel
    {
        None,
        Small,
        Medium,
        Large
    }

    // Transaction types are used with gutter events and also to track the amount of shakes across
    // each type of transaction. See the ShakeSystem.component.prefab.
    public enum ShakePointsTransactionType
    {
        GutterCoin,
        GutterPrize,
        Debug,
        ShakeButtonPress,
        ShakeDevice
    }

    /// <summary>
    /// The first argument is the point total before the change, not the change amount.
    /// </summary>
    public static event System.Action<int, ShakePointsTransactionType> on_shake_points_changed_event;
    /// <summary>
    /// Passes the new level as an int, and fires only when the level actually changed.
    /// </summary>
    public static event System.Action<int> on_shake_level_changed_event;
    public static event System.Action<ShakeLevel> on_shake_applied_event;

    private const string CURRENT_SHAKE_POINTS_SAVE_KEY = "shake_points";
    /// <summary>
    /// Example: the default Large cost is 955, so at most 5 points can sit above the Large
    /// threshold.
    /// </summary>
    public const int MAX_SHAKE_POINTS = 960;

    private const float SHAKE_MOVEMENT_SMALL = 0.2f;
    private const float SHAKE_MOVEMENT_LARGE = 0.3f;

    [SerializeField] private Camera m_camera_to_shake = null;
    [SerializeField] private Sound.SerializableSoundData[] m_no_shake_sounds = null;
    [SerializeField] private Sound.SerializableSoundData[] m_small_shake_sounds = null;
    [SerializeField] private Sound.SerializableSoundData[] m_medium_shake_sounds = null;
    [SerializeField] private Sound.SerializableSoundData[] m_large_shake_sounds = null;
    [SerializeField] private TutorialPrompt m_shake_tutorial_small_prompt = null;
    [SerializeField] private TutorialPrompt m_shake_tutorial_med_prompt = null;
    [SerializeField] private TutorialPrompt m_shake_tutorial_big_prompt = null;

    // Additional coin values to the total when calculating shake levels.
    [SerializeField] private int m_max_non_flat_coins = 3;
    [SerializeField] private float m_flat_coin_multiplier = 1.5f;

    // Shake Level Multipliers
    [SerializeField] private float m_shake_multiplier_small = 1.5f;
    [SerializeField] private float m_shake_multiplier_medium = 2.5f;
    [SerializeField] private float m_shake_multiplier_large = 4.2f;

    // Performance level offsets to shake level multipliers
    [SerializeField] private float m_shake_multiplier_performance_1 = 0.8f;
    [SerializeField] private float m_shake_multiplier_performance_2 = 0.9f;
    [SerializeField] private float m_shake_multiplier_performance_4_plus = 1.2f;
    [SerializeField] private float m_shake_multiplier_increment_performance_4_plus = 0.1f;

    // Thresholds used to apply the shake to different coins
    [SerializeField] private float m_flat_coin_ty_threshold = 0.09f;
    [SerializeField] private float m_falling_coin_ty_threshold = 0.4f;
    [SerializeField] private float m_leaning_coin_ty_threshold = 0.13f;
    [SerializeField] private float m_shake_front_edge_tz_threshold = -1.6f;

    // Shake force vectors are used to apply physical force/torque to coins
    [SerializeField] private Vector3 m_shake_force_front_edge = new Vector3(7.0f, 7.0f, -16.0f);
    [SerializeField] private Vector3 m_shake_force_flat_coin  = new Vector3(6.0f, 9.0f, -12.0f);
    [SerializeField] private Vector3 m_shake_force_leaning_coin = new Vector3(5.0f, 6.0f, -14.0f);
    [SerializeField] private Vector3 m_shake_force_other = new Vector3(5.0f, 3.0f, -16.0f);
    [SerializeField] private Vector3 m_shake_torque = new Vector3(100.0f, 100.0f, 100.0f);

    /// <summary>
    /// Each entry is the minimum point total for its level and also that level's cost per shake.
    /// Example: at 700 points the level is Medium, so a shake costs 645 and leaves 55 points, which
    /// is level None.
    /// </summary>
    [SerializeField] private int[] m_shake_costs = {0, 325, 645, 955}; // Shake costs must be ordered.

    private const string SHAKE_TUTORIAL_PLAYED_PLAYER_PREF = "shake_tutorial";
    private const int SHAKE_TUTORIAL_HAS_BEEN_DISPLAYED = 1;

    /// <summary>
    /// Indexed by ShakeLevel, so it needs exactly one color per level.
    /// </summary>
    private static readonly Color[] SHAKE_BAR_COLORS = new Color[] { new Color(0.318f, 0.592f, 0.800f),
                                                                     new Color(0.227f, 0.753f, 0.203f),
                                                                     new Color(1.0f, 1.0f, 0.0f),
                                                                     new Color(0.87f, 0.137f, 0.027f) };

    private static TimedBoostMultiplierShakePoints s_timed_boost_multiplier_shake_points = null;

    private Transform m_camera_transform;
    private Vector3 m_starting_camera_rotation = MathHelper.VECTOR3_ZERO;  // Current rotation before shaking

    protected NamedValue<ComparableColor> m_bar_color;
    protected NamedValueInt m_shake_level_int;
    protected NamedValueInt m_current_shake_points;

    private ShakeLevel m_current_shake_level;
    public bool IsShaking { get; private set; }
    public bool ShakeViaAccelerometerEnabled { get; set; }
    public bool ShakeEnabled { get; set; }

    /// <summary>
    /// Fetched lazily, because add_shake_points may run before init has set the field.
    /// </summary>
    private static TimedBoostMultiplierShakePoints TimedBoostMultiplierShakePoints
    {
        get
        {
            if (s_timed_boost_multiplier_shake_points == null)
            {
                s_timed_boost_multiplier_shake_points = BoostManager.get<TimedBoostMultiplierShakePoints>();
            }
            return s_timed_boost_multiplier_shake_points;
        }
    }

    public ShakeLevel CurrentShakeLevel
    {
        get
        {
            return m_current_shake_level;
        }
        // Writes the named value "ShakeLevel" first, so the cast int and the enum field always
        // match.
        protected set
        {
            // Need to match case 847767 where the save data set the value before the named_value ctor was run
            // so it's required that we need to check for null before setting any named valuess
            if (m_shake_level_int == null)
            {
                m_shake_level_int = NamedValueRegistry.Root.set_int("ShakeLevel", 0);
            }

            m_shake_level_int.Value = (int)value;
            m_current_shake_level = value;
        }
    }

    /// <summary>
    /// Creates the named value on first access, so a load that runs before the value exists still
    /// works.
    /// </summary>
    private int CurrentShakePoints
    {
        get
        {
            if (m_current_shake_points == null)
            {
                m_current_shake_points = NamedValueRegistry.Root.set_int("CurrentShakePoints", 0);
            }
            return m_current_shake_points.Value;
        }
        set
        {
            if (m_current_shake_points == null)
            {
                m_current_shake_points = NamedValueRegistry.Root.set_int("CurrentShakePoints", value);
            }
            else
            {
                m_current_shake_points.Value = value;
            }
        }
    }

    private bool HasEnoughPointsToShake
    {
        // Reads the stored level, not the point total, so it is only correct after
        // update_shake_level has run.
        get { return CurrentShakeLevel >= ShakeLevel.Small; }
    }

    public virtual void init()
    {
        StopwatchHelper.Start(string.Empty);

        s_timed_boost_multiplier_shake_points = BoostManager.get<TimedBoostMultiplierShakePoints>();
        ShakeViaAccelerometerEnabled = true;
        ShakeEnabled = true;

        m_bar_color = NamedValueRegistry.Root.set_named_value<ComparableColor>("ShakeBarColor");
        DefaultCallbackRegistry.Instance.register_callback("OnShakeButtonClicked", shake_points_button_pressed_receiver);
        // Home rotation is captured once here; camera_shake_coroutine snaps back to it, overriding
        // any later camera rotation.
        m_camera_transform = m_camera_to_shake.transform;
        m_starting_camera_rotation = m_camera_transform.eulerAngles;

        // Must run after m_bar_color is assigned, because update_shake_level writes to it.
        load();

        // If the player has already played the shake tutorial, bypass it
        if (SaveSystemHelper.get_int(SHAKE_TUTORIAL_PLAYED_PLAYER_PREF) == SHAKE_TUTORIAL_HAS_BEEN_DISPLAYED)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(m_shake_tutorial_small_prompt, true);
            MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(m_shake_tutorial_med_prompt, true);
            MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(m_shake_tutorial_big_prompt, true);
        }

        // Points are only saved when Main raises its before-save event.
        Main.on_before_save_event += on_before_save_listener;

        StopwatchHelper.Stop(string.Empty);
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    protected virtual void validity_checks()
    {
        Utility.serialized_field_null_check(this);
    }

    // Loads the saved shake prefs data. This method pulls info stored about the shake system
    //  and fills in variables in the class instance
    private void load()
    {
        CurrentShakePoints = SaveSystemHelper.get_int(CURRENT_SHAKE_POINTS_SAVE_KEY);
        update_shake_level(CurrentShakePoints);
    }

    // Writes the shake prefs data to the save system. Okay to call this whenever as long as we save before
    // quit since the save system is not automatic. We can also need to call save for each change in the class
    // if we go that route.
    private void save()
    {
        SaveSystemHelper.set_int(CURRENT_SHAKE_POINTS_SAVE_KEY, CurrentShakePoints);
    }

    private void Update()
    {
        check_accelerometer_for_shake();
    }

    public void shake_points_button_pressed_receiver(int index = 0, GameObject button = null)
    {
        try_consume_shake_meter(ShakePointsTransactionType.ShakeButtonPress);
    }

    // Used to add shake points to the shake meter. Use instead of touching CurrentShakePoints directly
    public void add_shake_points(int amount, ShakePointsTransactionType transaction_type)
    {
        // Without a machine that has a shake meter, points are dropped rather than stored.
        if (!MachineProxy.HasCurrentMachine || !MachineProxy.CurrentMachine.HasShakeMeter)
        {
            return;
        }

        if (amount == 0)
        {
            return;
        }

        int previous_shake_points = CurrentShakePoints;
        // The boost scales costs as well as gains: with a factor of 2, a 325 cost removes 650
        // points, and the clamp stops the total at 0.
        int amount_with_multipliers = (int)Mathf.Round(amount * TimedBoostMultiplierShakePoints.ActiveFactor);

        // Clamping to 0..960 keeps the points within the cost table range.
        CurrentShakePoints = Mathf.Clamp(CurrentShakePoints + amount_with_multipliers, 0, MAX_SHAKE_POINTS);
        update_shake_level(CurrentShakePoints);

        if (on_shake_points_changed_event != null)
        {
            on_shake_points_changed_event(previous_shake_points, transaction_type);
        }
    }

    // Will check if we should consume the shake meter and if so, apply the shake for the current level. Will then consume the meter as well.
    // Returns true if consumed, false if not
    protected virtual bool try_consume_shake_meter(ShakePointsTransactionType shake_type)
    {
        if (!ShakeEnabled)
        {
            return false;
        }

        if (!MachineProxy.HasCurrentMachine)
        {
            return false;
        }

        if (!MachineProxy.CurrentMachine.HasShakeMeter)
        {
            return false;
        }

        if (!HasEnoughPointsToShake)
        {
            return false;
        }

        // No shake is allowed while an earthquake is in progress.
        if (MonoBehaviourSingleton<EarthquakeSystem>.Instance.IsEarthquakeInProgress)
        {
            return false;
        }

        // The force multiplier reads CurrentShakeLevel, so the shake must be applied before the
        // points are taken away.
        apply_shake(CurrentShakeLevel);

        // Consume meter for the shake that was applied
        add_shake_points(-m_shake_costs[m_shake_level_int.Value], shake_type);

        // Try to show the shake tutorial after a short delay.
        GameHelper.wait_to_call(this, try_show_tutorial, 5.0f, false);

        return true;
    }

    // Queues the shake tutorial prompts and shows the first one.
    private void try_show_tutorial()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_shake_tutorial_small_prompt, on_shake_tutorial_small_dismissed);
        MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_shake_tutorial_med_prompt, on_shake_tutorial_med_dismissed);
        MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_shake_tutorial_big_prompt, null);

        MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_shake_tutorial_small_prompt);
    }

    void on_shake_tutorial_small_dismissed()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_shake_tutorial_med_prompt);
    }

    void on_shake_tutorial_med_dismissed()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_shake_tutorial_big_prompt);
    }

    /// <summary>
    /// Can be called directly without spending points; an out-of-range level is treated as Small.
    /// </summary>
    public virtual void apply_shake(ShakeLevel shake_level)
    {
        // Clamp levels to valid values
        if (shake_level < ShakeLevel.Small || shake_level > ShakeLevel.Large)
        {
            shake_level = ShakeLevel.Small;
        }

        // Play the sounds for the shake level
        switch(shake_level)
        {
            case ShakeLevel.Large:
                foreach (Sound.SerializableSoundData sound in m_large_shake_sounds)
                {
                    MonoBehaviourSingleton<Sound>.Instance.play_sfx(sound);
                }
                Utility.vibrate();
                break;

            case ShakeLevel.Medium:
                foreach (Sound.SerializableSoundData sound in m_medium_shake_sounds)
                {
                    MonoBehaviourSingleton<Sound>.Instance.play_sfx(sound);
                }
                break;

            case ShakeLevel.Small:
                foreach (Sound.SerializableSoundData sound in m_small_shake_sounds)
                {
                    MonoBehaviourSingleton<Sound>.Instance.play_sfx(sound);
                }
                break;

            // Unreachable after the clamp above, since None is turned into Small.
            case ShakeLevel.None:
                foreach (Sound.SerializableSoundData sound in m_no_shake_sounds)
                {
                    MonoBehaviourSingleton<Sound>.Instance.play_sfx(sound);
                }
                break;
        }

        // Count number of coins below certain height (flat)
        int num_flat_coins = 0;
        for (ItemCollectable item = MonoBehaviourSingleton<ItemStorage>.Instance.get_item_by_index(0, "Coin"); item != null; item = MonoBehaviourSingleton<ItemStorage>.Instance.get_next_item(item, "Coin"))
        {
            if (item.transform.position.y < m_flat_coin_ty_threshold)
            {
                num_flat_coins++;
            }
        }

        // Process each one of the items
        foreach (ItemCollectable item in MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField)
        {
            if (item == null)
            {
                continue;
            }

            if (item.IsAffectedByShake)
            {
                // Physics forces are applied right away, while the camera shake plays out over the
                // following frames.
                apply_shake_forces(item.gameObject, num_flat_coins);
            }
        }

        MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.ShakeButtonPressed);
        StartCoroutine(camera_shake_coroutine(shake_level));

        if (on_shake_applied_event != null)
        {
            // Reports the stored level, which can differ from the level passed in when apply_shake
            // is called directly.
            on_shake_applied_event(CurrentShakeLevel);
        }

        MachineProxy.CurrentMachine.pause(false, true, "ShakeButton");
    }

    /// <summary>
    /// Each pass rotates the camera and then snaps it back to the stored home rotation. Example: at
    /// Medium, small = 0.2 + 2*0.2 = 0.6 degrees and large = 0.3 + 2*0.3 = 0.9 degrees.
    /// </summary>
    private IEnumerator camera_shake_coroutine(ShakeLevel shake_level)
    {
        // Nothing here stops two shakes from overlapping; the first one to finish clears this
        // flag.
        IsShaking = true;

        // Quickly alternate between 2.5 positions:
        // -> move down
        // -> move up & back home
        for(int i = 0; i < 2; i++)
        {
            // Calculate how far to move the camera, scaled by the shake level
            float small_movement = SHAKE_MOVEMENT_SMALL + ((int)shake_level * SHAKE_MOVEMENT_SMALL);
            float large_movement = SHAKE_MOVEMENT_LARGE + ((int)shake_level * SHAKE_MOVEMENT_LARGE);

            // Rotate downwards a little bit to create disorienting effect
            m_camera_transform.Rotate(small_movement, small_movement, 0.0f);
            yield return new WaitForEndOfFrame();

            // Rotate up past home position
            m_camera_transform.Rotate(-large_movement, 0.0f, 0.0f);
            yield return new WaitForEndOfFrame();

            // Rotate down past home position
            m_camera_transform.Rotate(large_movement, -large_movement, 0.0f);
            yield return new WaitForEndOfFrame();

            // Rotate up to home position
            m_camera_transform.Rotate(-large_movement, 0.0f, 0.0f);
            yield return new WaitForEndOfFrame();

            // If we have a higher performance level, add more trail so it is dizzying
            if (Utility.get_performance_level() > 3)
            {
                m_camera_transform.Rotate(small_movement, small_movement, 0.0f);
                yield return new WaitForEndOfFrame();
            }

            // Level 2 and above have extra nausea, add 1 extra frame wait for just a bit of 'drag'
            if (shake_level >= ShakeLevel.Medium)
            {
                m_camera_transform.Rotate(-small_movement, -small_movement, 0.0f);
                yield return new WaitForEndOfFrame();
            }

            // Level 3 / large shake has an extra set of offsets, adding even more nausea
            if (shake_level == ShakeLevel.Large)
            {
                m_camera_transform.Rotate(small_movement, small_movement, 0.0f);
                yield return new WaitForEndOfFrame();
            }

            // Make sure we are at the home rotation
            m_camera_transform.eulerAngles = m_starting_camera_rotation;
        }

        IsShaking = false;
    }

    protected void apply_shake_forces(GameObject obj_to_shake, int num_flat_coins)
    {
        if (obj_to_shake == null)
        {
            return;
        }

        bool is_collectable_puzzle = obj_to_shake.GetComponent<ItemTypePuzzle>() != null;

        // Only 'new' items and 'coins' are affected by shake.
        if (obj_to_shake.GetComponent<Coin>() == null && obj_to_shake.GetComponent<IsNew>() == null)
        {
            return;
        }

        Transform obj_to_shake_transform = obj_to_shake.transform;
        Rigidbody collectable_rigidbody = obj_to_shake.GetComponent<Rigidbody>();

        float shake_level_force_multiplier = calc_shake_level_force_multiplier();

        // Increment force a bit if under the max non-flat coin threshold
        if (MonoBehaviourSingleton<ItemStorage>.Instance.NumCoinsOnBoard - num_flat_coins < m_max_non_flat_coins)
        {
            // Only do this if we're not flat on the y axis
            if (!MathHelper.is_zero(obj_to_shake_transform.position.y, 0.0000001f))
            {
                shake_level_force_multiplier *= m_flat_coin_multiplier;
            }
        }

        if (!is_collectable_puzzle)
        {
            // Coins above the falling height are skipped; puzzle items get a force at any height.
            if (obj_to_shake_transform.position.y > m_falling_coin_ty_threshold)
            {
                return; // Ignore falling coin
            }
        }

        Vector3 shake_force;
        // Region tests go in order: front edge first, then flat, then leaning, so a flat coin at
        // the front edge uses the front edge force.
        if (obj_to_shake_transform.position.z < m_shake_front_edge_tz_threshold) // front edge
        {
            // Only z is scaled by the level multiplier; x is random within ±x, and y stays fixed.
            shake_force = new Vector3(Random.Range(-m_shake_force_front_edge.x, m_shake_force_front_edge.x), m_shake_force_front_edge.y, m_shake_force_front_edge.z * shake_level_force_multiplier);
        }
        else if (obj_to_shake_transform.position.y < m_flat_coin_ty_threshold) // flat coin
        {
            shake_force = new Vector3(Random.Range(-m_shake_force_flat_coin.x, m_shake_force_flat_coin.x), m_shake_force_flat_coin.y, m_shake_force_flat_coin.z * shake_level_force_multiplier);
        }
        else if (obj_to_shake_transform.position.y < m_leaning_coin_ty_threshold) // leaning coin
        {
            shake_force = new Vector3(Random.Range(-m_shake_force_leaning_coin.x, m_shake_force_leaning_coin.x), m_shake_force_leaning_coin.y, m_shake_force_leaning_coin.z * shake_level_force_multiplier);
        }
        else // anything else
        {
            shake_force = new Vector3(Random.Range(-m_shake_force_other.x, m_shake_force_other.x), m_shake_force_other.y, m_shake_force_other.z * shake_level_force_multiplier);
        }
        
        // Assumes every shaken object has a Rigidbody.
        collectable_rigidbody.AddForce(shake_force);
        collectable_rigidbody.AddTorque( Random.Range(-m_shake_torque.x,m_shake_torque.x), Random.Range(-m_shake_torque.y,m_shake_torque.y), Random.Range(-m_shake_torque.z,m_shake_torque.z) );
    }

    /// <summary>
    /// Example: Large at performance level 4 or higher gives 4.2 * 1.2 + 0.1 = 5.14; performance
    /// level 3 leaves the base value unchanged.
    /// </summary>
    private float calc_shake_level_force_multiplier()
    {
        float shake_force_mult = m_shake_multiplier_small;  // Assume small
        if (CurrentShakeLevel == ShakeLevel.Medium)
        {
            shake_force_mult = m_shake_multiplier_medium;
        }
        else if (CurrentShakeLevel == ShakeLevel.Large)
        {
            shake_force_mult = m_shake_multiplier_large;
        }

        // Scale the force with performance level. Default mult is 1.0 for highest level
        int performance_level = Utility.get_performance_level();
        if (performance_level == 1)
        {
            shake_force_mult *= m_shake_multiplier_performance_1;
        }
        else if (performance_level == 2)
        {
            shake_force_mult *= m_shake_multiplier_performance_2;
        }
        else if (performance_level >= 4)
        {
            shake_force_mult *= m_shake_multiplier_performance_4_plus;
            shake_force_mult += m_shake_multiplier_increment_performance_4_plus;
        }
        return shake_force_mult;
    }

    private void check_accelerometer_for_shake()
    {
        if (!ShakeViaAccelerometerEnabled)
        {
            return;
        }

        if (!HasEnoughPointsToShake)
        {
            return;
        }

        if (Menus.CurrentScreen != ScreenType.Main)
        {
            return;
        }

        // A squared magnitude above 5 means more than about 2.24 g; this is checked every frame
        // while shaking is possible, so consecutive frames can each trigger a shake.
        if (Input.acceleration.sqrMagnitude > 5.0f)
        {
            try_consume_shake_meter(ShakePointsTransactionType.ShakeDevice);
        }
    }

    /// This method takes in a shake points value to check against, which is used
    /// currently to determine the current shake level
    private void update_shake_level(int shake_points)
    {
        ShakeLevel previous_shake_level = CurrentShakeLevel;

        // Relies on m_shake_costs being in ascending order; each level starts where its cost is
        // reached.
        if (shake_points < m_shake_costs[(int)ShakeLevel.Small])
        {
            CurrentShakeLevel = ShakeLevel.None;
        }
        else if (shake_points < m_shake_costs[(int)ShakeLevel.Medium])
        {
            CurrentShakeLevel = ShakeLevel.Small;
        }
        else if (shake_points < m_shake_costs[(int)ShakeLevel.Large])
        {
            CurrentShakeLevel = ShakeLevel.Medium;
        }
        else
        {
            CurrentShakeLevel = ShakeLevel.Large;
        }

        // Must run after m_bar_color is set in init, or this throws.
        m_bar_color.Value = new ComparableColor(SHAKE_BAR_COLORS[m_shake_level_int.Value]);

        // Compared through the named int, which the CurrentShakeLevel setter has just updated.
        if (on_shake_level_changed_event != null && (int)previous_shake_level != m_shake_level_int.Value)
        {
            on_shake_level_changed_event(m_shake_level_int.Value);
        }
    }

    private void on_before_save_listener()
    {
        save();
    }

    [System.Diagnostics.Conditional("DEBUG")]
    public void debug_shake(ShakeLevel shake_level)
    {
        // Ignores shake_level and shakes at the current level, but only if the player has enough
        // points.
        try_consume_shake_meter(ShakePointsTransactionType.Debug);
    }

    [System.Diagnostics.Conditional("DEBUG")]
    public void debug_add_shake_points(int points)
    {
        add_shake_points(points, ShakePointsTransactionType.Debug);
    }

    [System.Diagnostics.Conditional("DEBUG")]
    public void debug_add_shake_points_up_to_level(ShakeLevel shake_level)
    {
        // Tops the points up to the level's threshold; nothing is added if the total is already at
        // or above it.
        int amount_to_add = m_shake_costs[(int)shake_level];
        int amount_to_add_rest = amount_to_add - CurrentShakePoints;
        if (amount_to_add_rest <= 0)
        {
            return;
        }

        add_shake_points(amount_to_add_rest, ShakePointsTransactionType.Debug);
    }

    public override string ToString()
    {
        return string.Format("ShakeSystem: CurrentShakePoints={0}, CurrentShakeLevel={1}", CurrentShakePoints, CurrentShakeLevel);
    }

    private void Awake()
    {
        MonoBehaviourSingleton<ShakeSystem>.Instance = this;
    }
}
