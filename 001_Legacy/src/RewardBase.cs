using UnityEngine;

/// <summary>
/// A reward the game can pay (coins, premium currency, a boost, a spawned item): an amount for each
/// reward level, a weight for random picks, and its name for the UI. give_reward pays it; a reward
/// either overrides give_reward or the give_reward_internal step it calls.
/// </summary>
public abstract class RewardBase : MonoBehaviour, IWeightedObject
{
	[SerializeField]
	private string m_identifier = string.Empty;
	[SerializeField]
	private string m_name_singular = string.Empty;
	[SerializeField]
	private string m_name_plural = string.Empty;
	[SerializeField]
	private float m_weight = 1.0f;
	[SerializeField]
	private int[] m_amount_per_level = new int[] { 1 };

	public string Identifier
	{
		get { return m_identifier; }
	}

	public virtual string NameSingular
	{
		get { return m_name_singular; }
	}

	public virtual string NamePlural
	{
		get { return m_name_plural; }
	}

	public float Weight
	{
		get { return m_weight; }
		set { m_weight = value; }
	}

	/// <summary>
	/// The amount paid at each reward level (level 0 first); a level past the end pays the last.
	/// </summary>
	public int[] AmountPerLevel
	{
		get { return m_amount_per_level; }
		set { m_amount_per_level = value; }
	}

	public int get_reward_amount(int reward_level = 0)
	{
		if (m_amount_per_level == null || m_amount_per_level.Length == 0)
		{
			return 0;
		}
		return m_amount_per_level[Mathf.Clamp(reward_level, 0, m_amount_per_level.Length - 1)];
	}

	/// <summary>
	/// The amount with its name, such as "5 Gift Coins" or "1 Gift Coin".
	/// </summary>
	public string get_reward_text(int reward_level = 0)
	{
		int amount = get_reward_amount(reward_level);
		return string.Format("{0} {1}", amount, amount == 1 ? NameSingular : NamePlural);
	}

	public virtual void give_reward(int reward_level = 0)
	{
		give_reward_internal(reward_level);
	}

	/// <summary>
	/// The paying step of a reward that does not override give_reward.
	/// </summary>
	protected virtual void give_reward_internal(int reward_level = 0)
	{
		Debug.LogWarning("RewardBase: " + GetType().Name + " " + m_identifier + " pays nothing", this);
	}
}
