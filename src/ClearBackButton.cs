using UnityEngine;
using DG.Tweening;

/// <summary>
/// The back button on the all-clear screen; its tap returns to the menu.
/// </summary>
public class ClearBackButton : MonoBehaviour
{
    /// <summary>
    /// Slides in from x = 300 to its layout position.
    /// </summary>
    public void StartIn()
    {
        RectTransform _rect = GetComponent<RectTransform>();
        Vector2 _endPos = _rect.anchoredPosition;
        Vector2 _startPos = _rect.anchoredPosition;
        _startPos.x = 300;
        _rect.anchoredPosition = _startPos;
        _rect.DOAnchorPos(_endPos, 0.3f).SetEase(Ease.OutSine);
    }

    public void OnTap()
    {
        RockManager _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _gameManager.gotoState = "Menu";
        _gameManager.closeTitle();
    }
}
