/*
 * Puzzle-piece offer interstitial. On top of the base checks, it shows only while the puzzle
 * system is unlocked and some puzzle is still incomplete. Before showing, it publishes the next
 * puzzle prefab and its display name as named values for the dialog to read.
 */
using System;

public class InternalInterstitialIAPPuzzleSpawn : InternalInterstitialIAP
{
    private const string IDLE_IAP_INTERSTITIAL_IDENTIFIER = "PuzzleSpawn";

    private NamedValueString m_current_pending_puzzle_piece_name;
    private NamedValueObject m_current_pending_puzzle_piece;

    public InternalInterstitialIAPPuzzleSpawn() : base()
    {}

    public override string Identifier {
        get { return IDLE_IAP_INTERSTITIAL_IDENTIFIER; }
    }

    public override bool can_show()
    {
        if (!base.can_show())
        {
            return false;
        }
        
        if (MonoBehaviourSingleton<PuzzleManager>.Instance.IsPuzzleSystemLocked)
        {
            return false;
        }

        if (MonoBehaviourSingleton<PuzzleManager>.Instance.AreAllPuzzlesCompleted)
        {
            return false;
        }

        return true;
    }

    public override void show(string placement_alias, string placement_id)
    {
        // Both named values are created on the first show and reused afterwards; their keys are
        // fixed strings, not built from Identifier.
        if (m_current_pending_puzzle_piece == null)
        {
            m_current_pending_puzzle_piece = NamedValueRegistry.Root.set_object("InternalInterstitialIAPPuzzleSpawn.PuzzlePiece");
            m_current_pending_puzzle_piece_name = NamedValueRegistry.Root.set_string("InternalInterstitialIAPPuzzleSpawn.PuzzlePieceName", String.Empty);
        }

        ItemCollectable puzzle_prefab = MonoBehaviourSingleton<PuzzleManager>.Instance.get_next_puzzle_prefab();
        // With no next piece there is nothing to offer, so the placement fails and no dialog
        // opens.
        if (puzzle_prefab == null)
        {
            on_fail(placement_alias, placement_id);
            return;
        }
        m_current_pending_puzzle_piece.Value = puzzle_prefab.gameObject;
        m_current_pending_puzzle_piece_name.Value = puzzle_prefab.DisplayName;
        
        // The piece values are set before base.show opens the dialog, so the dialog sees the
        // current piece.
        base.show(placement_alias, placement_id);
    }
}
