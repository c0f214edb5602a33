using System;
using UnityEngine;

/// <summary>
/// The triggers at the sides of the machine: an item that falls into one is lost and is reported
/// to ItemHandler.
/// </summary>
public class DetectorGutter : MonoBehaviour
{
	public static event Action<ItemCollectable> on_gutter_event;

	private void OnTriggerEnter(Collider other)
	{
		ItemCollectable item = other.GetComponentInParent<ItemCollectable>();
		if (item != null && on_gutter_event != null)
		{
			on_gutter_event(item);
		}
	}
}
