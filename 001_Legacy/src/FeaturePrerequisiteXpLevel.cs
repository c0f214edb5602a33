using UnityEngine;

/// <summary>
/// Met once the player's level reaches XpMinLevel; the feature unlocks on the level change that
/// gets there.
/// </summary>
public class FeaturePrerequisiteXpLevel : FeaturePrerequisite
{
	[SerializeField]
	private int m_xp_min_level = 0;

	public int XpMinLevel
	{
		get { return m_xp_min_level; }
		set { m_xp_min_level = value; }
	}

	public override bool IsMet => MonoBehaviourSingleton<Progression>.Instance.CurrentLevel >= m_xp_min_level;

	private void OnEnable()
	{
		Progression.on_level_change_event += on_level_change_listener;
	}

	private void OnDisable()
	{
		Progression.on_level_change_event -= on_level_change_listener;
	}

	private void on_level_change_listener(int new_level, int old_level)
	{
		if (IsMet)
		{
			FeaturePrerequisite.unlock_feature_if_all_prerequisites_met(gameObject);
		}
	}
}
