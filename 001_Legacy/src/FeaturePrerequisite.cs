/*
 * Base for the conditions that must all hold before a FeatureLock on the same GameObject opens.
 * Subclasses compute IsMet and may override init() to listen for changes. The static unlock helper
 * checks every prerequisite on the object and clears the lock only when all of them are met.
 */
using UnityEngine;

public abstract class FeaturePrerequisite : MonoBehaviour
{
	public virtual bool IsMet { get; protected set; }

	protected virtual void init()
	{
	}

	public static void unlock_feature_if_all_prerequisites_met(GameObject game_object)
	{
		if (game_object == null)
		{
			return;
		}
		FeatureLock component = game_object.GetComponent<FeatureLock>();
		if (component == null)
		{
			return;
		}
		if (component.IsLocked)
		{
			FeaturePrerequisite[] components = game_object.GetComponents<FeaturePrerequisite>();
			// With no prerequisites at all, the lock is left locked here. The check below would
			// otherwise pass with nothing to check.
			if (components.Length == 0)
			{
				return;
			}
			FeaturePrerequisite[] array = components;
			for (int i = 0; i < array.Length; i++)
			{
				if (!array[i].IsMet)
				{
					return;
				}
			}
			// The IsLocked setter saves the state and notifies listeners, which can chain to other
			// locks.
			component.IsLocked = false;
		}
	}

	public static bool are_feature_prerequisites_met(GameObject game_object)
	{
		if (game_object == null)
		{
			// A null object, or one with no prerequisites, counts as met.
			return true;
		}
		FeaturePrerequisite[] components = game_object.GetComponents<FeaturePrerequisite>();
		FeaturePrerequisite[] array = components;
		foreach (FeaturePrerequisite featurePrerequisite in array)
		{
			if (!featurePrerequisite.IsMet)
			{
				return false;
			}
		}
		return true;
	}
}
