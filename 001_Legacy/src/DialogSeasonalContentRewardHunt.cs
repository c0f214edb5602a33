using UnityEngine;

/// <summary>
/// The reward hunt's screen: the player taps a hidden item to reveal the reward under it. A coin,
/// Dozer Dollar or seasonal points reward is credited as it is revealed; the others drop on the
/// board when the hunt closes, with the seasonal points it awarded reported.
/// </summary>
public class DialogSeasonalContentRewardHunt : MonoBehaviour
{
	private SeasonalContentRewardHunt m_hunt;
	private int m_seasonal_points_awarded;

	public void setup_game_state(SeasonalContentRewardHunt hunt)
	{
		m_hunt = hunt;
		m_seasonal_points_awarded = 0;
		DefaultCallbackRegistry.Instance.register_callback("SeasonalContentRewardHunt.on_item_clicked_receiver", on_item_clicked_receiver);
		DefaultCallbackRegistry.Instance.register_callback("SeasonalContentRewardHunt.on_close_clicked_receiver", on_close_clicked_receiver);
	}

	private void on_item_clicked_receiver(int index, GameObject button)
	{
		if (m_hunt == null || m_hunt.get_reward_displayed(index))
		{
			return;
		}
		m_hunt.set_reward_displayed(index, true);
		RewardBase reward = m_hunt.get_revealed_reward(index);
		if (reward is RewardCoin || reward is RewardDozerDollar || reward is RewardSeasonalPoints)
		{
			reward.give_reward();
			if (reward is RewardSeasonalPoints)
			{
				m_seasonal_points_awarded += reward.get_reward_amount();
			}
		}
	}

	private void on_close_clicked_receiver(int index, GameObject button)
	{
		if (m_hunt != null)
		{
			m_hunt.close_reward_minigame(m_seasonal_points_awarded);
			m_hunt = null;
		}
	}
}
