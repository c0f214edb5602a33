/*
 * Places the starting coins on the current machine's board. init_game_board defers to the
 * machine's own layout data when there is any; otherwise it spawns a fixed grid, but only if
 * ItemStorage holds no coins yet. The platform picks the grid: the unified flag or Android gives a
 * 45-coin layout, iPad a 53-coin layout, and retina iPhone a 45-coin layout with the Android
 * geometry, while any other platform gets no coins. Each layout instantiates the machine's default
 * coin prefab relative to InitialItemSpawnTransform, registers it with ItemStorage as landed and
 * toggles its box collider.
 */
using UnityEngine;

public class Spawner : MonoBehaviourSingleton<Spawner>
{
	private const string NO_BOX_COINS_COUNT_SAVE_KEY = "s_nb_coins_saved";
	private const string NO_BOX_COINS_TX_SAVE_KEY_PREFIX = "s_nbCoinx";
	private const string NO_BOX_COINS_TY_SAVE_KEY_PREFIX = "s_nbCoiny";
	private const string NO_BOX_COINS_TZ_SAVE_KEY_PREFIX = "s_nbCoinz";
	private const string NO_BOX_COINS_RX_SAVE_KEY_PREFIX = "s_nbCoinax";
	private const string NO_BOX_COINS_RY_SAVE_KEY_PREFIX = "s_nbCoinay";
	private const string NO_BOX_COINS_RZ_SAVE_KEY_PREFIX = "s_nbCoinaz";
	
	private const string BOX_COINS_COUNT_SAVE_KEY = "s_b_coins_saved";
	private const string BOX_COINS_TX_SAVE_KEY_PREFIX = "s_bCoinx";
	private const string BOX_COINS_TY_SAVE_KEY_PREFIX = "s_bCoiny";
	private const string BOX_COINS_TZ_SAVE_KEY_PREFIX = "s_bCoinz";
	private const string BOX_COINS_RX_SAVE_KEY_PREFIX = "s_bCoinax";
	private const string BOX_COINS_RY_SAVE_KEY_PREFIX = "s_bCoinay";
	private const string BOX_COINS_RZ_SAVE_KEY_PREFIX = "s_bCoinaz";
	
	private const string SPECIAL_COINS_COUNT_SAVE_KEY = "sp_coins_saved";
	private const string SPECIAL_COINS_TYPE_SAVE_KEY_PREFIX = "s_sp_coin_type";
	private const string SPECIAL_COINS_TX_SAVE_KEY_PREFIX = "s_sp_coin_x";
	private const string SPECIAL_COINS_TY_SAVE_KEY_PREFIX = "s_sp_coin_y";
	private const string SPECIAL_COINS_TZ_SAVE_KEY_PREFIX = "s_sp_coin_z";
	private const string SPECIAL_COINS_RX_SAVE_KEY_PREFIX = "s_sp_coin_ax";
	private const string SPECIAL_COINS_RY_SAVE_KEY_PREFIX = "s_sp_coin_ay";
	private const string SPECIAL_COINS_RZ_SAVE_KEY_PREFIX = "s_sp_coin_az";
	
	private const float LOADED_SPECIAL_COIN_SPAWN_Y_POS = 0.17f;
	private const float FINAL_SILVER_COIN_SCALE = 1.070745f;
	
    private const float LOAD_MIN_X = -1.3f;
    private const float LOAD_MAX_X = 1.3f;
    private const float LOAD_MIN_Y = -1.1f;
    private const float LOAD_MAX_Y = 1.5f;
    private const float LOAD_MIN_Z = -4.5f;
    private const float LOAD_MAX_Z = 1.6f;
	
	/// <summary>
	/// Spacing in world units between neighbouring coins in a row and between rows; the Android and
	/// iPhone layouts both use 0.33.
	/// </summary>
	private const float DISTANCE_BETWEEN_COIN_SPAWNS_ANDROID = 0.33f;
	private const float DISTANCE_BETWEEN_COIN_SPAWNS_IPHONE = 0.33f;
	private const float DISTANCE_BETWEEN_COIN_SPAWNS_IPAD = 0.31f;
	
	private const int NUM_OF_SILVER_COINS_SPAWNED_FROM_LEVEL_BONUS = 7;
	
