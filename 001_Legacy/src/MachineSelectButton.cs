using UnityEngine;

/// <summary>
/// A machine's button on the machine selection screen: the machine can be chosen from the level
/// it unlocks at, or always while ForceUnlockedMachines is on (for testing).
/// </summary>
public class MachineSelectButton : MonoBehaviour
{
	[SerializeField]
	private int m_unlock_level = 1;

	public static bool ForceUnlockedMachines { get; set; }

	public bool IsUnlocked
	{
		get { return ForceUnlockedMachines || MonoBehaviourSingleton<Progression>.Instance.CurrentLevel >= m_unlock_level; }
	}
}
