using UnityEngine;
using DG.Tweening;

/// <summary>
/// The title cover over the whole screen. Close lowers it and, once the screen is hidden, lets
/// RockManager make the change gotoState asks for; Open raises it off the top of the screen.
/// </summary>
public class TitleCover : MonoBehaviour
{
    RockManager _gameManager;
    RectTransform _rect;

    void Start()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _rect = GetComponent<RectTransform>();
    }

    public void Open()
    {
        _rect.DOAnchorPosY(Screen.height, 0.4f).SetEase(Ease.InSine).OnComplete(_gameManager.setGameState);
    }

    public void Close()
    {
        _rect.DOAnchorPosY(0f, 0.4f).SetEase(Ease.OutBounce).OnComplete(_gameManager.animationMiddle);
    }
}
