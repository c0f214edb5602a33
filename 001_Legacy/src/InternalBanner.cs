using System;
using UnityEngine;

/// <summary>
/// The maker's own banner advertising another of its apps; touching it (its button's OnClick) is
/// announced with the app it shows.
/// </summary>
public class InternalBanner : MonoBehaviour
{
	public static event Action<AppType> OnTouchedBannerEvent;

	[SerializeField]
	private AppType m_app_type = AppType.Vanilla;

	private void OnClick()
	{
		OnTouchedBannerEvent?.Invoke(m_app_type);
	}
}
