// Stand-in for NGUI (the UI toolkit the game's screens are built with): widgets keep their values;
// nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

public class UILabel : UIWidget
{
    public string text { get; set; } = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; } = string.Empty;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
    public string value { get; set; } = string.Empty;
    public string defaultText { get; set; } = string.Empty;
}
