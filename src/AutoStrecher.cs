/*
 * Once at Start, sets the scale to a bar 2 * _length thick that spans the screen height (vertical)
 * or width (horizon); _length 100 gives thickness 200.
 */
using UnityEngine;

public class AutoStrecher : MonoBehaviour {

    public int _length = 100;

    Vector2 screenVector;

    public enum Angletype {
        vertical,
        horizon
    }

    [SerializeField]
    Angletype angleType = new Angletype();

	// Use this for initialization
	void Start () {
        screenVector = new Vector2(Screen.width, Screen.height);

        if(angleType == Angletype.vertical){
            transform.localScale = new Vector3((2 * _length), screenVector.y, 1 );
        }
        if (angleType == Angletype.horizon){
            transform.localScale = new Vector3(screenVector.x, (2 * _length), 1);
        }
	}

    // Update is called once per frame
    void Update () {
	
	}
}