	/// <summary>
	/// Per-platform layouts: TOTAL is the coin count, SIXTH_ROW and SEVENTH_ROW are the first
	/// indices of the two offset rows at the back, and ROW_WIDTH is the column count of the front
	/// grid.
	/// </summary>
	private const int INITIAL_SPAWN_TOTAL_COINS_ANDROID = 45;
	private const int INITIAL_SPAWN_TOTAL_COINS_IPAD = 53;
	private const int INITIAL_SPAWN_TOTAL_COINS_IPHONE = 45;
	
	private const int INITIAL_SPAWN_SIXTH_ROW_ANDROID = 36;
	private const int INITIAL_SPAWN_SIXTH_ROW_IPAD = 42;
	private const int INITIAL_SPAWN_SIXTH_ROW_IPHONE = 36;
	
	private const int INITIAL_SPAWN_SEVENTH_ROW_ANDROID = 41;
	private const int INITIAL_SPAWN_SEVENTH_ROW_IPAD = 48;
	private const int INITIAL_SPAWN_SEVENTH_ROW_IPHONE = 41;
	
	private const int INITIAL_SPAWN_ROW_WIDTH_ANDROID = 6;
	private const int INITIAL_SPAWN_ROW_WIDTH_IPAD = 7;
	private const int INITIAL_SPAWN_ROW_WIDTH_IPHONE = 6;

	[SerializeField] public PlatformFloat SPECIAL_COIN_SCALE_MODIFIER;
	[SerializeField] private GameObject m_puzzle_item_fx_prefab;
	
	/// <summary>
	/// Assigns the singleton as soon as the component wakes, so other code can reach the spawner
	/// through Instance.
	/// </summary>
	private void Awake()
    {
		Instance = this;
    }
	
