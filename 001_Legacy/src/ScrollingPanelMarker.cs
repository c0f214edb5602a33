using UnityEngine;

/// <summary>
/// A place in a scrolling panel that it can move to by name.
/// </summary>
public class ScrollingPanelMarker : MonoBehaviour
{
	public enum MarkerType
	{
		NamedPosition,
	}

	public string TargetName { get; set; } = string.Empty;

	public MarkerType Type { get; set; } = MarkerType.NamedPosition;
}
