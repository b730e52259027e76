/*
 * Runs the battle intro: appearStart puts the two panels at the left and right screen edges, and
 * endAppearance plays the closing clip. endAppearanceMiddle and endAppearanceEnd pass on to
 * setTilePosition and startbattle.
 */
using UnityEngine;

public class Appearance : MonoBehaviour {

    UnityEngine.Animation _appearanceAnimation;
    RockManager _gameManager;

    Transform _left;
    Transform _right;
    Vector2 screenVector;

    void Start() {
        _appearanceAnimation = this.gameObject.GetComponent<UnityEngine.Animation>();
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();

        // Screen size is read once here, so appearStart uses the size at startup.
        screenVector = new Vector2(Screen.width, Screen.height);
        _left = this.transform.Find("redBack1");
        _right = this.transform.Find("redBack2");
    }

    public void appearStart() {
        _left.transform.localPosition = new Vector3(-screenVector.x/2,0,0);
        _right.transform.localPosition = new Vector3(screenVector.x / 2, 0, 0);
    }

    public void endAppearance() {
        _appearanceAnimation.Play("endAppearance");
    }

    public void endAppearanceMiddle() {
        _gameManager.setTilePosition();
    }

    public void endAppearanceEnd() {
        _gameManager.startbattle();
    }

    // Update is called once per frame
    void Update () {
	
	}
}
