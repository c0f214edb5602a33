using UnityEngine;

/// <summary>
/// A timed boost that multiplies something by its factor while it runs. ActiveFactor is what the
/// game multiplies by: the factor while the boost is active, 1 otherwise.
/// </summary>
public abstract class TimedBoostMultiplier : TimedBoostBase
{
	[SerializeField]
	private float m_factor = 2.0f;

	private float m_active_factor = 1.0f;

	public float Factor
	{
		get { return m_factor; }
	}

	public float ActiveFactor
	{
		get { return m_active_factor; }
	}

	public override void on_activate()
	{
		m_active_factor = m_factor;
		base.on_activate();
	}

	public override void on_deactivate()
	{
		m_active_factor = 1.0f;
		base.on_deactivate();
	}
}
