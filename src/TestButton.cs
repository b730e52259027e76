/*
 * Routes a press on this button to one RockManager debug action, chosen by the button object's own
 * name; releases are ignored.
 */
using UnityEngine;

public class TestButton : MonoBehaviour
{
    RockManager _rockManager;
    // Start is called before the first frame update
    void Start()
    {
        // The scene must contain an object named GameManager that carries a RockManager, or this
        // line throws.
        this._rockManager = GameObject.Find("GameManager").GetComponent<RockManager>();
    }

    void OnPress(bool isDown)
    {
        if (isDown) {
            if (name == "generate") {
                this._rockManager.enemyPawnGenerate();
            }
            
            if (name == "explosion") {
                // Removes at most one unit per press, the first active object named enemyPawn;
                // does nothing if none exists.
                GameObject _target = GameObject.Find("enemyPawn");
                if (_target != null) {
                    // The effect position is read before Destroy removes the object.
                    this._rockManager.destroyPawnEffect(_target.transform.localPosition);
                    Destroy(_target);
                }
            }
            
            if (name == "allyGenerate") {
                this._rockManager.allyPawnGenerate();
            }
            
            if(name == "attack") {
                _rockManager.attackEnemy();
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
