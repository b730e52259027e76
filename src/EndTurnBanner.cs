using UnityEngine;

/// <summary>
/// The turn-end banner on "endBanner": each call plays the clip of its own name; the ally's end
/// (endBannerEnd) and the enemy's automatic end (endBannerCancel2) hand the turn on through
/// RockManager.endTurn, a cancel only plays its clip.
/// </summary>
public class EndTurnBanner : MonoBehaviour
{
    RockManager _gameManager;
    Animation _animation;

    void Start(){
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _animation = GetComponent<Animation>();
    }

    public void endBannerEnd(){
        _animation.Play("endBannerEnd");
        _gameManager.endTurn();
    }

    public void endBannerCancel(){
        _animation.Play("endBannerCancel");
    }

    public void endBannerCancel2(){
        _animation.Play("endBannerCancel2");
        _gameManager.endTurn();
    }
}
