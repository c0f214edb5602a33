/// <summary>
/// Interstitial that stays disabled until a prize line's tier rises. It then shows once, when the
/// player leaves the prize screen for the main screen and the base checks pass, and it disables
/// itself again before the show request.
/// </summary>
public class PrizeTierCompleteInterstitial : Interstitial
{
	public override void init()
	{
		base.init();
		
		disable();

		Collection.on_prize_bonus_level_changed_event			+= on_prize_bonus_level_changed_listener;
		Menus.on_before_screen_change_event						+= on_before_screen_change_listener;
	}
	
	private void on_prize_bonus_level_changed_listener(string prize_line_name, int tier_before, int tier_now)
	{
		if(tier_before < tier_now)
		{
			enable();
		}
	}

	private void on_before_screen_change_listener(ScreenType screen_before_change, ScreenType screen_after_change, bool forced_transition)
	{
		if(Enabled && can_show_interstitial() && screen_before_change == ScreenType.Prize && screen_after_change == ScreenType.Main)
		{
			disable();
			MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.show_interstitial(this, true, false);
		}
	}
}
