using UnityEngine;

/// <summary>
/// A pawn's status panel in the UI stage. While _parent is set it follows that pawn on screen,
/// 65 units left of it and 100 units above, the offset PawnController.OnStart places it at.
/// </summary>
public class StatusUI : MonoBehaviour
{
    public Transform _parent;

    /// <summary>
    /// Icon shown above the panel by showUpIcon; its sprite is named by the buff type.
    /// </summary>
    public UISprite upIcon;

    RockManager _gameManager;

    /// <summary>
    /// Only board pawns (isCharacter) are followed; Map and Organize pawns keep the panel where
    /// OnStart put it.
    /// </summary>
    public void SetParent(Transform _p, int _characterType)
    {
        _parent = _p;
        if (_p.GetComponent<PawnController>().isCharacter)
        {
            _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        }
    }

    public void showUpIcon(string _buffType)
    {
        upIcon.spriteName = _buffType;
        upIcon.gameObject.SetActive(true);
    }

    public void hideUpIcon()
    {
        upIcon.gameObject.SetActive(false);
    }

    void LateUpdate()
    {
        if (_parent != null && _gameManager != null)
        {
            Vector3 pos = _gameManager.getPosition(_gameManager.PositionToWorldToScreen(_parent.localPosition));
            transform.localPosition = new Vector3(pos.x - 65f, pos.y + 100f, transform.localPosition.z);
        }
    }
}
