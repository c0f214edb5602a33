using UnityEngine;

/// <summary>
/// The haunted machine's lighting: play_effects switches to the lights of the effect, each a group
/// of objects shown only with it.
/// </summary>
public class HauntedMachineAnimation : MonoBehaviourSingleton<HauntedMachineAnimation>
{
	[SerializeField]
	private GameObject m_standard_lighting = null;
	[SerializeField]
	private GameObject m_full_moon_lighting = null;

	private void Awake()
	{
		Instance = this;
	}

	public void play_effects(HauntedMachineEffectsType effects)
	{
		if (m_standard_lighting != null)
		{
			m_standard_lighting.SetActive(effects == HauntedMachineEffectsType.StandardLighting);
		}
		if (m_full_moon_lighting != null)
		{
			m_full_moon_lighting.SetActive(effects == HauntedMachineEffectsType.FullMoonLighting);
		}
	}
}
