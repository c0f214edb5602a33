using UnityEngine;

/// <summary>
/// Picks which of its loaders to use by an A/B variable: the variable's value is the index of the
/// loader (clamped to the list).
/// </summary>
public class LeanplumResourceSelector : MonoBehaviour
{
	[SerializeField]
	private string m_leanplum_value = string.Empty;

	[SerializeField]
	private ResourceLoader[] m_loaders = new ResourceLoader[0];

	public ResourceLoader Loader
	{
		get
		{
			if (m_loaders.Length == 0)
			{
				return null;
			}
			int index = ABVariables.get_int(m_leanplum_value, 0);
			return m_loaders[Mathf.Clamp(index, 0, m_loaders.Length - 1)];
		}
	}
}
