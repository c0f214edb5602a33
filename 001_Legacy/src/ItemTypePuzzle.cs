using UnityEngine;

/// <summary>
/// A piece of a puzzle board. A ride piece belongs to the puzzle ride and is placed on the ride
/// when it spawns.
/// </summary>
public class ItemTypePuzzle : ItemCollectable
{
	[SerializeField]
	private bool m_is_ride_piece = false;

	public bool IsRidePiece
	{
		get { return m_is_ride_piece; }
	}
}
