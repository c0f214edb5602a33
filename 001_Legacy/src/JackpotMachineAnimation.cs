using System.Collections;
using UnityEngine;

/// <summary>
/// The jackpot machine's light shows: play_lights plays one (CurrentLights), then the next one
/// given after it has run (none for Invalid).
/// </summary>
public class JackpotMachineAnimation : MonoBehaviourSingleton<JackpotMachineAnimation>
{
	[SerializeField]
	private float m_seconds_per_show = 2.0f;

	public SlotMachineLightsType CurrentLights { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void play_lights(SlotMachineLightsType lights, SlotMachineLightsType next_lights)
	{
		StopAllCoroutines();
		CurrentLights = lights;
		if (next_lights != SlotMachineLightsType.Invalid)
		{
			StartCoroutine(play_next(next_lights));
		}
	}

	private IEnumerator play_next(SlotMachineLightsType next_lights)
	{
		yield return new WaitForSeconds(m_seconds_per_show);
		CurrentLights = next_lights;
	}
}
