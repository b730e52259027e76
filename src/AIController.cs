/*
 * Tracks a unit's action and move counts and passes turn hand-back and unit removal on to an
 * AIManager.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{

    public int actionCount;
    public int moveCount;
    public int actionCountMax;//1ターンの攻撃回数
    public bool isAI;//プレイヤー

    AIManager _AIM;
    // Use this for initialization
    void Start()
    {

    }



    public void getBackorder(int actionCountLeft)
    {
        print("getBackorder --- " + this.name);
        _AIM.order(actionCountLeft);


    }

    public void pawnListRemove(GameObject _g)
    {
        _AIM.pawnListRemove(_g);
    }

    /// <summary>
    /// Must run before getBackorder or pawnListRemove, since both use the AIManager stored here.
    /// </summary>
    public void setAIM(GameObject _gb)
    {
        _AIM = _gb.GetComponent<AIManager>();
    }

    /// <summary>
    /// Resets the turn's remaining actions to the per-turn maximum.
    /// </summary>
    public void reloadActionCount()
    {
        actionCount = actionCountMax;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
