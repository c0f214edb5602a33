using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows flyoffs named by a ResourceID, reusing the ones that have finished. The main-screen
/// flyoffs carry an amount ("+5") from a point in the world to the currency's place on the HUD.
/// </summary>
public class FlyoffManager : MonoBehaviourSingleton<FlyoffManager>
{
	[SerializeField]
	private ResourceID m_primary_flyoff_resource_id = null;
	[SerializeField]
	private Transform m_primary_destination = null;
	[SerializeField]
	private ResourceID m_premium_flyoff_resource_id = null;
	[SerializeField]
	private Transform m_premium_destination = null;
	[SerializeField]
	private ResourceID m_seasonal_points_flyoff_resource_id = null;
	[SerializeField]
	private Transform m_seasonal_points_destination = null;

	private readonly Dictionary<string, List<FlyoffBase>> m_pools = new Dictionary<string, List<FlyoffBase>>();

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Makes one of each main-screen flyoff ahead of time, so the first reward does not wait for a
	/// load.
	/// </summary>
	public void init()
	{
		foreach (ResourceID resource_id in new[] { m_primary_flyoff_resource_id, m_premium_flyoff_resource_id, m_seasonal_points_flyoff_resource_id })
		{
			if (resource_id != null && resource_id.IsValid && get_pool(resource_id).Count == 0)
			{
				create_flyoff(resource_id);
			}
		}
	}

	public FlyoffBase show_flyoff(ResourceID resource_id, Choreography.Options options)
	{
		FlyoffBase flyoff = get_pool(resource_id).Find(x => x != null && !x.IsPlaying) ?? create_flyoff(resource_id);
		if (flyoff != null)
		{
			flyoff.show(options);
		}
		return flyoff;
	}

	/// <summary>
	/// How long a flyoff of this resource travels, from its prefab; 0 when it names none.
	/// </summary>
	public float get_flyoff_duration(ResourceID resource_id)
	{
		GameObject prefab = MonoBehaviourSingleton<ResourceManager>.Instance.load_prefab(resource_id);
		FlyoffBase flyoff = prefab != null ? prefab.GetComponent<FlyoffBase>() : null;
		return flyoff != null ? flyoff.Duration : 0.0f;
	}

	public void show_main_screen_primary_flyoff(int amount, Vector3 start_position)
	{
		show_main_screen_flyoff(m_primary_flyoff_resource_id, m_primary_destination, amount, start_position);
	}

	public void show_main_screen_premium_flyoff(int amount, Vector3 start_position)
	{
		show_main_screen_flyoff(m_premium_flyoff_resource_id, m_premium_destination, amount, start_position);
	}

	public void show_main_screen_seasonal_points_flyoff(int amount, Vector3 start_position)
	{
		show_main_screen_flyoff(m_seasonal_points_flyoff_resource_id, m_seasonal_points_destination, amount, start_position);
	}

	/// <summary>
	/// A stream of count flyoffs from the start to the resource's HUD counter, one every
	/// seconds_between (at once when 0).
	/// </summary>
	public void show_resource_flyoffs(ResourceID resource_id, int count, WidgetPlayerResource widget, float seconds_between, Transform start)
	{
		Choreography.Options options = new Choreography.Options
		{
			ChoreographyOrigin = start,
			BezierOptions = new BezierPath.Options { End = widget != null ? widget.transform : null, IsEndMoving = true },
		};
		for (int i = 0; i < count; i++)
		{
			show_flyoff(resource_id, options);
			options.ShowDelay += seconds_between;
		}
	}

	private void show_main_screen_flyoff(ResourceID resource_id, Transform destination, int amount, Vector3 start_position)
	{
		show_flyoff(resource_id, new Choreography.Options
		{
			ChoreographyOriginOffset = start_position,
			BezierOptions = new BezierPath.Options { End = destination, IsEndMoving = true },
			Text = string.Format("+{0}", amount),
		});
	}

	private List<FlyoffBase> get_pool(ResourceID resource_id)
	{
		List<FlyoffBase> pool;
		if (!m_pools.TryGetValue(resource_id.ResourcePath, out pool))
		{
			pool = new List<FlyoffBase>();
			m_pools.Add(resource_id.ResourcePath, pool);
		}
		return pool;
	}

	private FlyoffBase create_flyoff(ResourceID resource_id)
	{
		GameObject instance = MonoBehaviourSingleton<ResourceManager>.Instance.create(resource_id, transform, false);
		FlyoffBase flyoff = instance != null ? instance.GetComponent<FlyoffBase>() : null;
		if (flyoff == null)
		{
			Debug.LogError("FlyoffManager: no flyoff in " + resource_id, this);
			return null;
		}
		get_pool(resource_id).Add(flyoff);
		return flyoff;
	}
}
