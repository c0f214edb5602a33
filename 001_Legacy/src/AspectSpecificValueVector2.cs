/*
 * Serializable Vector2 paired with its target aspect ratio, defaulting to FULL_FIT and zero.
 */
using UnityEngine;

[System.Serializable]
public class AspectSpecificValueVector2
{
	[SerializeField] public MPTKAspectRatio m_aspect_ratio = MPTKAspectRatio.FULL_FIT;
	[SerializeField] public Vector2 m_value = MathHelper.VECTOR2_ZERO;
}
