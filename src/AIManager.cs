/*
 * Runs one computer-controlled side's turn. OnStart (or StartTurnWithMaster after nextMaster)
 * calls pawnOrder, which resets the side's pawns, picks a random card budget and starts the order
 * loop. order lets the first eligible pawn act; once none can, it calls selectPlayCard until the
 * budget or enemy limit stops it, and then ends the turn through endBanner. A card play simulates
 * a tap on the card, tweens it onto the best-scored free tile next to the listed pawns, releases
 * it there and calls order again through nextOrder. Start must have run first, because every step
 * uses the scene objects it finds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class AIManager : MonoBehaviour {

    /// <summary>
    /// Pawns on Stage whose characterType equals this value are reset in pawnOrder, and the value
    /// is passed to getPawnListOpponent to get the pawns that order and the card code work on.
    /// </summary>
    public int characterType;
    public bool isAI;
    /// <summary>
    /// Caps cards per turn in the mana branch of selectPlayCard; beginner mode forces it to 1 when
    /// a card is selected.
    /// </summary>
    public int playCardNumMax = 3;

	CardSlot _cardSlotScript;
    RockManager _gameManager;
	Transform _Stage;
	List<PawnController> pawnList;
	RockTileMatrix _MatrixTile;
	Common _common;
	/// <summary>
	/// Sum of actionCountMax over this side's pawns, rebuilt in pawnOrder.
	/// </summary>
	int orderCount;
	int orderNow;
	Camera _camera;
	EvaluationMap _evaluationMap;
	Vector2 tapPosition;
	List<int> randomList;
	int randomInt;
	/// <summary>
	/// How many more times order may call selectPlayCard this turn; drawn in pawnOrder and
	/// decremented before each call.
	/// </summary>
	int randomPlayCards;
	int playCardCount;

	/// <summary>
	/// Stops a second EndTurnWithAI from being started once the turn has been ended.
	/// </summary>
	bool isEndTurn;

    public int playCardNum;

	/// <summary>
	/// Looks up the shared scene objects by name; every other method depends on these references.
	/// </summary>
	void Start () {
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _MatrixTile = GameObject.Find("TileManager").GetComponent<RockTileMatrix>();
		_cardSlotScript = this.gameObject.GetComponent<CardSlot>();
		_Stage = GameObject.Find("Stage").transform;
		_common = GameObject.Find("Common").GetComponent<Common>();
		_evaluationMap = GameObject.Find("evaluationMap").GetComponent<EvaluationMap>();
		_camera = GameObject.Find("Camera3D").GetComponent<Camera>();

	}

	public void OnStart(){
		Debug.Log("On Start");
        // A pending master is handled first, and pawn setup waits 0.5s after nextMaster.
        if (_gameManager.isNextMasterComing) {
            _gameManager.nextMaster();

            StartCoroutine(StartTurnWithMaster(0.5f));
        } else {
            pawnOrder();
        }
	}

    IEnumerator StartTurnWithMaster(float time) {
        yield return new WaitForSeconds(time);

        pawnOrder();
    }

	void pawnOrder() {
        playCardNum = 0;
		isEndTurn = false;
		orderCount = 0;

        // Random.Range with int bounds excludes the upper bound, so the index is 0 to 8: 2 cards
        // with chance 6/9, 3 with chance 3/9.
        randomList = new List<int>{ 2, 2, 2, 2, 2, 2,3,3,3};
		randomInt= Random.Range(0,randomList.Count);
		randomPlayCards = randomList[randomInt];

        pawnList = new List<PawnController>();

        for (int i = 0; i < _Stage.childCount; i++) {
            Transform _pawn = _Stage.GetChild(i);
            PawnController _pcScript = _pawn.GetComponent<PawnController>();
            // Only matching pawns get their actions refilled and are collected, but setAttackPower
            // runs on every pawn on the stage.
            if (_pcScript.characterType == characterType) {
			
                AIController _aiScript = _pawn.GetComponent<AIController>();
                _aiScript.actionCount = _aiScript.actionCountMax;
                orderCount += _aiScript.actionCountMax;
                _aiScript.moveCount = 1;
                _aiScript.setAIM(this.gameObject);

                pawnList.Add(_pcScript);
            }
            _pcScript.setAttackPower();
        }

        orderNow = 0;

        // Ascending attackPower: pawns with 3 and 5 sort as 3 then 5.
        pawnList.Sort(delegate(PawnController mca1, PawnController mca2) {
            return mca1.attackPower - mca2.attackPower; });
        
        StartCoroutine(StartTurnWithAI(0.5f));

	}

	public void pawnListRemove(GameObject _g){
		PawnController _p = _g.GetComponent<PawnController>();
		pawnList.Remove(_p);
	}

    IEnumerator StartTurnWithAI(float time) {
        yield return new WaitForSeconds(time);

        order(0);
    }

	/// <summary>
	/// A non-negative actionCountLeft is added to orderNow; negative values skip that. The method
	/// then scans the pawns in ascending attack power and lets the first usable one act.
	/// </summary>
	public void order(int actionCountLeft){
		if (actionCountLeft >= 0) {
			orderNow += actionCountLeft;
		} 
        List<PawnController> pList = _gameManager.getPawnListOpponent(characterType);
		pList.Sort(delegate(PawnController mca1, PawnController mca2) {
			return mca1.attackPower - mca2.attackPower; });
		int _listCount = pList.Count;
		int _listCountCount =0;
		bool _endTurn = false;

		// Acts only in "standby", before game over or battle end, and with at least one pawn
		// listed; otherwise _endTurn stays false and nothing follows.
		if (_gameManager._gameState == "standby" && !_gameManager.isGameOver && !_gameManager.battleEnd && pList.Count > 0) {
			for (int i = 0; i < pList.Count; i++) {
				AIController _aiScript = pList[i].gameObject.GetComponent<AIController>();
				if (_aiScript.actionCount > 0 && ! pList [i].isStan) {
					if (pList [i].attackRange > 0 || pList [i].moveRange > 0) {
						pList [i].checkMoveMXaround (pList [i].pawnMx, false);
						pList [i].checkEvalutionMap ();
						orderNow++;
						break;
					}
				} else if (_aiScript.actionCount > 0 && pList [i].isStan) {
					if (pList [i].attackRange > 0 || pList [i].moveRange > 0) {
						orderNow++;
						_aiScript.actionCount--;
						order (0);
						break;
					}
				}
				// Not reached when a pawn acts, because of break, so the count equals _listCount
				// only when every pawn was passed over.
				_listCountCount++;



			}
			if (_listCountCount >= _listCount) {
				_endTurn = true;
			}

		}
            
		if (_endTurn) {
            int _enemyCount = _gameManager.checkAllyCount(3);
            Debug.Log("_enemyCount == >>> " + _enemyCount.ToString());
            Debug.Log("====================");

			// Cards are played only while budget remains and checkAllyCount(3) is below 4;
			// otherwise the turn ends after 0.6s.
			if(randomPlayCards > 0 && _enemyCount < 4) {

				randomPlayCards--;
				selectPlayCard();
			} else {
				if(!isEndTurn)
				StartCoroutine(EndTurnWithAI(0.6f));
				isEndTurn = true;
			}
		}

	}

    IEnumerator EndTurnWithAI(float time) {
        yield return new WaitForSeconds(time);

        _gameManager.endBanner();
    }

	/// <summary>
	/// Each branch ends in break, so only the first child of the card slot is examined per call.
	/// </summary>
	void selectPlayCard(){
		int _stockCount = _cardSlotScript.checkCardStock();
        List<PawnController> pList = _gameManager.getPawnListOpponent(characterType);

        if (_gameManager.isBeginnerMode) {
            playCardNumMax = 1;
        }

        Debug.Log("playCardNum ==========++++++++++++++ " + playCardNum.ToString());

        if (_stockCount > 0 && ! _gameManager.isGameOver) {
			
            for (int i = 0; i < _cardSlotScript.transform.childCount; i++) {
                Card _cardScript = _cardSlotScript.transform.GetChild(i).GetComponent<Card>();

                // && binds tighter than ||: (playCardNum below cap and requireMana within mana) or
                // (cardMode "continue" and (requireMana at least 0 or fewer than 4 pawns)).
                if (playCardNum < playCardNumMax && _cardScript.requireMana <= _cardSlotScript._mana ||
                    _gameManager.cardMode == "continue" && (0 <= _cardScript.requireMana || pList.Count < 4 )) { 
					
					// The card's local position becomes a screen point by adding half the screen
					// size, which the manager then treats as a tap.
					tapPosition = positionToScreen (_cardScript.transform.localPosition);
                    Debug.Log("card pos " + tapPosition);

					_gameManager.tapPosition(tapPosition);
                    playCardNum++;
					StartCoroutine(moveCardWithAI(0.4f));
					break;
				} else {
                    Debug.Log("selectPlayCard order1 ");
           
					// With a single child, order resumes after 0.1s if the cap is reached,
					// otherwise after 1.0s; with more children it resumes at once.
					if(i ==  _cardSlotScript.transform.childCount -1){
                        if (playCardNum >= playCardNumMax) {
                            StartCoroutine(nextOrder(0.1f));
                        }else{
                            StartCoroutine(nextOrder(1.0f));
                        }

					}else{
						order(0);
					}
					break;
				}
			}
		} else {
            // No stock or game over: back to order, where the budget keeps shrinking until the
            // turn ends.
            Debug.Log("selectPlayCard order2 ");
            order(0);
		}
	}

	/// <summary>
	/// Inverse of positionToScreen: world to screen pixels, minus half the screen size, rounded
	/// down.
	/// </summary>
	Vector3 positionToUI(Vector3 pos)
	{
		// カメラから見たオブジェクトの位置を画面座標で
		Vector3 referencePixels = _camera.WorldToScreenPoint (pos);

		// 画面上の位置をUGUI固有の位置に直す
		return new Vector3(
			Mathf.FloorToInt(referencePixels.x - _gameManager.screenVector.x / 2.0f),
			Mathf.FloorToInt(referencePixels.y - _gameManager.screenVector.y / 2.0f), -1000);
	}

	/// <summary>
	/// Before aiming, each leader writes masterDefensePoint into the defense map for every tile
	/// around it, at matrixToArray minus one.
	/// </summary>
	IEnumerator moveCardWithAI(float time) {

        List<PawnController> pList = _gameManager.getPawnListOpponent(characterType);

        for (int i = 0; i < pList.Count; i++) { 
			PawnController mc = pList [i];
			if (mc.isLeader) {
				List<Vector2> _mxList = mc.checkMxAround (mc.pawnMx);
				for (int m = 0; m < _mxList.Count; m++) {
						int _index = _MatrixTile.matrixToArray (_mxList [m]) - 1;
						mc.defenseMapWrite (_index, mc.masterDefensePoint);
				}
				mc.writeMasterDefenseMap ();
			}
		}

		// The target tile is chosen before the 0.4s wait.
		Vector2 mx = getHighlightMX (pList);
		Debug.Log("mx " + mx);
		Vector3 pos = _MatrixTile.MatrixToPosition(mx);
        Debug.Log("moveCardWithAI pos " + pos);
		yield return new WaitForSeconds(time);

		// With no card object held by the manager, nothing further is scheduled from here.
		if (_gameManager._cardObj != null) {
			
			// (0,0) is what getHighlightMX returns for an empty pawn list; the card is then
			// released at its own tap point and order resumes.
			if (mx == new Vector2 (0, 0)) {
				_gameManager.releasePosition (tapPosition);
                StartCoroutine(nextOrder(0.1f));
			} else {

				Transform _card = _gameManager._cardObj.transform;

				Vector3 referencePixels = _camera.WorldToScreenPoint (pos);

				Vector3 toPos = positionToUI(pos);
				// The card keeps its own depth and is only tweened in x and y.
				toPos.z = _card.localPosition.z;
				_card.localPosition = new Vector3 (_card.localPosition.x, _card.localPosition.y, toPos.z);

                // On completion moveCardEnd receives the target tile and its screen point.
                HOTween.To(_card, 0.3f,
					new TweenParms().Prop("localPosition", toPos).
                               Ease(EaseType.EaseOutCubic)
					.OnComplete(moveCardEnd,new object[]{mx, referencePixels}));

			}
		}

    }

    void moveCardEnd(TweenEvent data) {
        Debug.Log("--- moveCardEnd ---");
        object[] parms = (object[])data.parms;
        // Only the screen point, parms[1], is used.
        Vector3 _pos = (Vector3)parms[1];
        Debug.Log("moveCardEnd " + _pos);

        StartCoroutine(moveEndCardWithAI(0.0f, _pos));
    }

    IEnumerator moveEndCardWithAI(float time, Vector3 pos) {
        yield return new WaitForSeconds(time);

        _gameManager.releasePosition(pos);

        if (_gameManager.isGameOver) {} else {
            StartCoroutine(nextOrder(1.0f));
        }
    }

    IEnumerator nextOrder(float time) {
        yield return new WaitForSeconds(time);

        Debug.Log("nextOrder order ");
        order(0);
    }

	/// <summary>
	/// Gathers the four orthogonal neighbours of each pawn that are in range and where
	/// matrixToArrayContain returns 0, without duplicates. getHighestScore runs on the list after
	/// each pawn, and the last result is returned.
	/// </summary>
	Vector2 getHighlightMX(List<PawnController> _plist){
		Vector2 _mx = new Vector2 (0, 0);
		List<Vector2> _mxList = new List<Vector2> ();
		for (int i = 0; i < _plist.Count; i++) {
			PawnController _p = _plist [i];

			Vector2 _mxNow = new Vector2(0,0);

			//抜けているマスを調べる
			_mxNow = new Vector2 (_p.pawnMx.x, _p.pawnMx.y - 1);
			// While the list is empty the four new neighbours are distinct, so no Contains check
			// is needed.
			if (_mxList.Count < 1) {
				if(_MatrixTile.checkArrayRange(_mxNow) && _MatrixTile.matrixToArrayContain(_mxNow) == 0 ){
					_mxList.Add (_mxNow);
				}
				_mxNow = new Vector2(_p.pawnMx.x,_p.pawnMx.y + 1);
				if(_MatrixTile.checkArrayRange(_mxNow) && _MatrixTile.matrixToArrayContain(_mxNow) == 0 ){
					_mxList.Add (_mxNow);
				}
				_mxNow = new Vector2(_p.pawnMx.x -1,_p.pawnMx.y);
				if(_MatrixTile.checkArrayRange(_mxNow) && _MatrixTile.matrixToArrayContain(_mxNow) == 0 ){
					_mxList.Add (_mxNow);
				}
				_mxNow = new Vector2(_p.pawnMx.x + 1, _p.pawnMx.y);
				if(_MatrixTile.checkArrayRange(_mxNow) && _MatrixTile.matrixToArrayContain(_mxNow) == 0 ){
					_mxList.Add (_mxNow);
				}
			} else {
				if (!_mxList.Contains (_mxNow)) {
					if(_MatrixTile.checkArrayRange(_mxNow) && _MatrixTile.matrixToArrayContain(_mxNow) == 0 ){
						_mxList.Add (_mxNow);
					}
				}
				_mxNow = new Vector2 (_p.pawnMx.x, _p.pawnMx.y + 1);
				if (!_mxList.Contains (_mxNow)) {
					if(_MatrixTile.checkArrayRange(_mxNow) && _MatrixTile.matrixToArrayContain(_mxNow) == 0 ){
						_mxList.Add (_mxNow);
					}
				}
				_mxNow = new Vector2 (_p.pawnMx.x - 1, _p.pawnMx.y);
				if (!_mxList.Contains (_mxNow)) {
					if(_MatrixTile.checkArrayRange(_mxNow) && _MatrixTile.matrixToArrayContain(_mxNow) == 0 ){
						_mxList.Add (_mxNow);
					}
				}
				_mxNow = new Vector2 (_p.pawnMx.x + 1, _p.pawnMx.y);
				if (!_mxList.Contains (_mxNow)) {
					if(_MatrixTile.checkArrayRange(_mxNow) && _MatrixTile.matrixToArrayContain(_mxNow) == 0 ){
						_mxList.Add (_mxNow);
					}
				}
			}
            _mx = _evaluationMap.getHighestScore(_mxList);

		}
        return _mx;
	}

	/// <summary>
	/// Local position plus half the screen, floored: on 1080x1920, (-100,-800) gives (440,160).
	/// </summary>
	public Vector2 positionToScreen(Vector3 pos) {
		int _posMxX = Mathf.FloorToInt((pos.x + _gameManager.screenVector.x / 2.0f));
		int _posMxY = Mathf.FloorToInt((pos.y + _gameManager.screenVector.y / 2.0f));
		return new Vector2(_posMxX,_posMxY);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
