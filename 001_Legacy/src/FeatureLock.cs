/*
 * Keeps one locked flag for a GameObject and stores it through SaveSystemHelper as 1 for locked
 * and 0 for unlocked. Awake loads it once, from m_save_key when set or else from the key for
 * m_save_key_id, and can migrate a legacy key. After that, each change of IsLocked saves and then
 * raises on_feature_lock_change_event. Static helpers read the locks on a GameObject.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class FeatureLock : MonoBehaviour
{
	[SerializeField]
	private GameSaveKeys.Ids m_save_key_id = GameSaveKeys.Ids.Invalid;

	[SerializeField]
	private GameSaveKeys.Ids m_legacy_save_key_id_to_migrate = GameSaveKeys.Ids.Invalid;

	[SerializeField]
	private string m_save_key;

	private bool m_loaded;

	/// <summary>
	/// Starts locked, so a lock with no stored entry and no legacy entry stays locked after load.
	/// </summary>
	private NamedValueBool m_is_locked = new NamedValueBool("IsLocked", initial_value: true);

	public event Action<bool> on_feature_lock_change_event;

	public bool IsLocked
	{
		get
		{
			return m_is_locked.Value;
		}
		set
		{
			// Only a real change saves and notifies. Assigning the current value does nothing.
			if (m_is_locked.Value != value)
			{
				m_is_locked.Value = value;
				save();
				this.on_feature_lock_change_event?.Invoke(value);
			}
		}
	}

	public NamedValueBool IsLockedValue => m_is_locked;

	public bool Loaded => m_loaded;

	public void set_is_locked_value(string named_value)
	{
		// The registry entry for that name replaces the backing value and is seeded with the
		// current state. Later reads and writes go through it.
		m_is_locked = NamedValueRegistry.Root.set_bool(named_value, m_is_locked.Value);
	}

	private void Awake()
	{
		load();
	}

	[Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
	}

	public void save()
	{
		// Skipped until load() has run, so the default value cannot overwrite a stored one.
		if (m_loaded)
		{
			if (string.IsNullOrEmpty(m_save_key))
			{
				SaveSystemHelper.set_int(GameSaveKeys.get_save_key(m_save_key_id), IsLocked ? 1 : 0);
			}
			else
			{
				SaveSystemHelper.set_int(m_save_key, IsLocked ? 1 : 0);
			}
		}
	}

	public void load()
	{
		if (!m_loaded)
		{
			string text = (string.IsNullOrEmpty(m_save_key) ? GameSaveKeys.get_save_key(m_save_key_id) : m_save_key);
			if (SaveSystemHelper.has_key(text))
			{
				m_is_locked.Value = SaveSystemHelper.get_int(text, 1) == 1;
			}
			else if (m_legacy_save_key_id_to_migrate != GameSaveKeys.Ids.Invalid)
			{
				string save_key = GameSaveKeys.get_save_key(m_legacy_save_key_id_to_migrate);
				if (SaveSystemHelper.has_key(save_key))
				{
					// The legacy key has the opposite meaning. A stored 0 there becomes locked and
					// anything else becomes unlocked.
					m_is_locked.Value = SaveSystemHelper.get_int(save_key, 1) == 0;
				}
			}
			// Set even when no key was found, so later load() calls never read again.
			m_loaded = true;
		}
	}

	public static bool is_feature_locked(GameObject game_object)
	{
		if (game_object == null)
		{
			// A null object counts as unlocked. With several locks, any locked one makes the
			// object locked.
			return false;
		}
		FeatureLock[] components = game_object.GetComponents<FeatureLock>();
		for (int i = 0; i < components.Length; i++)
		{
			if (!(components[i] == null) && components[i].IsLocked)
			{
				return true;
			}
		}
		return false;
	}

	public static FeatureLock get_feature_lock(GameObject game_object)
	{
		if (game_object == null)
		{
			return null;
		}
		FeatureLock[] components = game_object.GetComponents<FeatureLock>();
		if (components.Length != 0)
		{
			return components[0];
		}
		return null;
	}
}
