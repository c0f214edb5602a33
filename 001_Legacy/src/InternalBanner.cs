using System;
using System.Collections;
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

	private const float PLACEHOLDER_SECONDS = 5.0f;

	/// <summary>
	/// A banner showing the texture given (a placeholder) is up for a few seconds, for testing.
	/// </summary>
	public static IEnumerator debug_display_placeholder_banner(Texture texture)
	{
		GameObject banner = new GameObject("InternalBannerPlaceholder");
		banner.AddComponent<InternalBanner>();
		banner.AddComponent<MeshRenderer>().material.mainTexture = texture;
		yield return new WaitForSeconds(PLACEHOLDER_SECONDS);
		Destroy(banner);
	}

	private void OnClick()
	{
		OnTouchedBannerEvent?.Invoke(m_app_type);
	}
}
