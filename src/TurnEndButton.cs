/*
 * A turn-end button whose isActive flag gates hover, tap and release. StartIn slides it in from x
 * 300 in a dimmed, inactive state, and OnActive brings it back to full scale so it accepts input.
 * Tapping plays a sound and opens the TurnCover. Releasing while isTap is set ends the turn
 * through the manager. Leaving the button first clears isTap, so the release then only closes the
 * cover. Hidden deactivates the object.
 */
using UnityEngine;
using DG.Tweening;

public class TurnEndButton : MonoBehaviour
{
    GameObject _highLight;
    GameObject _off;

    bool isTap;
    TurnCover _cover;
    bool isActive;
    RockManager _gameManager;

    RectTransform _rect;

    // Start is called before the first frame update
    void Start()
    {
        _highLight = this.transform.Find("highLight").gameObject;
        _highLight.SetActive(false);

        _off = this.transform.Find("off").gameObject;
        _off.SetActive(false);

        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();

        _cover = GameObject.Find("turnCover").GetComponent<TurnCover>();
        isActive = true;

        _rect = this.gameObject.GetComponent<RectTransform>();
    }
    public void StartIn()
    {
        Vector2 _vec = _rect.anchoredPosition;
        // The current position is kept as the tween target before the button is moved off to x
        // 300.
        Vector2 _oldVec = _rect.anchoredPosition;

        _vec.x = 300;
        _rect.anchoredPosition = _vec;

        _rect.DOAnchorPos(_oldVec, 0.3f).SetEase(Ease.OutSine);

        //もがふらにしておく
        Vector3 _vecStart = new Vector3(0.9f, 0.9f, 0.9f);
        this.transform.localScale = _vecStart;

        _off.SetActive(true);
        isActive = false;
    }
    public void OnActive()
    {
        // OnActive also re-enables the object, so it works again after Hidden.
        this.gameObject.SetActive(true);

        _highLight.SetActive(false);
        _off.SetActive(false);
        isActive = true;

        //出てくるときのアニメーション
        Vector3 _vec = new Vector3(1f, 1f, 1f);
        this.transform.DOScale(_vec, 0.1f).SetEase(Ease.OutBack);

    }
    public void OnOver()
    {
        if (isActive)
        {
            _highLight.SetActive(true);
            
            //もがふらにしておく
            Vector3 _vec = new Vector3(1.1f, 1.1f, 1.1f);
            this.transform.DOScale(_vec, 0.1f).SetEase(Ease.OutBack);
        }
    }
    public void OnTap()
    {
        if (isActive)
        {
             _gameManager.PlayTurnEndSE();
            isTap = true;
            _cover.Open();
        }
    }
    
    public void TapOut()
    {
        if (isActive)
        {
            if (isTap)
            {
                //posからとんとこ下がって、はねかえって毛がふらになって行く
                isActive = false;

                _off.SetActive(true);

                // The button squashes to 0.8 over 0.05 s. The second tween, delayed by the same
                // 0.05 s, then springs it back to the 0.9 inactive scale.
                Vector3 _vec = new Vector3(0.8f, 0.8f, 0.8f);
                this.transform.DOScale(_vec, 0.05f).SetEase(Ease.Linear);

                Vector3 _vec2 = new Vector3(0.9f, 0.9f, 0.9f);
                this.transform.DOScale(_vec2, 0.05f).SetEase(Ease.Linear).SetDelay(0.05f);

                // isActive is already false here, so further input is ignored until OnActive.
                _gameManager.endTurn();
            }
            else
            {
                _cover.Close();
            }
        }        
    }
    public void Hidden()
    {
        isActive = false;
        this.gameObject.SetActive(false);
    }

    public void OnOut()
    {
        if (isActive)
        {
            //もとにもどそう
            Vector3 _vec = new Vector3(1f, 1f, 1f);
            this.transform.DOScale(_vec, 0.2f).SetEase(Ease.OutBack);
            _highLight.SetActive(false);
            isTap = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
