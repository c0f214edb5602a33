/*
 * Scales a dialog between a near-zero size and its original scale as the dialog shows, hides, is
 * covered or is uncovered, and keeps a darkened backdrop next to it. DialogBase drives the
 * IDialogCallbacks entry points. Each "-ing" callback starts a transition through
 * start_scale_animation, and the matching "-ed" callback or a newer transition ends it through
 * stop_scale_animation. When a transition ends, call_base_dialog_on_finished sends the matching
 * finished callback to every listener in DialogBase.ListOfCallbacks. The backdrop is instantiated
 * on enable, toggled during transitions and destroyed on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogTransition : MonoBehaviour, IDialogCallbacks
{
	private enum TransitionType
	{
		Scale = 0,
		None
	}
		
	private enum TransitionMode
	{
		Invalid = 0,
		Showing,
		Hiding,
		Covering,
		Uncovering
	}
	
	/// <summary>
	/// Added to the dialog's local z to place the backdrop, which shares the dialog's parent, this
	/// many units away from it.
	/// </summary>
	private const float DARKENED_BACKGROUND_Z_SEPARATION = 10f;
    /// <summary>
    /// Uniform factor on VECTOR3_ONE used as the shrunk end of every scale transition, not a
    /// fraction of the original scale.
    /// </summary>
    private const float MIN_SCALE = 0.01f;

	[SerializeField] private float m_transtion_duration = 0.3f;
	[SerializeField] private TransitionType m_transition_type = TransitionType.Scale;
	[SerializeField] private bool m_animate_covering = true;
	[SerializeField] private GameObject m_darkened_background_prefab;
	private GameObject m_darkened_background_object;
	
	private DialogBase m_dialog_base;
	/// <summary>
	/// Starts true and changes only when a transition completes or is cut short; on_hiding and
	/// on_covering read it to skip animating a dialog that is already hidden.
	/// </summary>
	private bool m_is_hidden = true;
	private bool m_is_animating = false;
	/// <summary>
	/// Records the direction of the running coroutine, so that a finished or interrupted animation
	/// can set m_is_hidden correctly.
	/// </summary>
	private bool m_is_hide_transition = false;
	private Vector3 m_original_scale = MathHelper.VECTOR3_ONE;
	private Vector3 m_start_scale = MathHelper.VECTOR3_ONE;
	private Vector3 m_end_scale = MathHelper.VECTOR3_ONE;
	/// <summary>
	/// The transition whose finish will be reported next; after each report it is reset to Invalid,
	/// so a later report with no transition started dispatches nothing.
	/// </summary>
	private TransitionMode m_transition_mode = TransitionMode.Invalid;
	
	private Transform m_cached_transform;
	
	private void Awake()
	{
		// The flags tell DialogBase that this component takes part in showing and hiding, and in
		// covering only when m_animate_covering is on.
		m_dialog_base = GetComponent< DialogBase >();
				
		if (m_dialog_base != null)
		{
			m_dialog_base.HasShowing = true;
			m_dialog_base.HasHiding = true;
			if (m_animate_covering)
			{
				m_dialog_base.HasCovering = true;
			}			
		}		
		m_cached_transform = transform;
		// The scale set in the scene is captured once here and used as the full-size end of every
		// transition.
		m_original_scale = m_cached_transform.localScale;
	}
	
	/// <summary>
	/// The Conditional attribute removes calls to this method from builds where UNITY_EDITOR is not
	/// defined.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if (m_cached_transform == null)
		{
			Debug.LogError(gameObject.name + ": m_cached_transform is null!", this);
		}
	}
	
	private void set_darkened_background_active(bool is_active)
	{
		if (m_darkened_background_object != null)
		{
			m_darkened_background_object.SetActive(is_active);
		}
	}
	
	private IEnumerator animate_dialog_coroutine()
	{
		// moved out of loop to prevent from being created 60+ times per second
		var delta_scale = m_end_scale - m_start_scale;
		var start_time = Time.time;
		float normalized_duration = 0f;
		
		// animate the dialog in desired fashion until done
		while (normalized_duration < 1f) 
		{
			// do null object reference check here to prevent actual coroutine exceptions and stop animation
			if (m_cached_transform == null)
			{
				// Even this early exit sets m_is_hidden and reports the finish, so listeners still
				// get their finished callback.
				m_is_animating = false;
				m_is_hidden = m_is_hide_transition;
				call_base_dialog_on_finished();
				yield break;
			}
			
			// Progress is elapsed time over duration, clamped to 0..1 and eased by SmoothStep.
			// With 0.3 s and 0.15 s elapsed, progress 0.5 eases to 0.5, so the scale is halfway
			// from start to end.
			normalized_duration = Mathf.Clamp01((Time.time-start_time)/m_transtion_duration);

			// lerp between the current and end scale based on the duration of the transition
			float smoothed_lerp = Mathf.SmoothStep(0, 1, normalized_duration);
			m_cached_transform.localScale = m_start_scale + delta_scale*smoothed_lerp;
		
			yield return new WaitForEndOfFrame();
		}
		
		// all done
		m_is_animating = false;
		m_is_hidden = m_is_hide_transition;
		
		call_base_dialog_on_finished();
	}
	
	private void start_scale_animation(TransitionMode transition_mode)
	{
		// A running transition is ended first, which snaps it to its end scale and reports its
		// finish. For example, hiding during a show reports shown before the hide starts.
		if (m_is_animating)
		{
			stop_scale_animation();
		}
		
		m_transition_mode = transition_mode;
		
		bool is_hide_transition = false;
		// Hiding and covering shrink the dialog; showing and uncovering grow it.
		if ((m_transition_mode == TransitionMode.Hiding) || (m_transition_mode == TransitionMode.Covering))
		{
			is_hide_transition = true;
		}
		
		// don't scale
		if (m_transition_type != TransitionType.Scale)
		{
			// With TransitionType.None the transition completes at once without scaling.
			m_is_hidden = is_hide_transition;
			call_base_dialog_on_finished();
			return;
		}
		
		// setup scale transition
		m_start_scale = MathHelper.VECTOR3_ONE * MIN_SCALE;
		m_end_scale = m_original_scale;		
		
		// reverse direction for hiding
		if (is_hide_transition)
		{			
			// Swapping makes a hide or cover run from the original scale down to MIN_SCALE.
			Utility.swap(ref m_start_scale, ref m_end_scale);
		}
		
		// check if transition is finished immediately
		if (m_transtion_duration <= 0)
		{
			// With a zero or negative duration the end scale is applied at once and the finish is
			// reported without starting the coroutine.
			m_cached_transform.localScale = m_end_scale;
			call_base_dialog_on_finished();
			return;
		}
		
		// transition isn't immediate, so start coroutine to animate
		m_is_animating = true;
		m_is_hide_transition = is_hide_transition;
		// The object is activated before StartCoroutine, because Unity cannot start a coroutine on
		// an inactive GameObject.
		gameObject.SetActive(true);
		
		// start coroutine
		StartCoroutine(animate_dialog_coroutine());
	}
	
	private void stop_scale_animation()
	{
		// Does nothing when no animation is running, so the "-ed" callbacks can call it freely.
		if (m_is_animating)
		{
			m_is_animating = false;
			m_is_hidden = m_is_hide_transition;
			// StopAllCoroutines halts every coroutine on this component, not only the scale
			// animation.
			StopAllCoroutines();
			
			// assume transition is finished
			if (m_cached_transform != null)
			{
				m_cached_transform.localScale = m_end_scale;
			}
			call_base_dialog_on_finished();
		}
	}
	
	private void call_base_dialog_on_finished()
	{
		switch(m_transition_mode)
		{
			case TransitionMode.Showing:
				call_on_shown();
				break;
			case TransitionMode.Hiding:
				call_on_hidden();
				break;
			case TransitionMode.Covering:
				call_on_covered();
				break;
			case TransitionMode.Uncovering:
				call_on_uncovered();
				break;
			default:
				break;
		}
		
		m_transition_mode = TransitionMode.Invalid;
	}
	
	private void call_on_hidden()
	{
		if (m_dialog_base == null)
		{
			return;
		}
		
		foreach(IDialogCallbacks dialog_callbacks in m_dialog_base.ListOfCallbacks)
		{
			dialog_callbacks.on_hidden();
		}
	}
	
	private void call_on_shown()
	{
		if (m_dialog_base == null)
		{
			return;
		}
		
		foreach(IDialogCallbacks dialog_callbacks in m_dialog_base.ListOfCallbacks)
		{
			dialog_callbacks.on_shown();
		}
	}
	
	private void call_on_covered()
	{
		if (m_dialog_base == null)
		{
			return;
		}
		
		foreach(IDialogCallbacks dialog_callbacks in m_dialog_base.ListOfCallbacks)
		{
			dialog_callbacks.on_covered();
		}
	}
	
	private void call_on_uncovered()
	{
		if (m_dialog_base == null)
		{
			return;
		}
		
		foreach(IDialogCallbacks dialog_callbacks in m_dialog_base.ListOfCallbacks)
		{
			dialog_callbacks.on_uncovered();
		}
	}
	
	void IDialogCallbacks.on_create()
	{
	}
	void IDialogCallbacks.on_enable()
	{
		Transform dialog_transform = gameObject.transform;
		
        // The backdrop is created only when a prefab is assigned and the dialog has a parent,
        // because it is placed under that parent.
        if(m_darkened_background_prefab != null && dialog_transform.parent != null)
		{
			m_darkened_background_object = Instantiate(m_darkened_background_prefab) as GameObject;

			m_darkened_background_object.transform.parent = dialog_transform;

			m_darkened_background_object.transform.parent = dialog_transform.parent;
			// Scale and position are set after the final reparenting, so they are local to the
			// dialog's parent. The position copies the dialog's x and y and offsets z by
			// DARKENED_BACKGROUND_Z_SEPARATION.
			m_darkened_background_object.transform.localScale = m_darkened_background_prefab.transform.localScale;
			m_darkened_background_object.transform.localPosition = new Vector3(m_cached_transform.localPosition.x, m_cached_transform.localPosition.y,m_cached_transform.localPosition.z + DARKENED_BACKGROUND_Z_SEPARATION);
		}
	}
	void IDialogCallbacks.on_destroy()
	{
	}
	void IDialogCallbacks.on_parameters(Dictionary<DialogParamType, object> param_list)
	{	
	}
	void IDialogCallbacks.on_disable()
	{
		Destroy(m_darkened_background_object);
		// Clearing the reference makes set_darkened_background_active skip the destroyed object
		// until the next on_enable creates a new one.
		m_darkened_background_object = null;
	}
	void IDialogCallbacks.on_showing()
	{
		start_scale_animation(TransitionMode.Showing);
		set_darkened_background_active(true);
	}
	void IDialogCallbacks.on_shown()
	{
		stop_scale_animation();
	}
	void IDialogCallbacks.on_covering()
	{
		// don't animate covering
		if (!m_animate_covering)
		{
			return;
		}
		
		set_darkened_background_active(false);
		
		// A hidden dialog is not animated: any running animation is ended and the covered finish
		// is reported at once.
		if (m_is_hidden)
		{
			stop_scale_animation();
			m_transition_mode = TransitionMode.Covering;
			call_base_dialog_on_finished();
			return;
		}
		
		start_scale_animation(TransitionMode.Covering);
	}
	void IDialogCallbacks.on_covered()
	{
		if (m_animate_covering)
		{
			stop_scale_animation();
		}
	}
	void IDialogCallbacks.on_uncovering()
	{
		set_darkened_background_active(true);
		
		// The backdrop is shown either way, but the dialog grows back only when covering is
		// animated.
		if (m_animate_covering)
		{
			start_scale_animation(TransitionMode.Uncovering);
		}
	}
	void IDialogCallbacks.on_uncovered()
	{
		if (m_animate_covering)
		{
			stop_scale_animation();
		}
	}
	void IDialogCallbacks.on_hiding()
	{
		set_darkened_background_active(false);
		
		// Any running transition is ended, and its finish reported, before m_is_hidden is read, so
		// the check sees the state that transition left behind.
		stop_scale_animation();
		if (m_is_hidden)
		{
			m_transition_mode = TransitionMode.Hiding;
			call_base_dialog_on_finished();
			return;
		}
		
		start_scale_animation(TransitionMode.Hiding);
	}
	void IDialogCallbacks.on_hidden()
	{	
		stop_scale_animation();
	}
}
