using UnityEngine;

/// <summary>
/// Plays every tween on its target and the target's children, forward or back, as one; the HUD
/// shows and hides itself with it. Without a target it plays the tweens of its own object.
/// </summary>
public class UIPlayTweenGC : MonoBehaviour
{
	public GameObject tweenTarget = null;

	public void Play(bool forward)
	{
		GameObject target = tweenTarget != null ? tweenTarget : gameObject;
		TweenHelper.play_tweens(target.GetComponentsInChildren<UITweener>(true), forward);
	}
}
