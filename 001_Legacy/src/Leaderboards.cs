/*
 * Keeps lifetime counts of prizes and puzzle pieces, persisted through the save system, and posts
 * their sum as the single leaderboard score. initialize loads the counts, posts the seeded total,
 * then hooks collection, puzzle and save events; each collection bumps one count, refreshes the
 * sum and posts again. Outside iOS and Amazon it also reposts after Google Play Games login
 * completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Leaderboards : MonoBehaviourSingleton<Leaderboards>
{
	/// <summary>
	/// Adapter names handed to LeaderboardsManager with every post.
	/// </summary>
	private readonly List<string> LEADERBOARD_ADAPTERS = new List<string>()
	{
		"GooglePlayGamesLeaderboardsAdapter"
	};

	/// <summary>
	/// Keys must match up to ids in GooglePlayGamesLeaderboardsAdapter.
	/// </summary>
	private readonly Dictionary<string, int> LEADERBOARDS = new Dictionary<string, int>()
	{
		{ LEADERBOARD_TOTAL_PRIZES_AND_PUZZLE_PIECES, 0 }
	};

	/// <summary>
	/// Only raised by the collection listeners below and restored from save in load_data.
	/// </summary>
	public int TotalPrizesCollected { get; private set; }

	public int TotalPuzzlePiecesCollected { get; private set; }

	private const string TOTAL_PRIZES_COLLECTED_SAVE_KEY        = "Leaderboards::TotalPrizesCollected";
	private const string TOTAL_PUZZLE_PIECES_COLLECTED_SAVE_KEY = "Leaderboards::TotalPuzzlePiecesCollected";

	public const string LEADERBOARD_TOTAL_PRIZES_AND_PUZZLE_PIECES = "total_prize_and_puzzles_collected";

	/// <summary>
	/// Called on data boot.
	/// </summary>
	public void initialize()
	{
		// The manager is initialized before the first post_score below.
		LeaderboardsManager.initialize();

		this.load_data();

		// Seeded from the loaded counts here; otherwise the first post would send the dictionary's
		// initial 0.
		this.LEADERBOARDS[LEADERBOARD_TOTAL_PRIZES_AND_PUZZLE_PIECES] = (this.TotalPrizesCollected + this.TotalPuzzlePiecesCollected);

		LeaderboardsManager.post_score(this.LEADERBOARDS, this.LEADERBOARD_ADAPTERS);

		CollectionsManager.on_prize_collected_event  += this.on_prize_collected_listener;
		PuzzleManager.on_puzzle_piece_collected_event += this.on_puzzle_piece_collected_listener;
		Main.on_before_save_event += this.save_data;

		if (!Platforms.IsiOS && !Platforms.IsAmazon)
		{
			// Reposts the current total each time login completes.
			GCGooglePlayGamesManager.on_login_complete_event += this.on_login_complete_listener;
		}
	}

	/// <summary>
	/// Runs whenever the game saves (Main.on_before_save_event).
	/// </summary>
	public void save_data()
	{
		SaveSystemHelper.set_int(TOTAL_PRIZES_COLLECTED_SAVE_KEY, this.TotalPrizesCollected);
		SaveSystemHelper.set_int(TOTAL_PUZZLE_PIECES_COLLECTED_SAVE_KEY, this.TotalPuzzlePiecesCollected);
	}

	private void load_data()
	{
		// Missing keys default to 0, so a new player starts with empty totals.
		this.TotalPrizesCollected = SaveSystemHelper.get_int(TOTAL_PRIZES_COLLECTED_SAVE_KEY, 0);
		this.TotalPuzzlePiecesCollected = SaveSystemHelper.get_int(TOTAL_PUZZLE_PIECES_COLLECTED_SAVE_KEY, 0);
	}

	private void on_login_complete_listener()
	{
		LeaderboardsManager.post_score(this.LEADERBOARDS, this.LEADERBOARD_ADAPTERS);
	}

	private void on_prize_collected_listener(ItemCollectable prize, int xp_earned, bool rescued_from_gutter)
	{
		// Each prize adds one regardless of XP or gutter rescue, and every collection posts
		// immediately.
		this.TotalPrizesCollected++;

		this.LEADERBOARDS[LEADERBOARD_TOTAL_PRIZES_AND_PUZZLE_PIECES] = (this.TotalPrizesCollected + this.TotalPuzzlePiecesCollected);

		LeaderboardsManager.post_score(this.LEADERBOARDS, this.LEADERBOARD_ADAPTERS);
	}

	private void on_puzzle_piece_collected_listener(string puzzle_board_id, string puzzle_piece_id, int num_collected, bool is_ride_piece, string metric_id)
	{
		this.TotalPuzzlePiecesCollected++;

		this.LEADERBOARDS[LEADERBOARD_TOTAL_PRIZES_AND_PUZZLE_PIECES] = (this.TotalPrizesCollected + this.TotalPuzzlePiecesCollected);

		LeaderboardsManager.post_score(this.LEADERBOARDS, this.LEADERBOARD_ADAPTERS);
	}

	private void Awake()
	{
		MonoBehaviourSingleton<Leaderboards>.Instance = this;
	}
}
