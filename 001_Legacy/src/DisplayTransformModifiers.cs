using System;
using UnityEngine;

/// <summary>
/// On a prize model: the offset, rotation and scale it gets where it is shown outside the machine,
/// one entry for each DisplayTransformType.
/// </summary>
public class DisplayTransformModifiers : MonoBehaviour
{
	[Serializable]
	private class Modifier
	{
		public DisplayTransformType Type;
		public Vector3 PositionOffset;
		public Vector3 Rotation;
		public float Scale = 1.0f;
	}

	[SerializeField]
	private Modifier[] m_modifiers = new Modifier[0];

	public void apply_transform_modifiers(DisplayTransformType type)
	{
		Modifier modifier = Array.Find(m_modifiers, x => x.Type == type);
		if (modifier == null)
		{
			return;
		}
		transform.localPosition += modifier.PositionOffset;
		transform.localRotation = Quaternion.Euler(modifier.Rotation);
		transform.localScale *= modifier.Scale;
	}
}
