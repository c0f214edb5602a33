using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Brings a puzzle piece on a timer: when the puzzles are open, no piece is on the board and one
/// is left to come, the next piece spawns once the wait (saved, so it runs while the game is
/// closed) is over.
/// </summary>
public static class PuzzleBoardSpawnTimer
{
	private const string NEXT_SPAWN_SAVE_KEY = "PuzzleBoardSpawnTimer.NextSpawn";
	private const double WAIT_MINUTES = 30.0;
	private const float SECONDS_BETWEEN_CHECKS = 5.0f;

	private static bool s_running;

	public static void init()
	{
		if (!s_running)
		{
			s_running = true;
			CoroutineManager.Instance.start_coroutine(typeof(PuzzleBoardSpawnTimer), "PuzzleBoardSpawnTimer", run());
		}
	}

	private static IEnumerator run()
	{
		WaitForSeconds wait = new WaitForSeconds(SECONDS_BETWEEN_CHECKS);
		while (true)
		{
			PuzzleManager puzzles = MonoBehaviourSingleton<PuzzleManager>.Instance;
			if (!puzzles.IsPuzzleSystemLoaded || puzzles.IsPuzzleSystemLocked || puzzles.ArePiecesOnField || !puzzles.HasPiecesToSpawn)
			{
				SaveSystemHelper.delete_key(NEXT_SPAWN_SAVE_KEY);
			}
			else if (!SaveSystemHelper.has_key(NEXT_SPAWN_SAVE_KEY))
			{
				SaveSystemHelper.set_date(NEXT_SPAWN_SAVE_KEY, DateTime.Now.AddMinutes(WAIT_MINUTES));
			}
			else if (DateTime.Now >= SaveSystemHelper.get_date(NEXT_SPAWN_SAVE_KEY))
			{
				SaveSystemHelper.delete_key(NEXT_SPAWN_SAVE_KEY);
				puzzles.spawn_next_puzzle_item(PuzzleManager.PuzzleSpawnType.TimerDone);
			}
			yield return wait;
		}
	}
}
