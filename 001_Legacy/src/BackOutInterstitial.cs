/// <summary>
/// Listens for screen changes. While enabled and allowed to show, it requests one interstitial when
/// the player goes from the Prize or Puzzle screen to Main.
/// </summary>
public class BackOutInterstitial : Interstitial
{
	protected void Awake()
	{
		disable();
		Menus.on_before_screen_change_event += on_before_screen_change_listener;
	}

	private void on_before_screen_change_listener(ScreenType screen_before_change, ScreenType screen_after_change, bool forced_transition)
	{
		if (Enabled && can_show_interstitial())
		{
			if (screen_before_change == ScreenType.Prize || screen_before_change == ScreenType.Puzzle)
			{
				if (screen_after_change == ScreenType.Main)
				{
					// Disabled before showing, so later transitions show nothing until something
					// enables it again.
					disable();
					MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.show_interstitial(this, true, false);
				}
			}
		}
	}
}
