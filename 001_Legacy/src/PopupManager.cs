using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the game's popups (such as "+1 regen limit") one at a time: a requested popup is made from
/// the prefab Popups/&lt;style&gt;/&lt;name&gt; at its screen location, shown for its time, then removed,
/// and the next one follows. Popups can be switched off while a full-screen flow is open.
/// </summary>
public class PopupManager : MonoBehaviourSingleton<PopupManager>
{
	public enum PopupLocations
	{
		Center,
		BottomLeft,
	}

	private struct PopupRequest
	{
		public PopupLocations Location;
		public string Name;
		public string Style;
	}

	public static event Action<string> on_popup_animation_done_event;
	public static event Action<string> on_popup_complete_event;

	private const string POPUP_RESOURCE_PATH_FORMAT = "Popups/{0}/{1}";

	[SerializeField]
	private float m_popup_display_seconds = 2f;

	private readonly List<PopupRequest> m_requests = new List<PopupRequest>();
	private readonly Dictionary<PopupLocations, Transform> m_locations = new Dictionary<PopupLocations, Transform>();
	private bool m_popups_enabled = true;
	private GameObject m_current_popup = null;

	public bool IsPopupShowing
	{
		get { return m_current_popup != null; }
	}

	public int NumPendingPopups
	{
		get { return m_requests.Count; }
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Makes the anchor each location's popups are placed under.
	/// </summary>
	public void init()
	{
		foreach (PopupLocations location in Enum.GetValues(typeof(PopupLocations)))
		{
			if (!m_locations.ContainsKey(location))
			{
				GameObject anchor = new GameObject(location.ToString());
				anchor.transform.SetParent(transform, false);
				m_locations[location] = anchor.transform;
			}
		}
	}

	/// <summary>
	/// Queues the popup; one that jumps the queue is shown next.
	/// </summary>
	public void request_popup(bool jump_queue, PopupLocations location, string popup_name, string popup_style)
	{
		PopupRequest request = new PopupRequest { Location = location, Name = popup_name, Style = popup_style };
		if (jump_queue)
		{
			m_requests.Insert(0, request);
		}
		else
		{
			m_requests.Add(request);
		}
		show_next_popup();
	}

	/// <summary>
	/// Removes the popup on screen and every queued one, and shows none until enabled again.
	/// </summary>
	public void disable_popups()
	{
		m_popups_enabled = false;
		m_requests.Clear();
		StopAllCoroutines();
		if (m_current_popup != null)
		{
			Destroy(m_current_popup);
			m_current_popup = null;
		}
	}

	public void enable_popups(bool show_pending = true)
	{
		m_popups_enabled = true;
		if (show_pending)
		{
			show_next_popup();
		}
	}

	private void show_next_popup()
	{
		if (!m_popups_enabled || m_current_popup != null || m_requests.Count == 0)
		{
			return;
		}
		init();
		PopupRequest request = m_requests[0];
		m_requests.RemoveAt(0);
		ResourceID popup_id = new ResourceID(string.Format(POPUP_RESOURCE_PATH_FORMAT, request.Style, request.Name));
		m_current_popup = MonoBehaviourSingleton<ResourceManager>.Instance.create(popup_id, m_locations[request.Location]);
		if (m_current_popup == null)
		{
			show_next_popup();
			return;
		}
		StartCoroutine(display_popup(request.Name));
	}

	private IEnumerator display_popup(string popup_name)
	{
		yield return new WaitForSeconds(m_popup_display_seconds);
		if (on_popup_animation_done_event != null)
		{
			on_popup_animation_done_event(popup_name);
		}
		Destroy(m_current_popup);
		m_current_popup = null;
		if (on_popup_complete_event != null)
		{
			on_popup_complete_event(popup_name);
		}
		show_next_popup();
	}
}
