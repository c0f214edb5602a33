/*
 * Applies the computed bool to scene objects. Listed behaviours are enabled or disabled, and the
 * colliders, renderers and NGUI widgets on the show objects are toggled. The activate objects
 * follow the value, while the deactivate objects take its opposite.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

// This feature is very similar to NamedValueObserver
public class LeanplumEnableBinding : LeanplumBoolBinding
{	
	[SerializeField] private Behaviour[] m_behaviors_to_enable = null;
	[SerializeField] private GameObject[] m_game_objects_to_show = null;
	[SerializeField] private GameObject[] m_game_objects_to_activate = null;
	[SerializeField] private GameObject[] m_game_objects_to_deactivate = null;
	
	/// <summary>
	/// Calls to this are compiled only in editor builds; it logs an error when none of the four
	/// arrays passes NamedValueUtility.validity_check_array.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if (!NamedValueUtility.validity_check_array(m_behaviors_to_enable, this)
			&& !NamedValueUtility.validity_check_array(m_game_objects_to_show, this)
			&& !NamedValueUtility.validity_check_array(m_game_objects_to_activate, this)
			&& !NamedValueUtility.validity_check_array(m_game_objects_to_deactivate, this))
		{
			Debug.LogError("No behaviors or game objects to change!", this);
		}
	}
	
	public override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// With false, show objects stay active but lose rendering, collision and widgets, since only
	/// their components are turned off, whereas activate objects are switched off entirely by
	/// SetActive.
	/// </summary>
	protected override void trigger_binding(GameObject game_object, bool enabled_status)
	{
		bool something_found = false;

		// Null entries are skipped in every array; every array
		// must be assigned, even if empty.
		for (int i = 0; i < m_behaviors_to_enable.Length; i++)
		{
			if (m_behaviors_to_enable[i] == null)
			{
				continue;
			}
			
			m_behaviors_to_enable[i].enabled = enabled_status;
			something_found = true;
		}
			
		for (int i = 0; i < m_game_objects_to_show.Length; i++)
		{
			if (m_game_objects_to_show[i] == null)
			{
				continue;
			}
			
			// Only components on the object itself are toggled, not those on its children.
			Collider[] colliders = m_game_objects_to_show[i].GetComponents<Collider>();
			for (int j = 0; j < colliders.Length; j++)
			{
				colliders[j].enabled = enabled_status;
				something_found = true;
			}

			Renderer[] renderers = m_game_objects_to_show[i].GetComponents<Renderer>();
			for (int j = 0; j < renderers.Length; j++)
			{
				renderers[j].enabled = enabled_status;
				something_found = true;
			}

			UIWidget[] widgets = m_game_objects_to_show[i].GetComponents<UIWidget>();
			foreach (UIWidget widget in widgets)
			{
				widget.enabled = enabled_status;
				something_found = true;
			}
		}

		for (int i = 0; i < m_game_objects_to_activate.Length; i++)
		{
			if (m_game_objects_to_activate[i] == null)
			{
				continue;
			}
			
			m_game_objects_to_activate[i].SetActive(enabled_status);
			something_found = true;
		}

		for (int i = 0; i < m_game_objects_to_deactivate.Length; i++)
		{
			if (m_game_objects_to_deactivate[i] == null)
			{
				continue;
			}
			
			m_game_objects_to_deactivate[i].SetActive(!enabled_status);
			something_found = true;
		}
	}
}
