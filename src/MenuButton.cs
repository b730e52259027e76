/*
 * Drives a menu button with DOTween: it slides and scales its own transform, shows a highlight
 * child on hover, and on tap hands control to the RockManager on the GameManager object. Start
 * must run first, because every handler uses the cached highlight, manager or RectTransform.
 */
using UnityEngine;
using DG.Tweening;

public class MenuButton : MonoBehaviour
{
    GameObject _highLight;
    RockManager _gameManager;
    RectTransform _rect;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a child named highLight, which starts hidden.
        _highLight = this.transform.Find("highLight").gameObject;
        _highLight.SetActive(false);

        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();

        _rect = this.gameObject.GetComponent<RectTransform>();
    }


    /// <summary>
    /// Jumps to x = 300 and tweens back to the current anchored position over 0.3 s, keeping y, and
    /// sets the 0.9 rest scale.
    /// </summary>
    public void StartIn()
    {
        Vector2 _startPos = _rect.anchoredPosition;
        Vector2 _endPos = _rect.anchoredPosition;
        _startPos.x = 300;
   
        _rect.anchoredPosition = _startPos;
        _rect.DOAnchorPos(_endPos, 0.3f).SetEase(Ease.OutSine);
        Vector3 _scaleVec = new Vector3(0.9f, 0.9f, 0.9f);
        this.transform.localScale = _scaleVec;

    }

    public void OnActive()
    {
        this.gameObject.SetActive(true);
        _highLight.SetActive(false);
        Vector3 _vec = new Vector3(1f, 1f, 1f);
        this.transform.DOScale(_vec, 0.1f).SetEase(Ease.OutBack);
    }

    public void OnOver()
    {
        _highLight.SetActive(true);
        Vector3 _vec = new Vector3(1.05f, 1.05f, 1.05f);
        this.transform.DOScale(_vec, 0.1f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Ends the turn and clears the stock cards, then sets the target state and closes the title,
    /// in that order.
    /// </summary>
    public void OnTap()
    {
        _gameManager.playEndTurn();
        _gameManager.resetStockCard();
        _gameManager.gotoState = "Menu";
        _gameManager.closeTitle();
    }
    /// <summary>
    /// Shrinks to 0.8 in 0.05 s, then a second tween delayed by 0.05 s returns the button to 0.9.
    /// </summary>
    public void TapOut()
    {
        Vector3 _vec = new Vector3(0.8f, 0.8f, 0.8f);
        this.transform.DOScale(_vec,0.05f).SetEase(Ease.Linear);
        Vector3 _restScale = new Vector3(0.9f, 0.9f, 0.9f);
        this.transform.DOScale(_restScale, 0.05f).SetDelay(0.05f).SetEase(Ease.Linear);
    }

    public void Hidden()
    {
        this.gameObject.SetActive(false);
    }
    public void OnOut()
    {
        Vector3 _vec = new Vector3(1f, 1f, 1f);
        this.transform.DOScale(_vec, 0.2f).SetEase(Ease.OutBack);
        _highLight.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
