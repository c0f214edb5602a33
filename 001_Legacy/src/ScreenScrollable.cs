/*
 * Base class for screens that show a sortable list through a UIScrollableBase on the same object,
 * with subclasses supplying the rows through fetch_data. A refresh either redraws the existing
 * rows or rebuilds from fresh data and snaps back to the saved scroll position.
 */
using UnityEngine;

public abstract class ScreenScrollable : MonoBehaviour
{
	public const float REFRESH_RATE = 0.1f;

	protected UIScrollableBase m_scrollable_base;

	#region Publics

	public bool IsScrollableDirty { get { return m_scrollable_base.DirtyCounter > 0; } }

	public virtual void refresh()
	{
		m_scrollable_base.refresh();
	}

	protected virtual void toggle_additional_input( bool available )
	{
		m_scrollable_base.toggle_additional_input( available );
	}

	/// <summary>
	/// A null or empty list always forces a rebuild, and the delay callback is kept only in that
	/// case. With data present the callback is dropped and any requested rebuild happens at once,
	/// while a delayed rebuild runs after REFRESH_RATE, 0.1 seconds.
	/// </summary>
	protected void refresh_scrollable_base( bool is_data_dirty = false, System.Action delay_callback = null )
	{
		if( m_scrollable_base.Data.is_null_or_empty() )
			is_data_dirty = true;
		else
			delay_callback = null;

		if( !is_data_dirty )
		{
			m_scrollable_base.refresh();
			return;
		}

		int scroll_index = m_scrollable_base.ScrollIndex;
		if( delay_callback == null )
		{
			m_scrollable_base.rebuild( fetch_data() );
			m_scrollable_base.snap_to_index( scroll_index );
		}
		else
		{
			GameHelper.wait_to_call( this, () =>
			{
				m_scrollable_base.rebuild( fetch_data() );
				m_scrollable_base.snap_to_index( scroll_index );
				delay_callback?.Invoke();
			}, REFRESH_RATE );
		}
	}

	#endregion

	#region Callbacks

	/// <summary>
	/// Subclasses that override this must call it first, since m_scrollable_base is found and set
	/// up here.
	/// </summary>
	protected virtual void Awake()
	{
		m_scrollable_base = gameObject.GetComponent<UIScrollableBase>();
		m_scrollable_base.setup();
	}

	protected abstract ISortable[] fetch_data();

	#endregion
}
