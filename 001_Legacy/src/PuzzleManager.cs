/*
 * Tracks puzzle-piece progress for whichever machine is current. When a machine is set, it finds
 * the child ResourceLoader whose LoaderID matches the machine identifier, loads that
 * PuzzleBoardSet, restores the set's saved state and the bonus spawn counters, and subscribes to
 * the set's piece and board events. Spawn, collect, gutter and discard calls are passed to the
 * loaded set. The set's events are re-raised through static events after the registry lock flags
 * are refreshed. State is saved on machine close, on machine change and before the game saves;
 * init must run first, since it creates the registry values and the loader array that later paths
 * read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PuzzleManager : MonoBehaviourSingleton<PuzzleManager>
{
	/// <summary>
	/// Sent with every on_puzzle_piece_spawned_event and written to the automation log as its name
	/// string, so renaming a member changes the logged text; Normal is the default for
	/// spawn_next_puzzle_item.
	/// </summary>
	public enum PuzzleSpawnType
	{
		Normal = 0,
		SystemUnlocked,
		BoardUnlocked,
		TimerDone,
		TimerPaid,
		ImpulseSpawn,
		Reward,
		Cheat,
		MasteryCompletion,
		ScratchOff,
		RewardedChest
	}

	/// <summary>
	/// Raised from spawn_puzzle_item with the piece's GroupId, ItemId and MetricsId, after its
	/// position is set and the lock flags are refreshed, but before the Rigidbody setup.
	/// </summary>
	public static event Action<string, string, string, PuzzleSpawnType> on_puzzle_piece_spawned_event;
	public static event System.Action on_puzzle_system_unlocked_event;
	/// <summary>
	/// These static events are re-raised from the current board set's own events, so subscribers
	/// stay attached across machine changes while the set subscriptions are swapped.
	/// </summary>
	public static event PuzzleBoard.OnPuzzleBoardCompletedDelegate on_puzzle_board_completed_event;
	public static event System.Action<string, string, string> on_puzzle_piece_created_event;
	public static event System.Action<string, string, string> on_multi_puzzle_piece_created_event;
	public static event PuzzleBoard.OnPuzzlePieceCollectedDelegate on_puzzle_piece_collected_event;
	public static event System.Action<string, string, string> on_puzzle_piece_guttered_event;
	public static event System.Action<string, string> on_puzzle_piece_discarded_event;
	
	/// <summary>
	/// Registry values created in init; reading any of them before init throws a
	/// NullReferenceException.
	/// </summary>
	private NamedValueInt m_puzzle_system_unlock_level;
	private NamedValueBool m_is_puzzle_system_locked;
	private NamedValueInt m_total_puzzle_mastery_count;

	/// <summary>
	/// Applied to each spawned piece's Rigidbody for PRIZE_ITEM_FREEZE_ROTATION_DURATION seconds.
	/// </summary>
	[SerializeField]
	private RigidBodySetting m_spawn_puzzle_temporary_rigid_body_setting;
	/// <summary>
	/// Board and item ids read only by spawn_first_puzzle_piece; validity_checks reports them when
	/// empty.
	/// </summary>
	[SerializeField]
	private string m_first_puzzle_board;
	[SerializeField]
	private string m_first_puzzle_item;
	[SerializeField]
	private ResourceID m_mastery_popup_dialog;

	public const string ITEM_SYSTEM_IDENTIFIER = "Puzzle";
	/// <summary>
	/// A guttered piece from a bonus board sets the bonus counter to half the current limit,
	/// truncated: a limit of 23 gives (int)11.5 = 11.
	/// </summary>
	private const float ON_RIDE_PIECE_GUTTERED_BONUS_COUNTER_MULTIPLIER = 0.5f;
	/// <summary>
	/// Each collected bonus-board piece raises m_bonus_spawn_counter_limit by this amount, for
	/// example from 20 to 22.
	/// </summary>
	private const int ON_RIDE_PIECE_COLLECTED_BONUS_COUNTER_LIMIT_INCREMENT = 2;
	private const float GOOGLE_PLAY_FIRST_PUZZLE_UPDATE_VERSION = 3.2f;
	private const float IPHONE_FIRST_PUZZLE_UPDATE_VERSION = 9.1f;
	private const float IPAD_FIRST_PUZZLE_UPDATE_VERSION = 5f;
	private const string PUZZLES_SAVED_SAVE_KEY = "puzzles_saved";
	private const string BONUS_SPAWN_COUNTER_SAVE_KEY = "Puzzle.bonus_spawn_counter";
	private const string BONUS_SPAWN_COUNTER_LIMIT_SAVE_KEY = "Puzzle.bonus_spawn_counter_limit";
	private const string TOTAL_MASTERY_COUNT_SAVE_KEY = "Puzzle.TotalMasteryCount";
	/// <summary>
	/// The threshold that should_spawn_bonus_piece and try_to_spawn_item_via_counter compare
	/// m_bonus_spawn_counter against, and the fallback limit when no saved limit exists.
	/// </summary>
	public const int BONUS_SPAWN_COUNTER_LIMIT_DEFAULT = 20;
	/// <summary>
	/// When a regular piece spawns with the counter already at or above the threshold, the counter
	/// drops to this value, so the next bonus comes after five more increments (16, 17, 18, 19,
	/// 20).
	/// </summary>
	private const int BONUS_SPAWN_COUNTER_RESET_ON_PUZZLE_COLLECT = 15;
	/// <summary>
	/// Half-width of the random x range for spawns outside the coindozer group; x is replaced, not
	/// offset.
	/// </summary>
	private const float PUZZLE_ITEM_SPAWN_RANGE_MAGNITUDE_X = 0.3f;
	private const float RIDE_PUZZLE_SPAWN_POS_MODIFIER_Y = 2.5f;
	private const float RIDE_PUZZLE_SPAWN_POS_MODIFIER_Z = -0.2f;
	private const float PRIZE_ITEM_FREEZE_ROTATION_DURATION = 1f;
	/// <summary>
	/// Initial downward velocity given to each spawned piece that has a Rigidbody.
	/// </summary>
	private static readonly Vector3 PUZZLE_ITEM_SPAWN_VELOCITY = new Vector3(0f, -1.15f, 0f);

	/// <summary>
	/// Maps a board's LegacyId to its Identifier; null until build_legacy_id_identifier_dictionary
	/// first runs.
	/// </summary>
	private Dictionary<int, string> m_legacy_id_board_identifier_dictionary;
	/// <summary>
	/// Incremented once per should_spawn_bonus_piece call and persisted under
	/// BONUS_SPAWN_COUNTER_SAVE_KEY.
	/// </summary>
	private int m_bonus_spawn_counter;
	/// <summary>
	/// Raised by bonus-board collects and read by gutter_item to derive the counter's reset value;
	/// persisted with the counter.
	/// </summary>
	private int m_bonus_spawn_counter_limit;
	private PuzzleBoardSet m_current_puzzle_board_set;
	private ResourceLoader[] m_puzzle_set_loaders;
	/// <summary>
	/// The loader that produced the current set; unload_puzzle_board_set unloads it and clears this
	/// field.
	/// </summary>
	private ResourceLoader m_current_puzzle_board_set_loader;
	/// <summary>
	/// Registered as PuzzleManager.CanPurchasePuzzlePiece; update_puzzle_lock_states sets it true
	/// when the system is locked or has nothing left to spawn, unless every puzzle is completed.
	/// </summary>
	private NamedValueBool m_is_puzzle_purchase_locked;
	private NamedValueBool m_are_all_puzzles_completed;

	public bool CanPurchaseImpulseSpawnWithDozerDollars { get; private set; }
	public bool CanPurchaseImpulseSpawnWithAds { get; private set; }

	/// <summary>
	/// True between a successful init_puzzle_board_set and the next unload; the Current* properties
	/// below dereference the set and throw while this is false.
	/// </summary>
	public bool IsPuzzleSystemLoaded
	{
		get { return m_current_puzzle_board_set != null; }
	}

	/// <summary>
	/// Computed live from the current level, unlike m_is_puzzle_system_locked, which changes only
	/// in init and on a level change. With an unlock level of 5 and a current level of 4 this is
	/// true.
	/// </summary>
	public bool IsPuzzleSystemLocked
	{
		get { return Progression.Instance.CurrentLevel < m_puzzle_system_unlock_level.Value; }
	}
	
	public int CurrentNumBoards
	{
		get { return m_current_puzzle_board_set.NumBoards; }
	}
	
	public int CurrentNumPiecesCollected
	{
		get { return m_current_puzzle_board_set.NumPiecesCollected; }
	}
	
	public int CurrentMaxNumPieces
	{
		get { return m_current_puzzle_board_set.MaxNumPieces; }
	}

	public int CurrentNumBoardsCompleted
	{
		get { return m_current_puzzle_board_set.NumBoardsCompleted; }
	}

	public int CurrentNumBoardsCompletedIncludingRidePuzzles
	{
		get { return m_current_puzzle_board_set.NumBoardsCompletedIncludingRidePuzzles; }
	}

	public bool ArePiecesOnField
	{
		get { return m_current_puzzle_board_set.ArePiecesOnField; }
	}
	
	public bool HasPiecesToSpawn
	{
		get { return m_current_puzzle_board_set.HasPiecesToSpawn; }
	}
	
	public int SpawnCounter
	{
		get { return m_bonus_spawn_counter; }
	}
	
	public PuzzleBoardSet CurrentPuzzleBoardSet
	{
		get { return m_current_puzzle_board_set; }
	}

	public int TotalMasteryCount
	{
		get { return m_total_puzzle_mastery_count.Value; }
	}

	/// <summary>
	/// The board count includes ride puzzles, so ride boards must also be done, and the set must
	/// have no pieces left to spawn.
	/// </summary>
	public bool AreAllPuzzlesCompleted
	{
		get { return CurrentNumBoards == CurrentNumBoardsCompletedIncludingRidePuzzles && !HasPiecesToSpawn; }
	}

	/// <summary>
	/// Only registers the singleton instance; the subscriptions and registry values wait for init.
	/// </summary>
	private void Awake()
	{
		MonoBehaviourSingleton<PuzzleManager>.Instance = this;
	}
	
	/// <summary>
	/// Must run before any machine is set, because it caches the child loaders that get_board_set
	/// searches and subscribes to the machine and save events; calling it twice adds each listener
	/// a second time.
	/// </summary>
	public void init()
	{
		StopwatchHelper.Start(string.Empty);

		// The unlock level starts from the AB variable's value and can later be forced to 0 by
		// patch_puzzle_requirement_data.
		m_puzzle_system_unlock_level = NamedValueRegistry.Root.set_int("PuzzleSystemUnlockLevel", ((ABVariable<int>)ABVariables.PUZZLE_UNLOCK_LEVEL).Value);
		// Created after the unlock level exists, since IsPuzzleSystemLocked reads it.
		m_is_puzzle_system_locked = NamedValueRegistry.Root.set_bool("PuzzleManager.IsPuzzleSystemLocked", IsPuzzleSystemLocked);
		m_is_puzzle_purchase_locked = NamedValueRegistry.Root.set_bool("PuzzleManager.CanPurchasePuzzlePiece", true);
		m_are_all_puzzles_completed = NamedValueRegistry.Root.set_bool("PuzzleManager.AreAllPuzzlesComplete", false);
		m_total_puzzle_mastery_count = NamedValueRegistry.Root.set_int("PuzzleManager.TotalMasteryCount", 0);

		// The level listener is needed only while the player is still below the unlock level; it
		// removes itself once the threshold is crossed.
		if (Progression.Instance.CurrentLevel < m_puzzle_system_unlock_level.Value)
		{
			Progression.on_level_change_event += on_level_change_listener;
		}

		// Cached once; get_board_set searches this array, while the by-index methods query the
		// children again on each call.
		m_puzzle_set_loaders = GetComponentsInChildren<ResourceLoader>();
		
		MachineProxy.on_post_machine_set_event += on_post_machine_set_listener;
		MachineProxy.on_machine_close_event += on_machine_close_listener;
		
		Main.on_before_save_event += on_before_save_listener;

		StopwatchHelper.Stop(string.Empty);
	}
	
	/// <summary>
	/// The Conditional attribute removes calls to this method outside editor builds.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	void validity_checks()
	{
		if ( string.IsNullOrEmpty(m_first_puzzle_board) )
		{
			Debug.LogError("PuzzleManager: m_first_puzzle_board is invalid!", this);
		}

		if( string.IsNullOrEmpty(m_first_puzzle_item) )
		{
			Debug.LogError("PuzzleManager: m_first_puzzle_item is invalid!", this);
		}

		if ( m_mastery_popup_dialog == null || !m_mastery_popup_dialog.IsValid )
		{
			Debug.LogError("PuzzleManager: m_mastery_popup_dialog is invalid!", this);
		}
	}
	
	/// <summary>
	/// AreAllPuzzlesCompleted is stored first because the purchase flag reads the stored value. A
	/// locked system with pieces left and not all completed gives true; once every board is
	/// complete the flag is false whatever the lock state.
	/// </summary>
	private void update_puzzle_lock_states()
	{
		m_are_all_puzzles_completed.Value = AreAllPuzzlesCompleted;
		m_is_puzzle_purchase_locked.Value = ( IsPuzzleSystemLocked || !HasPiecesToSpawn ) && !m_are_all_puzzles_completed.Value;
	}

	private void on_post_machine_set_listener(Machine machine)
	{
		init_puzzle_board_set(machine);
	}

	/// <summary>
	/// With no set loaded there is nothing to persist, so nothing happens.
	/// </summary>
	private void on_machine_close_listener()
	{
		if (m_current_puzzle_board_set != null)
		{
			save();
			unload_puzzle_board_set();
		}
	}

	/// <summary>
	/// Save and unload must run before get_board_set, because get_board_set records the new loader
	/// in m_current_puzzle_board_set_loader, and unloading afterwards would unload the new one.
	/// With no matching loader the manager is left with no set, and the Current* properties throw
	/// until a machine with a set is chosen.
	/// </summary>
	public void init_puzzle_board_set(Machine machine)
	{
		// If we're changing puzzle sets, save and unload the previous one...
		if (m_current_puzzle_board_set != null)
		{
			save();
			unload_puzzle_board_set();
		}		

		// If there's a puzzle set for the new machine, load it...
		PuzzleBoardSet puzzle_board_set = get_board_set(machine.Identifier);
		if (puzzle_board_set == null)
		{
			return;
		}

		if (puzzle_board_set == m_current_puzzle_board_set)
		{
			return;
		}

		// Init and load the new one...
		puzzle_board_set.init();
		m_current_puzzle_board_set = puzzle_board_set;
		m_current_puzzle_board_set.on_puzzle_board_completed_event += on_puzzle_board_completed_listener;
		// This UI event is static and is removed in unload_puzzle_board_set, so it is subscribed
		// once per loaded set.
		PuzzleBoardUI.on_puzzle_board_hiding_event += on_puzzle_board_hiding_listener;
		m_current_puzzle_board_set.on_puzzle_piece_created_event += on_puzzle_piece_created_listener;
		m_current_puzzle_board_set.on_multi_puzzle_piece_created_event += on_multi_puzzle_piece_spawned_listener;
		m_current_puzzle_board_set.on_puzzle_piece_collected_event += on_puzzle_piece_collected_listener;
		m_current_puzzle_board_set.on_puzzle_piece_guttered_event += on_puzzle_piece_guttered_listener;
		m_current_puzzle_board_set.on_puzzle_piece_discarded_event += on_puzzle_piece_discarded_listener;
		load();
	}

	/// <summary>
	/// Undoes every subscription added in init_puzzle_board_set; a missed removal would leave the
	/// old set's events calling this manager.
	/// </summary>
	private void unload_puzzle_board_set()
	{
		if (m_current_puzzle_board_set == null)
		{
			return;
		}

		if (m_current_puzzle_board_set_loader != null)
		{
			m_current_puzzle_board_set_loader.unload();
			m_current_puzzle_board_set_loader = null;
		}

		m_current_puzzle_board_set.on_puzzle_board_completed_event -= on_puzzle_board_completed_listener;
		PuzzleBoardUI.on_puzzle_board_hiding_event -= on_puzzle_board_hiding_listener;
		m_current_puzzle_board_set.on_puzzle_piece_created_event -= on_puzzle_piece_created_listener;
		m_current_puzzle_board_set.on_multi_puzzle_piece_created_event -= on_multi_puzzle_piece_spawned_listener;
		m_current_puzzle_board_set.on_puzzle_piece_collected_event -= on_puzzle_piece_collected_listener;
		m_current_puzzle_board_set.on_puzzle_piece_guttered_event -= on_puzzle_piece_guttered_listener;
		m_current_puzzle_board_set.on_puzzle_piece_discarded_event -= on_puzzle_piece_discarded_listener;
		m_current_puzzle_board_set = null;
	}
	
	/// <summary>
	/// Returns null when the current set has no board for group_id; throws if no set is loaded.
	/// </summary>
	public ItemCollectable create_item(string group_id, string item_id, bool display_only = false)
	{
		PuzzleBoard puzzle_board = get_board(group_id);
		if (puzzle_board != null)
		{
			return puzzle_board.create_item(item_id, display_only);
		}

		return null;
	}

	/// <summary>
	/// Calls the same set method as spawn_next_puzzle_item, but passes true and does not spawn.
	/// </summary>
	public ItemCollectable get_next_puzzle_prefab()
	{
		ItemCollectable item = m_current_puzzle_board_set.get_next_puzzle_item(true);
		return item;
	}

	/// <summary>
	/// Does nothing when the set returns no item; a result that is not an ItemTypePuzzle becomes
	/// null through the as cast, and spawn_puzzle_item then returns early.
	/// </summary>
	public void spawn_next_puzzle_item(PuzzleSpawnType spawn_type = PuzzleSpawnType.Normal)
	{
		ItemCollectable item = m_current_puzzle_board_set.get_next_puzzle_item(false);
		if (item != null)
		{
			spawn_puzzle_item(item as ItemTypePuzzle, spawn_type);
		}
	}

	/// <summary>
	/// The set's own counter path is tried first, then the manager's bonus counter. A bonus check
	/// happens only when the set offers no regular piece, and each such check advances the counter
	/// by one even if no bonus piece comes back.
	/// </summary>
	public bool try_to_spawn_item_via_counter()
	{
		if (ArePiecesOnField || IsPuzzleSystemLocked)
		{
			return false;
		}
		
		ItemCollectable item = m_current_puzzle_board_set.try_to_spawn_item_via_counter();
		if (item != null)
		{
			// A counter at 22 when a regular piece spawns becomes 15; a counter at 12 stays 12.
			if (m_bonus_spawn_counter >= BONUS_SPAWN_COUNTER_LIMIT_DEFAULT)
			{
				m_bonus_spawn_counter = BONUS_SPAWN_COUNTER_RESET_ON_PUZZLE_COLLECT;
			}
			
			spawn_puzzle_item(item as ItemTypePuzzle, PuzzleSpawnType.Normal);
			return true;
		}
		
		if (should_spawn_bonus_piece())
		{
			item = m_current_puzzle_board_set.try_to_spawn_bonus_piece();
			if (item != null)
			{
				spawn_puzzle_item(item as ItemTypePuzzle, PuzzleSpawnType.Normal);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The limit and the activators change only when the set reports that the item was actually
	/// collected.
	/// </summary>
	public void collect_item(ItemCollectable item)
	{
		bool has_collected = m_current_puzzle_board_set.collect_item(item);
		if (!has_collected)
		{
			return;
		}
		
		if (m_current_puzzle_board_set.does_a_bonus_board_contain_id(item.GroupId))
		{
			m_bonus_spawn_counter_limit += ON_RIDE_PIECE_COLLECTED_BONUS_COUNTER_LIMIT_INCREMENT;
		}
		
		Activator.activate_all_activators(item, Activator.TriggerType.OnCollection);
	}
	
	/// <summary>
	/// With a limit of 22 after one bonus collect, a bonus-board gutter sets the counter to 11.
	/// </summary>
	public void gutter_item(ItemCollectable item)
	{
		bool has_gutterd = m_current_puzzle_board_set.gutter_item(item);
		if (!has_gutterd)
		{
			return;
		}

		if (m_current_puzzle_board_set.does_a_bonus_board_contain_id(item.GroupId))
		{
			m_bonus_spawn_counter = (int)(m_bonus_spawn_counter_limit * ON_RIDE_PIECE_GUTTERED_BONUS_COUNTER_MULTIPLIER);
		}

		Activator.activate_all_activators(item, Activator.TriggerType.OnGutter);
	}
	
	/// <summary>
	/// A discard changes no counter or activator; the lock flags are refreshed through the set's
	/// discarded event.
	/// </summary>
	public void discard_item(ItemCollectable item)
	{
		m_current_puzzle_board_set.discard_item(item);
	}

	/// <summary>
	/// Legacy keys are copied first so that the counter reads below find them, requirement patching
	/// follows, and the lock states are refreshed before the completion check. If everything is
	/// completed and the mastery count is 0, the boards are reset and the count becomes 1.
	/// </summary>
	private void load()
	{
		patch_save_data_before_load();
		m_current_puzzle_board_set.load();

		m_bonus_spawn_counter = SaveSystemHelper.get_int(BONUS_SPAWN_COUNTER_SAVE_KEY, 0);
		m_bonus_spawn_counter_limit = SaveSystemHelper.get_int(BONUS_SPAWN_COUNTER_LIMIT_SAVE_KEY, BONUS_SPAWN_COUNTER_LIMIT_DEFAULT);

		m_total_puzzle_mastery_count.Value = SaveSystemHelper.get_int(TOTAL_MASTERY_COUNT_SAVE_KEY, 0);
		
		patch_puzzle_requirement_data();

		update_puzzle_lock_states();
		if (m_are_all_puzzles_completed.Value && TotalMasteryCount == 0)
		{
			ResetPuzzleBoards();
		}
	}

	/// <summary>
	/// Writes the set's state and the three manager values; does nothing with no set loaded,
	/// including when the before-save event fires between machines.
	/// </summary>
	private void save()
	{
		if (m_current_puzzle_board_set == null)
		{
			return;
		}
		
		m_current_puzzle_board_set.save();

		SaveSystemHelper.set_int(BONUS_SPAWN_COUNTER_SAVE_KEY, m_bonus_spawn_counter);
		SaveSystemHelper.set_int(BONUS_SPAWN_COUNTER_LIMIT_SAVE_KEY, m_bonus_spawn_counter_limit);
		SaveSystemHelper.set_int(TOTAL_MASTERY_COUNT_SAVE_KEY, m_total_puzzle_mastery_count.Value);
	}
	
	/// <summary>
	/// Copies values from the older key names only when the new key is absent, so an existing new
	/// value is never overwritten; the old keys are left in place.
	/// </summary>
	private void patch_save_data_before_load()
	{
		if (SaveSystemHelper.has_key("Ride_Puzzle_spawn_counter_limit") && !SaveSystemHelper.has_key(BONUS_SPAWN_COUNTER_LIMIT_SAVE_KEY))
		{
			int bonus_counter_limit = SaveSystemHelper.get_int("Ride_Puzzle_spawn_counter_limit", 0);
			SaveSystemHelper.set_int(BONUS_SPAWN_COUNTER_LIMIT_SAVE_KEY, bonus_counter_limit);
		}
		
		if (SaveSystemHelper.has_key("Ride_Puzzle_spawn_counter") && !SaveSystemHelper.has_key(BONUS_SPAWN_COUNTER_SAVE_KEY))
		{
			int bonus_counter = SaveSystemHelper.get_int("Ride_Puzzle_spawn_counter", 0);
			SaveSystemHelper.set_int(BONUS_SPAWN_COUNTER_SAVE_KEY, bonus_counter);
		}
	}
	
	/// <summary>
	/// When the saved flag is 1, the unlock level drops to 0 and the coindozer board's XP
	/// prerequisite drops to 0. m_is_puzzle_system_locked is not refreshed here.
	/// </summary>
	private void patch_puzzle_requirement_data()
	{
		bool no_puzzle_requirements = SaveSystemHelper.get_int("No_Puzzle_Requirements", 0) == 1;
		if (no_puzzle_requirements)
		{
			m_puzzle_system_unlock_level.Value = 0;
			var puzzle_board = get_board("coindozer");
			if (puzzle_board == null)
			{
				return;
			}
			
			var xp_prereq = puzzle_board.GetComponent<FeaturePrerequisiteXpLevel>();
			if (xp_prereq != null)
			{
				xp_prereq.XpMinLevel = 0;
			}
		}
	}

	#region legacy save data handling
	/// <summary>
	/// Rebuilt on each call and left empty unless the current set's Identifier is "RedBrick". If
	/// two boards share a LegacyId, the last board's Identifier is kept because the indexer
	/// overwrites.
	/// </summary>
	public void build_legacy_id_identifier_dictionary()
	{
		PuzzleBoardSet puzzle_board_set = CurrentPuzzleBoardSet;

		if (m_legacy_id_board_identifier_dictionary == null)
		{
			m_legacy_id_board_identifier_dictionary = new Dictionary<int, string>(10);
		}
		else
		{
			m_legacy_id_board_identifier_dictionary.Clear();
		}

		if (puzzle_board_set == null || puzzle_board_set.Identifier != "RedBrick")
		{
			return;
		}

		foreach (var board in puzzle_board_set.PuzzleBoards)
		{
			m_legacy_id_board_identifier_dictionary[board.LegacyId] = board.Identifier;
		}
	}

	/// <summary>
	/// Requires build_legacy_id_identifier_dictionary to have run at least once, since the
	/// dictionary is null before that; an unknown id returns null.
	/// </summary>
	public string get_board_identifier_from_legacy_id(int legacy_id)
	{
		string identifier = null;
		if (!m_legacy_id_board_identifier_dictionary.TryGetValue(legacy_id, out identifier))
		{
			return null;
		}

		return identifier;
	}

	#endregion

	/// <summary>
	/// Returns 0 before init has cached the loaders.
	/// </summary>
	public int get_board_set_count()
	{
		int count = m_puzzle_set_loaders != null ? m_puzzle_set_loaders.Length : 0;

		return count;
	}
	
	/// <summary>
	/// Returns true only when the set had to be loaded here and was found, after init and load. A
	/// set that was already present is returned with false and is not initialised again, and if
	/// loading yields no set the out value is null. An out-of-range index throws
	/// IndexOutOfRangeException.
	/// </summary>
	public bool load_board_set_by_index(int board_set_index, out PuzzleBoardSet puzzle_board_set)
	{
		bool b_already_exist = false;
		ResourceLoader[] loaders = GetComponentsInChildren<ResourceLoader>();
		ResourceLoader target_loader = loaders[board_set_index];
		puzzle_board_set = target_loader.GetComponentInChildren<PuzzleBoardSet>();
		if (null == puzzle_board_set)
		{
			target_loader.load();
			puzzle_board_set = target_loader.GetComponentInChildren<PuzzleBoardSet>();

			if (null != puzzle_board_set)
			{
				puzzle_board_set.init();
				puzzle_board_set.load();
				b_already_exist = true;
			}
		}

		return b_already_exist;
	}
	
	/// <summary>
	/// The loader is unloaded only when it currently holds a set.
	/// </summary>
	public void unload_board_set_by_index(int board_set_index)
	{
		ResourceLoader[] loaders = GetComponentsInChildren<ResourceLoader>();
		ResourceLoader target_loader = loaders[board_set_index];
		PuzzleBoardSet puzzle_board_set = target_loader.GetComponentInChildren<PuzzleBoardSet>();
		if (null != puzzle_board_set)
		{
			puzzle_board_set.unload();
			target_loader.unload();
		}
	}
	
	public PuzzleBoard get_board(string board_id)
	{
		return m_current_puzzle_board_set.get_board(board_id);
	}

	/// <summary>
	/// The first loader whose LoaderID equals the machine identifier wins. That loader is recorded
	/// as current only when load returns an object, even if the object has no PuzzleBoardSet.
	/// </summary>
	private PuzzleBoardSet get_board_set(string board_set_id)
	{
		int loaderCount = m_puzzle_set_loaders.Length;

		for (int i = 0; i < loaderCount; i++)
		{
			ResourceLoader loader = m_puzzle_set_loaders[i];
			if (loader.LoaderID == board_set_id)
			{
				GameObject board_object = loader.load();
				if (board_object == null)
				{
					return null;
				}

				m_current_puzzle_board_set_loader = loader;

				PuzzleBoardSet board_set = board_object.GetComponent<PuzzleBoardSet>();
				return board_set;
			}
		}

		return null;
	}

	public PuzzleBoard get_board_by_index(int index)
	{
		return m_current_puzzle_board_set.get_board_by_index(index);
	}
	
	/// <summary>
	/// Advances the counter on every call: 18 becomes 19 and returns false, while 19 becomes 20,
	/// resets to 0 and returns true.
	/// </summary>
	private bool should_spawn_bonus_piece()
	{
		++m_bonus_spawn_counter;
		if (m_bonus_spawn_counter >= BONUS_SPAWN_COUNTER_LIMIT_DEFAULT)
		{
			m_bonus_spawn_counter = 0;
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// The unlock fires only on the crossing from below the unlock level to at or above it, and
	/// never on a move to level 1. With the level-up toast enabled, the first piece waits for the
	/// toast; otherwise it spawns at once.
	/// </summary>
	private void on_level_change_listener(int new_level, int old_level)
	{
		m_is_puzzle_system_locked.Value = IsPuzzleSystemLocked;
		
		if (old_level < m_puzzle_system_unlock_level.Value && new_level >= m_puzzle_system_unlock_level.Value && new_level > 1)
		{
			if (MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled)
			{
				ToastUnlock.on_toast_displayed_event += on_toast_displayed_listener;
				ToastUnlock.enable_unlock(ToastUnlock.UnlockSystem.Puzzles);
			}
			else
			{
				spawn_first_puzzle_piece();
			}
			
			if (on_puzzle_system_unlocked_event != null)
			{
				on_puzzle_system_unlocked_event();
			}

			// Removing the listener here stops later level changes from triggering the unlock
			// again.
			Progression.on_level_change_event -= on_level_change_listener;
		}
	}

	/// <summary>
	/// Lock states are refreshed after the reset, so the completed flag reflects the emptied
	/// collection before the mastery count rises.
	/// </summary>
	private void ResetPuzzleBoards()
	{
		CurrentPuzzleBoardSet.reset_collection();
		update_puzzle_lock_states();
		++m_total_puzzle_mastery_count.Value;
	}
	
	/// <summary>
	/// Skipped on the Casino machine. The reset comes before the spawn so the next piece is drawn
	/// from the reset collection, and IsMasteryCompleted stops repeat resets.
	/// </summary>
	private void on_puzzle_board_hiding_listener(bool contains_puzzle_boards)
	{
		if (MachineProxy.CurrentMachineIdentifier != "Casino" && m_are_all_puzzles_completed.Value && !CurrentPuzzleBoardSet.IsMasteryCompleted)
		{
			ResetPuzzleBoards();
			spawn_next_puzzle_item(PuzzleSpawnType.MasteryCompletion);
			MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_mastery_popup_dialog);
		}
	}

	private void on_puzzle_board_completed_listener(string board_id, int reward_coins, int reward_xp, int reward_dozer_dollars, string metrics_id, int mastery_tier)
	{
		if (on_puzzle_board_completed_event != null)
		{
			on_puzzle_board_completed_event(board_id, reward_coins, reward_xp, reward_dozer_dollars, metrics_id, mastery_tier);
		}
	}
	
	/// <summary>
	/// The flags are refreshed before the static event so that subscribers read the current lock
	/// values.
	/// </summary>
	private void on_puzzle_piece_collected_listener(string board_id, string piece_id, int num_collected, bool is_ride_piece, string metrics_id)
	{
		update_puzzle_lock_states();
		
		if (on_puzzle_piece_collected_event != null)
		{
			on_puzzle_piece_collected_event(board_id, piece_id, num_collected, is_ride_piece, metrics_id);
		}
	}
	
	private void on_puzzle_piece_guttered_listener(string board_id, string piece_id, string metrics_id)
	{
		update_puzzle_lock_states();
		
		if (on_puzzle_piece_guttered_event != null)
		{
			on_puzzle_piece_guttered_event(board_id, piece_id, metrics_id);
		}
	}
	
	private void on_puzzle_piece_discarded_listener(string board_id, string piece_id)
	{
		update_puzzle_lock_states();
		
		if (on_puzzle_piece_discarded_event != null)
		{
			on_puzzle_piece_discarded_event(board_id, piece_id);
		}
	}
	
	private void on_puzzle_piece_created_listener(string board_id, string piece_id, string metrics_id)
	{
		if (on_puzzle_piece_created_event != null)
		{
			on_puzzle_piece_created_event(board_id, piece_id, metrics_id);
		}
	}
	
	private void on_multi_puzzle_piece_spawned_listener(string board_id, string piece_id, string metrics_id)
	{
		if (on_multi_puzzle_piece_created_event != null)
		{
			on_multi_puzzle_piece_created_event(board_id, piece_id, metrics_id);
		}
	}

	private void on_before_save_listener()
	{
		save();
	}
	
	/// <summary>
	/// Exits silently when there is no machine or the piece is null. Pieces without a Rigidbody are
	/// positioned and announced, but never get the spawn velocity or reach ItemStorage.
	/// </summary>
	public void spawn_puzzle_item(ItemTypePuzzle item_type_puzzle, PuzzleSpawnType spawn_type)
	{
		// don't spawn if there is no machine
		if( !MachineProxy.HasCurrentMachine )
		{
			return;
		}

		if ( item_type_puzzle == null )
		{
			return;
		}
		
		Transform piece_transform = item_type_puzzle.transform;
		if ( piece_transform == null )
		{
			return;
		}

		adjust_puzzle_piece_spawn_position(item_type_puzzle);

		update_puzzle_lock_states();

		if( on_puzzle_piece_spawned_event != null )
		{
			on_puzzle_piece_spawned_event(item_type_puzzle.GroupId, item_type_puzzle.ItemId, item_type_puzzle.MetricsId, spawn_type);
		}

		Utility.automation_log_spawn_info(item_type_puzzle.IsRidePiece ? "RidePiece" : "PuzzlePiece", item_type_puzzle.MetricsId, spawn_type.ToString());

		Rigidbody rigid_body = item_type_puzzle.GetComponent<Rigidbody>();
		if ( rigid_body == null )
		{
			return;
		}
		
		rigid_body.velocity = PUZZLE_ITEM_SPAWN_VELOCITY;
		RigidBodySettingsApplier.apply_temporary_setting(rigid_body, m_spawn_puzzle_temporary_rigid_body_setting, PRIZE_ITEM_FREEZE_ROTATION_DURATION);
		MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(item_type_puzzle);
	}

	/// <summary>
	/// Coindozer pieces use their own machine transform with no jitter. Other pieces start at
	/// TrinketSpawnTransform with x replaced by a random value in [-0.3, 0.3], and ride pieces then
	/// move 2.5 up and 0.2 toward negative z.
	/// </summary>
	private void adjust_puzzle_piece_spawn_position(ItemTypePuzzle item_type_puzzle)
	{
		Vector3 spawn_pos = MachineProxy.CurrentMachine.get_named_transform("TrinketSpawnTransform").position;
		
		if (item_type_puzzle.GroupId == "coindozer")
		{
			spawn_pos = MachineProxy.CurrentMachine.get_named_transform("CoinDozerPuzzlePieceTransform").position;
		}
		else
		{
			spawn_pos.x = UnityEngine.Random.Range(-PUZZLE_ITEM_SPAWN_RANGE_MAGNITUDE_X, PUZZLE_ITEM_SPAWN_RANGE_MAGNITUDE_X);
			if (item_type_puzzle.IsRidePiece)
			{
				spawn_pos.y += RIDE_PUZZLE_SPAWN_POS_MODIFIER_Y;
				spawn_pos.z += RIDE_PUZZLE_SPAWN_POS_MODIFIER_Z;
			}
		}

		item_type_puzzle.transform.position = spawn_pos;
	}
	
	/// <summary>
	/// Ignores toasts for other systems and stays subscribed until the Puzzles toast arrives, then
	/// removes itself so the first piece spawns once.
	/// </summary>
	private void on_toast_displayed_listener(ToastUnlock.UnlockSystem system)
	{
		if (system != ToastUnlock.UnlockSystem.Puzzles)
		{
			return;
		}
		
		spawn_first_puzzle_piece();
		
		ToastUnlock.on_toast_displayed_event -= on_toast_displayed_listener;
	}
	
	/// <summary>
	/// Only a machine of type First receives the first piece; on any other machine, or with no
	/// machine, the unlock spawns nothing.
	/// </summary>
	private void spawn_first_puzzle_piece()
	{
		if (!MachineProxy.HasCurrentMachine || MachineProxy.CurrentMachine.MachineType != MachineType.First)
		{
			return;
		}
		
		ItemCollectable item = create_item(m_first_puzzle_board, m_first_puzzle_item);
		if (item != null)
		{
			spawn_puzzle_item(item as ItemTypePuzzle, PuzzleSpawnType.SystemUnlocked);
		}
	}
	
	/// <summary>
	/// Throws when no set is loaded, since the current set is used without a check.
	/// </summary>
	public ResourceID get_resource_id_from_piece_id(string group_id, string item_id)
	{
		PuzzleBoard board = m_current_puzzle_board_set.get_board(group_id);
		return board.get_piece_resource_id(item_id);
	}
	
	#region ARBITRARY DEBUG
	/// <summary>
	/// Calls are removed unless DEBUG is defined; sets the persisted flag and then applies it
	/// immediately.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")]
	public void set_no_puzzle_system_requirements_debug()
	{
		SaveSystemHelper.set_int("No_Puzzle_Requirements", 1);
		patch_puzzle_requirement_data();
	}
	
    [System.Diagnostics.Conditional("DEBUG")]
    public void spawn_ride_puzzle_item_debug()
    {
        ItemCollectable item = m_current_puzzle_board_set.spawn_next_ride_puzzle_item_debug();
        if (item != null)
        {
            spawn_puzzle_item(item as ItemTypePuzzle, PuzzleSpawnType.Cheat);
        }
    }
    
	/// <summary>
	/// Only spawns pieces; a num_to_spawn of zero or less spawns nothing.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")]
	public void debug_spawn_and_collect_pieces(int num_to_spawn)
	{
		for (int i = 0; i < num_to_spawn; i++)
		{
			spawn_next_puzzle_item(PuzzleSpawnType.Normal);
		}
	}
	#endregion
}
