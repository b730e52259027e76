/*
 * Frames the screen with four bars and a caption for the turn cover. Start needs children named
 * right, left, top, bottom and text; it collapses every bar to zero size and parks the text at y
 * 60. Open, over 0.2 s, grows the side bars to 70 wide and the top and bottom bars to 70 high, and
 * drops the text to y -11. Close shrinks the bars back and returns the text in 0.3 s.
 */
using UnityEngine;
using DG.Tweening;

public class TurnCover : MonoBehaviour
{
    RectTransform _right;
    RectTransform _left;
    RectTransform _top;
    RectTransform _bottom;
    float screenWidth;

    RectTransform _text;

    void Start()
    {
        screenWidth = Screen.width;

        _right = this.transform.Find("right").GetComponent<RectTransform>();
        _left = this.transform.Find("left").GetComponent<RectTransform>();
        _top = this.transform.Find("top").GetComponent<RectTransform>();
        _bottom = this.transform.Find("bottom").GetComponent<RectTransform>();
        _text = this.transform.Find("text").GetComponent<RectTransform>();

        _text.anchoredPosition = new Vector2(0, 60);

        //開始位置
        _right.sizeDelta = new Vector2(0, 0);
        _left.sizeDelta = new Vector2(0, 0);
        _top.sizeDelta = new Vector2(0, 0);
        _bottom.sizeDelta = new Vector2(0, 0);
    }
    public void Open()
    {
        float _time = 0.2f;

        Vector2 _vectorW = new Vector2(70, 0);
        Vector2 _vectorH = new Vector2(0, 70);

        _right.DOSizeDelta(_vectorW, _time).SetEase(Ease.OutBack);
        _left.DOSizeDelta(_vectorW, _time).SetEase(Ease.OutBack);
        _top.DOSizeDelta(_vectorH, _time).SetEase(Ease.OutBack);
        _bottom.DOSizeDelta(_vectorH, _time).SetEase(Ease.OutBack);

        _text.DOAnchorPosY(-11, _time).SetEase(Ease.OutBack);
    }
 
    public void Close()
    {
        Vector2 _vectorZero = new Vector2(0, 0);

        _right.DOSizeDelta(_vectorZero, 0.3f).SetEase(Ease.OutSine);
        _left.DOSizeDelta(_vectorZero, 0.3f).SetEase(Ease.OutSine);
        _top.DOSizeDelta(_vectorZero, 0.3f).SetEase(Ease.OutSine);
        _bottom.DOSizeDelta(_vectorZero, 0.3f).SetEase(Ease.OutSine);

        // Unlike the bar tweens, this return tween sets no ease, so it runs with DOTween's
        // default.
        _text.DOAnchorPosY(60, 0.3f);  
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
