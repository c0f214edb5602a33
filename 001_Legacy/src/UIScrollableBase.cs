using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list: one widget, made from the widget prefab, for each data entry. rebuild makes the
/// widgets for new data, refresh redraws them, and the scroll position is the index of the first
/// entry in view.
/// </summary>
public class UIScrollableBase : MonoBehaviour
{
	[SerializeField]
	private WidgetScrollable m_widget_prefab = null;

	[SerializeField]
	private Transform m_widget_parent = null;

	[SerializeField]
	private Collider[] m_additional_input = new Collider[0];

	private ISortable[] m_data = new ISortable[0];
	private readonly List<WidgetScrollable> m_widgets = new List<WidgetScrollable>();

	public ISortable[] Data
	{
		get { return m_data; }
	}

	/// <summary>
	/// How many widgets have not been redrawn since their data was set.
	/// </summary>
	public int DirtyCounter { get; private set; }

	public int ScrollIndex { get; private set; }

	public void setup()
	{
		if (m_widget_parent == null)
		{
			m_widget_parent = transform;
		}
	}

	/// <summary>
	/// Makes a widget for each entry; with no data given, the current data is built again.
	/// </summary>
	public void rebuild(ISortable[] data = null)
	{
		setup();
		if (data != null)
		{
			m_data = data;
		}
		foreach (WidgetScrollable widget in m_widgets)
		{
			if (widget != null)
			{
				Destroy(widget.gameObject);
			}
		}
		m_widgets.Clear();
		if (m_widget_prefab != null)
		{
			// Each widget wakes with its own identifier: the prefab's, numbered by its row.
			string identifier = m_widget_prefab.Identifier;
			for (int i = 0; i < m_data.Length; i++)
			{
				m_widget_prefab.Identifier = identifier + i;
				WidgetScrollable widget = Instantiate(m_widget_prefab, m_widget_parent, false);
				widget.populate(m_data[i]);
				m_widgets.Add(widget);
			}
			m_widget_prefab.Identifier = identifier;
		}
		DirtyCounter = m_widgets.Count;
		snap_to_index(ScrollIndex);
	}

	public void refresh()
	{
		foreach (WidgetScrollable widget in m_widgets)
		{
			if (widget != null)
			{
				widget.refresh();
			}
		}
		DirtyCounter = 0;
	}

	public void snap_to_index(int index)
	{
		ScrollIndex = Mathf.Clamp(index, 0, Mathf.Max(0, m_data.Length - 1));
	}

	/// <summary>
	/// Scrolls to the entry showing that data; nothing happens when the list does not hold it.
	/// </summary>
	public void snap_to_data(ISortable data)
	{
		int index = System.Array.IndexOf(m_data, data);
		if (index >= 0)
		{
			snap_to_index(index);
		}
	}

	public void toggle_additional_input(bool available)
	{
		foreach (Collider input in m_additional_input)
		{
			if (input != null)
			{
				input.enabled = available;
			}
		}
	}
}
