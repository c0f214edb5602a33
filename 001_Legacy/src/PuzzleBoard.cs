using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One puzzle board: its pieces (each a prefab named by a ResourceID), which of them the player
/// has collected (saved), and which are on the board now. Collecting the last piece completes the
/// board and pays its rewards through on_puzzle_board_completed_event. A bonus board holds the
/// pieces of the ride puzzle. Prerequisites on the board keep it locked until they are met.
/// </summary>
public class PuzzleBoard : MonoBehaviour
{
	public delegate void OnPuzzleBoardCompletedDelegate(string board_id, int reward_coins, int reward_xp, int reward_dozer_dollars, string metrics_id, int mastery_tier);
	public delegate void OnPuzzlePieceCollectedDelegate(string board_id, string piece_id, int num_collected, bool is_ride_piece, string metrics_id);

	[Serializable]
	private class Piece
	{
		public string ItemId = string.Empty;
		public ResourceID ResourceId = null;
	}

	private const string COLLECTED_SAVE_KEY_FORMAT = "PuzzleBoard.{0}.Collected";

	[SerializeField]
	private string m_identifier = string.Empty;
	[SerializeField]
	private int m_legacy_id = 0;
	[SerializeField]
	private string m_metrics_id = string.Empty;
	[SerializeField]
	private string m_display_name = string.Empty;
	[SerializeField]
	private bool m_is_bonus_board = false;
	[SerializeField]
	private int m_reward_coins = 0;
	[SerializeField]
	private int m_reward_xp = 0;
	[SerializeField]
	private int m_reward_dozer_dollars = 0;
	[SerializeField]
	private Piece[] m_pieces = new Piece[0];

	private readonly HashSet<string> m_collected = new HashSet<string>();
	private readonly HashSet<string> m_on_field = new HashSet<string>();

	public event OnPuzzleBoardCompletedDelegate on_puzzle_board_completed_event;

	public string DisplayName
	{
		get { return m_display_name; }
	}

	public string Identifier
	{
		get { return m_identifier; }
	}

	public int LegacyId
	{
		get { return m_legacy_id; }
	}

	public bool IsBonusBoard
	{
		get { return m_is_bonus_board; }
	}

	public int NumPieces
	{
		get { return m_pieces.Length; }
	}

	public int NumPiecesCollected
	{
		get { return m_collected.Count; }
	}

	public bool IsComplete
	{
		get { return m_pieces.Length > 0 && m_collected.Count == m_pieces.Length; }
	}

	public bool ArePiecesOnField
	{
		get { return m_on_field.Count > 0; }
	}

	public bool IsUnlocked
	{
		get { return FeaturePrerequisite.are_feature_prerequisites_met(gameObject); }
	}

	/// <summary>
	/// A piece neither collected nor on the board, while the board is unlocked; null when none is.
	/// </summary>
	public string NextPieceToSpawn
	{
		get
		{
			if (!IsUnlocked)
			{
				return null;
			}
			foreach (Piece piece in m_pieces)
			{
				if (!m_collected.Contains(piece.ItemId) && !m_on_field.Contains(piece.ItemId))
				{
					return piece.ItemId;
				}
			}
			return null;
		}
	}

	public ResourceID get_piece_resource_id(string item_id)
	{
		Piece piece = Array.Find(m_pieces, x => x.ItemId == item_id);
		return piece != null ? piece.ResourceId : null;
	}

	/// <summary>
	/// The piece made from its prefab and counted as on the board; display_only gives the prefab's
	/// own piece. Null for a piece the board does not have.
	/// </summary>
	public ItemCollectable create_item(string item_id, bool display_only)
	{
		ResourceID resource_id = get_piece_resource_id(item_id);
		if (resource_id == null)
		{
			return null;
		}
		if (display_only)
		{
			GameObject prefab = MonoBehaviourSingleton<ResourceManager>.Instance.load_prefab(resource_id);
			return prefab != null ? prefab.GetComponent<ItemCollectable>() : null;
		}
		GameObject instance = MonoBehaviourSingleton<ResourceManager>.Instance.create(resource_id, null, true);
		ItemTypePuzzle item = instance != null ? instance.GetComponent<ItemTypePuzzle>() : null;
		if (item != null)
		{
			item.init();
			m_on_field.Add(item_id);
		}
		return item;
	}

	/// <summary>
	/// The piece is the player's; the board completes with its last piece.
	/// </summary>
	public void collect_piece(string item_id, int mastery_tier)
	{
		m_on_field.Remove(item_id);
		if (get_piece_resource_id(item_id) == null || !m_collected.Add(item_id))
		{
			return;
		}
		if (IsComplete && on_puzzle_board_completed_event != null)
		{
			on_puzzle_board_completed_event(m_identifier, m_reward_coins, m_reward_xp, m_reward_dozer_dollars, m_metrics_id, mastery_tier);
		}
	}

	/// <summary>
	/// The piece left the board without being collected, so it can spawn again.
	/// </summary>
	public void release_piece(string item_id)
	{
		m_on_field.Remove(item_id);
	}

	public void reset_collection()
	{
		m_collected.Clear();
	}

	public void load(string set_identifier)
	{
		m_collected.Clear();
		m_on_field.Clear();
		string saved = SaveSystemHelper.get_string(get_save_key(set_identifier), string.Empty);
		foreach (string item_id in saved.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			m_collected.Add(item_id);
		}
	}

	public void save(string set_identifier)
	{
		SaveSystemHelper.set_string(get_save_key(set_identifier), string.Join(",", m_collected));
	}

	private string get_save_key(string set_identifier)
	{
		return string.Format(COLLECTED_SAVE_KEY_FORMAT, set_identifier + "." + m_identifier);
	}
}
