using System;
using UnityEngine;

/// <summary>
/// The premium currency's counter on the HUD: the currency's display name, and the highlight of the
/// free premium currency button, on while the player holds no more than the threshold (the A/B
/// variable; negative turns it off).
/// </summary>
public class PremiumCurrencyUI : MonoBehaviourSingleton<PremiumCurrencyUI>
{
	public static event Action<bool> on_free_premium_currency_button_highlight_updated_event;

	[SerializeField]
	private string m_premium_currency_name_singular = "Dozer Dollar";
	[SerializeField]
	private string m_premium_currency_name_plural = "Dozer Dollars";

	public string PremiumCurrencyNameSingular
	{
		get { return m_premium_currency_name_singular; }
	}

	public string PremiumCurrencyNamePlural
	{
		get { return m_premium_currency_name_plural; }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		PlayerResource.on_player_resource_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
		update_highlight(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PremiumCurrency));
	}

	private void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
	{
		if (resource_type == PlayerResourceType.PremiumCurrency)
		{
			update_highlight(amount);
		}
	}

	private void update_highlight(int amount)
	{
		on_free_premium_currency_button_highlight_updated_event?.Invoke(amount <= ABVariables.FREE_PREMIUM_CURRENCY_HIGHLIGHT_THRESHOLD.Value);
	}
}
