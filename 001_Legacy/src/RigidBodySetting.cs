using System;

/// <summary>
/// Physics settings given to a body for a while (RigidBodySettingsApplier), such as a heavy drag
/// that keeps a falling piece from spinning.
/// </summary>
[Serializable]
public class RigidBodySetting
{
	public float Mass = 1.0f;
	public float Drag = 0.0f;
	public float AngularDrag = 0.05f;
}
