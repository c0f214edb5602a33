using UnityEngine;

/// <summary>
/// Shared constants and comparisons.
/// </summary>
public static class MathHelper {

	public static readonly Vector2 VECTOR2_ZERO = Vector2.zero;
	public static readonly Vector3 VECTOR3_ZERO = Vector3.zero;
	public static readonly Vector3 VECTOR3_ONE = Vector3.one;
	public static readonly Vector3 VECTOR3_UP = Vector3.up;
	public static readonly Quaternion QUATERNION_IDENTITY = Quaternion.identity;

	public static bool is_zero(float value, float epsilon = 0.0001f) {
		return Mathf.Abs(value) <= epsilon;
	}

	/// <summary>
	/// min &lt;= value &lt; max.
	/// </summary>
	public static bool within(int value, int min, int max) {
		return value >= min && value < max;
	}

	/// <summary>
	/// min &lt;= value &lt;= max.
	/// </summary>
	public static bool within_inclusive(int value, int min, int max) {
		return value >= min && value <= max;
	}
}
