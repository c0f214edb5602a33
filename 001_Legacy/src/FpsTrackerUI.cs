using UnityEngine;

/// <summary>
/// The frames-per-second counter on screen: while visible it shows what FpsTracker measures, as
/// the named values "FpsTrackerUI.IsVisible" and "FpsTrackerUI.Text".
/// </summary>
public class FpsTrackerUI : MonoBehaviourSingleton<FpsTrackerUI>
{
	private NamedValueBool m_is_visible;
	private NamedValueString m_text;

	public bool IsFPSCounterVisible
	{
		get { return m_is_visible.Value; }
		set { m_is_visible.Value = value; }
	}

	private void Awake()
	{
		Instance = this;
		m_is_visible = NamedValueRegistry.Root.set_bool("FpsTrackerUI.IsVisible", false);
		m_text = NamedValueRegistry.Root.set_string("FpsTrackerUI.Text", string.Empty);
	}

	private void Update()
	{
		if (IsFPSCounterVisible)
		{
			m_text.Value = MonoBehaviourSingleton<FpsTracker>.Instance.FPS.ToString("0.0") + " FPS";
		}
	}
}
