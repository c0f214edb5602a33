using UnityEngine;

/// <summary>
/// Serializable platform entry that matches only when both the running platform and the pro flag
/// equal the stored values.
/// </summary>
[System.Serializable]
public class CoinDozerPlatform
{
	[SerializeField] public bool m_pro = false;
	[SerializeField] public Platform m_platform = Platform.iOS;

	public bool is_correct_platform()
	{
		if (Platforms.platform == m_platform && CoinDozerPlatforms.IsPro == m_pro)
		{
			return true;
		}
		return false;	
	}
};
