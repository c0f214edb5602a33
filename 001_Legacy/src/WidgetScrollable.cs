/*
 * Abstract base for scroll-list widgets, exposing an identifier, sortable data, and a centre that
 * falls back to the widget's own transform when none is assigned.
 */
using UnityEngine;

public abstract class WidgetScrollable : MonoBehaviour
{
	[SerializeField] protected string m_widget_identifier = string.Empty;
	[SerializeField] private Transform m_center;

	public string Identifier { get { return m_widget_identifier; } set { m_widget_identifier = value; } }
	public Transform Center { get { return m_center != null ? m_center : transform; } }
	public abstract ISortable Data { get; }

	public abstract void populate(object data);
	public abstract void refresh();
}
