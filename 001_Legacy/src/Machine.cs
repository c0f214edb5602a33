/*
 * A coin-pusher machine's shared runtime lives here: it wires a board's child components to global
 * game events, persists per-machine progress and tracks a premium-coin cooldown. Subclasses supply
 * coin prefabs and special-coin rules through the abstract members, while this base class builds
 * the board from layout data, counts nested pause requests and fades the machine's materials when
 * a timed boost starts or ends. init must run before first_time_init, the pause and wall calls,
 * and any code that reads s_timed_boost_bonus_mode, because these depend on components and
 * subscriptions that init sets up. shutdown saves state, clears the board and removes most of
 * those subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using UnityEngine;



public abstract class Machine : MonoBehaviour
{
	#region FIELDS and PROPERTIES
	// Const Keys
	const string PUZZLES_COMPLETED_SAVE_KEY = "PuzzlesCompleted";
	/// <summary>
	/// Writing this key in save_machine_info, even with the value 0, is enough for
	/// has_machine_been_entered to report the machine as entered.
	/// </summary>
	const string MACHINE_FIRST_INIT_KEY = "FirstTimeInit";
	const string COIN_SELECTOR_KEY = "CoinSelector";

	/// <summary>
	/// Sentinel for setup_game_board meaning "take the layout index from
	/// ABVariables.STARTING_LAYOUT_INDEX".
	/// </summary>
	const int STARTING_LAYOUT_UNASSIGNED = -1;

	/// <summary>
	/// Shader property names shared by the machine and light material copies that the texture
	/// transition animates.
	/// </summary>
	const string BRIGHTNESS = "_Brightness";
	const string COLOR = "_Color";

	[SerializeField]
	bool m_initial_layout_uses_box_colliders = true;
	[SerializeField]
	bool m_initial_layout_plaform_unified = true;

	[SerializeField]
	protected string                                m_identifier;
	[SerializeField]
	protected MachineType                           m_machine_type;
	[SerializeField]
	protected PremiumItem[]                         m_available_premium_powers;
	[SerializeField]
	protected MiniGame[]                            m_mini_games;
	[SerializeField]
	protected List<LevelBonus>                      m_ordered_level_up_bonuses;

    [SerializeField]
    bool                                            m_has_shake_meter;
	[SerializeField]
	protected Coin                                  m_default_coin_prefab;



	/// <summary>
	/// Fixed layout spawned on every board setup; if it is null or empty, setup_game_board calls
	/// legacy_setup_board instead and ignores the variable layout sets.
	/// </summary>
	[SerializeField]
	protected ItemCollectableSaveData[] m_basic_coin_layout_data;
	[SerializeField]
	protected List<ItemCollectableSaveDataCollection> m_variable_layout_data_sets;

	[SerializeField]
	Renderer[] m_renderers_machine;
	[SerializeField]
	Renderer[] m_renderers_lights;
	[SerializeField]
	float m_texture_transition_duration = 1f;
	[SerializeField]
	protected TutorialPrompt m_you_have_coins_ftue;

	/// <summary>
	/// Reciprocal of m_texture_transition_duration, set in init, so that one second of
	/// Time.deltaTime moves the lerp parameter by 1/duration; a duration of 1 sweeps the full range
	/// in one second.
	/// </summary>
	float m_texture_transition_delta;
	/// <summary>
	/// Runtime copies of the first renderer's shared material in each group; every renderer in the
	/// group is pointed at the copy, so one SetFloat or SetColor changes them all without touching
	/// the asset material.
	/// </summary>
	Material m_material_machine;
	Material m_material_lights;

	/// <summary>
	/// Static and assigned in each init call, so it holds the mode fetched by the machine
	/// initialised most recently.
	/// </summary>
	protected static TimedBoostBonusMode s_timed_boost_bonus_mode;


	public Plow Plow
	{
		get;
		private set;
	}

	public bool IsFirstInit
	{
		get;
		set;
	}

	public BonusTestTimer[] BonusTestTimers
	{
		get;
		private set;
	}

	//for ABVariables
	static int s_premium_coin_cooldown;

	/// <summary>
	/// Only created when special-coin rubberbanding is enabled; otherwise it stays null.
	/// </summary>
	public WeightedRandomSelector RandomCoinSelector
	{
		get;
		private set;
	}

	protected AutoCoinDropper m_auto_coin_dropper;
	protected Dictionary<string, Transform> m_named_transforms = new Dictionary<string, Transform>();
	protected List<Transform> m_random_transform_list;

	protected List<Coin> m_coin_list;

	protected CoinWall[] m_walls;

	protected FloorFriction m_floor_friction;

	protected CoinFriction m_coin_friction;

	public bool IsPaused
	{
		get;
		private set;
	}


	/// <summary>
	/// Number of pause requests still outstanding; the machine stays paused until every pause(true)
	/// has been matched by a pause(false).
	/// </summary>
	int m_pause_counter;

	protected virtual int NumPuzzleBoardsCompleted
	{
		get;
		private set;
	}

	#endregion


	#region PUBLIC
	public ItemCollectableSaveData[] StartingBasicCoinLayoutData
	{
		get
		{
			return m_basic_coin_layout_data;
		}
	}

	public List<ItemCollectableSaveDataCollection> VariableLayoutDataSets
	{
		get
		{
			return m_variable_layout_data_sets;
		}
	}
	public List<Coin> CoinList
	{
		get
		{
			return m_coin_list;
		}
	}

	public AutoCoinDropper.DropMode AutodropMode
	{
		get
		{
            return m_auto_coin_dropper.Mode;
        }
		set
		{
            m_auto_coin_dropper.Mode = value;
        }
	}
	
	public bool IsAutodropOn
	{
		get
		{
			return AutodropMode != AutoCoinDropper.DropMode.Off;
		}
	}

	public string Identifier
	{
		get
		{
			return m_identifier;
		}
	}
	
	public MachineType MachineType
	{
		get
		{
			return m_machine_type;
		}
	}

	/// <summary>
	/// Enum.Parse is case-sensitive and throws if Identifier is null or is not a member name of
	/// MachineNames.
	/// </summary>
	public MachineNames MachineNameEnum
	{
		get
		{
			return (MachineNames)(System.Enum.Parse(typeof(MachineNames), Identifier));
		}
	}

    public ReadOnlyCollection<LevelBonus> OrderedLevelUpBonuses
	{
		get
		{
            return m_ordered_level_up_bonuses.AsReadOnly();
		}
	}

	public bool InitialLayoutUsesBoxColliders
	{
		get
		{
			return m_initial_layout_uses_box_colliders;
		}
	}

	public bool InitialLayoutPlatformUnified
	{
		get
		{
			return m_initial_layout_plaform_unified;
		}
	}
    
    public bool HasShakeMeter
    {
        get
        {
            return m_has_shake_meter;
        }
    }

	//for base ABVariables
	protected bool CanSpawnPremiumCurrencyCoin
	{
		get
		{
			int premiumCoinCooldown = ABVariables.PREMIUM_COIN_COOLDOWN.Value - BonusSystem.Instance.PremiumCoinSpawnModifier.Value;
			if (premiumCoinCooldown < 1)
			{
				premiumCoinCooldown = 1;
			}
			return (s_premium_coin_cooldown > premiumCoinCooldown);
		}
	}

	/// <summary>
	/// Probability as a percentage. Below 50 coins it is 10, from 50 it is 60, from 55 it is 80,
	/// and from 60 it returns 100 at once. On tvOS, below 60 coins, each performance level under
	/// Utility.NumPerformanceLevels adds 20, so 57 coins two levels down gives 120.
	/// </summary>
	public virtual float BoxColliderDropChance
	{
		get
		{
			int num_coins_on_board = ItemStorage.Instance.NumCoinsOnBoard;
			int chance = 10;
			if(num_coins_on_board >= 60)
			{
				return 100f;
			}
			else if(num_coins_on_board >= 55)
			{
				chance = 80;
			}
			else if(num_coins_on_board >= 50)
			{
				chance = 60;
			}

			if(Platforms.platform == Platform.tvOS)
			{
				chance += 20*(Utility.NumPerformanceLevels - Utility.get_performance_level());
			}

			return chance;
		}
	}
	public PremiumItem[] AvailablePremiumPowers
	{
		get
		{
			return m_available_premium_powers;
		}
	}

	#endregion

	#region EVENTS

	/// <summary>
	/// Relays every CoinDropButton press, with its hit point, to listeners that are not tied to a
	/// particular machine.
	/// </summary>
	public static event Action<Vector3> on_drop_coin_button_event;

    #endregion

    #region PUBLIC
	/// <summary>
	/// Must run before CanSpawnPremiumCurrencyCoin is read; otherwise the counter starts at its
	/// default of 0 instead of the saved value.
	/// </summary>
	public static void static_init()
	{
		s_premium_coin_cooldown = SaveSystemHelper.get_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.DozerDollarCoinCooldown));
	}

	public static bool has_machine_been_entered(string machine_identifier)
	{
		return SaveSystemHelper.has_key(get_save_key(machine_identifier, MACHINE_FIRST_INIT_KEY));
	}

	/// <summary>
	/// Builds keys such as "Machine.Alpha.FirstTimeInit" for an identifier "Alpha", so each
	/// machine's saved values stay separate.
	/// </summary>
	static string get_save_key(string machine_identifier, string suffix)
	{
		return string.Format("Machine.{0}.{1}", machine_identifier, suffix);
	}

	#endregion

	#region EVENTS

	/// <summary>
	/// on_machine_startup_event fires in init after the event subscriptions but before the walls,
	/// friction components and drop buttons are gathered, so its listeners run before m_walls is
	/// set.
	/// </summary>
	public static event Action<Machine> on_machine_startup_event;
	public static event Action<Machine> on_machine_shutdown_event;
    public static event Action<bool> on_machine_highlight_updated_event;

	#endregion

	public abstract GameObject get_random_special_coin_prefab(bool update_weights);
	public abstract GameObject get_coin_prefab_from_type(string group_id, string item_id = null);
	// spawns a special of type based on the bonus bag level
	public abstract void spawn_special();
	public abstract Coin handle_basic_coin_landing_conversion(Coin landed_coin);

	/// <summary>
	/// Order matters here. The boost mode and coin selector are prepared first, child components
	/// and named transforms are cached before anything can query them, and the saved first-init
	/// flag is read so that first_time_init can decide whether to build the board. Materials are
	/// copied and m_texture_transition_delta is computed before the first transition coroutine
	/// starts.
	/// </summary>
	public virtual void init(NamedValue<float> barrier_duration)
	{
		s_timed_boost_bonus_mode = BoostManager.get<TimedBoostBonusMode>();

		// We don't use ABVariables.SPECIAL_COIN_RUBBERBANDING_ENABLED in init_random_coin_selector()
		// because ABVariables are all the time available.
		if(ABVariables.SPECIAL_COIN_RUBBERBANDING_ENABLED.Value)
		{
			init_random_coin_selector();
		}

		m_auto_coin_dropper = GetComponentInChildren<AutoCoinDropper>();
		if (m_auto_coin_dropper == null)
		{
			Debug.LogError("m_auto_coin_dropper is null!", this);
		}

		Plow = GetComponentInChildren<Plow>();

		cache_named_transforms();

        // A missing key reads as something other than 1, so a machine with no save data starts
        // with IsFirstInit false.
        IsFirstInit = SaveSystemHelper.get_int(build_save_key(MACHINE_FIRST_INIT_KEY)) == 1 ? true : false;

        MonoBehaviourSingleton<MachineInfo>.Instance.LastMachinePlayed = Identifier;

		Main.on_before_save_event                      += on_before_save_listener;
        Menus.on_after_screen_change_event             += on_after_screen_change_listener;
		DialogManager.on_dialog_opened_event           += on_dialog_opened_listener;
		DialogManager.on_dialog_closed_event           += on_dialog_closed_listener;
		CoinConverter.on_special_coin_spawned_event    += on_special_coin_spawned_listener;
		ItemStorage.on_num_coins_set_event             += on_num_coins_set_listener;
		CoinBonusSystem.on_spawn_special_event         += on_spawn_special_listener;
		CoinBonusSystem.on_silver_bonus_event          += on_silver_bonus_listener;
		Progression.on_level_change_event			   += on_level_changed_listener;
		TimedBoostBonusMode timed_boost_bonus_mode = BoostManager.get<TimedBoostBonusMode>();
		if(timed_boost_bonus_mode != null)
		{
			timed_boost_bonus_mode.on_boost_active_changed_event += on_boost_active_changed_listener;
		}

		if (on_machine_startup_event != null)
		{
			on_machine_startup_event(this);
		}

		MonoBehaviourSingleton<BonusItemsSale>.Instance.init();
		MonoBehaviourSingleton<BonusItemsManager>.Instance.init(m_available_premium_powers);
		update_machine_highlight();

		BonusTestTimers = GetComponentsInChildren<BonusTestTimer>();
		foreach (BonusTestTimer bonus_test_timer in BonusTestTimers)
		{
			bonus_test_timer.init();
		}

		m_walls = GetComponentsInChildren<CoinWall>();
		for(int i=0; i<m_walls.Length; i++)
		{
			if (m_walls[i]!=null)
			{
				m_walls[i].init(barrier_duration);
				// Each wall loads its state from a key made of the identifier, the wall prefix and
				// its index in m_walls, so the wall order under the hierarchy must stay stable
				// between sessions.
				m_walls[i].load_state(Identifier+"."+GameSaveKeys.get_save_key(GameSaveKeys.Ids.CoinWallPrefix)+i.ToString("0"));
			}
		}
		
		m_floor_friction = GetComponentInChildren<FloorFriction>();
		if (m_floor_friction == null)
		{
			Debug.LogError("m_floor_friction is null!", this);
		}

		m_coin_friction = GetComponentInChildren<CoinFriction>();
		if (m_coin_friction == null)
		{
			Debug.LogError("m_coin_friction is null!", this);
		}

		CoinDropButton[] buttons = GetComponentsInChildren<CoinDropButton>();
		foreach (CoinDropButton button in buttons)
		{
			button.init();
			button.on_button_down_event += on_drop_coin_button_listener;
		}

		if(!m_renderers_machine.is_null_or_empty())
		{
			m_material_machine = new Material(m_renderers_machine[0].sharedMaterial);
			for(int i = 0; i < m_renderers_machine.Length; ++i)
			{
				m_renderers_machine[i].sharedMaterial = m_material_machine;
			}
		}
		if(!m_renderers_lights.is_null_or_empty())
		{
			m_material_lights = new Material(m_renderers_lights[0].sharedMaterial);
			for(int i = 0; i < m_renderers_lights.Length; ++i)
			{
				m_renderers_lights[i].sharedMaterial = m_material_lights;
			}
		}
		m_texture_transition_delta = 1f / m_texture_transition_duration;
		// Starts from the current boost state, so a machine entered while a boost is running shows
		// the bonus look straight away.
		if(timed_boost_bonus_mode != null && timed_boost_bonus_mode.IsActive)
		{
            transition_to_bonus_mode_texture();
		}
		else
		{
            transition_to_normal_texure();
		}
	}

	protected void on_tutorial_dismissed_listener()
	{
		HUDManager.Instance.TapHereHidden = false;
	}

	/// <summary>
	/// Weights are set up before load_state, so saved state is applied over the subclass defaults
	/// rather than replaced by them.
	/// </summary>
	void init_random_coin_selector()
	{
		float weight_reduction = ABVariables.COIN_WEIGHT_REDUCTION_FACTOR.Value;
		float increase_percent = ABVariables.COIN_WEIGHT_INCREASE_PERCENT.Value;
		float increase_constant = ABVariables.COIN_WEIGHT_INCREASE_CONSTANT.Value;

		RandomCoinSelector = new WeightedRandomSelector(weight_reduction, increase_percent, increase_constant);
		init_default_coin_weights();

		RandomCoinSelector.load_state(build_save_key(COIN_SELECTOR_KEY));
	}

	protected virtual void init_default_coin_weights()
	{

	}

	protected static bool s_welcome_screen_shown_during_session = false;
	/// <summary>
	/// Leaving and entering Main use the same caller tag, so each exit from Main is balanced by one
	/// pause(false) on the way back; a Main-to-Main change adds and removes one request and has no
	/// net effect.
	/// </summary>
	protected virtual void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool screen_was_forced_to_changed)
	{
		if (old_screen == ScreenType.Main)
		{
			pause(true, false, "AfterScreenChange");
		}

		if (new_screen == ScreenType.Main)
		{
			pause(false, false, "AfterScreenChange");
		}
	}

	void on_dialog_opened_listener(string dialog_name)
	{
		pause(true, false, "DialogOpen");
	}

	void on_dialog_closed_listener()
	{
		pause(false, false, "DialogOpen");
	}

	#region VERIFICATION

	/// <summary>
	/// First time init routine.  Sets up the game board and saves the machine info
	/// the first time a machine is loaded
	/// </summary>
	public void first_time_init()
	{
		// IsFirstInit comes from save data in init, so init must run first or every call rebuilds
		// the board.
		if (IsFirstInit)
		{
			return;
		}

		IsFirstInit = true;

		// The board is built before saving, so the first-init flag is persisted only after the
		// starting coins are placed.
		setup_game_board();
		save_machine_info();
	}



	/// <summary>
	/// The Conditional attribute removes every call to this method from builds that do not define
	/// UNITY_EDITOR.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	void validity_checks()
	{
        Utility.serialized_field_null_check(this);

		for (int i = 0; i < m_ordered_level_up_bonuses.Count; ++i)
		{
			if (m_ordered_level_up_bonuses[i] == null)
			{
				Debug.LogError(string.Format("m_ordered_level_up_bonuses[{0}] is null!", i), this);
			}
		}
	}

	#endregion

	#region VISUALS

	protected virtual void on_level_changed_listener(int current_Level, int previous_level)
	{
        update_machine_highlight();
	}

	/// <summary>
	/// Starts t at 1 minus the current brightness, which keeps the animation continuous. If a
	/// normal transition is stopped at brightness 0.4, t starts at 0.6 and Lerp(1, 0, 0.6) = 0.4,
	/// so there is no jump and only 0.4 of the duration remains.
	/// </summary>
	void transition_to_bonus_mode_texture()
	{
		if(m_material_machine == null)
		{
			return;
		}
		// StopAllCoroutines halts every coroutine running on this MonoBehaviour, not only an
		// earlier texture transition.
		StopAllCoroutines();
		StartCoroutine(transition_texture_coroutine(1f, 0f, 1f - m_material_machine.GetFloat(BRIGHTNESS)));
	}

	void transition_to_normal_texure()
	{
		if(m_material_machine == null)
		{
			return;
		}
		StopAllCoroutines();
		// Passing the current brightness as t works because Lerp(0, 1, t) equals t, so the fade
		// resumes from wherever it is.
		StartCoroutine(transition_texture_coroutine(0f, 1f, m_material_machine.GetFloat(BRIGHTNESS)));
	}

	void on_boost_active_changed_listener(bool active)
	{
		if(active)
		{
			transition_to_bonus_mode_texture();
		}
		else
		{
			transition_to_normal_texure();
		}
	}

	/// <summary>
	/// The first step is taken only after one frame has been yielded, and t is clamped to 1, so the
	/// final frame always lands exactly on brightness_end. A zero duration makes the delta
	/// infinite, and the first frame clamps straight to the end value.
	/// </summary>
	public IEnumerator transition_texture_coroutine(float brightness_start, float brightness_end, float t_initial)
	{
		//This part is common in material transition animation: lerp parameter
		float t = t_initial;

		//This part is common in material transition animation: color controll
		Color color = Color.white;
		if(m_material_lights != null)
		{
			color = m_material_lights.GetColor(COLOR);
		}

		while (t < 1f)
		{
			yield return null;

			t = Mathf.Clamp(t + Time.deltaTime * m_texture_transition_delta, 0.0f, 1.0f);
			float brightness = Mathf.Lerp(brightness_start, brightness_end, t);

			if(m_material_machine != null)
			{
				m_material_machine.SetFloat(BRIGHTNESS, brightness);
			}

			//This part is common in material transition animation: color controll
			if(m_material_lights != null)
			{
				// Light alpha is the inverse of machine brightness, so in bonus mode (brightness
				// 0) the lights are fully opaque.
				color.a = 1f - brightness;
				m_material_lights.SetColor(COLOR, color);
			}
		}
	}

    public void update_machine_highlight()
    {
    }

	#endregion

	#region SAVING LOADING
	public virtual void save_machine_info()
	{
		// NumPuzzleBoardsCompleted is only changed by refresh_completion_status, so the value
		// saved here is whatever was read from PuzzleManager at the last save event.
		SaveSystemHelper.set_int(build_save_key(PUZZLES_COMPLETED_SAVE_KEY), NumPuzzleBoardsCompleted);
		SaveSystemHelper.set_int(build_save_key(MACHINE_FIRST_INIT_KEY), IsFirstInit ? 1 : 0);

		// We don't use ABVariables.SPECIAL_COIN_RUBBERBANDING_ENABLED here
		// because ABVariables are all the time available.
		if(ABVariables.SPECIAL_COIN_RUBBERBANDING_ENABLED.Value)
		{
			// The same flag guards creation in init, so RandomCoinSelector exists here whenever
			// this branch runs, as long as the flag does not change between init and save.
			RandomCoinSelector.save_state(build_save_key(COIN_SELECTOR_KEY));
		}
    }

	protected string build_save_key(string suffix)
	{
		return get_save_key(Identifier, suffix);
	}

	void cache_named_transforms()
	{
		// Passing true also collects NamedTransform components on inactive children.
		NamedTransform[] cached_named_transforms = GetComponentsInChildren<NamedTransform>(true);
		m_random_transform_list = new List<Transform>();
		foreach (NamedTransform cached_transform in cached_named_transforms)
		{
			try
			{
				// Dictionary.Add throws on a repeated or null name, so the first NamedTransform
				// with a name wins. A skipped duplicate is also left out of the random list,
				// because the throw happens before that Add.
				m_named_transforms.Add(cached_transform.Name, cached_transform.Transform);
				if (cached_transform.AddToRandomTransformList)
				{
					m_random_transform_list.Add(cached_transform.Transform);
				}
			}
			catch (Exception) // for duplicate entries
			{
			}
		}
	}

	#endregion




	/// <summary>
	/// Collectables are saved before discard_all_items clears them; reversing the two would save an
	/// empty board.
	/// </summary>
	public virtual void shutdown()
	{
		MonoBehaviourSingleton<MiniGameManager>.Instance.shutdown_all_games();

		save_machine_info();

		// Save the items on the board here instead of during serialization.
		// There's currently no mechanism to save state when a box is loaded.
		ItemStorage.Instance.save_collectables_on_field();
		ItemStorage.Instance.discard_all_items();

		CoinDropButton[] buttons = GetComponentsInChildren<CoinDropButton>();
		foreach (CoinDropButton button in buttons)
		{
			button.shutdown();
		}

		Main.on_before_save_event	   -= on_before_save_listener;
        Menus.on_after_screen_change_event             -= on_after_screen_change_listener;
		DialogManager.on_dialog_opened_event		   -= on_dialog_opened_listener;
		DialogManager.on_dialog_closed_event		   -= on_dialog_closed_listener;
		CoinConverter.on_special_coin_spawned_event    -= on_special_coin_spawned_listener;
		ItemStorage.on_num_coins_set_event             -= on_num_coins_set_listener;
		CoinBonusSystem.on_spawn_special_event         -= on_spawn_special_listener;
		CoinBonusSystem.on_silver_bonus_event          -= on_silver_bonus_listener;
		
		TimedBoostBonusMode timed_boost_bonus_mode = BoostManager.get<TimedBoostBonusMode>();
		if(timed_boost_bonus_mode != null)
		{
			timed_boost_bonus_mode.on_boost_active_changed_event -= on_boost_active_changed_listener;
		}

		if (on_machine_shutdown_event != null)
		{
			on_machine_shutdown_event(this);
		}
	}

	public void activate_flush_surface(bool on_off)
	{
		foreach (CoinWall wall in m_walls)
		{
			if (wall != null)
			{
				wall.activate_flush_surface(on_off);
			}
		}
	}

	void pause_plow_and_walls(bool pause)
	{
		// Plow is taken from the children in init; these calls assume init has already run.
		Plow.Paused = pause;
		foreach (CoinWall wall in m_walls)
		{
			if (wall != null)
			{
				wall.pause_timer(pause);
			}
		}
	}

	public CoinWall.WallState get_coin_wall_status()
	{
		if (m_walls[0] != null)
		{
			return m_walls[0].CoinWallState;
		}
		return CoinWall.WallState.Lowering;
	}
	public float get_coin_wall_remaining_time()
	{
		float time_remaining = 0.0f;
		CoinWall wall = m_walls[0];
		if (wall != null)
		{
			time_remaining = wall.RemainingTime;
		}
		return time_remaining;
	}

	public bool get_coin_wall_paused_timer()
	{
		bool paused_timer = false;
		CoinWall wall = m_walls[0];
		if (wall != null)
		{
			paused_timer = wall.PausedTimer;
		}
		return paused_timer;
	}

	/// <summary>
	/// Example: a dialog opens (count 1, paused), then the screen leaves Main (2); closing the
	/// dialog drops the count to 1 and the machine stays paused; returning to Main reaches 0 and
	/// resumes. With clear_prior_pauses, a pause(false) resumes at once if paused, while a
	/// pause(true) only zeroes the counter and leaves IsPaused unchanged.
	/// </summary>
	public virtual void pause(bool pause, bool clear_prior_pauses = false, string caller = "")
	{
		if (clear_prior_pauses)
		{
			m_pause_counter = 0;
			if (IsPaused == true && pause == false)
			{
				pause_plow_and_walls(false);
				IsPaused = false;
			}
		}
		else if (pause)
		{
			if(m_pause_counter == 0)
			{
				pause_plow_and_walls(true);
				IsPaused = true;
			}
			m_pause_counter++;
		}
		else
		{
			if (m_pause_counter > 0)
			{
				m_pause_counter--;
			}
			// This also runs when the counter was already 0, so an unmatched pause(false) resumes
			// the plow and walls again.
			if (m_pause_counter == 0)
			{
				pause_plow_and_walls(false);
				IsPaused = false;
			}
		}
	}

	/// <summary>
	/// Causes all of the machine's floor walls to begin the countdown until
	/// going up
	/// </summary>
	public void raise_walls()
	{
		foreach (CoinWall wall in m_walls)
		{
			if (wall != null)
			{
				wall.raise();
			}
		}
	}

	public Transform get_named_transform(string transform_name)
	{
		Transform ret = null;
		if (m_named_transforms.TryGetValue(transform_name, out ret))
		{
			return ret;
		}
		// Falls back to the machine's own transform when the name is not found, so callers always
		// get a usable position; get_random_transform uses this to tell misses apart.
		return transform;
	}

	/// <summary>
	/// With no names, picks from the list marked AddToRandomTransformList. Otherwise names that
	/// resolve to the machine root are dropped as misses. Either path returns null when nothing is
	/// left, and Random.Range with int bounds excludes Count, so the index is always valid.
	/// </summary>
	public Transform get_random_transform(string[] transform_names = null)
	{
		List<Transform> transforms = new List<Transform>();
		if (transform_names == null || transform_names.Length == 0)
		{
			if (m_random_transform_list.Count == 0)
			{
				return null;
			}

			transforms = m_random_transform_list;
		}
		else
		{
			for (int i = 0; i < transform_names.Length; ++i)
			{
				Transform named_transform = get_named_transform(transform_names[i]);
				if (named_transform != transform)
				{
					transforms.Add(named_transform);
				}
			}
			if(transforms.Count == 0)
			{
				return null;
			}
		}

		int index = UnityEngine.Random.Range(0, transforms.Count);
		return transforms[index];
	}

	void refresh_completion_status()
	{
		// If the puzzle system is not loaded, the previous count is kept and saved.
		if (!MonoBehaviourSingleton<PuzzleManager>.Instance.IsPuzzleSystemLoaded)
		{
			return;
		}
		NumPuzzleBoardsCompleted = MonoBehaviourSingleton<PuzzleManager>.Instance.CurrentNumBoardsCompleted;
	}

    void on_before_save_listener()
    {
        refresh_completion_status();
        save_machine_info();
    }


    protected virtual void on_num_coins_set_listener(int total_coins)
	{
		if (m_floor_friction != null)
		{
			m_floor_friction.set_total_coins(total_coins);
		}

		if (m_coin_friction != null)
		{
			m_coin_friction.set_total_coins(total_coins);
		}
	}
	protected void on_drop_coin_button_listener(Vector3 intersection_point_vector3)
	{
		if (on_drop_coin_button_event != null)
		{
			on_drop_coin_button_event(intersection_point_vector3);
		}
	}

	public virtual void on_item_loaded_listener(ItemCollectable item)
	{
	}

	protected virtual void on_silver_bonus_listener()
	{
	}

	protected virtual void on_spawn_special_listener()
	{
	}

	public GameObject get_default_coin_prefab()
	{
		return m_default_coin_prefab.gameObject;
	}

	protected static Coin get_random_coin_from_list(List<Coin> coin_list)
	{
		if (coin_list == null || coin_list.Count == 0)
		{
			return null;
		}

		int index = UnityEngine.Random.Range(0, coin_list.Count);
		return coin_list[index];
	}

	/// <summary>
	/// Creates a certain type of item based on the input group_id and item_id
	/// </summary>
	public ItemCollectable create_item(string group_id, string item_id = null, bool display_only = false)
	{
		if (display_only)
		{
			// "Box" is looked up with an empty item id, so a box uses the group's default prefab;
			// in display-only mode the prefab's own component is returned and nothing is
			// instantiated.
			GameObject item_prefab = get_coin_prefab_from_type(group_id, (item_id == "Box") ? string.Empty : item_id);
			if(item_prefab == null)
			{
				return null;
			}

			return item_prefab.GetComponent<ItemCollectable>();
		}
		else
		{
            Coin coin = Coin.instantiate_coin(get_coin_prefab_from_type(group_id, (item_id == "Box") ? string.Empty : item_id),
											  MathHelper.VECTOR3_ZERO, MathHelper.QUATERNION_IDENTITY);

			if (coin == null)
			{
				return null;
			}

			// Created items are placed at the origin and marked as landed, so the caller must
			// position them; only a Basic/Box pair gets its box collider turned on.
			coin.HasLanded = true;
			if (group_id == "Basic" && item_id == "Box")
			{
				coin.ItemId = "Box";
				coin.enable_box_collider(true);
			}
			else
			{
				coin.enable_box_collider(false);
			}

			return coin;
		}
	}

	public PremiumItem get_premium_item(string name)
	{
		// Linear search returning the first item whose Identifier matches, or null.
		foreach (PremiumItem item in m_available_premium_powers)
		{
			if (item.Identifier == name)
			{
				return item;
			}
		}
		return null;
	}

	void on_special_coin_spawned_listener(string coin_type, string coin_group, Coin.CoinSpawnType spawn_type)
	{
		// A DozerDollar or Gem spawn restarts the premium cooldown, and any other special spawn
		// advances it by one; the value is saved immediately so it carries over between sessions.
		if (coin_type == "DozerDollar" || coin_type == "Gem")
		{
			s_premium_coin_cooldown = 0;
		}
		else
		{
			s_premium_coin_cooldown += 1;
		}

		SaveSystemHelper.set_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.DozerDollarCoinCooldown), s_premium_coin_cooldown);
	}

	protected bool can_change_basic_to_silver_on_landing()
	{
		// Depends on s_timed_boost_bonus_mode, which is assigned in init.
		return BonusSystem.Instance.ChanceToChangeBasicToSilverOnLanding.get_random_chance(s_timed_boost_bonus_mode.ActiveFactorSilverCoinSpawnRate);
	}

	public void setup_game_board(bool spawn_only_basic_coins = false, int index = STARTING_LAYOUT_UNASSIGNED)
	{
		ItemCollectable tmp_item = null;
		if (StartingBasicCoinLayoutData != null && StartingBasicCoinLayoutData.Length > 0)
		{
			foreach (ItemCollectableSaveData item in StartingBasicCoinLayoutData)
			{
				// The filter relies on each entry's ToString form; with spawn_only_basic_coins
				// only entries starting "Coin.Basic." are spawned, and the variable layout is
				// skipped.
				if (!spawn_only_basic_coins || item.ToString().StartsWith("Coin.Basic."))
				{
					tmp_item = item.get_item();
					ItemStorage.Instance.add_item_collectable(tmp_item);
				}
			}
			if (!spawn_only_basic_coins)
			{
				if (index == STARTING_LAYOUT_UNASSIGNED)
				{
					index = ABVariables.STARTING_LAYOUT_INDEX.Value;
				}

				if((VariableLayoutDataSets != null) && (VariableLayoutDataSets.Count > 0))
				{
					// An index outside the list falls back to the first layout set rather than
					// skipping the variable layout.
					if(!VariableLayoutDataSets.is_index_valid(index))
					{
						index = 0;
					}

					ItemCollectableSaveData[] data = VariableLayoutDataSets[index].CollectableSaveData;

					if(data != null && data.Length > 0)
					{
						foreach(ItemCollectableSaveData item in data)
						{
							tmp_item = item.get_item();
							ItemStorage.Instance.add_item_collectable(tmp_item);
						}
					}
				}
			}
		}
		else
		{
			legacy_setup_board();
		}
	}

	protected virtual void legacy_setup_board() { }

    public GameObject get_coin_prefab(ItemCollectableID id)
    {
        // Returns the first coin in m_coin_list with a matching id, or null when none matches.
        Coin coin = m_coin_list.FirstOrDefault(x => x.ItemCollectableID == id);
        if(coin == null)
        {
            return null;
        }
        return coin.gameObject;
    }
}
