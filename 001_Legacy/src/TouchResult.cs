using UnityEngine;

/// <summary>
/// One touch the InputManager reports: where on the screen it is and what it is doing.
/// </summary>
public struct TouchResult
{
	public Vector2 Position;
	public TouchPhase Phase;

	public TouchResult(Vector2 position, TouchPhase phase)
	{
		Position = position;
		Phase = phase;
	}
}
