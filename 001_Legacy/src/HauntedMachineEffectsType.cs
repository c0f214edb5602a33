/// <summary>
/// The lighting of the haunted machine.
/// </summary>
public enum HauntedMachineEffectsType
{
	StandardLighting,
	FullMoonLighting
}
