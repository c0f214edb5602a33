using UnityEngine;

/// <summary>
/// Plays and stops groups of NGUI tweens.
/// </summary>
public static class TweenHelper
{
	public static void play_tweens(UITweener[] tweens, bool forward)
	{
		foreach (UITweener tween in tweens)
		{
			if (tween != null)
			{
				tween.Play(forward);
			}
		}
	}

	/// <summary>
	/// Stops the tween where it is; it runs again on its next Play.
	/// </summary>
	public static void Stop(UITweener tween)
	{
		if (tween != null)
		{
			tween.enabled = false;
		}
	}
}
