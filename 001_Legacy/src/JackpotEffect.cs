using UnityEngine;

/// <summary>
/// The jackpot won: the machine's large celebration lights, then idle ones, and the jackpot plaque.
/// </summary>
public class JackpotEffect : MonoBehaviourSingleton<JackpotEffect>
{
	public bool IsActive { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void activate(bool active)
	{
		IsActive = active;
		if (active)
		{
			MonoBehaviourSingleton<JackpotMachineAnimation>.Instance.play_lights(SlotMachineLightsType.CelebrationLarge, SlotMachineLightsType.Idle);
			MonoBehaviourSingleton<JackpotPlaque>.Instance.play();
		}
	}
}
