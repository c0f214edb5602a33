using UnityEngine;

/// <summary>
/// A HUD counter of one of the player's resources (coins, premium currency...): its label shows the
/// amount and follows every change. Flyoffs of the resource fly to it.
/// </summary>
public class WidgetPlayerResource : MonoBehaviour
{
	[SerializeField]
	private PlayerResourceType m_player_resource_type = PlayerResourceType.PrimaryCurrency;
	[SerializeField]
	private UILabel m_amount_label = null;

	private void OnEnable()
	{
		PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
		show(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(m_player_resource_type));
	}

	private void OnDisable()
	{
		PlayerResource.on_player_resource_changed_event -= on_player_resource_changed_listener;
	}

	private void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
	{
		if (resource_type == m_player_resource_type)
		{
			show(amount);
		}
	}

	private void show(int amount)
	{
		if (m_amount_label != null)
		{
			m_amount_label.text = string.Format("{0:n0}", amount);
		}
	}
}
