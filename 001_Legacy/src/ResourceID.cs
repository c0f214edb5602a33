using System;
using UnityEngine;

/// <summary>
/// Names a prefab by its path under Resources, as a scene or prefab sets it.
/// </summary>
[Serializable]
public class ResourceID
{
    [SerializeField]
    private string m_resource_path = string.Empty;

    public ResourceID()
    {
    }

    public ResourceID(string resource_path)
    {
        m_resource_path = resource_path;
    }

    public string ResourcePath
    {
        get { return m_resource_path; }
    }

    public bool IsValid
    {
        get { return !string.IsNullOrEmpty(m_resource_path); }
    }

    public override string ToString()
    {
        return m_resource_path;
    }
}
