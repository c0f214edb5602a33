using UnityEngine;

/// <summary>
/// Switches the level-up toasts on or off. While they are on, level bonuses and unlocks wait for
/// their toast (ToastLevelUp, ToastUnlock) to show; while off, they are given at once or in a popup.
/// </summary>
public class ToastManager : MonoBehaviourSingleton<ToastManager>
{
	[SerializeField]
	private bool m_is_toast_level_up_enabled = true;

	public bool IsToastLevelUpEnabled
	{
		get { return m_is_toast_level_up_enabled; }
		set { m_is_toast_level_up_enabled = value; }
	}

	private void Awake()
	{
		Instance = this;
	}
}