	/// <summary>
	/// The Conditional attribute strips every call to this method outside editor builds, so it can
	/// only log there.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if (m_puzzle_item_fx_prefab == null)
		{
			Debug.LogError("Spawner: m_puzzle_item_fx_prefab is null!", this);
		}
	}
	
	public void init_game_board(bool use_box_colliders, bool use_unified_layout, bool spawn_basic_coins_only = true, int layout_index = -1)
	{
		// Without a current machine there is no spawn transform and no coin prefab, so nothing is
		// placed.
		if (!MachineProxy.HasCurrentMachine)
		{
			return;
		}
		
		// Machine-defined layout data takes precedence. The two collider and layout flags are not
		// used on this path, while spawn_basic_coins_only and layout_index are passed through.
		if (MachineProxy.CurrentMachine.StartingBasicCoinLayoutData != null && MachineProxy.CurrentMachine.StartingBasicCoinLayoutData.Length > 0)
		{
			MachineProxy.CurrentMachine.setup_game_board(spawn_basic_coins_only, layout_index);
		}
		else if (ItemStorage.Instance.count_items("Coin") == 0)
		{
			// Because of the count guard, a board that already holds coins is left as it is and
			// gets no second grid.
			spawn_initial_coins(use_box_colliders, use_unified_layout);
		}
	}
	
	private void spawn_initial_coins_android(bool use_box_colliders)
	{
		Transform initial_spawn_transform = MachineProxy.CurrentMachine.get_named_transform("InitialItemSpawnTransform");
		Quaternion rotation = initial_spawn_transform.rotation;
			
		// Indices 0 to 35 fill a grid 6 wide and 6 deep, 36 to 40 form a five-coin row, and 41 to
		// 44 a four-coin row.
		for(int coin_index = 0; coin_index < INITIAL_SPAWN_TOTAL_COINS_ANDROID; ++coin_index)
		{
			Vector3 position = initial_spawn_transform.position;
			
			if (coin_index < INITIAL_SPAWN_SIXTH_ROW_ANDROID)
			{
				// The column comes from the remainder and the row from integer division: index 13
				// gives an x offset of 1 × 0.33 = 0.33 and a z offset of 2 × 0.33 = 0.66.
				position.x += (coin_index % INITIAL_SPAWN_ROW_WIDTH_ANDROID) * DISTANCE_BETWEEN_COIN_SPAWNS_ANDROID;
				position.z += (coin_index / INITIAL_SPAWN_ROW_WIDTH_ANDROID) * DISTANCE_BETWEEN_COIN_SPAWNS_ANDROID;
			}
			else if (coin_index < INITIAL_SPAWN_SEVENTH_ROW_ANDROID)
			{
				int seventh_row_index = coin_index - INITIAL_SPAWN_SIXTH_ROW_ANDROID;
				// Shifted by half a spacing (0.165), so these five coins sit between the columns
				// of the grid in front; index 38 lands at x 2 × 0.33 + 0.165 = 0.825, z 1.954.
				position.x += (seventh_row_index % INITIAL_SPAWN_ROW_WIDTH_ANDROID) * DISTANCE_BETWEEN_COIN_SPAWNS_ANDROID + DISTANCE_BETWEEN_COIN_SPAWNS_ANDROID * 0.5f;
				position.z += 1.954f;
			}
			else
			{
				int eighth_row_index = coin_index - INITIAL_SPAWN_SEVENTH_ROW_ANDROID;
				// Modulo 5 plus one extra spacing: index 43 gives row index 2 and x 2 × 0.33 +
				// 0.33 = 0.99, and z is 0.33 × 6.8 = 2.244.
				position.x += (eighth_row_index % (INITIAL_SPAWN_ROW_WIDTH_ANDROID - 1)) * DISTANCE_BETWEEN_COIN_SPAWNS_ANDROID + DISTANCE_BETWEEN_COIN_SPAWNS_ANDROID;
				position.z += DISTANCE_BETWEEN_COIN_SPAWNS_ANDROID * 6.8f;
			}
			
			// Here coins keep the spawn transform's rotation; the iPad and iPhone layouts add a
			// random turn about Y.
			GameObject spawned_object = Instantiate(MachineProxy.CurrentMachine.get_default_coin_prefab(), position, rotation) as GameObject;
			
			if (spawned_object != null)
			{
				Coin spawned_coin = spawned_object.GetComponent<Coin>();
				
				if (spawned_coin != null)
				{
					ItemStorage.Instance.add_item_collectable(spawned_coin);
					// Flagged as landed right after registration, since the coin is placed at its
					// position rather than dropped.
					spawned_coin.HasLanded = true;
					spawned_coin.enable_box_collider(use_box_colliders);
					// An existing ItemId is kept; only coins without one are tagged "Box", and
					// only when box colliders are on.
					if (use_box_colliders && string.IsNullOrEmpty(spawned_coin.ItemId))
					{
						spawned_coin.ItemId = "Box";
					}
				}
			}
		}
	}
	
	private void spawn_initial_coins_ipad(bool use_box_colliders)
	{
		Transform initial_spawn_transform = MachineProxy.CurrentMachine.get_named_transform("InitialItemSpawnTransform");
		Quaternion rotation = initial_spawn_transform.rotation;
			
		// Indices 0 to 41 fill a grid 7 wide and 6 deep at 0.31 spacing, 42 to 47 form a six-coin
		// row, and 48 to 52 a five-coin row.
		for(int coin_index = 0; coin_index < INITIAL_SPAWN_TOTAL_COINS_IPAD; ++coin_index)
		{
			Vector3 position = initial_spawn_transform.position;
			
			if (coin_index < INITIAL_SPAWN_SIXTH_ROW_IPAD)
			{
				position.x += (coin_index % INITIAL_SPAWN_ROW_WIDTH_IPAD) * DISTANCE_BETWEEN_COIN_SPAWNS_IPAD;
				position.z += (coin_index / INITIAL_SPAWN_ROW_WIDTH_IPAD) * DISTANCE_BETWEEN_COIN_SPAWNS_IPAD;
			}
			else if (coin_index < INITIAL_SPAWN_SEVENTH_ROW_IPAD)
			{
				int seventh_row_index = coin_index - INITIAL_SPAWN_SIXTH_ROW_IPAD;
				// 0.155 is half the 0.31 spacing, so this row sits between the grid columns at
				// depth 1.86.
				position.x += (seventh_row_index % INITIAL_SPAWN_ROW_WIDTH_IPAD) * DISTANCE_BETWEEN_COIN_SPAWNS_IPAD + 0.155f;
				position.z += 1.86f;
			}
			else
			{
				int eighth_row_index = coin_index - INITIAL_SPAWN_SEVENTH_ROW_IPAD;
				// Starts one spacing in: index 50 gives row index 2 and x 2 × 0.31 + 0.31 = 0.93,
				// at depth 2.17.
				position.x += (eighth_row_index % INITIAL_SPAWN_ROW_WIDTH_IPAD) * DISTANCE_BETWEEN_COIN_SPAWNS_IPAD + DISTANCE_BETWEEN_COIN_SPAWNS_IPAD;
				position.z += 2.17f;
			}
			
			GameObject spawned_object = Instantiate(MachineProxy.CurrentMachine.get_default_coin_prefab(), position, rotation) as GameObject;
			if (spawned_object != null)
			{
				// A random turn about Y is applied after instantiation, on top of the spawn
				// rotation.
				spawned_object.transform.Rotate(0.0f, Utility.random_euler_angle(), 0.0f);
				Coin spawned_coin = spawned_object.GetComponent<Coin>();
				
				if (spawned_coin != null)
				{
					ItemStorage.Instance.add_item_collectable(spawned_coin);
					spawned_coin.HasLanded = true;
					spawned_coin.enable_box_collider(use_box_colliders);
					
					if (use_box_colliders && string.IsNullOrEmpty(spawned_coin.ItemId))
					{
						spawned_coin.ItemId = "Box";
					}
				}
			}
		}
	}
	
	private void spawn_initial_coins_iphone(bool use_box_colliders)
	{
		Transform initial_spawn_transform = MachineProxy.CurrentMachine.get_named_transform("InitialItemSpawnTransform");
		Quaternion rotation = initial_spawn_transform.rotation;
			
		// iPhone uses the same counts and spacing as Android; the width 5 of its last row is a
		// literal, as no row constant holds it.
		for(int coin_index = 0; coin_index < INITIAL_SPAWN_TOTAL_COINS_IPHONE; ++coin_index)
		{
			Vector3 position = initial_spawn_transform.position;
			
			if (coin_index < INITIAL_SPAWN_SIXTH_ROW_IPHONE)
			{
				position.x += (coin_index % INITIAL_SPAWN_ROW_WIDTH_IPHONE) * DISTANCE_BETWEEN_COIN_SPAWNS_IPHONE;
				position.z += (coin_index / INITIAL_SPAWN_ROW_WIDTH_IPHONE) * DISTANCE_BETWEEN_COIN_SPAWNS_IPHONE;
			}
			else if (coin_index < INITIAL_SPAWN_SEVENTH_ROW_IPHONE)
			{
				int seventh_row_index = coin_index - INITIAL_SPAWN_SIXTH_ROW_IPHONE;
				// 0.165 is half the 0.33 spacing, which matches the Android offset row.
				position.x += (seventh_row_index % INITIAL_SPAWN_ROW_WIDTH_IPHONE) * DISTANCE_BETWEEN_COIN_SPAWNS_IPHONE + 0.165f;
				position.z += 1.954f;
			}
			else
			{
				int eighth_row_index = coin_index - INITIAL_SPAWN_SEVENTH_ROW_IPHONE;
				position.x += (eighth_row_index % 5) * DISTANCE_BETWEEN_COIN_SPAWNS_IPHONE + DISTANCE_BETWEEN_COIN_SPAWNS_IPHONE;
				// 2.244 equals the Android value 0.33 × 6.8, so both layouts put the last row at
				// the same depth.
				position.z += 2.244f;
			}
			
			GameObject spawned_object = Instantiate(MachineProxy.CurrentMachine.get_default_coin_prefab(), position, rotation) as GameObject;
			if (spawned_object != null)
			{
				spawned_object.transform.Rotate(0.0f, Utility.random_euler_angle(), 0.0f);
				Coin spawned_coin = spawned_object.GetComponent<Coin>();
				
				if (spawned_coin != null)
				{
					ItemStorage.Instance.add_item_collectable(spawned_coin);
					// Only this layout temporarily raises drag on its coins after spawning.
					spawned_coin.temporarily_increase_drag();
					spawned_coin.HasLanded = true;
					spawned_coin.enable_box_collider(use_box_colliders);
					
					if (use_box_colliders && string.IsNullOrEmpty(spawned_coin.ItemId))
					{
						spawned_coin.ItemId = "Box";
					}
				}
			}
		}
	}
	
	private void spawn_initial_coins(bool use_box_colliders, bool use_unified_layout)
	{
		// The unified flag overrides the platform check and always selects the Android layout.
		if (use_unified_layout || Platforms.platform == Platform.PLATFORM_ANDROID)
		{
			spawn_initial_coins_android(use_box_colliders);
		}
		else if (Platforms.platform == Platform.PLATFORM_IPAD)
		{
			spawn_initial_coins_ipad(use_box_colliders);
		}
		else if (Platforms.platform == Platform.PLATFORM_IPHONE_RETINA)
		{
			spawn_initial_coins_iphone(use_box_colliders);
		}
	}
}
