using UnityEngine;

/// <summary>
/// One reward a chest can hold: an item (a coin, prize or puzzle piece) and how many of it, rolled
/// between a minimum and a maximum each time the chest's rewards are drawn. A guaranteed reward is
/// always in the chest; an exclusive one appears at most once; the others are drawn by weight.
/// Prerequisites on the same object keep it out of the chest until they are met.
/// </summary>
public class ChestReward : MonoBehaviour, IWeightedObject
{
	[SerializeField]
	private ItemCollectable m_reward = null;
	[SerializeField]
	private float m_weight = 1.0f;
	[SerializeField]
	private int m_min_to_spawn = 1;
	[SerializeField]
	private int m_max_to_spawn = 1;
	[SerializeField]
	private int m_display_order_priority = 0;
	[SerializeField]
	private bool m_guaranteed_spawn = false;
	[SerializeField]
	private bool m_exclusive_spawn = false;

	public ItemCollectable Reward
	{
		get { return m_reward; }
	}

	public float Weight
	{
		get { return m_weight; }
	}

	/// <summary>
	/// How many of the item the last draw gave.
	/// </summary>
	public int NumToSpawn { get; private set; }

	public int DisplayOrderPriority
	{
		get { return m_display_order_priority; }
	}

	public bool GuaranteedSpawn
	{
		get { return m_guaranteed_spawn; }
	}

	public bool ExclusiveSpawn
	{
		get { return m_exclusive_spawn; }
	}

	public bool IsAvailable
	{
		get { return m_reward != null && FeaturePrerequisite.are_feature_prerequisites_met(gameObject); }
	}

	/// <summary>
	/// The reward's name, its object's.
	/// </summary>
	public string Identifier
	{
		get { return name; }
	}

	/// <summary>
	/// Whether the reward of that identifier is one that always spawns.
	/// </summary>
	public bool debug_is_reward_type_guaranteed_spawn_enabled(string identifier)
	{
		return identifier == Identifier && GuaranteedSpawn;
	}

	public void generate_new_reward()
	{
		NumToSpawn = Random.Range(m_min_to_spawn, m_max_to_spawn + 1);
	}
}
