using UnityEngine;

/// <summary>
/// Loads and creates prefabs named by a ResourceID. The loading and the freeing of unused assets go
/// through the older Legacy.ResourceManager, which this adds beside itself.
/// </summary>
public class ResourceManager : MonoBehaviourSingleton<ResourceManager>
{
	private void Awake()
	{
		Instance = this;
		if (GetComponent<Legacy.ResourceManager>() == null)
		{
			gameObject.AddComponent<Legacy.ResourceManager>();
		}
	}

	public GameObject load_prefab(ResourceID resource_id)
	{
		if (resource_id == null || !resource_id.IsValid)
		{
			return null;
		}
		return Legacy.ResourceManager.load_from_resources<GameObject>(resource_id.ResourcePath);
	}

	/// <summary>
	/// An instance of the prefab under the parent, keeping the prefab's local placement; inactive when
	/// active is false. Null when the id names no prefab.
	/// </summary>
	public GameObject create(ResourceID resource_id, Transform parent, bool active = true)
	{
		GameObject prefab = load_prefab(resource_id);
		if (prefab == null)
		{
			Debug.LogError("ResourceManager: no prefab for " + resource_id, this);
			return null;
		}
		GameObject instance = Instantiate(prefab, parent, false);
		instance.name = prefab.name;
		if (!active)
		{
			instance.SetActive(false);
		}
		return instance;
	}

	public void unload_unused_assets_next_frame()
	{
		Legacy.ResourceManager.unload_unused_assets_next_frame();
	}
}
