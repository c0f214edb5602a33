using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene's handle on one prefab: load creates it under the loader (once, then the cached instance
/// is returned), unload destroys it. Loaders are found by the ResourceID they load.
/// </summary>
public class ResourceLoader : MonoBehaviour
{
	private static readonly List<ResourceLoader> s_loaders = new List<ResourceLoader>();

	[SerializeField]
	private string m_loader_id = string.Empty;

	[SerializeField]
	private ResourceID m_resource_id = new ResourceID();

	[SerializeField]
	private Transform m_parent = null;

	private GameObject m_cached_resource = null;

	public string LoaderID
	{
		get { return m_loader_id; }
	}

	public GameObject CachedResource
	{
		get { return m_cached_resource; }
	}

	private void Awake()
	{
		s_loaders.Add(this);
	}

	private void OnDestroy()
	{
		s_loaders.Remove(this);
	}

	public GameObject load()
	{
		if (m_cached_resource == null)
		{
			m_cached_resource = MonoBehaviourSingleton<ResourceManager>.Instance.create(m_resource_id, m_parent != null ? m_parent : transform);
		}
		return m_cached_resource;
	}

	public void unload()
	{
		if (m_cached_resource != null)
		{
			Destroy(m_cached_resource);
			m_cached_resource = null;
			MonoBehaviourSingleton<ResourceManager>.Instance.unload_unused_assets_next_frame();
		}
	}

	/// <summary>
	/// The loader in the scene that loads the resource; null when there is none.
	/// </summary>
	public static ResourceLoader get_loader_from_id(ResourceID resource_id)
	{
		if (resource_id == null)
		{
			return null;
		}
		foreach (ResourceLoader loader in s_loaders)
		{
			if (loader != null && loader.m_resource_id != null && loader.m_resource_id.ResourcePath == resource_id.ResourcePath)
			{
				return loader;
			}
		}
		return null;
	}
}
