/*
 * Interstitial armed by collecting a puzzle piece and shown once on leaving the puzzle screen for
 * the main screen, if the base checks pass; it disables itself before asking the ad system to
 * show.
 */
using UnityEngine;

public class PuzzlePieceCollectedInterstitial : Interstitial
{
	public override void init()
	{
		base.init();
		
		disable();
		
		PuzzleManager.on_puzzle_piece_collected_event += puzzle_piece_collected_listener;
		Menus.on_before_screen_change_event += on_before_screen_change_listener;
	}
	
	public void puzzle_piece_collected_listener(string board_id, string piece_id, int num_collected, bool is_ride_piece, string metrics_id)
	{
		// Arms only after more than one piece has been collected, or whenever internal
		// interstitials are enabled.
		if(MonoBehaviourSingleton<PuzzleManager>.Instance.CurrentNumPiecesCollected > 1 || AdSystemCoinDozer.InternalInterstitialsEnabled)
		{
			enable();
		}
	}
	
	private void on_before_screen_change_listener(ScreenType screen_before_change, ScreenType screen_after_change, bool forced_transition)
	{
		if(Enabled && can_show_interstitial() && screen_before_change == ScreenType.Puzzle && screen_after_change == ScreenType.Main)
		{
			disable();
			MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.show_interstitial(this, true, false);
		}
	}
}
