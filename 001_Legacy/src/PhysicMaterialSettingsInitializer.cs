using System;
using UnityEngine;

/// <summary>
/// Gives the board's physic materials (coins, floor, walls) their tuned friction once the first
/// machine is loaded, whatever the material assets hold.
/// </summary>
public class PhysicMaterialSettingsInitializer : MonoBehaviourSingleton<PhysicMaterialSettingsInitializer>
{
	[Serializable]
	private class Setting
	{
		public PhysicMaterial Material = null;
		public float DynamicFriction = 0.6f;
		public float StaticFriction = 0.6f;
	}

	[SerializeField]
	private Setting[] m_settings = new Setting[0];

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		foreach (Setting setting in m_settings)
		{
			if (setting.Material != null)
			{
				setting.Material.dynamicFriction = setting.DynamicFriction;
				setting.Material.staticFriction = setting.StaticFriction;
			}
		}
	}
}
