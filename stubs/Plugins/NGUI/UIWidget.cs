// Stand-in for NGUI (the UI toolkit the game's screens are built with): widgets keep their values;
// nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public int depth { get; set; }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = string.Empty;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; } = string.Empty;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
    public float alpha { get; set; } = 1f;
    public int depth { get; set; }
}

public class UIInput : MonoBehaviour
{
    public string value { get; set; } = string.Empty;
    public string defaultText { get; set; } = string.Empty;
}
