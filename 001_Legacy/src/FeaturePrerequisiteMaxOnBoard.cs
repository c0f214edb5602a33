/*
 * Met while fewer matching items are counted in ItemStorage than the allowed maximum. The maximum
 * can come from a named AB variable, with the serialized number as fallback.
 */
using UnityEngine;

public class FeaturePrerequisiteMaxOnBoard : FeaturePrerequisite
{
	[SerializeField]
	private int m_max_num_on_board = int.MaxValue;

	[SerializeField]
	private string m_max_num_variable_name = string.Empty;

	[SerializeField]
	private string m_system_id = string.Empty;

	[SerializeField]
	private string m_group_id = string.Empty;

	[SerializeField]
	private string m_item_id = string.Empty;

	public int MaxNumOnBoard
	{
		get
		{
			if (!string.IsNullOrEmpty(m_max_num_variable_name))
			{
				// The serialized number is the default when the variable has no value.
				return ABVariables.get_int(m_max_num_variable_name, m_max_num_on_board);
			}
			return m_max_num_on_board;
		}
	}

	public override bool IsMet
	{
		get
		{
			int num_on_board = 0;
			// Group and item count that exact item. A group alone counts the whole group. An item
			// alone passes a null group. With neither set, the count stays 0.
			if (!string.IsNullOrEmpty(m_group_id))
			{
				if (!string.IsNullOrEmpty(m_item_id))
				{
					num_on_board = MonoBehaviourSingleton<ItemStorage>.Instance.count_items(m_system_id, m_group_id, m_item_id);
				}
				else
				{
					num_on_board = MonoBehaviourSingleton<ItemStorage>.Instance.count_items(m_system_id, m_group_id);
				}
			}
			else if (!string.IsNullOrEmpty(m_item_id))
			{
				num_on_board = MonoBehaviourSingleton<ItemStorage>.Instance.count_items(m_system_id, null, m_item_id);
			}
			// The comparison is strict, so a maximum of 3 with 3 items on board is not met.
			return num_on_board < MaxNumOnBoard;
		}
	}

	private void Awake()
	{
		CoinDozerSessionManager.on_post_init_event += on_post_init_listener;
	}

	private void on_post_init_listener()
	{
		init();
		CoinDozerSessionManager.on_post_init_event -= on_post_init_listener;
	}
}
