using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Calls an action later: after the delay in seconds (real time, or game time when use_real_time is
/// false), or on the next frame with no delay. The wait runs on the owner, so the call is dropped if
/// the owner is destroyed first; an owner that is not active hands the wait to the CoroutineManager.
/// </summary>
public static class GameHelper {

	public static Coroutine wait_to_call(this MonoBehaviour owner, Action callback, float delay_seconds = 0f, bool use_real_time = true) {
		IEnumerator routine = wait_routine(callback, delay_seconds, use_real_time);
		if (owner != null && owner.gameObject.activeInHierarchy) {
			return owner.StartCoroutine(routine);
		}
		return CoroutineManager.Instance.start_coroutine(owner, "GameHelper.wait_to_call." + routine.GetHashCode(), routine);
	}

	private static IEnumerator wait_routine(Action callback, float delay_seconds, bool use_real_time) {
		if (delay_seconds <= 0f) {
			yield return null;
		}
		else if (use_real_time) {
			yield return new WaitForSecondsRealtime(delay_seconds);
		}
		else {
			yield return new WaitForSeconds(delay_seconds);
		}
		callback();
	}
}
