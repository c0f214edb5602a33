/*
 * On start, adds a panel marker that targets a named position matching this object's name.
 */
using UnityEngine;

public class CollectionMarkerSetter : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		ScrollingPanelMarker new_marker = gameObject.AddComponent<ScrollingPanelMarker>();
		new_marker.TargetName = gameObject.name;
		new_marker.Type = ScrollingPanelMarker.MarkerType.NamedPosition;
	}
}
