using UnityEngine;

/// <summary>
/// A reward paid in one of the player's resources (spins, quest tokens, crafting keys...).
/// </summary>
public class RewardPlayerResource : RewardBase
{
	[SerializeField]
	private PlayerResourceType m_player_resource_type = PlayerResourceType.Invalid;
	[SerializeField]
	private PlayerResourceChangeType m_change_type = PlayerResourceChangeType.Reward;

	public PlayerResourceType PlayerResourceType
	{
		get { return m_player_resource_type; }
		set { m_player_resource_type = value; }
	}

	/// <summary>
	/// What the payment is recorded as.
	/// </summary>
	public PlayerResourceChangeType ChangeType
	{
		get { return m_change_type; }
		set { m_change_type = value; }
	}

	protected override void give_reward_internal(int reward_level = 0)
	{
		int amount = get_reward_amount(reward_level);
		if (amount > 0)
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(m_player_resource_type, amount, m_change_type, Identifier);
		}
	}
}
