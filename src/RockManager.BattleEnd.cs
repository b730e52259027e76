/*
 * Runs a two-sided card battle from start to finish. The versus button puts both decks under human
 * control and starts alternating turns. Each turn draws cards for the side to move and swaps which
 * container is the current deck and which is the opposing deck. After a pawn dies, enemyDead
 * checks the stage for living leaders of character types 2 and 3; if either side has none, it
 * records the result, saves, and in session mode hands off to viewAreaClear, which hides the
 * battle UI, updates achievements and saved counters, and then plays either the win path or the
 * lose path. Many methods read and write shared fields such as _gameState, _turnStatus, _nowDeck,
 * _opponentDeck and gameBattleCount, and the order of effects depends on coroutine, Invoke and
 * tween delays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using DG.Tweening;

public partial class RockManager : MonoBehaviour {

	/// <summary>
	/// Restores the versus button's scale and depth with a short bounce, but only while _gameState
	/// is menu, so the call does nothing during a battle.
	/// </summary>
	public void vsButtonOut(){
			if (_gameState == "menu") {
					GameObject res = GameObject.Find("vsPawnButton");
					Vector3 scale = new Vector3(1.0f,1.0f,1.0f);
					res.transform.DOScale( scale, 0.15f ).SetEase(Ease.OutBounce);
					res.transform.DOMoveZ(-0.028f,0.15f,false).SetEase(Ease.OutBounce);
			}
	}

	/// <summary>
	/// Starts a versus match. It records the banner tap, blocks input with the busy state and sets
	/// isMultiMode, which later makes viewAreaClear skip the single-player progression. The card
	/// draw is delayed three seconds so the win panel coroutine started here runs first.
	/// </summary>
	public void vsButton(){
			print("=========vsButton=======");
			_saveData.saveData("didVsBannerTap",true);
			_saveData.OnSave();
			_gameState = "busy";
			gotoState = "Battle";
			print("vs button");
			isMultiMode = true;
			_menu.enabledFalseMenu();

			Destroy(speedButton.gameObject);
			StartCoroutine("startWinPanel", 0f);
			Invoke("setCardDraw", 3f);
			vsButtonDelete();
	}

	/// <summary>
	/// Stores each container's current local position as its default and turns AI off on both
	/// sides. It resets turnCount to zero so the following turnChange(1) counts as turn 1 and gives
	/// Ally the opening draw.
	/// </summary>
	void setCardDraw(){
		CardSlot opponentDeckScript = _cardContainer.GetComponent<CardSlot>();
		CardSlot allyDeckScript = _cardContainer2.GetComponent<CardSlot>();
		opponentDeckScript.containerDefaultPosition = _cardContainer.transform.localPosition;
		allyDeckScript.containerDefaultPosition = _cardContainer2.transform.localPosition;
		_AIM1.isAI = false;
		_AIM2.isAI = false;
		turnCount = 0;
		turnChange(1);
		// Raises the current opposing deck by 200 units; the turnChange(1) call just above has set
		// it to the second container.
		Vector3 deckPosition = _opponentDeck.transform.localPosition;
	 	deckPosition.y += 200.0f;
	 	_opponentDeck.transform.DOLocalMove(deckPosition, 0.2f);
	}


	/// <summary>
	/// Switches the active side and deals cards: 1 selects Ally and any other value selects Enemy.
	/// Every call increments turnCount, and only the second turn overall draws 3 instead of 2. For
	/// example, after setCardDraw the first call draws 2 for Ally, a following call with 2 draws 3
	/// for Enemy, and every later turn draws 2.
	/// </summary>
	void turnChange(int _turn){
		_gameState = "standby";
		turnCount ++;
		CardSlot allyScript = _cardContainer.GetComponent<CardSlot>();
		CardSlot opponentScript = _cardContainer2.GetComponent<CardSlot>();
		print("turnCount " + turnCount);
		int adddraw = 0;
		if(turnCount == 2){
			adddraw = 1;
		}
		if (_turn == 1) {
				_turnStatus = "Ally";
				_turnType = _HERO;
				_opponentTurnType = _ENEMY;
				allyScript.cardDraw(2 + adddraw, 0, false);
					// Only on the Ally side is the draw also repeated in the ally card manager,
					// with the same count.
					_cardManagerAlly.DrawCard(2 + adddraw, 0, false);
				// This swap decides which object gameUIOut and viewAreaClear later slide away or
				// make drop its cards.
				_nowDeck = _cardContainer;
				_opponentDeck = _cardContainer2;
				_blueTurnButton.gameObject.SetActiveRecursively(true);
		} else {
				_turnStatus = "Enemy";
				_turnType = _ENEMY;
				_opponentTurnType = _HERO;
				opponentScript.cardDraw(2 + adddraw, 0, false);
				_nowDeck = _cardContainer2;
				_opponentDeck = _cardContainer;
				_redTurnButton.gameObject.SetActiveRecursively(true);
		}
	}


	/// <summary>
	/// Runs as the completion callback of the blackOut tween. It removes the overlay, rebuilds the
	/// safe tile list, spawns the enemy set and clears the party stage. It activates the risk map
	/// at once and again after 0.1 seconds, and after 0.8 seconds starts the second side's AI if it
	/// is still AI controlled.
	/// </summary>
	void reStart(){
		print(" ++++++++ +++++++++ +++++++++ +++++++++");
		print(" ++++++++ +++++++++ +++++++++ +++++++++");
		print(" ++++++++ ========= reStart ========== +++++++++");
		print(" ++++++++ +++++++++ +++++++++ +++++++++");
		print(" ++++++++ +++++++++ +++++++++ +++++++++");

		Destroy(_blackOut);
		_gameState = "standby";
		_safeArray = _matrixTile.makeSafeList3();

		_weightDeck = new List<int>();



		CardSlot allyDeckScript = _opponentDeck.GetComponent<CardSlot>();
		setEnemyInstance();

		// Unity defers Destroy to the end of the frame, so childCount stays the same while this
		// loop walks the children by index.
		for(int i = 0;i < _PartyStage.childCount;i ++){
			Destroy(_PartyStage.GetChild(i).gameObject);
		}



		StartCoroutine("activteRiskMapCoroutine", 0.1f);

		StartCoroutine("AIstartCoroutine", 0.8f);

		activateRiskMap();
	}


	/// <summary>
	/// Checks isAI only when the delay ends, so a setCardDraw that clears it before then keeps the
	/// AI from starting.
	/// </summary>
	IEnumerator AIstartCoroutine(float time){
		yield return new WaitForSeconds(time);
		if (_AIM2.isAI == true) {
			_AIM2.OnStart();
		}
	}

	IEnumerator activteRiskMapCoroutine(float time){
		yield return new WaitForSeconds(time);
		activateRiskMap();
	}


	/// <summary>
	/// Empties the dice label; num is not shown.
	/// </summary>
	void diplayDice(int num){
		_displayDice.text = "";
	}


	/// <summary>
	/// Moves the child named window toward pos, shrinks it to zero scale and spins it a full turn.
	/// The scale tween lasts 0.1 seconds longer than the other two, and its completion passes the
	/// whole root to destroyEventWindow, so the root is destroyed only after all three tweens end.
	/// The blankWindow child is destroyed at once.
	/// </summary>
	public void closeEventWindow(GameObject _gb,Vector3 pos){
		float tweensec = 0.1f;
		Vector3 endscale = new Vector3(0.0f,0.0f,1.0f);
		Vector3 rotate = new Vector3(-360.0f,0.0f,0.0f);
		Transform _window = _gb.transform.Find("window");
		 HOTween.To(_window, tweensec,
							 new TweenParms()
								 .Prop("localPosition", pos)
								 .Delay(0f)
								 .Ease(EaseType.Linear));
		 		 HOTween.To( _window, tweensec +0.1f,
 								 new TweenParms()
 									 .Prop("localScale", endscale)
 									 .Delay(0f)
 									 .Ease( EaseType.Linear)
 									 .OnComplete(this.gameObject, "destroyEventWindow", _gb,SendMessageOptions.RequireReceiver));

        HOTween.To(_window, tweensec,
                   new TweenParms()
                       .Prop("eulerAngles", rotate)
                       .Delay(0f)
                       .Ease(EaseType.Linear));
		Destroy(_gb.transform.Find("blankWindow").gameObject);

	}

	void destroyEventWindow(GameObject _gb){
		Destroy(_gb);
	}


	void startEventWindow(Vector3 pos,string _eType){
	}



	/// <summary>
	/// Saves the player's current HP in backUpHP before the board is torn down. It then clears the
	/// matrix and stage, resets the tiles and shows the blackout, whose tween callback later calls
	/// reStart.
	/// </summary>
	void floorClear(){
		PawnController _pawn_playerScript = _player.GetComponent<PawnController>();
		backUpHP = _pawn_playerScript.HP;
		_gameState = "busy";

	 	enemyCounter = 0;
		enemyMoveCount = 0;
		destroyStageChildren();
		destroyMatrixChildren();
		_matrixTile.resetTile();

		blackOut();
		StartCoroutine("makeroot", 0.1f);
	}


	IEnumerator makeroot(float time){
		yield return new WaitForSeconds(time);
	}




	IEnumerator WaitTime(float time){
		yield return new WaitForSeconds(time);
	}


	public void CollectMaster(){

	}

	void Coin100000(){
		_achieve.TotslCoinCountCheck(100000);
	}

	/// <summary>
	/// Both damage achievements use the same check and differ only in the threshold they pass.
	/// </summary>
	public void damage10(){
		_achieve.Damage10Check(10);
	}
	public void damage20(){
		_achieve.Damage10Check(20);
	}

	/// <summary>
	/// Adds one to the saved death count per call. Once the count reaches 100, every call reports
	/// the 100-defeat achievement; for example, the hundredth call loads 99, makes it 100 and
	/// triggers the check.
	/// </summary>
	public void DeadCount(){
		int deadCount = _saveData.loadDataInt("deadCount",0);
		deadCount ++;
		if(deadCount >= 100){
			_achieve.TotslDefeatPawnCountCheck(100);
		}
		_saveData.saveDataInt("deadCount",deadCount);
	}


	/// <summary>
	/// The coin achievement is checked before saving, so it is reported every time coins are saved
	/// at 100000 or more.
	/// </summary>
	void coinSave(){
		if(coinCount >= 100000){
			Coin100000();
		}
		_saveData.saveDataInt("coinCount",coinCount);
	}


	/// <summary>
	/// Resets the saved state so the next launch starts at the main menu with a scene count of
	/// zero. It then saves coins, and PlayerPrefs.Save writes everything to disk.
	/// </summary>
	public void OnApplicationQuit() {
		_saveData.saveData("isFirstActivation",true);
		sceneCount = 0;
		_saveData.saveDataInt("sceneCount",sceneCount);
		_saveData.saveData("globalGameState","menu");
		_saveData.saveData("SceneName","mainMenu");
		coinSave();

		PlayerPrefs.Save();
		print("QUIT");
	}


	/// <summary>
	/// Increments _areaCount before blackOut, so the overlay label shows the new area number.
	/// </summary>
	public void areaClear(){
		_turnStatus = "Enemy";
		_areaCount ++;
	 	enemyCounter = 0;
		enemyMoveCount = 0;
		destroyStageChildren();
		destroyMatrixChildren();

		blackOut();
	}

  // 1 ==== 100 diceRoll
	public int diceRoll(){
		// Random.Range with int arguments excludes the upper bound, so this returns 1 to 100
		// inclusive.
		return UnityEngine.Random.Range(1, 101);
	}

	/// <summary>
	/// Places the overlay in front of the board at local z -30, labelled with the current area. The
	/// HOTween call has zero duration and targets the position the overlay already has, so it acts
	/// only as a 0.6 second timer whose completion calls reStart.
	/// </summary>
	void blackOut(){
		_blackOut = Instantiate(_blackOutPrefab);
		_blackOut.transform.parent = transform;
		_blackOut.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		_blackOut.transform.localPosition = new Vector3(0.0f,0.0f,-30.0f);
		Vector3 resPos = _blackOut.transform.localPosition;
		_blackOut.transform.Find("label").GetComponentInChildren<UILabel>().text = "AREA " + _areaCount;
		HOTween.To( _blackOut.transform, 0.0f,
				new TweenParms()
						.Prop("localPosition", resPos)
						.Delay(0.6f)
						.Ease(EaseType.Linear)
						.OnComplete(new TweenDelegate.TweenCallback(reStart)));



	}


	void destroyStageChildren(){
	}

	/// <summary>
	/// Removes every child of both the tile matrix and the stage, including all pawns.
	/// </summary>
	void destroyMatrixChildren(){
		foreach (Transform child in _matrixTile.transform)
			Destroy(child.gameObject);
		foreach (Transform child in _Stage.transform)
			Destroy(child.gameObject);

	}

	public void lightGageChange(int _num){
	}



	public void endJump(int _type,int eventNum,Vector3 pos){
	}



	/// <summary>
	/// Stores the dead ally as a slash-joined string; for example, card 12 with CND 3 and Stamina 5
	/// becomes 12/3/5.
	/// </summary>
	public void allyDead(GameObject _g){
		PawnController _pScript = _g.GetComponent<PawnController>();
		string _strP = _pScript._cardNumber.ToString()+"/"+_pScript.CND.ToString()+"/"+_pScript.Stamina.ToString();
		_partyString.Add(_strP);
		print("_strP " + _strP);
	}


//====== ENEMY DEAD ========
	public bool enemyDead(Vector2 _mx) {
		// Walks every pawn on the stage and lets soul absorbers gain power. A living leader of
		// type 3 sets _isEnemyHere and a living leader of type 2 sets _isAllyHere.
		print("----enemyDead-----");
		bool _isEnemyHere = false;
		bool _isAllyHere = false;
		bool isAllClear = false;

		string winJudge = "";
		for (int i = 0; i < _Stage.transform.childCount; i++) {
			PawnController _pScript = _Stage.transform.GetChild(i).GetComponent<PawnController>();
			if(_pScript.isSoulAbsorb){
				_pScript.soulPowerGain();
			}
			if (_pScript.characterType == 3) {
		 		if(_pScript.isAlive == true) {
		 			if(_pScript.isLeader == true){
						_isEnemyHere = true;
					}
				}
			}
			if (_pScript.characterType == 2) {
		 		if(_pScript.isAlive == true) {
					if(_pScript.isLeader == true){
						_isAllyHere = true;
					}
				}
			}
		}
		print("isEnemyHere " + _isEnemyHere + "   isAllyHere " + _isAllyHere + "     _gameState " + _gameState);
		print("cardMode " + cardMode);
		// The battle ends when either flag is false. If type 3 still has a leader the result is
		// LOSE; if type 2 still has one it is WIN. If both leaders are gone, wintxt stays empty
		// and neither win nor lose count changes.
		if( _isEnemyHere == false || _isAllyHere == false){
			if (_gameState != "areaClear") {
				string wintxt = "";
				Color col = new Color(0,1,1,1);
				_gameState = "busy";
				battleEnd = true;
				if(_isEnemyHere == true) {
					loseCount ++;
					wintxt = "LOSE";
					col = Color.red;
					isGameOver = true;
					loseAndDeleteAdventure();
				}
				if(_isAllyHere == true) {
					winCount ++;
					wintxt = "WIN";
					col = new Color(0,1,1,1);
					// In continue mode a win spawns a replacement after half a second.
					// isNextMasterWaiting is cleared only by waitAndNextMaster, so until that
					// runs, further wins start no new spawn.
					if(cardMode == "continue"){
						isNextMasterComing = true;
						if(isNextMasterWaiting == false){
							isNextMasterWaiting = true;
							StartCoroutine(waitAndInstantiate(0.5f,_mx));
						}
					}
				}
				setWinLoseCount();
				_saveData.OnSave();
				// Session mode handles only the first end of battle, guarded by isMasterDead. A
				// win with gameBattleCount at 7 or more is returned to the caller as an all clear.
				// Any other case puts the state back to standby.
				if(cardMode == "session" && isMasterDead == false){
					isMasterDead = true;
					Vector3 mxPos = _matrixTile.MatrixToPosition(_mx);
					lastPosition = mxPos;
					winJudge = wintxt;
					print("gameBattleCount " + gameBattleCount);
					print("winJudge " + winJudge);
					print("isMasterDead " + isMasterDead);
					if(gameBattleCount >= 7 && isMasterDead == true && winJudge == "WIN"){
						isAllClear = true;
					}
						viewAreaClear(wintxt,col,mxPos);

				}else{
					_gameState = "standby";

				}
				print("AREA CLEAR !!  YOU WIN ");
			}

		}
		// chainCheck runs on every call, whether or not the battle ended.
		chainCheck();
		return isAllClear;

	}

	public void nextMaster(){
		isNextMasterComing = false;
		StartCoroutine(waitAndNextMaster(0.5f));
	}
	/// <summary>
	/// Waits, spawns a random master of the enemy type on the first safe tile, then clears
	/// isNextMasterWaiting so a later win can queue another spawn.
	/// </summary>
	IEnumerator waitAndNextMaster(float time){
		yield return new WaitForSeconds(time);
		// Takes element 0, so makeSafeList3 must return at least one tile.
		Vector2 _mx = _matrixTile.makeSafeList3()[0];
		enemyNum = setRandomMaster();
		Vector3 pawnScale = new Vector3(1.0f,1.0f,1.0f);
		Vector3 tilePos = _matrixTile.MatrixToPosition(_mx);
		var _gb = setPawnFromCardNumber(enemyNum,_Stage.transform,tilePos,true,true,true,pawnScale,_ENEMY,false,true);



		isNextMasterWaiting = false;


	}

	/// <summary>
	/// Spawns card 59 on the hero side at the tile where the death happened. It then kills every
	/// pawn returned for the side opposite the current turn type; for example, on a hero turn tType
	/// becomes _ENEMY.
	/// </summary>
	IEnumerator waitAndInstantiate(float time, Vector2 _mx){
		yield return new WaitForSeconds(time);
		Vector3 pawnScale = new Vector3(1.0f,1.0f,1.0f);

		Vector3 _tilePos = _matrixTile.MatrixToPosition(_mx);
		var _gb = setPawnFromCardNumber(59,_Stage.transform,_tilePos,true,false,false,pawnScale,_HERO,false,true);

		 print("nextMaster _turnType " + _turnType);
		int tType = 0;
		if(_turnType == _HERO){
			tType = _ENEMY;
		 }else{
 			tType = _HERO;
		 }
		List<PawnController> myPawn = getPawnListOpponent(tType);
		for(int i = 0;i < myPawn.Count;i ++){
			print("i -- " + i);
			PawnController _pScript = myPawn[i];
			_pScript.Dead();
		}

	}

	IEnumerator reActivteRiskMapCoroutine(float time){
		yield return new WaitForSeconds(time);
		print("----ReActivate risk map reboot----");
			activateRiskMap();
			activateAttackableMap();
	}

	/// <summary>
	/// The coroutine rebuilds the risk map and then the attackable map, after 0.2 seconds.
	/// </summary>
	public void reactivateRiskMap(){
		StartCoroutine("reActivteRiskMapCoroutine", 0.2f);
	}

	/* Save Data */

	string saveArrayToString(List<int> _list){
		// Joins the values with commas and no trailing separator; for example, [3,7,12] becomes
		// 3,7,12 and an empty list gives an empty string.
		string _string = "";
		for(int i = 0;i < _list.Count;i ++){
			if(i == _list.Count - 1){
				_string += _list[i];
			}else{
				_string += _list[i] + ",";
			}
		}
		return _string;
	}



	/// <summary>
	/// Puts the first container's hand back at the front of its stock deck, adds the type 2 pawns
	/// outside the Hero group, and saves the deck as a comma string under allyDeckList.
	/// </summary>
	void winAndSaveCards(){
		CardSlot slotScript = _cardContainer.GetComponent<CardSlot>();

		// Walking the hand from last to first while inserting at index 0 keeps its order: i=2
		// inserts C, then B, then A, giving A,B,C at the front.
		for(int i = _cardContainer.transform.childCount -1;i >=0;i --){
			Card _cScript = _cardContainer.transform.GetChild(i).GetComponent<Card>();
				slotScript._stockDeck.Insert(0,_cScript.cardNumber);

		}

		// This loop runs forward while inserting at 0, so pawn cards end up in reverse stage
		// order, ahead of the hand cards.
		for(int i = 0;i <_Stage.childCount;i ++){
			PawnController _pScript = _Stage.GetChild(i).GetComponent<PawnController>();
				if( _pScript != null && _pScript.characterType == 2 && _pScript._groupType != "Hero" ){
					slotScript._stockDeck.Insert(0,_pScript._cardNumber);
			 	}
		}

		string _allyListString = saveArrayToString(slotScript._stockDeck);
		print("allyDeckString A : " + _allyListString );
		_saveData.saveData("allyDeckList",_allyListString);
	}



	/// <summary>
	/// On a loss the stock cards are reset and the saved map and room deck keys are deleted, so no
	/// saved map or room deck remains to load.
	/// </summary>
	void loseAndDeleteAdventure(){
			resetStockCard();
			_saveData.deleteKeyName("mapWallArrays");
			_saveData.deleteKeyName("mapMatrixArrays");
			_saveData.deleteKeyName("mapAppearArrays");
			_saveData.deleteKeyName("roomDeckList");
	}


	/// <summary>
	/// Shows the card detail 70 units above pos at z -700. It starts squashed to 0.7 by 0.4 and
	/// grows to full size in 0.1 seconds, and it is named cardDetail so deleteCardDetail can find
	/// it.
	/// </summary>
	public void longPopUp(Vector3 pos){
		pos.y += 70.0f;
		pos.z = -700f;
		GameObject cardDetail = _common.InstantObject(_resource.cardDetailPrefab, _InstantStage, pos);
		cardDetail.name = "cardDetail";
		cardDetail.transform.localScale = new Vector3(0.7f,0.4f,1.0f);
		HOTween.To( cardDetail.transform, 0.1f,
							 new TweenParms()
								 .Prop("localScale", new Vector3(1.0f,1.0f,1.0f))
								 .Delay(0f)
								 .Ease(EaseType.EaseOutBack));
	}

	public void deleteCardDetail(){
		// Removes every child named cardDetail; the deferred Destroy keeps the indexes valid
		// during the loop.
		for(int i = 0;i < _InstantStage.childCount;i ++){
			Transform child = _InstantStage.GetChild(i);
			if(child != null && child.name == "cardDetail"){
				Destroy(child.gameObject);
			}
		}
	}




	public void deleteBlackArea(){
		_rewardBackground.gameObject.SetActive(false);
	}
	public void setBlackArea(){
		_rewardBackground.gameObject.SetActive(true);
	}



	public void soundPlay(){
	}



	/// <summary>
	/// Slides the decks off screen over one second. _turnStatus chooses the directions: on an Ally
	/// turn _opponentDeck goes up and _nowDeck down, and otherwise the reverse. turnEnd then slides
	/// to 100 units beyond half the screen width.
	/// </summary>
	void gameUIOut(string str){
		GameObject _gb;
		if(str == "WIN"){
			_gb = _nowDeck;
		}else{
			_gb = _nowDeck;
		}

		if(_turnStatus == "Ally"){
			CardSlot allyScript = _gb.GetComponent<CardSlot>();
			 HOTween.To( _opponentDeck.transform, 1.0f,
 								 new TweenParms()
 									 .Prop("localPosition", new Vector3(0.0f,screenVector.y + 0.0f,0.0f))
 									 .Ease(EaseType.EaseOutSine));
			 HOTween.To( _gb.transform, 1.0f,
								 new TweenParms()
									 .Prop("localPosition", new Vector3(0.0f,-screenVector.y,0.0f))
									 .Ease(EaseType.EaseOutSine));


		}else{
 		   CardSlot allyScript = _gb.GetComponent<CardSlot>();
				HOTween.To( _gb.transform, 1.0f,
 								 new TweenParms()
 									 .Prop("localPosition", new Vector3(0.0f,screenVector.y,0.0f))
 									 .Ease( EaseType.EaseOutSine));


			HOTween.To( _opponentDeck.transform, 1.0f,
							new TweenParms()
								.Prop("localPosition", new Vector3(0.0f,-screenVector.y,0.0f))
								.Ease(EaseType.EaseOutSine));
		}

		_cardManagerAlly.DownToOut();
		Transform turnEnd = GameObject.Find("turnEnd").transform;
		Vector3 turnEnd_position = new Vector3(screenVector.x/2 + 100.0f,turnEnd.localPosition.y,0.0f);
		HOTween.To( turnEnd, 0.3f,
							new TweenParms()
								.Prop("localPosition", turnEnd_position)
								.Ease( EaseType.Linear));
	}





	// ===================== ENTRY WIN ===========================

	public void setMasterHP(){
		_saveData.saveDataInt("MasterHP",MasterHP);
	}

	/// <summary>
	/// Pauses play, disables hover and event triggers on every pawn, sets the next state to Menu,
	/// slides the UI out, quietens and stops the music, and saves Map as the scene before branching
	/// on the result.
	/// </summary>
	void viewAreaClear(string str,Color _color,Vector3 pos1){
		isPause = true;
		DeleteDeckViewButton();

		List<PawnController> _pList = getPawnList();
		for(int i = 0;i < _pList.Count;i ++){
			_pList[i].isOverEnable = false;
  	  Destroy(_pList[i].gameObject.GetComponent<UnityEngine.EventSystems.EventTrigger>());
		}

 		gotoState = "Menu";


		gameUIOut(str);


		_BGM.setVolume(0.5f);
		_Jingle.setVolume(0.5f);
		_BGM.setLoop(false);
		_Jingle.setLoop(false);
		_BGM.Stop();

		_menuButton.gameObject.SetActive(false);
		_turnEndButton.Hidden();
		GameObject.Find("StatusStage").SetActiveRecursively(false);
		speedOut();
		_saveData.saveData("SceneName","Map");
		if(str == "WIN"){

			// turnCount counts the turns of both sides, so turnCount/2 <= 2 passes for up to 5
			// turns; for example, 5/2 is 2 under integer division.
			int _swinCount = _saveData.loadDataInt("winCount",0);
			_swinCount ++;
			_saveData.saveDataInt("winCount",_swinCount);

			print("WIN =============== ");
			print("turnCount " + turnCount);
			if(turnCount/2 <= 2){
				_achieve.DefeatTurnCount(1);
			}
			print("GetMasterHP " + GetMasterHP());
			if(GetMasterHP() <= 1){
				_achieve.WinMasterHP(1);
			}
			print("usePawnCount " + usePawnCount);
			if(usePawnCount == 0){
				_achieve.UsePawnCountCheck(0);
			}
			print("totalDamage " + totalDamage);
			if(totalDamage == 0){
				_achieve.GetDamageCountCheck(0);
			}

			// Single player only. Master HP heals by 5 up to MasterHPMax, so 18 of 20 becomes 20.
			// At eight battles the run ends: counters go back to menu, stock cards reset and isEnd
			// is set, so the all clear sequence replaces the normal win effects.
			if(isMultiMode == false){
				MasterHP += 5;
				if(MasterHP >= MasterHPMax){
					MasterHP = MasterHPMax;
				}

				_saveData.saveDataInt("MasterHP",MasterHP);
				gameBattleCount ++;
				totalWinCount ++;
				globalGameState = "battleToMenu";
				_saveData.saveDataInt("totalWinCount",totalWinCount);
				_saveData.saveDataInt("gameBattleCount",gameBattleCount);
				_saveData.saveData("globalGameState",globalGameState);
				_saveData.saveDataInt("MasterHP",MasterHP);
				if(gameBattleCount >= 8){
					globalGameState = "menu";
					gameBattleCount = 0;
					_saveData.saveDataInt("gameBattleCount",gameBattleCount);
					_saveData.saveData("globalGameState",globalGameState);
					resetStockCard();
					isEnd = true;
					GameAllClear();
				}
				_saveData.OnSave();
				coinIn();

			}
			// The normal win plays the jingle, throws coins at the death position, and schedules
			// the win animation at 2.2 seconds and the black area at 5 seconds.
			if(isEnd == false){
				_Jingle.playBGM("jingle2");
				print("viewAreaClear gameBattleCount " + gameBattleCount);
				coinGenerateSet(pos1);
				StartCoroutine(waitAndKatanaWin(2.2f));
				StartCoroutine(waitAndBlackArea(5f,str));
			}
		}else{
			// A loss resets the battle count and saves the menu state, then increases the saved
			// lose count.
			gameBattleCount = 0;
			globalGameState = "menu";
			_saveData.saveDataInt("gameBattleCount",gameBattleCount);
			_saveData.saveData("globalGameState",globalGameState);
			_saveData.OnSave();
			int _loseCount = _saveData.loadDataInt("loseCount",0);
			_loseCount ++;
			_saveData.saveDataInt("loseCount",_loseCount);

			_endTurnBanner.endBannerCancel();
			_endBannerAnimation.Play("endBannerCancel2");
			_Jingle.playBGM("jingleLose");

			// Expects at least 16 entries in tilePositionContainer, each with a Rigidbody; turning
			// off kinematics and enabling gravity makes the tiles fall.
			for(int i = 0;i < 16;i ++){
				Rigidbody _rigidScript = tilePositionContainer[i].GetComponent<Rigidbody>();
					_rigidScript.isKinematic = false;
					_rigidScript.useGravity = true;
			}
			if(_turnStatus == "Ally"){
				_nowDeck.GetComponent<CardSlot>().dropCards();
			}else{
				_opponentDeck.GetComponent<CardSlot>().dropCards();
			}
			// waitAndLose plays the lose animation after one second and returns to the menu three
			// seconds after that.
			StartCoroutine("waitAndLose", 1f);
		}

		// Skipped at all clear, because GameAllClear moves the camera itself.
		if(isEnd == false){
			HOTween.To( _camera.transform, 2f,
								new TweenParms()
										.Prop("localPosition", new Vector3(0.0f,-4.4f,-4.25f))
										.Delay(0.2f)
										.Ease(EaseType.EaseOutSine));
		}
	}

	/// <summary>
	/// Both views open the same canvas; they differ only in which upper and lower animation pair
	/// runs 0.05 seconds later.
	/// </summary>
	void viewLoseCanvas(){
		_winCanvas.gameObject.SetActive(true);
		Invoke("winLowerAnimation", 0.05f);
	}
	void viewWinCanvas(){
		print("++ viewWinCanvas ++ ");
		_winCanvas.gameObject.SetActive(true);
		Invoke("winUpperAnimation", 0.05f);

	}
	void winUpperAnimation(){
		_winUpperCanvas.GetComponent<Animation>().Play("winUpper");
		_winLowerCanvas.GetComponent<Animation>().Play("winLower2");
	}
	void winLowerAnimation(){
		_winLowerCanvas.GetComponent<Animation>().Play("winLower");
		_winUpperCanvas.GetComponent<Animation>().Play("winUpper2");
	}

	void deleteTurnButton(){
		_blueTurnButton.gameObject.SetActiveRecursively(false);
		_redTurnButton.gameObject.SetActiveRecursively(false);
		_turnEndButton.gameObject.SetActive(false);
	}

	IEnumerator waitAndKatanaWin(float time){
		yield return new WaitForSeconds(time);
		katanaWinIn();
	}
	IEnumerator waitAndLose(float time){
		yield return new WaitForSeconds(time);
		katanaLoseIn();
		StartCoroutine("waitAndBackToMenu", 3f);
	}



	/// <summary>
	/// Takes the first pooled coin and removes it from coinList, so each call uses up one coin and
	/// the list must not be empty. The coin gets triple scale, a random z spin from 0 to 29, and a
	/// random push of up to 15 in x and y.
	/// </summary>
	public void coinObjectPool2(Vector3 pos){
		GameObject go = coinList[0];
	  go.SetActiveRecursively(true);
		go.transform.parent = _coinContainer;
		go.transform.localPosition = pos;
		go.transform.localScale = new Vector3(3.0f,3.0f,3.0f);
	  Rigidbody _rigid = go.GetComponent<Rigidbody>();
	 	_rigid.useGravity = true;
		_rigid.angularVelocity = new Vector3(0.0f,0.0f,UnityEngine.Random.Range(0,30));
	  coinList.RemoveAt(0);
	  float r = 15.0f;
	  float x = UnityEngine.Random.Range(-r,r);
	  float y = UnityEngine.Random.Range(-r,r);
	  float z = UnityEngine.Random.Range(-70,-140);
    _rigid.AddForce(new Vector3(x,y,0.0f));


	}







	/// <summary>
	/// Uses a weaker shake and pressure than katanaHit, which also pushes the tiles and plays a hit
	/// sound.
	/// </summary>
	public void katanaHitWin(){
		ShakePosition(4);
		AddPressureOther(gameObject,-3000,-7000);
	}
	public void katanaHit(){
		ShakePosition(5);
		AddPressureOther(gameObject,-5000,-10000);
		AddPressureTiles(-10000,-20000);
		_SE2.playSE("hitKatana");
	}
	/// <summary>
	/// Both entries show the katana container, play their animation and switch the BGM to the
	/// looping menu track at full volume.
	/// </summary>
	void katanaWinIn(){
		_katanaContainer_spot.gameObject.SetActiveRecursively(true);
		_katanaAnimation.Play("katanaWinLose");

		_BGM.setLoop(true);
		_BGM.setVolume(1.0f);
		_BGM.playBGM("menu");
		_endTurnBanner.endBannerCancel();
	}
	void katanaLoseIn(){
		_katanaContainer_spot.gameObject.SetActiveRecursively(true);
		_katanaAnimation.Play("katanaLose");
		_SE.playSE("swingKatana");
		_BGM.setLoop(true);
		_BGM.setVolume(1.0f);
		_BGM.playBGM("menu");
	}

	void katanaWinEnd(){}

	IEnumerator coinGenerate2(float time,Vector3 pos){
		yield return new WaitForSeconds(time);
		coinObjectPool2(pos);
		coinObjectPool2(pos);
	}
	/// <summary>
	/// Chooses the number of bursts: 5 normally, 10 against a master, and 300 against a master when
	/// gameBattleCount is 7. Each burst takes two coins, so 300 bursts use 600 pooled coins.
	/// </summary>
	IEnumerator winCoinGenerate(float time){
		yield return new WaitForSeconds(time);
		Vector3 pos = new Vector3(0.0f,0.0f,-2.0f);
		float tDelay = 0.0f;
		int burstCount = 5;
			if(isMasterEnemy){
				burstCount = 10;
				if(gameBattleCount == 7){
					burstCount = 300;
				}
			}
		for(int i = 0;i < burstCount;i ++){
			print("coinValue " + i);
			StartCoroutine(coinGenerate2(0.0f + tDelay, pos));

			// The delay is updated after each start, so bursts 0 and 1 both start at 0 and burst i
			// starts at (i-1) times 0.1 seconds; the fifth burst, i=4, starts at 0.3 seconds.
			tDelay = i * 0.1f;
		}
	}

	IEnumerator waitAndBackToMenu(float time){
		yield return new WaitForSeconds(time);
		backToMenu();
	}

	/// <summary>
	/// Calls Dead on every pawn flagged isMaster in the list returned for _ENEMY.
	/// </summary>
	public void InstantWin(){
		List<PawnController> myPawn = getPawnListOpponent(_ENEMY);
		for(int i = 0;i < myPawn.Count;i ++){
			PawnController _pScript = myPawn[i];
			if(_pScript.isMaster == true){
				print("InstantWin _p " + _pScript.gameObject.name );
				_pScript.Dead();
			}
		}
	}


	public void changeAudioVolume(){

	}



	/// <summary>
	/// Parents the camera to the object named empty and eases it in over two seconds while that
	/// object shakes. Meanwhile the camera container moves to lastPosition, which session-mode
	/// enemyDead set. It then plays the clear sound, reports the game clear achievement and invokes
	/// a named method two seconds later.
	/// </summary>
	void GameAllClear(){
		GameObject goal = GameObject.Find("empty");
		_camera.transform.parent = goal.transform;
		Vector3 resV = new Vector3(0.0f,-2.15f,-1.98f);
		_camera.transform.DOLocalMove( resV, 2f ).SetEase(Ease.InSine);
		goal.transform.DOShakePosition (2f, 0.03f, 30, 90, false,false);
		print("lastPosition " +lastPosition);
		GameObject.Find("CameraContainer").transform.DOMove( lastPosition, 2f ).SetEase(Ease.InSine);

		_SE.playSE("gameClearRockSE");
		_achieve.GameClearCountCheck(1);
		Invoke("MiyamotoDestroy", 2f);

	}



}
