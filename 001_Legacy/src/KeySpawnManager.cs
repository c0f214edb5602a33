/*
 * Spawns crafting keys into the current machine and handles their collection. init() reads the
 * spawn interval limits, listens for coin drops and registers key item callbacks with
 * ItemCollector. After a random number of coin drops, a key type is drawn from weighted entries
 * and spawned at one of the machine's spawn transforms. The weights are rebuilt when the machine
 * is set, when the rare key spawn bonus level changes, and when the rare weight boost turns on or
 * off. Collecting a key grants one unit of the player resource for its type. Static events report
 * spawned, collected and guttered keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class KeySpawnManager : MonoBehaviourSingleton<KeySpawnManager>
{
	public enum KeyType
	{
		Common,
		Uncommon,
		Rare,
		SuperRare
	}

	public const string ITEM_SYSTEM_IDENTIFIER = "CraftingKey";

	/// <summary>
	/// The redbrick weights are used for the "Casino" machine. The chipdozer weights are used for
	/// every other machine.
	/// </summary>
	[SerializeField]
	private float m_redbrick_key_spawn_weight_common = 1000f;

	[SerializeField]
	private float m_redbrick_key_spawn_weight_uncommon = 200f;

	[SerializeField]
	private float m_redbrick_key_spawn_weight_rare = 40f;

	/// <summary>
	/// Zero by default, so super rare keys rely on the bonus system's chance unless this is
	/// configured.
	/// </summary>
	[SerializeField]
	private float m_redbrick_key_spawn_weight_superrare;

	[SerializeField]
	private float m_chipdozer_key_spawn_weight_common = 730f;

	[SerializeField]
	private float m_chipdozer_key_spawn_weight_uncommon = 270f;

	[SerializeField]
	private float m_chipdozer_key_spawn_weight_rare = 40f;

	[SerializeField]
	private float m_chipdozer_key_spawn_weight_superrare;

	[SerializeField]
	private ResourceID m_common_key_resource_id;

	[SerializeField]
	private ResourceID m_uncommon_key_resource_id;

	[SerializeField]
	private ResourceID m_rare_key_resource_id;

	[SerializeField]
	private ResourceID m_super_rare_key_resource_id;

	/// <summary>
	/// Inclusive coin drop range for the spawn trigger. init() overwrites these with AB variables.
	/// </summary>
	private int m_min_coin_drop_for_key_spawn = 6;

	private int m_max_coin_drop_for_key_spawn = 10;

	/// <summary>
	/// Counts coin drops since the last key spawn. It is compared with m_key_spawn_trigger.
	/// </summary>
	private int m_key_spawn_counter;

	private int m_key_spawn_trigger;

	/// <summary>
	/// Maps each key type to the player resource granted when a key of that type is collected.
	/// </summary>
	private Dictionary<KeyType, PlayerResourceType> m_group_id_to_player_resource_type = new Dictionary<KeyType, PlayerResourceType>
	{
		{
			KeyType.Common,
			PlayerResourceType.CraftingItemCommon
		},
		{
			KeyType.Uncommon,
			PlayerResourceType.CraftingItemUncommon
		},
		{
			KeyType.Rare,
			PlayerResourceType.CraftingItemRare
		},
		{
			KeyType.SuperRare,
			PlayerResourceType.CraftingItemSuperRare
		}
	};

	/// <summary>
	/// Stays empty until set_key_spawn_weights runs from one of its listeners.
	/// </summary>
	private List<WeightedObject> m_weighted_key_data = new List<WeightedObject>();

	/// <summary>
	/// Tally filled by the debug simulation, keyed by key type name.
	/// </summary>
	public Dictionary<string, int> SimulatedSpawns = new Dictionary<string, int>();

	/// <summary>
	/// Names of the machine transforms that a new key may appear at. One is picked at random for
	/// each spawn.
	/// </summary>
	private static readonly string[] s_transform_names = new string[3] { "KeySpawnTransformLeft", "KeySpawnTransformRight", "KeySpawnTransformCenter" };

	public List<WeightedObject> WeightedKeyData => m_weighted_key_data;

	public static event Action<ItemCollectable> on_key_collected_event;

	public static event Action<ItemCollectable> on_key_guttered_event;

	public static event Action<ItemCollectable> on_key_spawned_event;

	public void init()
	{
		StopwatchHelper.Start(string.Empty);
		// Read before reset_key_spawn, which uses these limits to draw the first trigger.
		m_min_coin_drop_for_key_spawn = ABVariables.CRAFTING_SYSTEM_COIN_DROP_KEY_SPAWN_MIN.Value;
		m_max_coin_drop_for_key_spawn = ABVariables.CRAFTING_SYSTEM_COIN_DROP_KEY_SPAWN_MAX.Value;
		CoinDropSystem.coin_drop_event += on_coin_drop_listener;
		reset_key_spawn();
		ItemInterface itemInterface = new ItemInterface();
		itemInterface.on_item_collected_event += collect_item;
		itemInterface.on_item_guttered_event += gutter_item;
		itemInterface.on_item_discarded_event += discard_item;
		itemInterface.on_item_created_event += create_item;
		// Delisted items are removed from ItemStorage directly, without destroying the object.
		itemInterface.on_item_delist_event += MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable;
		Singleton<ItemCollector>.Instance.add_interface(ItemInterface.SystemType.CraftingKey, itemInterface);
		MachineProxy.on_post_machine_set_event += on_post_machine_set_listener;
		MonoBehaviourSingleton<BonusSystem>.Instance.RareKeySpawnChance.on_level_changed_event += on_rare_key_spawn_level_changed_listener;
		// This boost may be absent; it is only listened to when it exists, and
		// set_key_spawn_weights then uses a factor of 1.
		TimedBoostMultiplierCraftingItemRareSpawnWeight timedBoostMultiplierCraftingItemRareSpawnWeight = BoostManager.get<TimedBoostMultiplierCraftingItemRareSpawnWeight>();
		if (timedBoostMultiplierCraftingItemRareSpawnWeight != null)
		{
			timedBoostMultiplierCraftingItemRareSpawnWeight.on_boost_active_changed_event += on_boost_active_changed_listener;
		}
		StopwatchHelper.Stop(string.Empty);
	}

	private void on_post_machine_set_listener(Machine machine)
	{
		set_key_spawn_weights(machine.Identifier);
	}

	private void on_rare_key_spawn_level_changed_listener(int level_in)
	{
		set_key_spawn_weights(MachineProxy.CurrentMachine.Identifier);
	}

	private void on_boost_active_changed_listener(bool active)
	{
		set_key_spawn_weights(MachineProxy.CurrentMachine.Identifier);
	}

	private void set_key_spawn_weights(string machine_id)
	{
		m_weighted_key_data.Clear();
		TimedBoostMultiplierCraftingItemRareSpawnWeight timedBoostMultiplierCraftingItemRareSpawnWeight = BoostManager.get<TimedBoostMultiplierCraftingItemRareSpawnWeight>();
		// A missing boost gives a factor of 1, which leaves the rare weights unchanged.
		float rareFactor = (timedBoostMultiplierCraftingItemRareSpawnWeight != null) ? timedBoostMultiplierCraftingItemRareSpawnWeight.ActiveFactor : 1f;
		// The list is cleared first, so each call fully rebuilds it for the given machine.
		if (machine_id == "Casino")
		{
			m_weighted_key_data.Add(new WeightedObject(KeyType.Common.ToString(), m_redbrick_key_spawn_weight_common));
			m_weighted_key_data.Add(new WeightedObject(KeyType.Uncommon.ToString(), m_redbrick_key_spawn_weight_uncommon));
			// The bonus chance is added before the boost factor is applied. For example, 40 plus a
			// chance of 10, times a factor of 2, gives a weight of 100 against 1000 and 200 for
			// the other types.
			float rareWeight = (m_redbrick_key_spawn_weight_rare + MonoBehaviourSingleton<BonusSystem>.Instance.RareKeySpawnChance.Value) * rareFactor;
			m_weighted_key_data.Add(new WeightedObject(KeyType.Rare.ToString(), rareWeight));
			// Super rare is added as an entry only after it is unlocked. Unlocking it takes effect
			// at the next rebuild.
			if (MonoBehaviourSingleton<CraftingManager>.Instance.SuperRareUnlocked)
			{
				float superRareWeight = (m_redbrick_key_spawn_weight_superrare + MonoBehaviourSingleton<BonusSystem>.Instance.SuperRareKeySpawnChance.Value) * rareFactor;
				m_weighted_key_data.Add(new WeightedObject(KeyType.SuperRare.ToString(), superRareWeight));
			}
		}
		else
		{
			m_weighted_key_data.Add(new WeightedObject(KeyType.Common.ToString(), m_chipdozer_key_spawn_weight_common));
			m_weighted_key_data.Add(new WeightedObject(KeyType.Uncommon.ToString(), m_chipdozer_key_spawn_weight_uncommon));
			float rareWeight = (m_chipdozer_key_spawn_weight_rare + MonoBehaviourSingleton<BonusSystem>.Instance.RareKeySpawnChance.Value) * rareFactor;
			m_weighted_key_data.Add(new WeightedObject(KeyType.Rare.ToString(), rareWeight));
			if (MonoBehaviourSingleton<CraftingManager>.Instance.SuperRareUnlocked)
			{
				float superRareWeight = (m_chipdozer_key_spawn_weight_superrare + MonoBehaviourSingleton<BonusSystem>.Instance.SuperRareKeySpawnChance.Value) * rareFactor;
				m_weighted_key_data.Add(new WeightedObject(KeyType.SuperRare.ToString(), superRareWeight));
			}
		}
	}

	public void collect_item(ItemCollectable item)
	{
		if (!(item == null))
		{
			Activator.activate_all_activators(item, Activator.TriggerType.OnCollection);
			// Removed from storage and destroyed before the reward is granted. Listeners of
			// on_key_collected_event get an item whose GameObject has been destroyed, and Unity
			// completes that destruction at the end of the frame.
			MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(item);
			UnityEngine.Object.Destroy(item.gameObject);
			MonoBehaviourSingleton<ResourceManager>.Instance.unload_unused_assets_next_frame();
			KeyType result = KeyType.Common;
			// A group id that does not name a KeyType exactly falls back to Common. Enum.IsDefined
			// compares the string case-sensitively.
			if (Enum.IsDefined(typeof(KeyType), item.GroupId))
			{
				result = (KeyType)Enum.Parse(typeof(KeyType), item.GroupId);
			}
			PlayerResourceType resource_type = m_group_id_to_player_resource_type[result];
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(resource_type, 1, PlayerResourceChangeType.ItemKey);
			KeySpawnManager.on_key_collected_event?.Invoke(item);
		}
	}

	public void gutter_item(ItemCollectable item)
	{
		if (!(item == null))
		{
			// Guttered keys run their gutter activators and are removed, but they grant no
			// resource.
			Activator.activate_all_activators(item, Activator.TriggerType.OnGutter);
			MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(item);
			UnityEngine.Object.Destroy(item.gameObject);
			MonoBehaviourSingleton<ResourceManager>.Instance.unload_unused_assets_next_frame();
			KeySpawnManager.on_key_guttered_event?.Invoke(item);
		}
	}

	public ItemCollectable create_item(string group_id, string item_id, bool display_only = false)
	{
		if (!MachineProxy.HasCurrentMachine)
		{
			return null;
		}
		GameObject gameObject = null;
		// Group ids are matched against KeyType names to choose the key prefab.
		if (group_id == KeyType.Common.ToString())
		{
			gameObject = MonoBehaviourSingleton<ResourceManager>.Instance.load_prefab(m_common_key_resource_id);
		}
		else if (group_id == KeyType.Uncommon.ToString())
		{
			gameObject = MonoBehaviourSingleton<ResourceManager>.Instance.load_prefab(m_uncommon_key_resource_id);
		}
		else if (group_id == KeyType.Rare.ToString())
		{
			gameObject = MonoBehaviourSingleton<ResourceManager>.Instance.load_prefab(m_rare_key_resource_id);
		}
		else if (group_id == KeyType.SuperRare.ToString())
		{
			gameObject = MonoBehaviourSingleton<ResourceManager>.Instance.load_prefab(m_super_rare_key_resource_id);
		}
		if (display_only)
		{
			// Display-only requests return the component on the loaded prefab itself, with nothing
			// instantiated or placed.
			return gameObject.GetComponent<ItemCollectable>();
		}
		Vector3 position = MachineProxy.CurrentMachine.get_random_transform(s_transform_names).position;
		// The Vector2 converts with z set to 0, and each axis is then replaced below.
		Vector3 zero = Vector2.zero;
		// Each axis gets an independent angle from 0 to 360 degrees, so keys land in varied
		// orientations.
		zero.x = UnityEngine.Random.Range(0f, 360f);
		zero.y = UnityEngine.Random.Range(0f, 360f);
		zero.z = UnityEngine.Random.Range(0f, 360f);
		Vector3 eulerAngles = zero;
		GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject.gameObject, position, Quaternion.Euler(eulerAngles));
		return gameObject2.GetComponent<ItemCollectable>();
	}

	public void discard_item(ItemCollectable item)
	{
		// Discarding only destroys the object and frees assets. It does not remove the item from
		// storage, run activators or raise an event.
		if (!(item == null))
		{
			UnityEngine.Object.Destroy(item.gameObject);
			MonoBehaviourSingleton<ResourceManager>.Instance.unload_unused_assets_next_frame();
		}
	}

	public Transform spawn_key(string group_id)
	{
		if (!MachineProxy.HasCurrentMachine)
		{
			return null;
		}
		ItemCollectable itemCollectable = create_item(group_id, null);
		if (itemCollectable == null)
		{
			return null;
		}
		// The key is registered in storage before spawn activators and listeners run, so they can
		// already find it there.
		MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(itemCollectable);
		Activator.activate_all_activators(itemCollectable, Activator.TriggerType.OnSpawn);
		KeySpawnManager.on_key_spawned_event?.Invoke(itemCollectable);
		return itemCollectable.transform;
	}

	private void reset_key_spawn()
	{
		// The spawn rate boost shortens the interval. The drawn trigger is divided by its factor
		// and rounded up.
		float activeFactor = BoostManager.get<TimedBoostMultiplierCraftingItemSpawnRate>().ActiveFactor;
		// The int overload of Random.Range excludes its maximum, so adding 1 makes the top of the
		// range reachable. For example, limits 6 and 10 give a trigger from 6 to 10. With a factor
		// of 2, a draw of 7 becomes ceil(3.5) = 4.
		m_key_spawn_trigger = UnityEngine.Random.Range(m_min_coin_drop_for_key_spawn, m_max_coin_drop_for_key_spawn + 1);
		m_key_spawn_trigger = (int)Mathf.Ceil((float)m_key_spawn_trigger / activeFactor);
		// Resets the counter that on_coin_drop_listener compares with the new trigger.
		m_key_spawn_counter = 0;
	}

	private void on_coin_drop_listener(Coin coin)
	{
		// While crafting is locked, drops are not counted, so progress toward a key does not build
		// up.
		if (!MonoBehaviourSingleton<CraftingManager>.Instance.IsUnlocked)
		{
			return;
		}
		// The counter is checked before it is incremented, so the key spawns on drop number
		// trigger + 1. With a trigger of 4, drops 1 to 4 raise the count to 4 and drop 5 spawns
		// the key.
		if (m_key_spawn_counter >= m_key_spawn_trigger)
		{
			spawn_random_weighted_key();
			reset_key_spawn();
			return;
		}
		m_key_spawn_counter++;
	}

	public void spawn_random_weighted_key()
	{
		// The drawn entry's identifier is a KeyType name, which spawn_key passes to create_item as
		// the group id.
		WeightedObject random_weighted_entry = WeightedObjectHelper.get_random_weighted_entry(m_weighted_key_data);
		spawn_key(random_weighted_entry.Identifier);
	}

	/// <summary>
	/// Calls are compiled in only when DEBUG or UNITY_EDITOR is defined.
	/// </summary>
	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public void debug_simulate_1000_spawns()
	{
		foreach (WeightedObject weightedKeyDatum in m_weighted_key_data)
		{
			// Each current entry's count is reset to 0 before the 1000 draws are tallied.
			SimulatedSpawns[weightedKeyDatum.Identifier] = 0;
		}
		for (int i = 0; i < 1000; i++)
		{
			WeightedObject random_weighted_entry = WeightedObjectHelper.get_random_weighted_entry(m_weighted_key_data);
			SimulatedSpawns[random_weighted_entry.Identifier]++;
		}
	}

	private void Awake()
	{
		// Registers this component as the singleton instance as soon as it wakes.
		MonoBehaviourSingleton<KeySpawnManager>.Instance = this;
	}
}
