using UnityEngine;

/// <summary>
/// How a flyoff plays: it starts at its origin plus the offset (the offset alone is a world position
/// when there is no origin), waits ShowDelay seconds, then follows its Bezier path, showing the text
/// or sprite it is given.
/// </summary>
public static class Choreography
{
	public struct Options
	{
		public Transform ChoreographyOrigin;
		public Vector3 ChoreographyOriginOffset;
		public BezierPath.Options BezierOptions;
		public string Text;
		public string SpriteName;
		public float ShowDelay;
	}
}
