/// <summary>
/// Where a rewarded video was offered. The alias of an ad placement is this name, so a granted
/// reward names its placement.
/// </summary>
public enum IncentVideoPlacement
{
	Invalid,
	Debug,
	WelcomeBack,
	FTUE,
	NotEnoughCurrency,
	DailyGift,
	MysteryBox,
	BonusDialog,
	SpinWheel
}
