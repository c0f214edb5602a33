using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One bonus of BonusSystem, its value a T: a value for each level, the level saved.
/// </summary>
public class Bonus<T> : NamedValue<T>, BonusSystem.IBonus where T : IComparable
{
	private readonly T[] m_values;

	public Bonus(string name, params T[] values) : base(name, values[0])
	{
		m_values = values;
	}

	public event Action<int> on_level_changed_event;

	public int Level { get; private set; }

	public void set_level(int level)
	{
		apply_level(Mathf.Max(0, level));
		SaveSystemHelper.set_int(BonusSystem.SAVE_KEY_PREFIX + Name, Level);
		if (on_level_changed_event != null)
		{
			on_level_changed_event(Level);
		}
	}

	public void load()
	{
		apply_level(SaveSystemHelper.get_int(BonusSystem.SAVE_KEY_PREFIX + Name, 0));
	}

	/// <summary>
	/// True with the bonus's value as the chance, scaled by the factor given (a boost that
	/// doubles the chance passes 2), at most certain.
	/// </summary>
	public bool get_random_chance(float max)
	{
		return UnityEngine.Random.value < Mathf.Clamp01(Convert.ToSingle(Value) * max);
	}

	/// <summary>
	/// The bonus as rows of text: its name, level and value, and its value at each level.
	/// </summary>
	public List<string> debug_string_data()
	{
		List<string> data = new List<string> { Name, "Level=" + Level, "Value=" + Value };
		for (int i = 0; i < m_values.Length; i++)
		{
			data.Add(string.Format("Level {0}: {1}", i, m_values[i]));
		}
		return data;
	}

	private void apply_level(int level)
	{
		Level = level;
		Value = m_values[Mathf.Min(level, m_values.Length - 1)];
	}
}

/// <summary>
/// How many chip stack sizes the chip dozer has unlocked.
/// </summary>
