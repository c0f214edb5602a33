/// <summary>
/// Premium item priced by an A/B variable; with a machine open, applying it triggers the speed
/// dozer boost, counts the activation and requests a bottom-left popup.
/// </summary>
public class SpeedCoinPremiumItem : PremiumItem
{
	public override int PremiumCurrencyBaseCost
	{
		get
		{
			return ABVariables.PREMIUM_CURRENCY_COST_SPEED_COIN.Value;
		}
	}
	
	public override void apply_effects()
	{
		// Without a machine nothing happens, and the activation is not counted.
		if (!MachineProxy.HasCurrentMachine)
		{
			return;
		}
		
		BoostManager.get<InstantBoostSpeedDozer>().trigger();
		ActivationsLifetime++;
		MonoBehaviourSingleton<PopupManager>.Instance.request_popup(true, PopupManager.PopupLocations.BottomLeft, "SpeedCoin", "OriginalMachine");
	}
}
