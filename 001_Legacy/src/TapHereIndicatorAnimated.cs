/*
 * Shows an animated tap prompt on the main screen until the coin drops meet an A/B-tested
 * requirement. Awake picks a 4-tap or 6-tap clip from that value, starts it and raises
 * on_show_event. Leaving the main screen hides the panel and freezes the clip, and each coin drop
 * checks whether to deactivate the object and raise on_dismiss_event.
 */
using UnityEngine;
using System;

public class TapHereIndicatorAnimated : MonoBehaviour
{
	// Delegates
	public static event Action on_show_event = null;
	public static event Action on_dismiss_event = null;

	[SerializeField] private AnimationClip m_animation_4_taps = null;
	[SerializeField] private AnimationClip m_animation_6_taps = null;

	public bool TapHereHidden
	{
		get
		{
			return !m_ui_panel.enabled;
		}
		set
		{
			// An enabled panel means shown, so a request for the current state returns early.
			if (m_ui_panel.enabled == !value)
			{
				return;
			}

			m_ui_panel.enabled = !value;
			
			if (value)
			{
				// Hiding rewinds every state to time 0 at speed 0 and plays, which leaves the clip
				// parked on its first frame; showing restores speed 1 and plays on from there.
				m_animation.Stop();
				
				foreach(AnimationState anim_state in m_animation)
				{
					anim_state.speed = 0.0f;
					anim_state.time = 0.0f;
				}
				
				m_animation.Play();
			}
			else
			{	
				foreach(AnimationState anim_state in m_animation)
				{
					anim_state.speed = 1.0f;
				}
					m_animation.Play();
			}
		}
	}

	private UIPanel m_ui_panel = null;
	private Animation m_animation = null;
	
	private void Awake()
	{
		m_ui_panel = GetComponent<UIPanel>();
		m_animation = GetComponentInChildren<Animation>();
		
		Menus.on_after_screen_change_event += on_screen_change_listener;
        CoinDropSystem.coin_drop_event += coin_drop_listener;
		
		AnimationClip anim_clip;
		
		// AB Variable Setup
		if (ABVariables.COIN_DROP_TUTORIAL_DISMISS_COIN_DROP_REQUIREMENT.Value == 4)
		{
			anim_clip = m_animation_4_taps;
		}
		else if (ABVariables.COIN_DROP_TUTORIAL_DISMISS_COIN_DROP_REQUIREMENT.Value == 6)
		{
			anim_clip = m_animation_6_taps;
		}
		else // Default Case
		{
			// Any value other than 4 or 6 falls back to the 4-tap clip.
			anim_clip = m_animation_4_taps;
		}
		
		m_animation.clip = anim_clip;
		m_animation.Play();
		
		if (on_show_event != null)
		{
			on_show_event();
		}
	}
	
	private void OnDestroy()
	{
		Menus.on_after_screen_change_event -= on_screen_change_listener;
        CoinDropSystem.coin_drop_event -= coin_drop_listener;
	}

    private void coin_drop_listener(Coin coin)
    {
		// Dismisses when the player has no more coins than the requirement or has used that many
		// indicators: with a requirement of 4, holding 3 coins or having used 4 indicators hides
		// the prompt.
		if (MonoBehaviourSingleton<CoinManager>.Instance.PlayerCoins <= ABVariables.COIN_DROP_TUTORIAL_DISMISS_COIN_DROP_REQUIREMENT.Value ||
			MonoBehaviourSingleton<CoinDropLimiter>.Instance.NumUsedIndicators >= ABVariables.COIN_DROP_TUTORIAL_DISMISS_COIN_DROP_REQUIREMENT.Value )
		{
			gameObject.SetActive(false);
			if (on_dismiss_event != null)
				on_dismiss_event();
		}
    }
	
	private void on_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool screen_was_forced_to_changed)
	{
		if (new_screen == ScreenType.Main)
		{
			TapHereHidden = false;
		}
		else
		{
			TapHereHidden = true;
		}
	}
}
