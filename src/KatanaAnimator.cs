using UnityEngine;

public class KatanaAnimator : MonoBehaviour
{
    RockManager _gameManager;

    // Start is called before the first frame update
    void Start()
    {
        // Requires an object named "GameManager" with a RockManager in the scene at Start, or the
        // calls below throw.
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
    }

    /// <summary>
    /// Named like an animation event callback that forwards to RockManager.
    /// </summary>
    void katanaHitWin() {
        _gameManager.katanaHitWin();
    }

    void katanaHit() {
        _gameManager.katanaHit();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
