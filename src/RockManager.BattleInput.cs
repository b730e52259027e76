/*
 * Handles the end of a touch or drag in battle, and the spell effects that follow it, as part of
 * RockManager. releasePosition is the hub. By game state, and by whether a card (_cardObj) or a
 * pawn (_dragObj) was being dragged, it closes a chest, picks or rewards a card, places a pawn or
 * casts a spell on the grid, or settles a moved pawn and builds its attack marks. Grid lookups
 * such as highlight cells, attack lines and pawns at cells go through _matrixTile. Spell visuals
 * run on HOTween callbacks, while damage or stun comes later from coroutines. releasePosition
 * always clears the drag fields at its end and keeps the last dragged pawn in _prevDragObj for
 * resumeIdle and the next release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using DG.Tweening;

using TMPro;

public partial class RockManager : MonoBehaviour
{

    /// <summary>
    /// Highlights every free, in-range cell next to a pawn of the given side. Distinct drops
    /// repeated cells before they are drawn, and each cell's position in the de-duplicated list is
    /// passed to setHighlight as its index.
    /// </summary>
    public void getMXList(int _targetcharacterType)
    {

        List<PawnController> _plist = getPawnListOpponent(_targetcharacterType);
        List<Vector2> mxlist = getHighlightMXList(_plist).Distinct().ToList();
        for (int i = 0; i < mxlist.Count; i++)
        {
             _matrixTile.setHighlight(mxlist[i], i);
        }
    }

    void getAroundMX()
    {

    }

    /// <summary>
    /// For each pawn, collects the four straight neighbours of pawnMx that pass checkArrayRange and
    /// hold nothing (matrixToArrayContain returns 0). For a pawn at (2,3) the candidates are (2,2),
    /// (2,4), (1,3) and (3,3). The first pawn's cells are added directly, and later pawns'
    /// candidates are tested against the list built so far. The returned list can hold a cell more
    /// than once, so callers de-duplicate it, as getMXList does.
    /// </summary>
    private List<Vector2> getHighlightMXList(List<PawnController> _plist)
    {
        List<Vector2> mxlist = new List<Vector2>();
        for (int i = 0; i < _plist.Count; i++)
        {
            PawnController _prefabPawn = _plist[i];
            Vector2 checkMX = new Vector2(0, 0);
            // The upper neighbour is tested first, and the else branch below also starts from this
            // value before checkMX is reassigned.
            checkMX = new Vector2(_prefabPawn.pawnMx.x, _prefabPawn.pawnMx.y - 1);
            if (mxlist.Count < 1)
            {
                if (_matrixTile.checkArrayRange(checkMX) && _matrixTile.matrixToArrayContain(checkMX) == 0)
                {
                    mxlist.Add(checkMX);
                }
                checkMX = new Vector2(_prefabPawn.pawnMx.x, _prefabPawn.pawnMx.y + 1);
                if (_matrixTile.checkArrayRange(checkMX) && _matrixTile.matrixToArrayContain(checkMX) == 0)
                {
                    mxlist.Add(checkMX);
                }
                checkMX = new Vector2(_prefabPawn.pawnMx.x - 1, _prefabPawn.pawnMx.y);
                if (_matrixTile.checkArrayRange(checkMX) && _matrixTile.matrixToArrayContain(checkMX) == 0)
                {
                    mxlist.Add(checkMX);
                }
                checkMX = new Vector2(_prefabPawn.pawnMx.x + 1, _prefabPawn.pawnMx.y);
                if (_matrixTile.checkArrayRange(checkMX) && _matrixTile.matrixToArrayContain(checkMX) == 0)
                {
                    mxlist.Add(checkMX);
                }
            }
            else
            {
                for (int j = 0; j < mxlist.Count; j++)
                {

                    if (mxlist[j] != checkMX && _matrixTile.checkArrayRange(checkMX) && _matrixTile.matrixToArrayContain(checkMX) == 0)
                    {
                        mxlist.Add(checkMX);
                    }
                }
                checkMX = new Vector2(_prefabPawn.pawnMx.x, _prefabPawn.pawnMx.y + 1);
                for (int j = 0; j < mxlist.Count; j++)
                {
                    if (mxlist[j] != checkMX && _matrixTile.checkArrayRange(checkMX) && _matrixTile.matrixToArrayContain(checkMX) == 0)
                    {
                        mxlist.Add(checkMX);
                    }
                }
                checkMX = new Vector2(_prefabPawn.pawnMx.x - 1, _prefabPawn.pawnMx.y);
                for (int j = 0; j < mxlist.Count; j++)
                {
                    if (mxlist[j] != checkMX && _matrixTile.checkArrayRange(checkMX) && _matrixTile.matrixToArrayContain(checkMX) == 0)
                    {
                        mxlist.Add(checkMX);
                    }
                }
                checkMX = new Vector2(_prefabPawn.pawnMx.x + 1, _prefabPawn.pawnMx.y);
                for (int j = 0; j < mxlist.Count; j++)
                {
                    if (mxlist[j] != checkMX && _matrixTile.checkArrayRange(checkMX) && _matrixTile.matrixToArrayContain(checkMX) == 0)
                    {
                        mxlist.Add(checkMX);
                    }
                }
            }
        }
        return mxlist;

    }

    /// <summary>
    /// Returns the board to its idle look after a selection is dropped. It clears highlights, lets
    /// the last dragged pawn play idle and forgets it, removes the target mark, brings the ally
    /// deck back and shows the card guide again.
    /// </summary>
    public void resumeIdle()
    {
        _matrixTile.removeHighLight();
        if (_prevDragObj != null)
        {
            _prevDragObj.playIdle();
            _prevDragObj = null;
        }
        deleteTargetmark();
        DeckResume();
        guideEnable();
    }

    /// <summary>
    /// Hides the card guide and shows it again one second later. Invoke finds guideEnable by its
    /// string name, so renaming that method stops the guide from coming back, with no compile
    /// error.
    /// </summary>
    public void guideFalseAndResume()
    {
        guideFalse();
        Invoke("guideEnable", 1f);
    }

    public void guideFalse()
    {
        _cardGuideScript.cardGuideHidden();
    }

    public void guideEnable()
    {
        _cardGuideScript.cardGuideVisible();
    }


    /// <summary>
    /// Stores the pawn whose idle animation resumeIdle and the empty-release branch of
    /// releasePosition will restore.
    /// </summary>
    public void SetDragObject(PawnController _p)
    {
        _prevDragObj = _p;
    }

    public void DeckDown()
    {
        _cardManagerAlly.downContainer();
    }

    public void DeckResume()
    {
        print("game_state " + _gameState);
        _cardManagerAlly.resumeContainer();
    }

    /// <summary>
    /// Called when the touch at screen point pos is released. A chest left open is closed first and
    /// the release then goes on. areaClear leaves for the map. Otherwise the card branch runs if a
    /// card was dragged, then the pawn branch if a pawn was; with neither, highlights are cleared.
    /// The shared reset at the end runs on every path.
    /// </summary>
    public void releasePosition(Vector2 pos)
    {
        print("releasePosition ====== " + pos);
        // endChestOpen sets the state to standby, so the same call then goes on to the card and
        // pawn checks below.
        if (_gameState == "chestOpen")
        {

            endChestOpen();
        }

        if (_gameState == "areaClear")
        {
            GoMap();
        }
        //-----------------　カードを入れた場合
        else if (_cardObj != null)
        {

            // _nowDeck is the active container, and chestOpen swaps it for the reward container.
            // Its CardSlot mode decides which card branch runs.
            CardSlot _cardSlot = _nowDeck.GetComponent<CardSlot>();

            //カード選択時
            if (_cardSlot.isSelectedMode)
            {

                // In selection mode each release toggles the card into or out of the slot's
                // selection. Either way, the card then snaps back to its default spot and scale.
                if( _cardObj.startCardSelected == true ){
                        _cardObj.startCardSelected = false;
                        _cardSlot.unSelectedCard(_cardObj);
                }else{                
                    _cardObj.startCardSelected = true;                  
                    _cardSlot.selectedCard(_cardObj);
                  
                }

                _cardObj.transform.localPosition = defaultCardPosition;
                Vector3 scale = _cardObj.defaultScale;
                HOTween.To(_cardObj.transform, 0.03f, new TweenParms().Prop("localScale", scale).Ease(EaseType.Linear));
            }
            else if (_cardSlot.isRewardMode)
            {
                //カードの報酬選択時
                var distance = Vector2.Distance(getPosition(pos), _cardObj.transform.localPosition);
                // Both the tap distance and the card's _range are scaled by 10000 so that
                // tapDistance can be stored as a whole number. Example: a distance of 0.12 becomes
                // 1200 and a _range of 0.15 becomes 1500; since 1200 <= 1500, the reward is taken.
                distance *= 10000;
                float range = _cardObj._range * 10000;
                _cardObj.tapDistance = Mathf.FloorToInt(distance);
                isHideCard = true;
                hideCardDetail();

                if (distance <= range)
                {
                    selectedReward(_cardObj);
                    _cardObj.transform.localPosition = defaultCardPosition;
                    float baigai = 1.0f;
                    Vector3 scale = new Vector3(baigai * _cardObj.defaultScale.x, baigai * _cardObj.defaultScale.y, 1f);
                    HOTween.To(_cardObj.transform, 0.03f, new TweenParms().Prop("localScale", scale).Delay(0).Ease(EaseType.Linear));
                }
                else
                {
                    _cardObj.transform.localPosition = defaultCardPosition;
                    HOTween.To(_cardObj.transform, 0.03f, new TweenParms().Prop("localScale", _cardObj.defaultScale).Delay(0).Ease(EaseType.Linear));
                    // A release outside the card's range clears _cardObj here, so the shared reset
                    // below finds it already null.
                    _cardObj = null;
                }

            }
            else
            {
                //カード設置時
                Ray ray = _camera.GetComponent<Camera>().ScreenPointToRay(pos);
                RaycastHit hit = new RaycastHit();
                // The ray ignores every layer set in IgnoreLayerMask, because ~ inverts the mask,
                // and takes the nearest collider it hits. If nothing is hit, the card just returns
                // to its slot.
                if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, ~IgnoreLayerMask))
                {

                    string selectedGameObjectname = hit.collider.gameObject.name;
                    Debug.Log("selectedGameObjectname " + selectedGameObjectname);
                    // The card is laid at the hit point, pulled to z -0.2, before that point is
                    // turned into grid cell mx.
                    movedPosition = hit.point;
                    movedPosition.z = -0.2f;
                    _cardObj.transform.position = movedPosition;   
                    var mx = _matrixTile.PositionToMatrix(movedPosition);
                    print("movedPosition " + movedPosition);
                    print("mx " + mx);

                    hideCardDetail();
                    List<Vector2> highlightList = _matrixTile.getHighlightList();
                    var hightlightCheck = false;
                    // On the Ally turn the drop cell must be one of the highlighted cells. On any
                    // other turn the highlight test passes outright, which leaves
                    // checkMoveAvaiable3 as the only position rule.
                    if(_turnStatus == "Ally" ){
                        for (int i = 0; i < highlightList.Count; i++)
                        {
                            if (mx == highlightList[i])
                            {
                                hightlightCheck = true;
                                break;
                            }
                        }
                    }else{
                        hightlightCheck = true;
                    }
                   

                    if (_matrixTile.checkMoveAvaiable3(mx) && hightlightCheck )
                    {

                        // The card can be played in three cases: the slot holds enough mana,
                        // cardMode is continue and the cost is not negative, or isFreeCost is set.
                        // Example: a cost of 3 with 2 mana fails unless one of the last two cases
                        // holds.
                        if (_cardObj.requireMana <= _cardSlot._mana || (cardMode == "continue" && _cardObj.requireMana >= 0) || isFreeCost == true)
                        {
                            print("== requireMana == " + mx);
                            print("_matrixTile.matrixToArrayContain(mx) " + _matrixTile.matrixToArrayContain(mx));

                            //ユニットチェック
                            if (_matrixTile.matrixToArrayContain(mx) == 0)
                            {
                               // On an empty cell a spell does not fire; it goes back to its slot
                               // at default scale. Any other card type spawns its pawn at mx from
                               // the pool and is removed from the slot.
                               if (_cardObj.cardType == "spell")
                                {
                                    var defaultScale = _cardObj.defaultScale;
                                    _cardObj.transform.localScale = defaultScale;
                                    _cardObj.transform.localPosition = defaultCardPosition;
                                }
                                else
                                {
                                    _SE.playSE("releaseCard");
                                    pawnInitializeFromObjectPool(_cardObj.cardNumber,mx);
                                    // Only the player's pawn cards count against the no-pawn win.
                                    if (_turnStatus == "Ally") UsePawnCount();
                                    _cardSlot.cardDelete(_cardObj);
                                }

                
                            }
                            else
                            {
                                // On an occupied cell the roles swap. A spell fires at mx and is
                                // spent, while a pawn card cannot be placed and returns to its
                                // slot.
                                if (_cardObj.cardType == "spell")
                                {   
                                    _SE.playSE("releaseCard");
                                    spellActivate(_cardObj.cardNumber, mx);
                                    print("SPELL ACTIVATE");
                                    _cardSlot.cardDelete(_cardObj);
                                }
                                else
                                {
                                    _cardObj.transform.localPosition = defaultCardPosition;
                                    var baigai = _cardObj.defaultScale;
                                    HOTween.To(_cardObj.transform, 0.03f, new TweenParms().Prop("localScale", baigai).Delay(0).Ease(EaseType.Linear));
                                }
                            }

                        }
                        else
                        {
                            print("== NOT requireMana ==");
                            _cardObj.transform.localPosition = defaultCardPosition;
                            var baigai = _cardObj.defaultScale;
                            HOTween.To(_cardObj.transform, 0.03f, new TweenParms().Prop("localScale", baigai).Delay(0).Ease(EaseType.Linear));
                        }

                    }
                    else
                    {

                        _cardObj.transform.localPosition = defaultCardPosition;
                        var baigai = _cardObj.defaultScale;
                        HOTween.To(_cardObj.transform, 0.03f, new TweenParms().Prop("localScale", baigai).Delay(0).Ease(EaseType.Linear));
                    }
                    // Highlights are cleared after any raycast hit, whether or not the card was
                    // played.
                    _matrixTile.removeHighLight();
                }
                else
                {
                    _cardObj.transform.localPosition = defaultCardPosition;
                    var baigai = _cardObj.defaultScale;
                    HOTween.To(_cardObj.transform, 0.03f, new TweenParms().Prop("localScale", baigai).Delay(0).Ease(EaseType.Linear));
                }
            }

            isTapOK = true;

        }
        else if (_dragObj != null)//pawnに対して
        {
            isHideCard = true;
            hideCardDetail();
            // Only a pawn whose characterType matches _turnType is settled here. For any other
            // pawn, the release only hides card detail and falls through to the reset.
            if (_turnType == _dragObj.characterType)
            {   //localPosition
                // The pawn's local position is turned into the cell under it; assigning the
                // Vector3 to a Vector2 drops z.
                Vector2 mx = _dragObj.transform.localPosition;
                Vector2 _mx = _matrixTile.PositionToMatrix(mx);
                _dragObj.gameObject.GetComponent<Rigidbody>().useGravity = true;
                _dragObj.transform.localScale = new Vector3(1, 1, 1);
                // A pawn dropped in column 1 faces right and one in column 4 faces left. Other
                // columns keep their facing.
                if (_mx.x == 1)
                {
                    _dragObj.turnDirection("right");
                }
                else if (_mx.x == 4)
                {
                    _dragObj.turnDirection("left");
                }
                var to = new Vector3();
                List<Vector2> moveRange = _dragObj.moveRangeList;
                bool moveCheck = false;
                // The drop counts as a move only if the cell is in the pawn's precomputed
                // moveRangeList.
                for (int i = 0; i < moveRange.Count; i++)
                {
                    if (moveRange[i] == _mx)
                    {
                        moveCheck = true;
                    }
                }
                // releaseRigidbody and highlight removal run before the move test, so both happen
                // whether the drop is accepted or not.
                _dragObj.releaseRigidbody();
                _matrixTile.removeHighLight();

                if (_matrixTile.checkMoveAvaiable3(_mx) && moveCheck)
                {
                    //移動可能な場所
                    if (_dragObj.is2x)
                    {

                        // A 2x pawn snaps to the centre of its block. The new 2x cell is accepted
                        // only if its straight-line distance from defaultMx2x is at most
                        // moveRange. Otherwise the pawn goes back to its default position and _mx
                        // reverts to pawnMx. Example: moveRange 1 from (1,1) allows (2,1) but not
                        // (2,2), which is about 1.41 away.
                        to = getCenterIs2x(_dragObj.transform.localPosition);
                        var arrayNumber = _matrixTile.getIs2xCenterNumber();
                        var position2xMx = _matrixTile.arrayToMatrix2x(arrayNumber);

                        if (Vector2.Distance(position2xMx, _dragObj.defaultMx2x) <= _dragObj.moveRange)
                        {
                            _dragObj.mx2x = position2xMx;
                            _dragObj.mxList = _matrixTile.get2xMatrixList2();
                        }
                        else
                        {
                            to = getCenterIs2x(_dragObj.defaultPosition);
                            _dragObj.defaultMxList = _matrixTile.get2xMatrixList2();
                            _mx = _dragObj.pawnMx;
                        }

                    }
                    else
                    {
                        //通常
                        to = _matrixTile.MatrixToPosition(_mx);
                    }
                }
                else
                {
                    //もんすたーの移動終了
                    if (_dragObj.is2x)
                    {
                        // A drop on a blocked cell, or on one outside the move range, sends the
                        // pawn back: _mx reverts to pawnMx and the target is that cell's position.
                        to = getCenterIs2x(_dragObj.defaultPosition);
                        _dragObj.defaultMxList = _matrixTile.get2xMatrixList2();
                        _mx = _dragObj.pawnMx;
                    }
                    else
                    {
                        _mx = _dragObj.pawnMx;
                        to = _matrixTile.MatrixToPosition(_mx);
                    }
                }

                // Rows get a small y nudge: +0.04 on row 1, none on row 2, -0.05 on row 3 and
                // -0.06 on row 4. Any other row is left unchanged.
                if (_mx.y == 1)
                {
                    to.y = to.y + 0.04f;
                }
                else if (_mx.y == 2)
                {
                }
                else if (_mx.y == 3)
                {
                    to.y = to.y - 0.05f;
                }
                else if (_mx.y == 4)
                {
                    to.y = to.y - 0.06f;
                }
                // The target keeps the pawn's current depth. The pawn is moved here, through
                // dropPositionRandom, only when it has a move range or its characterType is 2.
                to.z = _dragObj.transform.localPosition.z;
                 if (_dragObj.moveRange > 0 || _dragObj.characterType == 2 )
                {
                    _dragObj.transform.localPosition = dropPositionRandom(to);
                }

                // Attack range is measured from mxList[1] for a 2x pawn and from _mx otherwise.
                // This runs before attackMarkList is read below.
                if (_dragObj.is2x)
                {

                    _dragObj.setAttackRange(_dragObj.mxList[1], 0);
                }
                else
                {
                    _dragObj.setAttackRange(_mx, 0);
                }

                // An empty attackMarkList means nothing is in reach. If the unit did move, its turn
                // is then spent with no action (an AI pawn goes on with its own order). A non-empty
                // list sets this unit as attackerPawn and shows the marks.
                if (_dragObj.attackMarkList.Count > 0)
                {
                    if (_dragObj.attackMarkList.Count > 0)
                    {
                        //攻撃可能なユニットがいる場合
                        movableID = -1;
                        attackerPawn = _dragObj;
                        _dragObj.setAttackMark();
                    }
                }
                else if (moveCheck && !_dragObj.isAI)
                {
                    //移動はしたが攻撃ターゲットなし
                    _dragObj.useTurnNoAction();
                }
                // The stored default position uses depth -0.195, not the depth used for the drop.
                // The matrix type and pawnMx are written last, once _mx holds the accepted or
                // reverted cell.
                to.z = -0.195f;
                _dragObj.defaultSetPosition = to;
                _dragObj.setMyMatrixType(_dragObj.characterType,_mx);
                _dragObj.pawnMx = _mx;
            }
        }
        else
        {
            // A release with nothing dragged clears highlights and returns the last dragged pawn
            // to idle.
            _matrixTile.removeHighLight();
            if (_prevDragObj != null)
            {
                _prevDragObj.playIdle();
                _prevDragObj = null;
            }
        }


        //-------------------- 前回選択したドラッグオブジェクトを保存
        isPawnToggle = false;
        // This is the shared reset for every release: toggles, the toggle count and the tap lock
        // are reset. A pawn dragged this time becomes _prevDragObj, so the next release or
        // resumeIdle can restore its idle state.
        isCardToggle = false;
        toggleCount = 0;
        isTapOK = true;
        if (_dragObj != null)
        {
            _prevDragObj = _dragObj;
        }
        _dragObj = null;
        _cardObj = null;
        isDrag = false;

    }

    /// <summary>
    /// Maps a world position to UI coordinates for a 750 by 1334 layout centred on the screen, with
    /// z fixed at -1000. Example: with screenVector (1080, 1920), the screen centre (540, 960) maps
    /// to (0, 0, -1000), and the corner (1080, 1920) maps to (375, 667) after flooring.
    /// </summary>
    private Vector3 positionToUI(Vector3 pos)
    {
        float tatePX = 750 / screenVector.x;//750 1080
        float yokoPX = 1334 / screenVector.y;//1334 1920

        var screenPos = _camera.WorldToScreenPoint(pos);
        var pos1 = new Vector3(Mathf.FloorToInt((screenPos.x - screenVector.x / 2) * tatePX), Mathf.FloorToInt((screenPos.y - screenVector.y / 2) * yokoPX), -1000);
        print("pos1 " + screenPos);
        print("positionToUI " + pos1);
        return pos1;
    }

    /// <summary>
    /// Destroy is deferred until the end of the frame, so childCount stays steady while every
    /// reward card is removed. After that the chest dies, deleteBlackArea runs, the state returns
    /// to standby, and the banner is ended with auto-end on.
    /// </summary>
    void endChestOpen()
    {
        for (int i = 0; i < rewardCardContainer.transform.childCount; i++)
        {
            Destroy(rewardCardContainer.transform.GetChild(i).gameObject);
        }
        _chestObj.Dead();
        deleteBlackArea();
        _gameState = "standby";
        isTurnBannerAutoEnd = true;
        endBanner();
    }


    public void endMaterialScroll()
    {
        endTurnBanner2();
    }

    /// <summary>
    /// Opens a chest at cell mx and sets the chestOpen state, so the next release closes it first.
    /// The reward container becomes _nowDeck, and the previous deck is handed to cardDrawChestOpen
    /// along with the chest's UI position. Both containers move to z -820, and the reward slot gets
    /// characterType 2, slotID 2 and 10 mana.
    /// </summary>
    void chestOpen(Vector2 mx)
    {
        _gameState = "chestOpen";
        var destPos = _matrixTile.MatrixToPosition(mx);
        destPos = positionToUI(destPos);
        var _reward = rewardCardContainer.GetComponent<CardSlot>();
        var nextNowDeck = _nowDeck;
        _nowDeck = rewardCardContainer;
        rewardCardContainer.transform.localPosition = new Vector3(0, 0, -820f);
        stockCardContainer.transform.localPosition = new Vector3(0, 0, -820f);
        _reward.characterType = 2;
        _reward.slotID = 2;
        _reward._mana = 10;

        // Unity's integer Random.Range excludes its upper bound, so 3, 4 or 5 cards are drawn.
        int howmany = Random.Range(3,6);
        _reward.cardDrawChestOpen(howmany , 0, destPos, nextNowDeck);
    }

    /// <summary>
    /// Clears the stored battle reward cards in memory and in saved data, along with the
    /// resume-battle prefs.
    /// </summary>
    public void resetStockCard()
    {
        battleRewardStock = new List<int>();
        deleteResumeBattlePrefs();
        _saveData.deleteKeyName("battleRewardStock");
    }

    void releaseCard()
    {

    }

    /// <summary>
    /// Turns off the feedback UI on each pawn that getPawnList returns.
    /// </summary>
    void deleteAllFeedback()
    {
        List<PawnController> _pList = getPawnList();
        for (int i = 0; i < _pList.Count; i++)
        {
            _pList[i]._feedbackUI.disableFeedbackUI();
        }
    }


    /// <summary>
    /// Builds the attack map for one pawn. The attackable map is reset, viewMoveRange is called
    /// with false from defaultMX, and the attack area is marked from the resulting move cells. The
    /// result is then written into _evaluationMap for that pawn.
    /// </summary>
    public void allyPawnAttackMap(PawnController _p, int _targetcharacterType)
    {
        List<PawnController> pList = getPawnListOpponent(_targetcharacterType);
        _matrixTile.attackableMapInitialize();
        _p.viewMoveRange(false, _p.defaultMX);
        List<Vector2> v = _p.getMoveRangeList();
         _p.setAttackArea(v,"allyPawnAttackMap");//攻撃範囲描画
         _evaluationMap.mapWrite(_p);
    }

    /// <summary>
    /// Marks the attack area of each pawn of the given side, each from its own defaultMX move
    /// range. The risk map is written once, after every pawn is marked. Unlike allyPawnAttackMap,
    /// this does not reset the attackable map first.
    /// </summary>
    public void opponentRiskMap(int _targetcharacterType)
    {
        List<PawnController> pList = getPawnListOpponent(_targetcharacterType);

        for (int _i = 0; _i < pList.Count; _i++)
        {
            PawnController _p = pList[_i];
            _p.viewMoveRange(false, _p.defaultMX);
            List<Vector2> v = _p.getMoveRangeList();
            _p.setAttackArea(v, "opponentRiskMap");//攻撃範囲描画
        }
        _evaluationMap.writeRiskMap();
    }

    /// <summary>
    /// Returns mx itself, followed by each cell within attackRange steps in the four straight
    /// directions that is on the board and holds a pawn from _pList. Pawns beyond the first in a
    /// line are still found. Example: attackRange 2 from (2,2) tests (2,1), (2,0), (2,3), (2,4),
    /// (3,2), (4,2), (1,2) and (0,2), in that order.
    /// </summary>
    public List<Vector2> viewAttackRange(Vector2 mx, List<PawnController> _pList, int attackRange)
    {
        Vector2 checkmx = new Vector2(0, 0);
        Vector2 _mx = new Vector2(0, 0);
        List<Vector2> checkList = new List<Vector2>();
        bool isCheck = true;
        print("viewAttackRange attackRange ==---------- " + attackRange);
        print("mx " + mx);
        checkList.Add(mx);
        for (int i = 1; i <= attackRange; i++)
        {
            _mx = new Vector2(mx.x, mx.y - i);
            isCheck = true;
            if (_matrixTile.checkArrayRange(_mx))
            {
                if (isCheck)
                {
                    for (int j = 0; j < _pList.Count; j++)
                    {
                        if (_mx == _pList[j].pawnMx)
                        {
                            checkList.Add(_mx);
                        }
                    }
                }
            }
        }
        for (int i = 1; i <= attackRange; i++)
        {
            _mx = new Vector2(mx.x, mx.y + i);
            isCheck = true;
            if (_matrixTile.checkArrayRange(_mx))
            {
                if (isCheck)
                {
                    for (int j = 0; j < _pList.Count; j++)
                    {
                        if (_mx == _pList[j].pawnMx)
                        {
                            checkList.Add(_mx);
                        }

                    }
                }
            }
        }
        for (int i = 1; i <= attackRange; i++)
        {
            _mx = new Vector2(mx.x + i, mx.y);
            isCheck = true;
            if (_matrixTile.checkArrayRange(_mx))
            {
                if (isCheck)
                {
                    for (int j = 0; j < _pList.Count; j++)
                    {
                        if (_mx == _pList[j].pawnMx)
                        {
                            checkList.Add(_mx);
                        }
                    }
                }
            }
        }
        for (int i = 1; i <= attackRange; i++)
        {
            _mx = new Vector2(mx.x - i, mx.y);
            isCheck = true;
            if (_matrixTile.checkArrayRange(_mx))
            {
                if (isCheck)
                {
                    for (int j = 0; j < _pList.Count; j++)
                    {
                        if (_mx == _pList[j].pawnMx)
                        {
                            checkList.Add(_mx);
                        }
                    }
                }
            }
        }
        print("=============================");
        return checkList;
    }




    /// <summary>
    /// Gets the pawns near mx from getPawnListInRange and finds which of their cells lie on
    /// straight attack lines. Those cells are then turned back into pawns on the stage. Because
    /// viewAttackRange always puts mx in its list, the result also holds any stage pawn standing on
    /// mx itself.
    /// </summary>
    public List<PawnController> getAttackMarkList(Vector2 mx, int _range, int _attackRange)
    {
        List<PawnController> _pList = getPawnListInRange(mx, _range, 0);
        print("_pList " + _pList.Count);
        List<Vector2> targetList = viewAttackRange(mx, _pList, _attackRange);
        List<PawnController> _pAttackList = new List<PawnController>();
        if (targetList.Count > 0)
        {
            _pAttackList = getPawnFromMxList(targetList);
        }
        else
        {
            _pAttackList = null;
        }
        return _pAttackList;
    }

    /// <summary>
    /// Scans every child of _Stage for a PawnController whose pawnMx matches a listed cell. A cell
    /// listed twice adds its pawn twice.
    /// </summary>
    List<PawnController> getPawnFromMxList(List<Vector2> mxList)
    {
        List<PawnController> rlist = new List<PawnController>();

        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            PawnController pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            for (int j = 0; j < mxList.Count; j++)
            {
                if (pawn.pawnMx == mxList[j])
                {
                    rlist.Add(pawn);
                }
            }
        }
        return rlist;
    }

    /// <summary>
    /// The bolt is spawned at the target, and its tweens go to the position and scale it already
    /// has, so they act as timers. After 0.1 s boltHit plays hit effects, after 0.3 s the bolt is
    /// destroyed, and after 0.5 s fireballDamage deals 4 at mx and 3 to the other listed pawns.
    /// </summary>
    void lightningShoot(Vector2 mx, List<PawnController> pawnlist)
    {
        var destPos = _matrixTile.MatrixToPosition(mx);
        var bolt = _common.InstantObject(_resource.boltPrefab, _3DStage.transform, destPos);
        var boltScale = bolt.transform.localScale;
        // The OnComplete arguments are read back by index in the callbacks, so their order must
        // match: boltDelete reads the bolt at index 0, and boltHit reads mx and then the list.
        HOTween.To(bolt.transform, 0.3f, new TweenParms().Prop("localPosition", destPos).Delay(0).Ease(EaseType.EaseInSine).OnComplete(boltDelete, bolt));
        HOTween.To(bolt.transform, 0.1f, new TweenParms().Prop("localScale", boltScale).Delay(0).Ease(EaseType.EaseInSine).OnComplete(boltHit, mx, pawnlist, bolt));
        StartCoroutine(fireballDamage(0.5f, mx, pawnlist, 4));
    }

    /// <summary>
    /// The fireball starts 0.25 to the right of the target cell and 1.1 lower in z, is set to 0.1
    /// scale, and flies to the cell in 0.4 s, where fireballHit plays. Damage of 3 at mx and 2
    /// elsewhere lands at 0.9 s from a separate coroutine.
    /// </summary>
    void fireballShoot(Vector2 mx, List<PawnController> pawnlist)
    {
        var destPos = _matrixTile.MatrixToPosition(mx);
        Vector3 fireballDesPosition = destPos;
        destPos.x += 0.25f;
        destPos.z -= 1.1f;


        var fireball = _common.InstantObject(_resource.fireballPrefab, _3DStage.transform, destPos);
        fireball.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        HOTween.To(fireball.transform, 0.4f, new TweenParms().Prop("localPosition", fireballDesPosition).Delay(0).Ease(EaseType.EaseInSine).OnComplete(fireballHit, mx, pawnlist, fireball));
        StartCoroutine(fireballDamage(0.9f, mx, pawnlist, 3));
    }

    /// <summary>
    /// Only a pawn that is not yet frozen gets a bolt. The bolt is kept in that pawn's
    /// freezeboltContainer, and 0.9 s later freezeHit runs.
    /// </summary>
    void freezeboltShoot(PawnController _p, List<PawnController> pawnlist)
    {
        Vector2 mx = _p.pawnMx;
        var destPos = _matrixTile.MatrixToPosition(mx);
        Vector3 destiPos = destPos;
        print("destiPos " + destiPos);
        destPos.z -= 1.1f;
        if (_p.isFreeze == false) {
            GameObject freezebolt = _common.InstantObject(_resource.freezeboltPrefab2, _3DStage.transform, destPos);
            _p.freezeboltContainer = freezebolt;
            StartCoroutine(freezeHit(0.9f, mx, pawnlist, 0, freezebolt));
        }
    }

    /// <summary>
    /// After the delay both particle systems are paused, which needs a child named freezeBolt with
    /// a ParticleSystem on the bolt. Every listed pawn not on the current turn's side is then
    /// stunned.
    /// </summary>
    IEnumerator freezeHit(float _time, Vector2 mx, List<PawnController> pawnList, int _damage, GameObject _bolt)
    {
        yield return new WaitForSeconds(_time);
        var freezepaticle = _bolt.GetComponent<ParticleSystem>();
        var shardpaticle = _bolt.transform.Find("freezeBolt").GetComponent<ParticleSystem>();
        freezepaticle.Pause();
        shardpaticle.Pause();
        for (int i = 0; i < pawnList.Count; i++)
        {
            if (_turnType != pawnList[i].characterType)
            {
                pawnList[i].stan(true);
            }
        }
    }

    /// <summary>
    /// After the delay, each listed pawn not on the current turn's side takes _damage if it stands
    /// on mx and one less otherwise. Example: with _damage 3, the target cell takes 3 and a
    /// neighbour takes 2.
    /// </summary>
    IEnumerator fireballDamage(float _time, Vector2 mx, List<PawnController> pawnList, int _damage)
    {
        yield return new WaitForSeconds(_time);
        int damage = _damage;
        for (int i = 0; i < pawnList.Count; i++)
        {
            if (_turnType != pawnList[i].characterType)
            {
                if (pawnList[i].pawnMx == mx)
                {
                    pawnList[i].Damaged(damage, new Vector3(0, 0, 0), "magic",null);
                }
                else
                {
                    pawnList[i].Damaged(damage - 1, new Vector3(0, 0, 0), "magic",null);
                }
            }
        }
    }

    /// <summary>
    /// Tween callback whose parms hold mx, the pawn list and the fireball, in that order. Every
    /// listed pawn not on the current side plays its fireball hit; then the fireball is destroyed
    /// and ShakePosition is called with 5.
    /// </summary>
    void fireballHit(TweenEvent _data)
    {

        Vector2 mx = (Vector2)_data.parms[0];
        List<PawnController> pawnList = _data.parms[1] as List<PawnController>;
        _SE.playSE("explosion");
        var fireball = _data.parms[2] as GameObject;

        for (int i = 0; i < pawnList.Count; i++)
        {
            if (_turnType != pawnList[i].characterType)
            {
                if (pawnList[i].pawnMx == mx)
                {
                    pawnList[i].fireballHit();
                }
                else
                {
                    pawnList[i].fireballHit();
                }
            }
        }
        Destroy(fireball);
        ShakePosition(5);
    }

    void boltDelete(TweenEvent _data)
    {
        var bolt = _data.parms[0] as GameObject;
        Destroy(bolt);
    }

    /// <summary>
    /// parms hold mx and the pawn list. Each listed pawn not on the current side gets a lightning
    /// hit effect at 0.1 scale at its local position, and then ShakePosition is called with 4.
    /// </summary>
    void boltHit(TweenEvent _data)
    {
        Vector2 mx = (Vector2)_data.parms[0];
        List<PawnController> pawnList = _data.parms[1] as List<PawnController>;

        _SE.playSE("explosion");

        for (int i = 0; i < pawnList.Count; i++)
        {
            if (_turnType != pawnList[i].characterType)
            {
                if (pawnList[i].pawnMx == mx)
                {
                    var hitEffect = _common.InstantObject(_resource.lightningHitPrefab, _3DStage.transform, pawnList[i].transform.localPosition);
                    hitEffect.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                }
                else
                {
                    var hitEffect = _common.InstantObject(_resource.lightningHitPrefab, _3DStage.transform, pawnList[i].transform.localPosition);
                    hitEffect.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                }
            }
        }
        ShakePosition(4);
    }

    /// <summary>
    /// Spawns the fireball hit prefab at pos under the 3D stage, at 0.1 scale.
    /// </summary>
    void flameHit(Vector3 pos)
    {
        print("----- flameHit -------");
        var hitEffect = _common.InstantObject(_resource.fireballHitPrefab, _3DStage.transform, pos);
        hitEffect.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
    }
    /// <summary>
    /// Spawns the lightning hit prefab at pos under the 3D stage, at 0.1 scale.
    /// </summary>
    void lightningHit(Vector3 pos)
    {
        print("----- flameHit -------");
        var hitEffect = _common.InstantObject(_resource.lightningHitPrefab, _3DStage.transform, pos);
        hitEffect.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
    }



}
