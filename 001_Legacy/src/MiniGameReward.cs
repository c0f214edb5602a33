using UnityEngine;

/// <summary>
/// A prize of a mini game's wheel or reels: the reward beside it (its RewardBase), the icon the
/// reels show for it, and its weight in the draw.
/// </summary>
public class MiniGameReward : MonoBehaviour, IWeightedObject
{
	[SerializeField]
	private GameObject m_reward_icon_prefab = null;
	[SerializeField]
	private float m_weight = 1.0f;

	public GameObject RewardIconPrefab
	{
		get { return m_reward_icon_prefab; }
	}

	public float Weight
	{
		get { return m_weight; }
	}

	public RewardBase Reward
	{
		get { return GetComponent<RewardBase>(); }
	}
}
