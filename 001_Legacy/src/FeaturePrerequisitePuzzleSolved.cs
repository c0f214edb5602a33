/*
 * Met only when every board in m_puzzle_boards is complete. The board on this object is the one
 * being unlocked. Once the board set has loaded, init() subscribes to the completion events of the
 * listed boards if they are not yet all done. Each completion then re-runs the unlock check for
 * this GameObject.
 */
using System.Diagnostics;
using UnityEngine;

[RequireComponent(typeof(PuzzleBoard))]
public class FeaturePrerequisitePuzzleSolved : FeaturePrerequisite
{
	[SerializeField]
	private PuzzleBoardSet m_puzzle_board_set;

	[SerializeField]
	private PuzzleBoard[] m_puzzle_boards;

	/// <summary>
	/// The PuzzleBoard on this same object, which RequireComponent makes sure exists. Its name is
	/// shown as the locked board.
	/// </summary>
	private PuzzleBoard m_locked_board;

	/// <summary>
	/// Cached result of the last scan. Both IsMet and BoardFailingPrerequisiteName refresh it
	/// before reading.
	/// </summary>
	private PuzzleBoard m_board_failing_prerequisite;

	public override bool IsMet
	{
		get
		{
			determine_board_that_fails_prerequisite();
			return m_board_failing_prerequisite == null;
		}
	}

	public string LockedPuzzleBoardName
	{
		get
		{
			if (!(m_locked_board != null))
			{
				return string.Empty;
			}
			return m_locked_board.DisplayName;
		}
	}

	public string BoardFailingPrerequisiteName
	{
		get
		{
			determine_board_that_fails_prerequisite();
			if (!(m_board_failing_prerequisite != null))
			{
				return string.Empty;
			}
			return m_board_failing_prerequisite.DisplayName;
		}
	}

	private void Awake()
	{
		m_locked_board = GetComponent<PuzzleBoard>();
		// init() waits for this event because board completion states are read only after the set
		// has loaded.
		m_puzzle_board_set.on_post_puzzle_board_set_load_event += on_post_puzzle_board_set_load_listener;
	}

	[Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if (m_puzzle_board_set == null)
		{
			UnityEngine.Debug.LogError("m_puzzle_board_set is null!", this);
		}
		if (!Utility.validity_check_array(m_puzzle_boards, null, log_warning: true))
		{
			UnityEngine.Debug.LogError("m_puzzle_boards is invalid.", this);
		}
	}

	private void on_post_puzzle_board_set_load_listener()
	{
		init();
	}

	protected override void init()
	{
		// Already solved boards need no listeners. Otherwise every listed board is watched,
		// including ones that are already complete.
		if (!IsMet)
		{
			PuzzleBoard[] puzzle_boards = m_puzzle_boards;
			for (int i = 0; i < puzzle_boards.Length; i++)
			{
				puzzle_boards[i].on_puzzle_board_completed_event += on_puzzle_board_completed_event_listener;
			}
		}
	}

	private void determine_board_that_fails_prerequisite()
	{
		// Scans in array order and keeps the first incomplete board. For example, with boards A
		// complete, B incomplete and C incomplete, B is reported. An empty array leaves null,
		// which counts as met.
		for (int i = 0; i < m_puzzle_boards.Length; i++)
		{
			if (!m_puzzle_boards[i].IsComplete)
			{
				m_board_failing_prerequisite = m_puzzle_boards[i];
				return;
			}
		}
		m_board_failing_prerequisite = null;
	}

	private void on_puzzle_board_completed_event_listener(string board_id, int reward_coins, int reward_xp, int reward_dozer_dollars, string metrics_id, int mastery_tier)
	{
		// The event arguments are ignored. Only the full prerequisite check decides.
		FeaturePrerequisite.unlock_feature_if_all_prerequisites_met(base.gameObject);
	}
}
