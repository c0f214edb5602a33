using UnityEngine;

/// <summary>
/// The curved path of a flyoff: a quadratic Bezier curve from its start to End, bowed upward by
/// half the distance between them. Without an End the flyoff stays where it starts.
/// </summary>
public static class BezierPath
{
	public struct Options
	{
		public Transform End;
		/// <summary>The end is read again each frame, so the flyoff reaches a target that moves.</summary>
		public bool IsEndMoving;
	}

	public static Vector3 evaluate(Vector3 start, Vector3 end, float t)
	{
		Vector3 control = (start + end) * 0.5f + Vector3.up * ((end - start).magnitude * 0.5f);
		float u = 1.0f - t;
		return start * (u * u) + control * (2.0f * u * t) + end * (t * t);
	}
}
