using System;
using UnityEngine;

/// <summary>
/// The machines of the game (their identifiers, as set up in the scene) and the one played last,
/// saved, so the game starts on it again.
/// </summary>
public class MachineInfo : MonoBehaviourSingleton<MachineInfo>
{
	[Serializable]
	public class MachineData
	{
		public string MachineID = string.Empty;
	}

	private const string LAST_MACHINE_PLAYED_SAVE_KEY = "MachineInfo.LastMachinePlayed";

	[SerializeField]
	private MachineData[] m_machine_info_data = new MachineData[0];

	public MachineData[] MachineInfoData
	{
		get { return m_machine_info_data; }
	}

	public string LastMachinePlayed
	{
		get { return SaveSystemHelper.get_string(LAST_MACHINE_PLAYED_SAVE_KEY, string.Empty); }
		set { SaveSystemHelper.set_string(LAST_MACHINE_PLAYED_SAVE_KEY, value); }
	}

	private void Awake()
	{
		Instance = this;
	}
}
