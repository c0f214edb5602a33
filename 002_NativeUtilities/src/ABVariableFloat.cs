using UnityEngine;

/// <summary>
/// An A/B float, kept between its min and max.
/// </summary>
public class ABVariableFloat : ABVariable<float> {

	private readonly float m_min;
	private readonly float m_max;

	public ABVariableFloat(string name, float default_value, float min = float.MinValue, float max = float.MaxValue) : base(name, default_value) {
		m_min = min;
		m_max = max;
	}

	protected override float limit(float value) {
		return Mathf.Clamp(value, m_min, m_max);
	}
}
