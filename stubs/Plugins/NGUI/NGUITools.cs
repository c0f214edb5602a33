// Stand-in for NGUI: anchors, the UI camera and NGUITools' helpers over the engine stand-in.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;
}

public class UICamera : MonoBehaviour
{
    /// <summary>The camera that draws the UI; the first UICamera's camera in the scene.</summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera ui_camera = FindObjectOfType<UICamera>();
            return ui_camera != null ? ui_camera.GetComponent<Camera>() : null;
        }
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
    }

    public static void SetChildLayer(Transform t, int layer)
    {
        foreach (Transform child in t)
        {
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }
}
