/*
 * Slides a resource bar in and out with a position tween, can play it out and then destroy the
 * object, and shows the amount of any premium currency spend. The resource event subscription
 * lasts from Awake to OnDestroy.
 */
using UnityEngine;

public class ResourceBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_spend_text;

	[SerializeField]
	private GameObject m_premium_currency_fly_off_parent;

	[SerializeField]
	private TweenPosition m_tween_position;

	#region Publics

	public void show()
	{
		if( m_tween_position != null )
			m_tween_position.PlayForward();
	}

	public void hide()
	{
		if( m_tween_position != null )
			m_tween_position.PlayReverse();
	}

	/// <summary>
	/// The finish callback is attached only here, so show and hide never destroy the bar, and
	/// without a tween dismiss does nothing at all.
	/// </summary>
	public void dismiss()
	{
		if( m_tween_position != null )
		{
			EventDelegate.Add( m_tween_position.onFinished, on_tween_position_finished );
			m_tween_position.PlayReverse();
		}
	}

	private void on_tween_position_finished()
	{
		// Detaching before Destroy keeps this handler off the tween's finish list.
		EventDelegate.Remove( m_tween_position.onFinished, on_tween_position_finished );
		Destroy( gameObject );
	}

	#endregion

	#region Listeners

	public void on_player_resource_changed_listener( PlayerResourceType resource_type, int dollars, int delta, PlayerResourceChangeType change_type, string metrics_source, string metrics_id )
	{
		if( resource_type != PlayerResourceType.PremiumCurrency )
			return;

		// Only spends are shown: a delta of -25 sets the text to -25 and turns on the fly-off
		// parent, while gains are ignored.
		if( delta < 0 )
		{
			m_spend_text.text = delta.ToString();
			m_premium_currency_fly_off_parent.SetActive( true );
		}
	}

	#endregion

	private void OnDestroy()
	{
		if( m_tween_position != null )
			EventDelegate.Remove( m_tween_position.onFinished, on_tween_position_finished );
		PlayerResource.on_player_resource_changed_event -= on_player_resource_changed_listener;
	}

	#region Monobehaviors

	private void Awake()
	{
		PlayerResource.on_player_resource_changed_event += on_player_resource_changed_listener;
	}

	#endregion
}
