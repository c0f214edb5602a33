using UnityEngine;

/// <summary>
/// The level display on the HUD: the level reached is published as "ProgressionUI.NewLevel" and
/// "ProgressionUI.IsLevelUpShowing" is on for the few seconds the level-up banner shows.
/// </summary>
public class ProgressionUI : MonoBehaviourSingleton<ProgressionUI>
{
	[SerializeField]
	private float m_level_up_seconds = 3.0f;

	private NamedValueInt m_new_level;
	private NamedValueBool m_is_level_up_showing;
	private float m_seconds_left;

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		m_new_level = NamedValueRegistry.Root.set_int("ProgressionUI.NewLevel", MonoBehaviourSingleton<Progression>.Instance.CurrentLevel);
		m_is_level_up_showing = NamedValueRegistry.Root.set_bool("ProgressionUI.IsLevelUpShowing", false);
		Progression.on_level_change_event -= on_level_change_listener;
		Progression.on_level_change_event += on_level_change_listener;
	}

	private void on_level_change_listener(int current_level, int previous_level)
	{
		m_new_level.Value = current_level;
		m_is_level_up_showing.Value = true;
		m_seconds_left = m_level_up_seconds;
	}

	private void Update()
	{
		if (m_is_level_up_showing != null && m_is_level_up_showing.Value)
		{
			m_seconds_left -= Time.deltaTime;
			if (m_seconds_left <= 0.0f)
			{
				m_is_level_up_showing.Value = false;
			}
		}
	}
}
