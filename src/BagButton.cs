/*
 * Animated bag button. StartIn slides it in from x = 300 to its anchored spot at scale 0.9. The
 * hover and press methods toggle the highlight and tween the scale. OnTap plays a click, opens the
 * bag through the game manager, hides itself and turns off the menu and start buttons.
 */
using UnityEngine;
using DG.Tweening;

public class BagButton : MonoBehaviour {

    GameObject _highLight;
    RockManager _gameManager;

    RectTransform _rect;

    SoundManager _SE;

    // Use this for initialization
    void Start () {
        _highLight = transform.Find("highLight").gameObject;
        _highLight.SetActive(false);
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        _rect = this.gameObject.GetComponent<RectTransform>();
    }

    public void StartIn() {
        Vector2 _now = _rect.anchoredPosition;
        // The original anchored position is saved before the jump to x = 300, so the tween returns
        // the button to its layout spot.
        Vector2 _next = _rect.anchoredPosition;
        _now.x = 300;
        _rect.anchoredPosition = _now;

        _rect.DOAnchorPos(_next, 0.3f).SetEase(Ease.OutSine);

        Vector3 _scale = new Vector3(.9f,.9f,.9f);
        this.gameObject.transform.localScale = _scale;
    }

    public void OnActive() {
        this.gameObject.SetActive(true);
        _highLight.SetActive(false);

        Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);
        // Restores full size, though StartIn left it at 0.9.
        transform.DOScale(_scale, 0.1f).SetEase(Ease.OutBack);
    }

    public void OnOver() {
        _highLight.SetActive(true);

        Vector3 _scale = new Vector3(1.05f, 1.05f, 1.05f);
        transform.DOScale(_scale, 0.1f).SetEase(Ease.OutBack);
    }


    public void OnTap() {
        _SE.playSE("click1");
        _gameManager.openBag();
        this.gameObject.SetActive(false);
        _gameManager.menuButtonOff();
        _gameManager.game_startButtonOff();
    }

    /// <summary>
    /// Second tween is delayed 0.05s, so the button dips to 0.8 and settles at 0.9 within 0.1s.
    /// </summary>
    public void TapOut() {
        Vector3 _scale = new Vector3(0.8f, 0.8f, 0.8f);
        transform.DOScale(_scale, 0.05f).SetEase(Ease.Linear);

        _scale = new Vector3(0.9f, 0.9f, 0.9f);
        transform.DOScale(_scale, 0.05f).SetEase(Ease.Linear).SetDelay(0.05f);
    }


    public void Hidden() {
        this.gameObject.SetActive(false);
    }

    public void OnOut() {
        Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);
        transform.DOScale(_scale, 0.2f).SetEase(Ease.OutBack);
        // Hides the highlight that OnOver showed.
        _highLight.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
