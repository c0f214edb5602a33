using UnityEngine;

/// <summary>
/// An A/B int, kept between its min and max.
/// </summary>
public class ABVariableInt : ABVariable<int> {

	private readonly int m_min;
	private readonly int m_max;

	public ABVariableInt(string name, int default_value, int min = int.MinValue, int max = int.MaxValue) : base(name, default_value) {
		m_min = min;
		m_max = max;
	}

	protected override int limit(int value) {
		return Mathf.Clamp(value, m_min, m_max);
	}
}
