/*
 * Serializable wrapper exposing an array of item save records; the field starts as null.
 */
using UnityEngine;

[System.Serializable]
public class ItemCollectableSaveDataCollection
{
	[SerializeField] private ItemCollectableSaveData[] m_collectable_save_data = null;
	public ItemCollectableSaveData[] CollectableSaveData
	{
		get { return this.m_collectable_save_data; }
	}
}
