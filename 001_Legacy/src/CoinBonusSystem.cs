using System;

/// <summary>
/// Decides, as coins are dropped, when the machine adds a special coin: every few drops (fewer as
/// the special-drop-frequency bonus grows) a special coin spawns (on_spawn_special_event), and a
/// dropped basic coin may bring a silver bonus (on_silver_bonus_event). The count is saved.
/// </summary>
public class CoinBonusSystem : Singleton<CoinBonusSystem>
{
	private const string DROPS_SAVE_KEY = "CoinBonusSystem.DropsSinceSpecial";
	private const int DROPS_PER_SPECIAL = 12;
	private const float SILVER_BONUS_CHANCE = 0.02f;

	public static event Action on_spawn_special_event;
	public static event Action on_silver_bonus_event;

	private int m_drops_since_special;

	public void init()
	{
		m_drops_since_special = SaveSystemHelper.get_int(DROPS_SAVE_KEY, 0);
		CoinDropSystem.coin_drop_event -= on_coin_drop_listener;
		CoinDropSystem.coin_drop_event += on_coin_drop_listener;
	}

	private void on_coin_drop_listener(Coin coin)
	{
		int drops_per_special = Math.Max(1, DROPS_PER_SPECIAL - MonoBehaviourSingleton<BonusSystem>.Instance.SpecialDropFrequencyModifier.Value);
		if (++m_drops_since_special >= drops_per_special)
		{
			m_drops_since_special = 0;
			on_spawn_special_event?.Invoke();
		}
		else if (coin.IsCategoryBasicCoin && UnityEngine.Random.value < SILVER_BONUS_CHANCE)
		{
			on_silver_bonus_event?.Invoke();
		}
		SaveSystemHelper.set_int(DROPS_SAVE_KEY, m_drops_since_special);
	}
}
