/*
 * Lists every timed boost sorted by ascending weight, and redraws the list every REFRESH_RATE
 * seconds while the object is enabled. The row wrappers are created once in Awake and reused
 * afterwards.
 */
using System.Collections;

using UnityEngine;

public class ScrollableActiveBoosts : ScreenScrollable
{
	#region Callbacks

	protected override void Awake()
	{
		base.Awake();

		TimedBoostBase[] boosts = BoostManager.get_timed_boosts();

		m_data = new SortableActiveBoost[boosts.Length];
		for( int i = 0; i < m_data.Length; i++ )
			m_data[ i ] = new SortableActiveBoost( boosts[ i ] );

		SortingHelper.sort( m_data, SortType.Weight, is_ascending: true );
		m_scrollable_base.rebuild( m_data );
	}

	private void OnEnable()
	{
		StartCoroutine( timer_refresh() );
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator timer_refresh()
	{
		while( true )
		{
			yield return REFRESH_WAIT;
			refresh();
		}
	}

	/// <summary>
	/// Reassigns boosts to the existing wrappers by array position, which requires the same boost
	/// count as in Awake, and then sorts again.
	/// </summary>
	protected override ISortable[] fetch_data()
	{
		TimedBoostBase[] base_boosts = BoostManager.get_timed_boosts();
		for( int i = 0; i < base_boosts.Length; i++ )
			m_data[ i ].TimedBoost = base_boosts[ i ];

		SortingHelper.sort( m_data, SortType.Weight, is_ascending: true );

		return m_data;
	}
	#endregion

	/// <summary>
	/// Kept as a single static instance, so the refresh loop creates no new wait on each pass.
	/// </summary>
	private static readonly WaitForSeconds REFRESH_WAIT = new WaitForSeconds( REFRESH_RATE );

	private SortableActiveBoost[] m_data;
}
