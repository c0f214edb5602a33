using System;
using UnityEngine;

/// <summary>
/// The trigger at the front of the machine: an item that falls into it is won and is reported to
/// ItemHandler.
/// </summary>
public class DetectorCollection : MonoBehaviour
{
	public static event Action<ItemCollectable> on_collection_event;

	private void OnTriggerEnter(Collider other)
	{
		ItemCollectable item = other.GetComponentInParent<ItemCollectable>();
		if (item != null && on_collection_event != null)
		{
			on_collection_event(item);
		}
	}
}
