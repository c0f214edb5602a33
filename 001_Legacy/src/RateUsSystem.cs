using System;
using UnityEngine;

/// <summary>
/// Asks the player to rate the game at chosen levels, each at most once. A feature in the middle of
/// its own flow (crafting, daily quests, a seasonal event) turns it off with IsEnabled and on again
/// when done; a level reached while it is off is not asked for later.
/// </summary>
public class RateUsSystem : MonoBehaviourSingleton<RateUsSystem>
{
	private const string SHOWN_SAVE_KEY_FORMAT = "RateUsSystem.ShownAtLevel{0}";

	[SerializeField]
	private ResourceID m_rate_us_dialog_resource_id = null;
	[SerializeField]
	private int[] m_prompt_levels = new int[] { 10, 25, 50 };

	public bool IsEnabled { get; set; } = true;

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		Progression.on_level_change_event -= on_level_change_listener;
		Progression.on_level_change_event += on_level_change_listener;
	}

	private void on_level_change_listener(int current_level, int previous_level)
	{
		if (!IsEnabled || m_rate_us_dialog_resource_id == null || !m_rate_us_dialog_resource_id.IsValid)
		{
			return;
		}
		foreach (int level in m_prompt_levels)
		{
			string key = string.Format(SHOWN_SAVE_KEY_FORMAT, level);
			if (previous_level < level && current_level >= level && !SaveSystemHelper.load_bool(key, false))
			{
				SaveSystemHelper.save_bool(key, true);
				MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(m_rate_us_dialog_resource_id);
				return;
			}
		}
	}
}
