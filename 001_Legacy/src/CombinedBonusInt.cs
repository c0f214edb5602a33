using System;
using System.Linq;

/// <summary>
/// A bonus made of several whole-number bonuses: its value is the sum of theirs and its level the
/// sum of their levels.
/// </summary>
public class CombinedBonusInt
{
	private readonly Bonus<int>[] m_parts;

	public CombinedBonusInt(string name, params Bonus<int>[] parts)
	{
		Name = name;
		m_parts = parts;
	}

	public string Name { get; private set; }

	public int Value
	{
		get { return Array.ConvertAll(m_parts, part => part.Value).Sum(); }
	}

	public int Level
	{
		get { return Array.ConvertAll(m_parts, part => part.Level).Sum(); }
	}
}
