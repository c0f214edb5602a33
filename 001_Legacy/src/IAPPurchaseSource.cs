/// <summary>
/// The screen a purchase was started from, reported with the purchase.
/// </summary>
public enum IAPPurchaseSource
{
	ShopScreen,
	SpinWheel,
	WelcomeBackDynamicPlacement
}
