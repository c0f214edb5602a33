/// <summary>
/// The puzzle screen's part of the menus: whether the player has ever opened it (saved), which
/// keeps the menu's "new" badge on the puzzles until then.
/// </summary>
public class PuzzleManagerUI : MonoBehaviourSingleton<PuzzleManagerUI>
{
	private const string HAS_EVER_OPENED_SAVE_KEY = "PuzzleManagerUI.HasEverOpenedPuzzleScreen";

	public static bool HasEverOpenedPuzzleScreen
	{
		get { return SaveSystemHelper.load_bool(HAS_EVER_OPENED_SAVE_KEY, false); }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		Menus.on_after_screen_change_event -= on_after_screen_change_listener;
		Menus.on_after_screen_change_event += on_after_screen_change_listener;
	}

	private void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool forced_transition)
	{
		if (new_screen == ScreenType.Puzzle)
		{
			SaveSystemHelper.save_bool(HAS_EVER_OPENED_SAVE_KEY, true);
		}
	}
}
