/// <summary>
/// What a rewarded video pays out. IncentiveManager keeps the current one (saved by name) and hands
/// the result to the IncentiveReward whose Identifier matches.
/// </summary>
public enum IncentiveRewardType
{
	Invalid,
	None = Invalid,
	AddCoins,
	AnyPuzzlePrize,
	DailyGift,
	FakeOfferwallPremium,
	FakeOfferwallPrimary,
	MysteryBox,
	PremiumCurrency,
	PrimaryCurrency,
	SeasonalPrize,
	SpinWheel
}
