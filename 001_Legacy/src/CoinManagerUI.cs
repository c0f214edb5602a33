/*
 * Drives the coin display values that the UI reads from the named value registry. Awake creates
 * those values, and init subscribes to coin collection, free-coins clicks and resource changes.
 * Each gain refreshes the balance and free-coins highlight, and may show a status message or a
 * temporary coin-income pop-up. Overlapping pop-ups share one running total, which resets only
 * when the last of them expires.
 */
using System.Collections;
using System;
using UnityEngine;

public class CoinManagerUI : MonoBehaviourSingleton<CoinManagerUI>
{	
	private const float COIN_INCOME_PARTICLES_DURATION_IN_SEC = 3.0f;
	private const float CURRENCY_ADDED_MESSAGE_DURATION = 5.0f;
	
	public static event Action<bool> on_free_coins_button_highlight_updated_event;
	
	private int m_display_coin_income_counter; // Count how many different events triggered the coin income display.
	private NamedValueInt m_coin_income;
	private NamedValueBool m_coin_income_particles_active;
	private NamedValueBool m_is_free_coin_highlight_visible;
	private NamedValueInt m_player_coins;
	
	void Awake()
	{
		MonoBehaviourSingleton<CoinManagerUI>.Instance = this;
		m_coin_income = NamedValueRegistry.Root.set_int("CoinManagerUI.CoinIncome", 0);
		m_coin_income_particles_active = NamedValueRegistry.Root.set_bool("CoinManagerUI.CoinIncomeParticlesActive", false);
		NamedValueRegistry.Root.set_bool("CoinManagerUI.DozerDollarShopButtonParticlesActive", false);
		m_player_coins = NamedValueRegistry.Root.set_int("CoinManager.PlayerCoins", 0);
		m_is_free_coin_highlight_visible = NamedValueRegistry.Root.set_bool("IsFreeCoinHighlightVisible", false);
	}
	
	public void init()
	{
		StopwatchHelper.Start(string.Empty);
		
		// Handlers are attached only here, so no coin events reach this object until init is
		// called after Awake.
		CoinManager.on_coin_collected_event += on_coin_collected_listener;
		Menus.on_free_coins_button_clicked_event += on_free_coins_button_clicked_listener;
		PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
		
		StopwatchHelper.Stop(string.Empty);
	}
	
	private void on_free_coins_button_clicked_listener()
	{
		update_coin_amount();
	}

	private void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id)
	{
		if (resource_type != PlayerResourceType.PrimaryCurrency)
		{
			return;
		}
			
		// Dozer coins are being removed with no upgrades to coin level, maybe premium items - don't pop it up in-game!!!
		if (delta < 1)
		{
			return;
		}
		
		update_coin_amount();

		// Display event dependent message.
		string message = string.Empty;
		// Each change type picks a message, an income pop-up, both or neither; unlisted types only
		// refresh the balance. For example, an in-app purchase with delta 100 shows "+100 Coins!"
		// and no pop-up.
		switch (change_type)
		{
			case PlayerResourceChangeType.RegenOnline:
				pop_up_coin_income(delta);
				break;	
			case PlayerResourceChangeType.InAppPurchase:
				message = string.Format("+{0} Coins!", delta);
				break;
			case PlayerResourceChangeType.MysteryBox:
				message = string.Format("+{0} Coins!", delta);
				pop_up_coin_income(delta);
				break;
			case PlayerResourceChangeType.SellPrize:
				pop_up_coin_income(delta);
				break;
			case PlayerResourceChangeType.GameCenter:
			case PlayerResourceChangeType.OfferWall:
				message = string.Format("+{0} Free Coins!", delta);
				break;
			case PlayerResourceChangeType.IncentiveAd:
				message = string.Format("+{0} Free Coins!", delta);
				pop_up_coin_income(delta);
				break;
			case PlayerResourceChangeType.Debug:
				message = string.Format("+{0} Free Coins!(DEBUG)", delta);
				break;
			case PlayerResourceChangeType.JackpotDice:
			case PlayerResourceChangeType.Puzzle:
			case PlayerResourceChangeType.AddCoinsIncentive:
				pop_up_coin_income(delta);
				break;
		}
		
		// The sell sound plays only when a message was chosen.
		if (!string.IsNullOrEmpty(message))
		{
			StatusMessage.show_message(message, CURRENCY_ADDED_MESSAGE_DURATION, false, false);
			MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.Sell);
		}
	}
	
	public void update_coin_amount()
	{
		int amount = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
		m_player_coins.Value = amount;
		// The highlight shows while the balance is at or below the threshold and the free-coins
		// button has not been clicked this session.
		if (amount <= ABVariables.FREE_COINS_HIGHLIGHT_THRESHOLD.Value && !Menus.FreeCoinsButtonClickedThisSession)
		{
			m_is_free_coin_highlight_visible.Value = true;
		}
		else
		{
			m_is_free_coin_highlight_visible.Value = false;
		}
		
		if (on_free_coins_button_highlight_updated_event != null)
		{
			// The event reports only the threshold test, so it can be true while the highlight
			// stays off after a click.
			on_free_coins_button_highlight_updated_event(amount <= ABVariables.FREE_COINS_HIGHLIGHT_THRESHOLD.Value);
		}
	}
	
	private void on_coin_collected_listener(Coin coin, int coins_earned, bool rescued_from_gutter)
	{
		pop_up_coin_income(coins_earned);
	}
	
	private void pop_up_coin_income(int amount)
	{
		StartCoroutine(pop_up_coin_income_coroutine(amount));
	}
	
	/// <summary>
	/// Take two pop-ups of 5 and 10 started one second apart: the income shows 5, then 15. When the
	/// first expires, the counter drops to 1 and 15 stays; when the second expires, both values
	/// reset.
	/// </summary>
	private IEnumerator pop_up_coin_income_coroutine(int amount)
	{
		m_display_coin_income_counter++;
		m_coin_income.Value += amount;
		m_coin_income_particles_active.Value = true;
		
		yield return new WaitForSeconds(COIN_INCOME_PARTICLES_DURATION_IN_SEC);
		m_display_coin_income_counter--;
		if (m_display_coin_income_counter <= 0)
		{
			m_coin_income.Value = 0;
			m_coin_income_particles_active.Value = false;
		}
	}
}
