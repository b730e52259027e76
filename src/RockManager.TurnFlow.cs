/*
 * Runs the turn cycle of a battle and the timed UI sequences around it. endTurn flips _turnStatus
 * between "Ally" and "Enemy", swaps _nowDeck and _opponentDeck, and draws cards according to
 * cardMode and manaMode. On even turn counts it starts pawnAllActivePhase through endTurnBanner2;
 * that refreshes every pawn on _Stage, and checkEndTurn then either returns _gameState to
 * "standby" or starts the AI once the staggered buff effects have had time to play. _gameState is
 * set to "busy" while a transition runs, and the banner flags isTurnBannerAutoEnd and
 * isTurnBannerManualEnd are shared by the end-turn button handlers. Many steps are chained with
 * Invoke or StartCoroutine by method name, so renaming those methods breaks the chain without a
 * compile error.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using DG.Tweening;
using TMPro;

public partial class RockManager : MonoBehaviour 
{

	/// <summary>
	/// Victory sequence: kills _lastMasterPawn, picks the first master pawn from
	/// getPawnListOpponent(2) as the winner and moves the camera container toward it. The move
	/// starts after 1.0s and runs 0.3s, so WinPoseMsater at 1.2s fires while the camera is still
	/// arriving. If no master is found, _pos stays zero, the camera heads to (0, 0.385, 0) and
	/// _winMasterPawn keeps its previous value.
	/// </summary>
	private	void MiyamotoDestroy(){
		print("MiyamotoDestroy");
		_lastMasterPawn.DeadFromGameManager();
		GameObject.Find("empty").transform.DOShakePosition(0.4f, 0.1f, 30, 90f, false, false);

		List<PawnController> pawnList = getPawnListOpponent(2);
		Vector3 _pos = Vector3.zero;

		for(var i = 0; i < pawnList.Count; i++) {
			PawnController _pawn = pawnList[i];
			if(_pawn.isMaster) {
				_winMasterPawn = _pawn;

				_pos = _pawn.transform.position ;

				_winMasterPawn.moveTrue();
				break;
			}
		}
		GameObject con	= GameObject.Find("CameraContainer");
		_pos.y			+= 0.385f;
		con.transform.DOMove(_pos, 0.3f, false).SetEase(Ease.InSine).SetDelay(1.0f);

		Invoke("WinPoseMsater", 1.2f);
	}


	/// <summary>
	/// Timings are relative to this call: the leaf effect starts 2.2s after MiyamotoDestroy and
	/// BlackOut starts 3.2s after it.
	/// </summary>
	void WinPoseMsater () {
		_winMasterPawn.WinPose();

		Invoke("clearLeaf", 1.0f);
		Invoke("BlackOut", 2.0f);
	}

	void clearLeaf () {
		_leafEnd.gameObject.SetActiveRecursively(true);
		_leafEnd.Emit(1);
	}

	void BlackOut () {

		// Grants 5000 coins through popCoinUI, then dims the screen behind the clear text.
		popCoinUI(5000, true);
		_rewardBackground.gameObject.SetActive( true );


		// The zero-length fade snaps alpha to 0, so the following 1s fade always starts from
		// transparent.
		_rewardBackground.DOFade(0.0f, 0.0f);
		_rewardBackground.DOFade(0.8f, 1.0f);
		Invoke("ClearButtonAppear", 3.0f);
		_game_clear_text.gameObject.SetActive(true);

		// Stores the label's text, blanks it and types it back over 2s after a 1s delay, so typing
		// ends at 3s, when ClearButtonAppear runs.
		string _text = _game_clear_text.text;
		_game_clear_text.text = "";
		_game_clear_text.DOText(_text, 2.0f).SetDelay(1.0f);
	}

	void ClearButtonAppear () {

		_clear_back_button.SetActive(true);
		_clear_back_button.GetComponent<ClearBackButton>().StartIn();
	}



	/// <summary>
	/// After the delay it dims the screen and drops the stock card container to y = -424. Only
	/// while the game is not over and fewer than 8 battles have been fought does it reopen play for
	/// the ally and draw 3 reward cards from the pool that matches gameBattleCount.
	/// </summary>
	IEnumerator waitAndBlackArea (float time, string str) {
		yield return new WaitForSeconds( time );
		_rewardBackground.gameObject.SetActive( true );


		_rewardBackground.DOFade(0.0f, 0.0f);
		_rewardBackground.DOFade(0.8f, 1.0f);
		Vector3 st = _stockCardsContainer.anchoredPosition;
		st.y = -424.0f;
		_stockCardsContainer.anchoredPosition = st;
		_rewardText.gameObject.SetActive(true);
		_rewardText.font = _localize.GetFont("subTitle");

		print("gameBattleCount *********** " + gameBattleCount);

		if( isEnd == false && gameBattleCount < 8 ) {
		_gameState = "standby";
		
		_turnStatus = "Ally";
		if( battleRewardStock.Count > 0 ){
			ShowStockCards();
		}

		
		CardSlot rewardSlot = rewardCardContainer.GetComponent<CardSlot>();
		// Reward cards now count as the active deck, so later code that reads _nowDeck, such as
		// manaSupply, acts on the reward slot.
		_nowDeck = rewardCardContainer;

		rewardSlot.setCardFont();

		print("gameBattleCount == " + gameBattleCount);
		_rewardCardManager.PickStockDeckByGrade( gameBattleCount );
		_rewardCardManager.RewardDrawCard(3, 0, false, "reward");
		}
	}

	//restart発動
	public void showRestartWarning(){
		_restartWarning.gameObject.SetActive(true);
		_restartWarning.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		// Killing pending tweens first lets repeated calls restart the bounce-in and push back the
		// delayed shrink. Otherwise an earlier shrink could hide the new warning.
		_restartWarning.DOKill();
		_restartWarning.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f).SetEase(Ease.OutBounce);
		_restartWarning.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.2f).SetDelay(3.0f).SetEase(Ease.InBack).OnComplete(() => {_restartWarning.gameObject.SetActive(false); });
	}

	public void showPawnCountWarning(){
		_pawnCountWarning.gameObject.SetActive(true);
		_pawnCountWarning.DOKill();
		// The shake and the 3s auto-hide run together; hiddenPawnCountWarning is called by name
		// through Invoke.
		_pawnCountWarning.transform.DOShakePosition(0.3f, 20f, 30, 90, false, false);
		Invoke("hiddenPawnCountWarning", 3.0f);
		
	}

	public int GetCoin(){
		return coinCount;
		
	}

	/// <summary>
	/// Always grants a fixed 10000 coins, regardless of game state.
	/// </summary>
	public void AddCoin(){
		popCoinUI(10000, true);
		return;
	}

	void hiddenPawnCountWarning(){
		_pawnCountWarning.gameObject.SetActive(false);
	}


	public int checkAllyCount(int _type){
		// Counts the pawns getPawnListOpponent returns for the given type.
		return getPawnListOpponent(_type).Count;
	}

	 public void enemyTurn() {
	}


	IEnumerator WaitAndPullExit(float time) {
		yield return new WaitForSeconds( time );
		_gameState = "standby";
		_menu.pullExitMenu(-0.3f);
	}


	IEnumerator WaitAndDraw(float time) {
		yield return new WaitForSeconds( time );
	}

	//全てのピースの動作が終了した時に
	public void endAttack(){
		enemyTurn();
	}

	public void turnBannerAutoEnd(){
		print("_turnStatus endTurnButtonEnd ######## " + _turnStatus);
		print("isTurnBannerAutoEnd " + isTurnBannerAutoEnd);
		// In "Enemy" status, a pending auto end is cancelled with endBannerCancel2 and cleared. In
		// "Ally" status, the auto flag closes the banner; without it, the request is recorded as a
		// manual end.
		_endBannerText.text = opponentsTurnText;

		if( _turnStatus == "Enemy" ) {
			if(isTurnBannerAutoEnd) {

				_endTurnBanner.endBannerCancel2();
				isTurnBannerAutoEnd = false;
			}
			
		}else{
			if(isTurnBannerAutoEnd) {
				_endTurnBanner.endBannerEnd();
				return;
			} else {
				isTurnBannerManualEnd = true;
			}
		}		
	}


public void PlayTurnEndSE() {
	_SE2.playSE("click1");
}
//endTurn the button!
	public void endTurnButtonEnd() {
		print("_turnStatus endTurnButtonEnd ######## " + _turnStatus);
		// Does nothing during the enemy's turn; the banner closes only on the player's side.
		if( _turnStatus == "Enemy" ) {
		}else{
			_endTurnBanner.endBannerEnd();
			_endBannerText.text = opponentsTurnText;
		}
		
	}
//endTurn the button!

	public void endTurnButtonCancel() {
		// Both flags are cleared whatever the status, so a cancel drops any pending end request.
		isTurnBannerAutoEnd = false;
		isTurnBannerManualEnd = false;
		print("_turnStatus endTurnButtonCancel######## " + _turnStatus);
		if( _turnStatus == "Enemy" ) {
		}else{
			
			_endTurnBanner.endBannerCancel();
		}		
	}
//endTurn the button!
	public void endTurnButton(UILabel _label) {
		// The label argument is ignored; everything goes through endBanner.
		endBanner();
	}

//endTurn the button!
	public void endBanner() {
		print(" === END BANNER === ");

		// endBanner sets the auto flag only in "Enemy" status, so turnBannerAutoEnd then takes its
		// Enemy branch and cancels straight away.
		if( _turnStatus == "Enemy" ) {
			isTurnBannerAutoEnd = true;

			turnBannerAutoEnd();
		}

		
	}



	private void changeBannerColor () {
		// Every UISprite under _endBanner is reset to opaque white; the cast in the loop holds
		// because only UISprite components are fetched.
		Component[] _comps = _endBanner.GetComponentsInChildren(typeof(UISprite));

		foreach(UISprite _comp in _comps) {
		    _comp.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		}

	}


	//turn終了SEがなったら音楽上げる
	private void endturnJingle() {
		// Runs when a deck slide finishes and raises BGM back to 0.5 after endTurn lowered it to
		// 0.2 at the end of an enemy turn.
		_BGM.setVolume(0.5f);
	}



//終了ボタンのターンエンドとターン終了時に呼び出される共通のやつここに記述
	public void endTurn() {

		print("==== endTurn ====");
		print("================");
		print("================");
		print("_gameState " + _gameState);

		// Banner flags from the previous turn are cleared so they cannot end the new turn.
		isTurnBannerAutoEnd = false;
		isTurnBannerManualEnd = false;

		if( _turnStatus == "Enemy" ) {
			_BGM.setVolume(0.2f);
			_SE2.playSE("turnEnd");
		}

		// Stays "busy" until checkEndTurn, delayAIstart or endTurnBanner sets "standby".
		_gameState = "busy";

		// turnCount is incremented before its parity is checked, so the parity tests below use the
		// new count.
		turnCount++;
		print("_turnStatus " + _turnStatus);

		_tutorial.gameObject.SetActive(false);

		_prevDragObj = null;



		CardSlot cs01 = _nowDeck.GetComponent<CardSlot>();

		bool addMana	= manaMode == "Increase";

		// Ally to Enemy: the enemy deck becomes current, target marks are removed, the ally
		// container is lowered and the menu hidden while the enemy deck slides to the origin.
		if( _turnStatus == "Ally" ) {
			_turnStatus		= "Enemy";

			_turnType		= _ENEMY;//敵
			_opponentTurnType = _HERO;

			_nowDeck		= _cardContainer2;
			_opponentDeck	= _cardContainer;
			
			// The player's marks end with the player's turn, so the enemy's pawns act as themselves.
			deleteTargetmark();
			_cardManagerAlly.downContainer();
			_menuButton.gameObject.SetActive(false);

			HOTween.To(_nowDeck.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutSine).OnComplete(endturnJingle));
		} else {
			// Enemy to Ally: tutorial checks run, with extra ones when turnCount reaches 4 and 6,
			// and the enemy deck slides back up to y = 260.
			_turnStatus		= "Ally";

			_turnType		= _HERO;//味方
			_opponentTurnType = _ENEMY;

			_nowDeck = _cardContainer;
			_opponentDeck = _cardContainer2;

			print("turnCount " + turnCount);

			CheckTutorial("isFirstCardTake"); //ターン終了時にチェック

			if(turnCount == 4) {
				CheckTutorial("isFirstPawnGrab"); //ターン終了時にチェック
			} else if(turnCount == 6) {
				CheckTutorial("isFirstClearTutorial"); //ターン終了時にチェック
			}

			resumeIdle();
			_menuButton.gameObject.SetActive(true);
			HOTween.To(_opponentDeck.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(0, 260.0f, 0)).Ease(EaseType.EaseOutSine).OnComplete(endturnJingle));
		}


		float _turn		= turnCount;

		// supplyTurn = ceil(turn / 2) + turn / 8 with integer division. For turnCount 9 that is 5
		// + 1 = 6.
		int supplyTurn = Mathf.CeilToInt(_turn / 2.0f);
		CardSlot cs = _nowDeck.GetComponent<CardSlot>();
		int _drawCount	= cs.getDrawCount();

		print("_turn " + _turn);
		print("supplyMana " + supplyMana);


		supplyTurn	+= (Mathf.FloorToInt(_turn)/8);

		// _manaTurnCount cycles through 1..3: it is incremented on even turns and reset to 1 once
		// it reaches 4, before changeTime reads it on odd turns.
		if( _manaTurnCount >= 4 ) _manaTurnCount = 1;
		if(_turn % 2 != 0) {
			int _n = supplyTurn % supplyTurnCount;

			if(cardMode == "session") {
				changeTime(_manaTurnCount);//カード引く前にチェンジ。
			}
		}

		// Raised only on hero turns while at or below limitMana, so it can end one above
		// limitMana.
		if( supplyLevel <= limitMana && _turnType == _HERO) {
			supplyLevel++;
		}

		// Hero turns draw 2 cards through _cardManagerAlly and enemy turns 2 through the current
		// CardSlot. In "session" mode with "3turn" mana, turnCount 2 instead calls
		// setAllyInterface, which draws 3.
		if(cardMode == "session") {
			if(manaMode == "3turn") {
				if( _turn == 2.0f ) {
					setAllyInterface();
				} else if(_turnType == _HERO) {
					_cardManagerAlly.DrawCard(2, 0, false);
				} else {
					cs.cardDraw(2, 0, false);
				}
			} else {
				if( _turnType == _HERO ) {
					_cardManagerAlly.DrawCard(2, 0, false);
				}else {
					cs.cardDraw(2, 0, false);
				}				
			}

		} else if (cardMode == "continue") {
			if( _turnType == _HERO ) {
				_cardManagerAlly.DrawCard(2, 0, false);
			}else {
				cs.cardDraw(2, 0, false);
			}			
		}


		// Only even turns advance _manaTurnCount, schedule the pawn refresh through
		// endTurnBanner2, re-enable the end button and close the turn cover.
		if( _turn % 2 ==  0){
			print("gu suu");

			_manaTurnCount++;
			endTurnBanner2();

			_turnEndButton.OnActive();
			_turnCover.Close();
		} else {
			print("kiiii suu");
		}


		// Used cards go back to their decks for both the current slot and the ally manager on
		// every turn end.
		cs.usedDeckToCardDeck();
		_cardManagerAlly.usedDeckToCardDeck();
	}

	//スクリーン座標に変える（中央に表示するため）

	public Vector2 positionToScreen(Vector3 pos) {
		// Shifts a centred position to a corner origin. With screenVector 1920×1080, (0, 0)
		// becomes (960, 540); results are floored to whole pixels.
		int x = Mathf.FloorToInt(pos.x + screenVector.x / 2);
		
		int y = Mathf.FloorToInt(pos.y + screenVector.y / 2);
		
		return new Vector2(x, y);
	}

	private Vector3 positionToUI2(Vector3 pos) {
				
		print("screenVector " + screenVector.x + " , " + screenVector.y);
		// Projects the world point to screen pixels and subtracts half the screen size, the
		// reverse of positionToScreen. z is fixed at -1000.
		Vector3 screenPos = _camera.WorldToScreenPoint(pos);

		int ui2x = Mathf.FloorToInt(screenPos.x - screenVector.x / 2);
		
		int ui2y = Mathf.FloorToInt(screenPos.y - screenVector.y / 2);
		
		return new Vector3(ui2x, ui2y, -1000f);
	}





private void setAllyInterface() {
	
	
	GameObject showCardContainer = _nowDeck;
	CardSlot cs01 = showCardContainer.GetComponent<CardSlot>();

	// Opening hand for the ally: 3 cards instead of the usual 2.
	_cardManagerAlly.DrawCard(3, 0, false);
}

	private void startTurn() {
		// The banner spawns off-screen at x = 1000, slides in over 0.1s, then leaves to x = -1000
		// after 0.6s. The banner object is passed to endTurnBanner so it can destroy it.
		GameObject _banner = _common.InstantObject(_resource.turnBannerPrefab, transform, new Vector3(1000f, 0f, -600f));
		
		HOTween.To(_banner.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -100)).Delay(0.0f).Ease(EaseType.EaseOutSine));
		HOTween.To(_banner.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(-1000, 0, -600)).Delay(0.6f).Ease(EaseType.EaseInSine).OnComplete(endTurnBanner, _banner));
		_gameState = "busy";
		// プレイヤーのターンエフェクト表示
		
		UISprite _sprite	= _banner.GetComponentInChildren<UISprite>();
		_sprite.spriteName = "playerTurn";
	}

	private void endTurnBanner2() {
		
		print("===== endTurnBanner2 ========");
		
		float _turn		= turnCount;
		print("turnCount " + _turn);
		int supplyTurn	= Mathf.CeilToInt(_turn / 2.0f);

		print("endTurnBanner2");
		print("_turnStatus ---------" + _turnStatus);

		string _str		= _turnStatus == "Ally" ? "pawnAllActivePhase" : "pawnAllActivePhase";

		// Starts pawnAllActivePhase by name with a 0.5s wait.
		StartCoroutine(_str, 0.5f);

		
	}





	//ターンの種類で配列を選択
	private List<PawnController> getTurnPawnList(int targetCharacterType) {
		List<PawnController> pawnList = new List<PawnController>();
		// Every child of _Stage must carry a PawnController, because the result of GetComponent is
		// dereferenced without a null check.
		for(var i = 0; i < _Stage.transform.childCount; i++) {
			PawnController _pC = _Stage.transform.GetChild(i).GetComponent<PawnController>();
			if(_pC.characterType == targetCharacterType) {
				pawnList.Add(_pC);
			}
		}
		return pawnList;
	}

	IEnumerator buffAddPhase(float time, List<PawnController> pawnList) {
		yield return new WaitForSeconds( time );

		// These flags stay set until pawnAllActivePhase clears them.
		isTurnStartMode = true;
		isOneShotSE = true;

		for(var i = 0; i < pawnList.Count; i++) {
			PawnController _pawn = pawnList[i];
		
			if( _pawn != null ) {
				_pawn.AddBuff();
			}
		}
	}
	IEnumerator pawnAllActivePhase(float time) {
		yield return new WaitForSeconds( time );

		// Refreshes all pawns, passes the total buff delay to checkEndTurn, then rebuilds the risk
		// map and, on enemy turns, the attackable map.
		isTurnStartMode = false;
		isOneShotSE = false;

		float _buffDelay = pawnAllActive();
		checkEndTurn(_buffDelay);

		activateRiskMap();
		activateAttackableMap();
	}

	void buffResetShieldPhase(List<PawnController> pList) {
		for(var i = 0; i < pList.Count; i++) {
			PawnController _pawn = pList[i];
		
			if( _pawn != null ) {
				_pawn.resetShieldBuff();
			}
		}
	}	

	void buffResetPhase(List<PawnController> pList) {

		// Grab references are cleared so a pawn held from the previous turn is not carried over.
		nowGrabPawn		= null;
		previousGrabPawn	= null;

		for(var i = 0; i < pList.Count; i++) {
			PawnController _pawn = pList[i];
		
			if( _pawn != null ) {
				_pawn.resetBuff();
			}
		}
	}


	void checkEndTurn(float buffDelay) {
		// Even turn counts go straight to "standby". On odd counts, when the AI is enabled,
		// standby and the AI start are deferred by buffDelay so the staggered buff effects can
		// finish first.
		if(turnCount % 2 == 0) {
			_gameState	= "standby";
			print("gu suu");
		} else {
			
			print("kiiii suu");
			if( _AIM2.isAI == true) {
				StartCoroutine(delayAIstart(buffDelay));
				
			} else {
				_gameState	= "standby";
				
				
			}
		}

		
	}





	IEnumerator delayAIstart (float time) {
		yield return new WaitForSeconds( time );

        _gameState = "standby";
		_AIM2.OnStart();
    }
	
	void endTurnBanner (TweenEvent data) {

		print("------------ endTurnBanner ---------------");

		float _turn		= turnCount;

		print("turnCount " + _turn);
		int supplyTurn	= Mathf.CeilToInt(_turn / 2.0f);

		// Removes the banner passed as parms[0] and reopens input before refreshing pawns and
		// maps.
		_turnScore.text = "turn : " + turnSupply;

		print("endTurnBanner");
		Destroy((data.parms[0] as GameObject));
		_gameState = "standby";

		
		print("_turnStatus ---------" + _turnStatus);
		
		float _buffDelay = pawnAllActive();
		checkEndTurn(_buffDelay);

		activateRiskMap();
		activateAttackableMap();
		
	}


	//攻撃可能範囲もアクティベート
	private void activateAttackableMap() {
		print("activateAttackableMap @@@@@@@@@@ " + _gameState);
		// Builds the attackable map only on enemy turns once _gameState is "standby", so it
		// depends on checkEndTurn having run just before.
		if( _turnType == _ENEMY && _gameState == "standby" ){
			//固定
			const int id = 2;
			_matrixTile.attackableMapInitialize();
			
			List<PawnController> partyPawn = getPawnListOpponent(_turnType);

			for(var i = 0; i < partyPawn.Count; i++) {
				partyPawn[i].mapInitialize();
				partyPawn[i].allyPawnAttackMap(id);
			}
		}
	}

	public void activateRiskMap() {
		print("activateRiskMap");

			// Both maps are reset on every call. Hero turns use id 3 and move _evaluationMap to x
			// = 2000; enemy turns build the opponent risk map with id 2.
			_matrixTile.riskMapInitialize();

			_matrixTile.allTileDefault();

			int id	= 0;

			if( _turnType == _HERO ){
				//味方		
				id	= 3;
				_evaluationMap.transform.localPosition = new Vector3(2000f, 0f, 0f);
			//敵
			} else if( _turnType == _ENEMY ){
				id	= 2;
				opponentRiskMap(id);
			}
	}

	public void manaSupply(int _num){
		CardSlot deckSlot = _nowDeck.GetComponent<CardSlot>();
		deckSlot._mana += _num;
		// Only the upper bound is enforced: mana is capped at 10.
		if( deckSlot._mana >= 10 ) deckSlot._mana = 10;
	}

	public void MasterDamagedToMana(int _num) {
		_opponentDeck.GetComponent<CardSlot>();
	}





	private float pawnAllActive() {
		nowGrabPawn		= null;
		previousGrabPawn	= null;

		// Collects every stage child. Children without a PawnController end up as null entries and
		// are skipped below.
		List<PawnController> pawns = new List<PawnController>();
		for(var i = 0; i < _Stage.transform.childCount; i++) {
			PawnController _pC = _Stage.transform.GetChild(i).GetComponent<PawnController>();
			
			pawns.Add( _pC );
		}

		float _delayBuff	= 0.0f;
		float _delayTime	= 0.4f;

		for(var i = 0; i < pawns.Count; i++) {
			PawnController _tester = pawns[i];
			
			if( _tester != null ) {

				// Each pawn's current position is recorded as its default, along with the matching
				// matrix cell.
				_tester.defaultPosition	= _tester.transform.localPosition;
				_tester.defaultMX		= _matrixTile.PositionToMatrix(_tester.defaultPosition);
				
				if(_tester.is2x) {
					_tester.setDefaultMxList();
				}

				// Only deployed pawns (_deployTime <= 0) are refreshed: they wake and get their
				// attacks, reflect, kill count and move range reset. Revived pawns are not given a
				// move.
				if(_tester._deployTime <= 0) {
                    if(_tester.isRevive == false) {
						_tester.moveTrue();
					}
					
					_tester.isSleep = false;
					_tester.attackCountReset();
					_tester.isReflectable = true;
					_tester.killCount = 0;
					_tester.moveRange = _tester.moveRangeMax;
					
				}

					if( _tester._deployTime <= 0 ) {
					// && binds tighter than ||, so a charmed pawn qualifies in either status. Each
					// qualifying pawn is delayed 0.4s more than the previous one: three pawns
					// start at 0, 0.4 and 0.8, and 1.2 is returned.
					if(_turnStatus == "Ally" && _tester.characterType == 2 || _tester.isCharme) {
						if(_tester.buffDebuffEnableCheck()){
							StartCoroutine(delayBuffDebuff(_delayBuff, _tester));
							_delayBuff += _delayTime;
						}		

					} else if (_turnStatus == "Enemy" && _tester.characterType == 3 || _tester.isCharme) {
						if(_tester.buffDebuffEnableCheck()) {
							StartCoroutine(delayBuffDebuff(_delayBuff, _tester));
							_delayBuff += _delayTime;
						}	
					}



					
					//攻撃済みフラグをリセット
						if(_turnStatus == "Enemy" && _tester.characterType == 2) {
							bool _checkMoved = _tester.isMoved;
							_tester.isMoved = false;
						} else if (_turnStatus == "Ally" && _tester.characterType == 3){
							_tester.isMoved = false;
						}



				}

				// The deploy countdown runs only for pawns of the current turn type and after the
				// refresh check, so a pawn that reaches 0 here is refreshed on the next call.
				if(_tester._deployTime > 0 &&  _turnType ==  _tester.characterType) {
					_tester._deployTime--;
				}
			}
		}

		
		return _delayBuff;
	}

	public void OpenManual(){
		Animation _ani = GameObject.Find("instructionManual").GetComponent<Animation>();
		Vector3 _pos = new Vector3(0f, 0.45f, -0.47f);
		// open_bellows plays only after the 0.2s slide into place finishes.
		_ani.transform.DOLocalMove(_pos, 0.2f, false).SetEase(Ease.OutSine).OnComplete(() => { _ani.Play("open_bellows"); });	

		
		_scrollBar.transform.parent.gameObject.SetActive(true);
		_scrollBar.Init();
	}
	public void Open1(){
		var _ani = GameObject.Find("instructionManual").GetComponent<Animation>();
		_ani.Play("open1");
		var _pos = new Vector3(-0.948f,-0.07f,-0.6f);
		_ani.transform.DOMove(_pos, 0.3f, false);
		var _rot = new Vector3(45,0,180);
		_ani.transform.DORotate(_rot, 0.3f);
	}
	public void Open2(){
		var _ani = GameObject.Find("instructionManual").GetComponent<Animation>();
		_ani.Play("open2");
	}

	public void CloseManual(){
		Animation _ani = GameObject.Find("instructionManual").GetComponent<Animation>();
		_ani.Play("close_bellows");
		var _pos = new Vector3(0.453f, 0.41f, -0.042f);
		// The manual slides back 0.5s after the close animation begins.
		_ani.transform.DOLocalMove(_pos, 0.4f, false).SetDelay(0.5f);
		
		_scrollBar.CloseAnimation();
		_scrollBar.transform.parent.gameObject.SetActive(false);
	}

	public void CheckSettings() {

		print("CheckSettings game_state " + _gameState);

		_SE.playSE("click1");

		// Toggles: a second call closes settings and unpauses.
		if( isSettings ) {
			
			isPause = false;
			CloseSettings();
			return;
		}
		
		isPause = true;
		GoSttings();
	}

	public void CloseSettings() {

		isSettings = false;

		// Restores the UI of the scene the settings were opened from; any scene other than Battle
		// or Map is treated as the menu.
		if(GameScene == "Battle") {
			OpenBattleUI();

			ResumeBattleCamera();
		} else if(GameScene == "Map") {
			ResumeMapCamera();
			BattleStartButtonOn();
			_progressContainer.gameObject.SetActive(true);
		} else {
			ResumeMenuCamera();
		}
	}

	private void ResumeMapCamera() {
		var toPos = new Vector3(314.5f, 0.0f, 0f);
		var movePos = new Vector3(0f, -2.6f, -2.5f);
		
		// Returns to the stored map camera pose over 0.3s.
		_camera.transform.DORotate(map_camera_rotation, 0.3f).SetEase(Ease.InOutSine);
		_camera.transform.DOMove(map_camera_position, 0.3f).SetEase(Ease.InOutSine);
	}

	private void ResumeMenuCamera() {
		var toPos = new Vector3(314.5f, 0.0f, 0f);
		var movePos = new Vector3(0f, -2.6f, -2.5f);
		
		// Menu camera pose; the menu buttons are re-enabled together with it.
		_camera.transform.DORotate(toPos, 0.3f).SetEase(Ease.InOutSine);
		_camera.transform.DOMove(movePos, 0.3f).SetEase(Ease.InOutSine);

		_settingView.Close();
		game_startButtonOn();
		_bagButton.SetActive(true);
		_quitButton.SetActive(true);
	}

	private void ResumeBattleCamera() {
		var toPos = new Vector3(314.5f, 0.0f, 0f);
		var movePos = new Vector3(0f, -3.062f, -2.955f);
		
		_camera.transform.DORotate(toPos, 0.3f).SetEase(Ease.InOutSine);
		_camera.transform.DOMove(movePos, 0.3f).SetEase(Ease.InOutSine);

		_settingView.CloseBattle();

	}


	private void OpenBattleUI() {
		// Mirrors CloseBattleUI, showing the same elements it hides.
		_turnEndButton.gameObject.SetActive(true);
		_deckViewButton.gameObject.SetActive(true);

		pawnCountText.transform.parent.gameObject.SetActive(true);

		_cardManagerAlly.resumeContainer();

		_statusContainer.SetActive(true);
	}

	private void CloseBattleUI() {
		_turnEndButton.gameObject.SetActive(false);
		_deckViewButton.gameObject.SetActive(false);
		pawnCountText.transform.parent.gameObject.SetActive(false);
		_cardManagerAlly.HideContainer();

		_statusContainer.SetActive(false);
	}



}
