using UnityEngine;

/// <summary>
/// Places the object at a fraction of the half screen, so (1,1) puts it at the top-right corner.
/// </summary>
public class SmartLayout : MonoBehaviour {
	Vector2 screenVector;
	float screenRatio;
	public Vector2 ratioPosition;
	public Vector3 defaultPosition;
	// Use this for initialization
	void Start () {
		screenVector = new Vector2(Screen.width,Screen.height);
		screenRatio = screenVector.x / screenVector.y;
		transform.localPosition = new Vector3((screenVector.x/2)*ratioPosition.x,(screenVector.y/2)*ratioPosition.y,1);
		// Keeps the placed position so that other code can return the object to it.
		defaultPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
