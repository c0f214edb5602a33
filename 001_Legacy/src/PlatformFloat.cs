using System;
using UnityEngine;

/// <summary>
/// A tuning value set per platform in a scene or prefab.
/// </summary>
[Serializable]
public class PlatformFloat
{
    [SerializeField] public float m_ios = 1f;
    [SerializeField] public float m_android = 1f;

    public float Value
    {
        get { return Platforms.IsiOS ? m_ios : m_android; }
    }
}
