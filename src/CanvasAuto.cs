using UnityEngine;
using UnityEngine.UI;

public class CanvasAuto : MonoBehaviour
{
    private CanvasScaler _scaler;

    float _screenWidth;
    float _screenHeight;

    // Start is called before the first frame update
    void Start()
    {
        _scaler = gameObject.GetComponent<CanvasScaler>();


        _screenWidth = Screen.width;
        _screenHeight = Screen.height;

        // The reference resolution equals the current screen, so the scale factor is 1 at startup;
        // it is not updated after a resolution change.
        _scaler.referenceResolution = new Vector2(_screenWidth, _screenHeight);

    }

    // Update is called once per frame
    void Update()
    {

    }



}
