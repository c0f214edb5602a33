using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dictionary a scene or prefab can set up: its entries are serialized as a list of keys and a
/// list of values at the same places, and read as a dictionary.
/// </summary>
[Serializable]
public class UnitySerializableDictionary<TKey, TValue>
{
	[SerializeField]
	private List<TKey> m_keys = new List<TKey>();
	[SerializeField]
	private List<TValue> m_values = new List<TValue>();

	public bool TryGetValue(TKey key, out TValue value)
	{
		int index = m_keys.IndexOf(key);
		value = index >= 0 && index < m_values.Count ? m_values[index] : default(TValue);
		return index >= 0 && index < m_values.Count;
	}
}
