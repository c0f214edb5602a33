/*
 * Met while the BonusSystem level for m_bonus_type passes MathHelper.within against the min and
 * max limits. The defaults of 0 and int.MaxValue leave the upper end open.
 */
using UnityEngine;

public class FeaturePrerequisiteBonusLevel : FeaturePrerequisite
{
	[SerializeField]
	private string m_bonus_type = string.Empty;

	[SerializeField]
	private int m_min_bonus_level;

	[SerializeField]
	private int m_max_bonus_level = int.MaxValue;

	public string BonusType => m_bonus_type;

	public int MinBonusLevel => m_min_bonus_level;

	public int MaxBonusLevel => m_max_bonus_level;

	public override bool IsMet => MathHelper.within(MonoBehaviourSingleton<BonusSystem>.Instance.get_bonus_level(m_bonus_type), m_min_bonus_level, m_max_bonus_level);

	private void Awake()
	{
		// The listener runs init() once after session post-init and then removes itself.
		CoinDozerSessionManager.on_post_init_event += on_post_init_listener;
	}

	private void on_post_init_listener()
	{
		init();
		CoinDozerSessionManager.on_post_init_event -= on_post_init_listener;
	}
}
