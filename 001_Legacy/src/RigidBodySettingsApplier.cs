/*
 * Swaps a body's mass, drag and angular drag for a setting's values for some seconds, then puts
 * back the values read when the swap began.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Gives a body other physics settings for some seconds, then its own again.
/// </summary>
public static class RigidBodySettingsApplier
{
	public static void apply_temporary_setting(Rigidbody body, RigidBodySetting setting, float seconds)
	{
		if (body == null || setting == null)
		{
			return;
		}
		CoroutineManager.Instance.start_coroutine(body, "RigidBodySettingsApplier." + body.GetHashCode(), apply(body, setting, seconds));
	}

	private static IEnumerator apply(Rigidbody body, RigidBodySetting setting, float seconds)
	{
		// The current values are read before any are changed, so they hold what is put back.
		RigidBodySetting original = new RigidBodySetting { Mass = body.mass, Drag = body.drag, AngularDrag = body.angularDrag };
		set(body, setting);
		yield return new WaitForSeconds(seconds);
		// The body may be destroyed during the wait, and then nothing is restored.
		if (body != null)
		{
			set(body, original);
		}
	}

	private static void set(Rigidbody body, RigidBodySetting setting)
	{
		body.mass = setting.Mass;
		body.drag = setting.Drag;
		body.angularDrag = setting.AngularDrag;
	}
}
