using UnityEngine;

public class MouseCursorScript : MonoBehaviour
{
    public Texture2D _cursorUp;
    public Texture2D _cursorDown;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Mouse button 0 only; the pressed cursor shows from press until release, with the hotspot
        // at the texture's top-left corner.
        if (Input.GetMouseButtonDown(0))
        {
            Cursor.SetCursor(_cursorDown, Vector2.zero, CursorMode.ForceSoftware);
        }

        if(Input.GetMouseButtonUp(0))
        {
            Cursor.SetCursor(_cursorUp, Vector2.zero, CursorMode.ForceSoftware);
        }
    }
}
