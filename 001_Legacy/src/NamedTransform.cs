using UnityEngine;

/// <summary>
/// Names a place in a machine (such as "TrinketSpawnTransform") so the game finds it by name; one
/// marked for the random list is also among the places items spawn at random.
/// </summary>
public class NamedTransform : MonoBehaviour
{
	[SerializeField]
	private string m_name = string.Empty;
	[SerializeField]
	private bool m_add_to_random_transform_list = false;

	public string Name
	{
		get { return m_name; }
	}

	public Transform Transform
	{
		get { return transform; }
	}

	public bool AddToRandomTransformList
	{
		get { return m_add_to_random_transform_list; }
	}
}
