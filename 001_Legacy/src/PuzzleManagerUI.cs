/// <summary>
/// The puzzle screen's part of the menus: whether the player has ever opened it (saved), which
/// keeps the menu's "new" badge on the puzzles until then. A board completed pays the player its
/// coins, XP and Dozer Dollars.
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
		PuzzleManager.on_puzzle_board_completed_event -= on_puzzle_board_completed_listener;
		PuzzleManager.on_puzzle_board_completed_event += on_puzzle_board_completed_listener;
	}

	private void on_puzzle_board_completed_listener(string board_id, int reward_coins, int reward_xp, int reward_dozer_dollars, string metrics_id, int mastery_tier)
	{
		PlayerResourceManager resources = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
		resources.add_amount(PlayerResourceType.PrimaryCurrency, reward_coins, PlayerResourceChangeType.Puzzle, metrics_id, board_id);
		resources.add_amount(PlayerResourceType.PremiumCurrency, reward_dozer_dollars, PlayerResourceChangeType.Puzzle, metrics_id, board_id);
		MonoBehaviourSingleton<Progression>.Instance.add_xp(reward_xp, false);
	}

	private void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool forced_transition)
	{
		if (new_screen == ScreenType.Puzzle)
		{
			SaveSystemHelper.save_bool(HAS_EVER_OPENED_SAVE_KEY, true);
		}
	}
}
