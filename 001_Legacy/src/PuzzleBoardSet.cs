using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A machine's puzzle boards (the PuzzleBoard children). It picks the next piece to spawn (from the
/// first unlocked board with pieces left; a bonus board's for the ride puzzle), turns every few
/// prize spawns into a piece, takes collected and lost pieces off the board, and once every board
/// is done starts the collection again at the next mastery tier. Its counters and the boards'
/// pieces are saved under its identifier.
/// </summary>
public class PuzzleBoardSet : MonoBehaviour
{
	private const string SPAWN_COUNTER_SAVE_KEY_FORMAT = "PuzzleBoardSet.{0}.SpawnCounter";
	private const string MASTERY_TIER_SAVE_KEY_FORMAT = "PuzzleBoardSet.{0}.MasteryTier";

	[SerializeField]
	private string m_identifier = string.Empty;
	[SerializeField]
	private int m_prize_spawns_per_piece = 4;
	[SerializeField]
	private int m_num_mastery_tiers = 1;

	private PuzzleBoard[] m_puzzle_boards = new PuzzleBoard[0];
	private int m_spawn_counter;
	private int m_mastery_tier;

	public event PuzzleBoard.OnPuzzleBoardCompletedDelegate on_puzzle_board_completed_event;
	public event PuzzleBoard.OnPuzzlePieceCollectedDelegate on_puzzle_piece_collected_event;
	public event Action<string, string, string> on_puzzle_piece_created_event;
	public event Action<string, string, string> on_multi_puzzle_piece_created_event;
	public event Action<string, string, string> on_puzzle_piece_guttered_event;
	public event Action<string, string> on_puzzle_piece_discarded_event;
	public event Action on_post_puzzle_board_set_load_event;

	public string Identifier
	{
		get { return m_identifier; }
	}

	public PuzzleBoard[] PuzzleBoards
	{
		get { return m_puzzle_boards; }
	}

	public int NumBoards
	{
		get { return m_puzzle_boards.Length; }
	}

	public int NumBoardsCompleted
	{
		get { return Array.FindAll(m_puzzle_boards, x => x.IsComplete && !x.IsBonusBoard).Length; }
	}

	public int NumBoardsCompletedIncludingRidePuzzles
	{
		get { return Array.FindAll(m_puzzle_boards, x => x.IsComplete).Length; }
	}

	public int NumPiecesCollected
	{
		get { return sum(x => x.NumPiecesCollected); }
	}

	public int MaxNumPieces
	{
		get { return sum(x => x.NumPieces); }
	}

	public bool ArePiecesOnField
	{
		get { return Array.Exists(m_puzzle_boards, x => x.ArePiecesOnField); }
	}

	public bool HasPiecesToSpawn
	{
		get { return Array.Exists(m_puzzle_boards, x => x.NextPieceToSpawn != null); }
	}

	public bool IsMasteryCompleted
	{
		get { return m_mastery_tier >= m_num_mastery_tiers; }
	}

	public void init()
	{
		m_puzzle_boards = GetComponentsInChildren<PuzzleBoard>(true);
		foreach (PuzzleBoard board in m_puzzle_boards)
		{
			board.on_puzzle_board_completed_event -= on_puzzle_board_completed_listener;
			board.on_puzzle_board_completed_event += on_puzzle_board_completed_listener;
		}
	}

	public void load()
	{
		foreach (PuzzleBoard board in m_puzzle_boards)
		{
			board.load(m_identifier);
		}
		m_spawn_counter = SaveSystemHelper.get_int(string.Format(SPAWN_COUNTER_SAVE_KEY_FORMAT, m_identifier), 0);
		m_mastery_tier = SaveSystemHelper.get_int(string.Format(MASTERY_TIER_SAVE_KEY_FORMAT, m_identifier), 0);
		if (on_post_puzzle_board_set_load_event != null)
		{
			on_post_puzzle_board_set_load_event();
		}
	}

	public void save()
	{
		foreach (PuzzleBoard board in m_puzzle_boards)
		{
			board.save(m_identifier);
		}
		SaveSystemHelper.set_int(string.Format(SPAWN_COUNTER_SAVE_KEY_FORMAT, m_identifier), m_spawn_counter);
		SaveSystemHelper.set_int(string.Format(MASTERY_TIER_SAVE_KEY_FORMAT, m_identifier), m_mastery_tier);
	}

	public void unload()
	{
		foreach (PuzzleBoard board in m_puzzle_boards)
		{
			board.on_puzzle_board_completed_event -= on_puzzle_board_completed_listener;
		}
		m_puzzle_boards = new PuzzleBoard[0];
	}

