using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger volume over part of the board that keeps the items inside it.
/// </summary>
public class ItemCollisionTracker : MonoBehaviour
{
	public List<ItemCollectable> Items { get; } = new List<ItemCollectable>();

	private void OnTriggerEnter(Collider other)
	{
		ItemCollectable item = other.GetComponentInParent<ItemCollectable>();
		if (item != null && !Items.Contains(item))
		{
			Items.Add(item);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		ItemCollectable item = other.GetComponentInParent<ItemCollectable>();
		if (item != null)
		{
			Items.Remove(item);
		}
	}
}
