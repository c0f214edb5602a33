/// <summary>
/// The save keys that several systems share, by id.
/// </summary>
public static class GameSaveKeys {

	public enum Ids {
		Invalid,
		VibrationEnabled,
		LegacyNotificationsEnabled,
		LeanplumConvert,
		PlayerCoins,
		PlayerDozerDollars,
		PlayerXp,
		PlayerLevel,
		PlayerPrevLevelXp,
		PlayerNextLevelXp,
		CoinWallPrefix,
		DozerDollarCoinCooldown,
		DozerDollarsUnlocked,
		PrimaryCoinSale,
		SecondaryCoinSale,
		FrequencyCapDisplayTime,
		FrequencyCapTimesShown,
		GlobalLastDisplayTime,
		OptionalInterstitialDisplayedTime,
		VideoAdLastDisplayTime,
		VideoAdsWatchedToday,
		KampuGachaHasGivenFirstReward,
		KampuGachaPoints,
		TutorialCurrentSectionActivated,
	}

	/// <summary>
	/// The key is the id's name under the "GameSaveKeys." prefix, so it stays the same when ids are added.
	/// </summary>
	public static string get_save_key(Ids id) {
		return "GameSaveKeys." + id.ToString();
	}
}
