using System;
using UnityEngine;

/// <summary>
/// The scratch-off mini game of the jackpot machine. The machine starts it (init) and stops it
/// (shutdown); while its screen is up IsGameShowing is true, so other features wait. The screen's
/// buttons end the game: collect gives the scratch-off chest of the highest tier the points reach
/// (ABVariables.SCRATCH_OFF_CHEST_POINT_REQUIREMENTS, chest types "Tier1" up), leave gives none. A
/// game played and a chest collected are announced. The points of a game left unfinished stay saved,
/// so the machine resumes that game.
/// </summary>
public class ScratchOffManager : MonoBehaviourSingleton<ScratchOffManager>
{
	/// <summary>Whether it was a new game rather than one resumed.</summary>
	public static event Action<bool> on_scratch_off_played_event;
	/// <summary>The reward tier of the chest.</summary>
	public static event Action<int> on_scratch_off_chest_collected_event;
	/// <summary>The scratch-off coins collected.</summary>
	public static event Action<int> on_scratch_off_coins_collected_event;

	public static bool IsGameShowing { get; private set; }

	/// <summary>
	/// On from the start, so the statistics count the game from the first one played, until the
	/// game is turned off or its machine stops it; a machine with the game starts it again.
	/// </summary>
	public static bool SystemEnabled { get; set; } = true;

	/// <summary>
	/// On once a machine with the game has started it.
	/// </summary>
	public static bool Initialized { get; private set; }

	/// <summary>
	/// The chest tier a game is made to reach, for testing; -1 for none.
	/// </summary>
	public int DebugTargetTier { get; set; } = -1;

	public static bool SystemForceDisabled { get; set; }

	private const string POINTS_EARNED_SAVE_KEY = "ScratchOffManager.CurrentPointsEarned";
	private const string CHEST_TYPE_FORMAT = "Tier{0}";

	/// <summary>
	/// The points of the game in progress; 0 when no game is left unfinished.
	/// </summary>
	public int CurrentPointsEarned
	{
		get { return SaveSystemHelper.get_int(POINTS_EARNED_SAVE_KEY, 0); }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		Initialized = true;
		SystemEnabled = !SystemForceDisabled;
		DefaultCallbackRegistry.Instance.register_callback("ScratchOff.on_collect_receiver", on_collect_receiver);
		DefaultCallbackRegistry.Instance.register_callback("ScratchOff.on_leave_receiver", on_leave_receiver);
	}

	public void shutdown()
	{
		Initialized = false;
		IsGameShowing = false;
		SystemEnabled = false;
	}

	/// <summary>
	/// The game's screen opens; a new game or one resumed.
	/// </summary>
	public void show_game(bool new_game)
	{
		if (!SystemEnabled)
		{
			return;
		}
		IsGameShowing = true;
		on_scratch_off_played_event?.Invoke(new_game);
	}

	/// <summary>
	/// A scratch-off coin collected adds its points to the game in progress and opens the game, a
	/// new one when no points were left from before.
	/// </summary>
	public void add_points(int points)
	{
		int previous_points = CurrentPointsEarned;
		SaveSystemHelper.set_int(POINTS_EARNED_SAVE_KEY, previous_points + points);
		on_scratch_off_coins_collected_event?.Invoke(1);
		if (!IsGameShowing)
		{
			show_game(previous_points == 0);
		}
	}

	/// <summary>
	/// The game left unfinished when the player quit opens again.
	/// </summary>
	public void resume_play_from_quit()
	{
		show_game(false);
	}

	/// <summary>
	/// The game's screen closes with its chest collected at that tier (the index of its point
	/// requirement), which the rewarded chest then pays, or with none (a negative tier).
	/// </summary>
	public void hide_game(int collected_reward_tier)
	{
		IsGameShowing = false;
		if (collected_reward_tier >= 0)
		{
			SaveSystemHelper.set_int(POINTS_EARNED_SAVE_KEY, 0);
			on_scratch_off_chest_collected_event?.Invoke(collected_reward_tier);
			MonoBehaviourSingleton<RewardedChestManager>.Instance.show_rewarded_chest(RewardedChestSource.ScratchOff, string.Format(CHEST_TYPE_FORMAT, collected_reward_tier + 1), true);
		}
	}

	private void on_collect_receiver(int index, GameObject button)
	{
		int tier = -1;
		while (tier + 1 < ABVariables.SCRATCH_OFF_CHEST_POINT_REQUIREMENTS.Length && CurrentPointsEarned >= ABVariables.SCRATCH_OFF_CHEST_POINT_REQUIREMENTS[tier + 1].Value)
		{
			tier++;
		}
		hide_game(tier);
	}

	private void on_leave_receiver(int index, GameObject button)
	{
		hide_game(-1);
	}
}
