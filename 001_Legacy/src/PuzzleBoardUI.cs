using System;

/// <summary>
/// The puzzle boards' screen: leaving it is announced (on_puzzle_board_hiding_event, with whether a
/// puzzle board set was shown), so a finished collection can start over once the player has seen it.
/// </summary>
public static class PuzzleBoardUI
{
	public static event Action<bool> on_puzzle_board_hiding_event;

	public static void init()
	{
		Menus.on_before_screen_change_event -= on_before_screen_change_listener;
		Menus.on_before_screen_change_event += on_before_screen_change_listener;
	}

	private static void on_before_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool forced_transition)
	{
		if (old_screen == ScreenType.Puzzle && new_screen != ScreenType.Puzzle && on_puzzle_board_hiding_event != null)
		{
			on_puzzle_board_hiding_event(MonoBehaviourSingleton<PuzzleManager>.Instance.IsPuzzleSystemLoaded);
		}
	}
}
