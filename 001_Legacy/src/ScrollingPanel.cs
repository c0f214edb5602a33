using UnityEngine;

/// <summary>
/// A panel whose content scrolls; move_to_target brings a named marker of the content to the panel's
/// origin. Scrolling by the player can be switched off for every panel (as during a tutorial).
/// </summary>
public class ScrollingPanel : MonoBehaviour
{
	public static bool IsScrollingDisabled { get; set; }

	[SerializeField]
	private Transform m_content = null;

	public Transform Content
	{
		get { return m_content != null ? m_content : transform; }
	}

	public bool move_to_target(string target_name)
	{
		foreach (ScrollingPanelMarker marker in Content.GetComponentsInChildren<ScrollingPanelMarker>())
		{
			if (marker.TargetName == target_name && marker.Type == ScrollingPanelMarker.MarkerType.NamedPosition)
			{
				Vector3 offset = Content.InverseTransformPoint(marker.transform.position);
				Content.localPosition = -Vector3.Scale(offset, Content.localScale);
				return true;
			}
		}
		return false;
	}
}