	/// <summary>
	/// Every board starts empty again, one mastery tier up.
	/// </summary>
	public void reset_collection()
	{
		foreach (PuzzleBoard board in m_puzzle_boards)
		{
			board.reset_collection();
		}
		m_mastery_tier++;
		save();
	}

	public PuzzleBoard get_board(string board_id)
	{
		return Array.Find(m_puzzle_boards, x => x.Identifier == board_id);
	}

	public PuzzleBoard get_board_by_index(int index)
	{
		return m_puzzle_boards.is_index_valid(index) ? m_puzzle_boards[index] : null;
	}

	public bool does_a_bonus_board_contain_id(string board_id)
	{
		PuzzleBoard board = get_board(board_id);
		return board != null && board.IsBonusBoard;
	}

	/// <summary>
	/// The next piece of the regular boards: made and on the board, or with display_only just the
	/// piece's prefab. Null when no unlocked board has a piece left.
	/// </summary>
	public ItemCollectable get_next_puzzle_item(bool display_only)
	{
		return create_next_piece(false, display_only);
	}

	/// <summary>
	/// Every few prize spawns, a piece comes instead of the prize.
	/// </summary>
	public ItemCollectable try_to_spawn_item_via_counter()
	{
		if (++m_spawn_counter < m_prize_spawns_per_piece)
		{
			return null;
		}
		ItemCollectable item = create_next_piece(false, false);
		if (item != null)
		{
			m_spawn_counter = 0;
		}
		return item;
	}

	public ItemCollectable try_to_spawn_bonus_piece()
	{
		return create_next_piece(true, false);
	}

	public ItemCollectable spawn_next_ride_puzzle_item_debug()
	{
		return create_next_piece(true, false);
	}

	public bool collect_item(ItemCollectable item)
	{
		PuzzleBoard board = take_off_board(item);
		if (board == null)
		{
			return false;
		}
		board.collect_piece(item.ItemId, m_mastery_tier);
		if (on_puzzle_piece_collected_event != null)
		{
			on_puzzle_piece_collected_event(board.Identifier, item.ItemId, board.NumPiecesCollected, board.IsBonusBoard, item.MetricsId);
		}
		return true;
	}

	public bool gutter_item(ItemCollectable item)
	{
		PuzzleBoard board = take_off_board(item);
		if (board == null)
		{
			return false;
		}
		board.release_piece(item.ItemId);
		if (on_puzzle_piece_guttered_event != null)
		{
			on_puzzle_piece_guttered_event(board.Identifier, item.ItemId, item.MetricsId);
		}
		return true;
	}

	public void discard_item(ItemCollectable item)
	{
		PuzzleBoard board = take_off_board(item);
		if (board == null)
		{
			return;
		}
		board.release_piece(item.ItemId);
		if (on_puzzle_piece_discarded_event != null)
		{
			on_puzzle_piece_discarded_event(board.Identifier, item.ItemId);
		}
	}

	private ItemCollectable create_next_piece(bool bonus_boards, bool display_only)
	{
		foreach (PuzzleBoard board in m_puzzle_boards)
		{
			string piece = board.IsBonusBoard == bonus_boards ? board.NextPieceToSpawn : null;
			if (piece == null)
			{
				continue;
			}
			ItemCollectable item = board.create_item(piece, display_only);
			Action<string, string, string> created = bonus_boards ? on_multi_puzzle_piece_created_event : on_puzzle_piece_created_event;
			if (item != null && !display_only && created != null)
			{
				created(board.Identifier, piece, item.MetricsId);
			}
			return item;
		}
		return null;
	}

	/// <summary>
	/// The piece's board, with the piece taken off the board and destroyed; null when the item is
	/// not a piece of this set.
	/// </summary>
	private PuzzleBoard take_off_board(ItemCollectable item)
	{
		PuzzleBoard board = item != null ? get_board(item.GroupId) : null;
		if (board == null)
		{
			return null;
		}
		MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(item);
		Destroy(item.gameObject);
		return board;
	}

	private void on_puzzle_board_completed_listener(string board_id, int reward_coins, int reward_xp, int reward_dozer_dollars, string metrics_id, int mastery_tier)
	{
		if (on_puzzle_board_completed_event != null)
		{
			on_puzzle_board_completed_event(board_id, reward_coins, reward_xp, reward_dozer_dollars, metrics_id, mastery_tier);
		}
	}

	private int sum(Func<PuzzleBoard, int> count)
	{
		int total = 0;
		foreach (PuzzleBoard board in m_puzzle_boards)
		{
			total += count(board);
		}
		return total;
	}
}
