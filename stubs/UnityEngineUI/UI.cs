// Stand-in for uGUI (UnityEngine.UI): Graphic, Image, Text and CanvasScaler as data holders for what the code sets and reads.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic { }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution;
    }
}
