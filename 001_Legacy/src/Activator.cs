using UnityEngine;

/// <summary>
/// Something an item does when it appears, is collected or falls in the gutter (give XP, change
/// its drag...). Activators are components on the item; the item's system calls
/// activate_all_activators at each of those moments.
/// </summary>
public abstract class Activator : MonoBehaviour
{
	public enum TriggerType
	{
		OnSpawn,
		OnCollection,
		OnGutter
	}

	[SerializeField]
	private TriggerType m_trigger_type = TriggerType.OnCollection;

	protected abstract void activate(ItemCollectable item);

	public static void activate_all_activators(ItemCollectable item, TriggerType trigger_type)
	{
		if (item == null)
		{
			return;
		}
		foreach (Activator activator in item.GetComponents<Activator>())
		{
			if (activator.m_trigger_type == trigger_type)
			{
				activator.activate(item);
			}
		}
	}
}
