/*
 * Holds the inspector settings of one level-up bonus (sprite name, reward text, type and flags)
 * and passes awards to the RewardBase on the same GameObject. Awake caches that RewardBase, so
 * give_bonus needs Awake to have run first.
 */
using UnityEngine;

public class LevelBonus : MonoBehaviour
{
	public enum LevelBonusType
	{
		Invalid = -1,
		GiftCoin = 0,
		CoinWall = 1,
		CoinShower = 2,
		GiantCoin = 3,
		SilverBurst = 4,
		RegenLimitIncrease = 5,
		ChanceChip = 6,
		SlotChip = 7,
		FullMoon = 8
	}
	
	[SerializeField]
	private string m_sprite_name;

	[SerializeField]
	private string m_reward_text;

	[SerializeField]
	private LevelBonusType m_bonus_type = LevelBonusType.Invalid;

	[SerializeField]
	private bool m_respond_to_bulk_level_up;
	
	[SerializeField]
	private bool m_award_instantly;
	
	private RewardBase m_reward;
	
	public string SpriteName
	{
		get { return m_sprite_name; }
	}

	public string RewardText
	{
		get { return m_reward_text; }
	}
	
	public LevelBonusType RewardType
	{
		get { return m_bonus_type; }
	}
	
	public bool AwardInstantly
	{
		get { return m_award_instantly; }
	}

	void Awake()
	{
		m_reward = GetComponent<RewardBase>();
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if (string.IsNullOrEmpty(m_sprite_name))
		{
			Debug.LogError("m_sprite_name is null or empty", this);
		}
	}
	
	/// <summary>
	/// Awards at reward level 0 only when the caller forces it or this bonus is set to respond to
	/// bulk level-ups; otherwise the call does nothing.
	/// </summary>
	public void give_bonus(bool should_give_unconditionally)
	{
		if (should_give_unconditionally || m_respond_to_bulk_level_up)
		{
			m_reward.give_reward(0);
		}
	}
}
