/*
 * Serializable float paired with the aspect ratio it targets, defaulting to FULL_FIT.
 */
using UnityEngine;

[System.Serializable]
public class AspectSpecificValueFloat
{
	[SerializeField] public float m_value;
	[SerializeField] public MPTKAspectRatio m_aspect_ratio = MPTKAspectRatio.FULL_FIT;
}
