// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UIFont, UIFilledSprite) as data holders.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UISprite : UIWidget
{
    public string spriteName;

    // No atlas pixels here, so there is no size to take.
    public void MakePixelPerfect() { }
}

public class UIFilledSprite : UISprite { }

public class UILabel : UIWidget
{
    public string text;
}

public class UIFont : MonoBehaviour { }
