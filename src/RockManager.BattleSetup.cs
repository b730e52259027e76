/*
 * Sets up each battle of a run. openBox creates the enemy lineup and the reward list, saves them
 * and animates the opening box. startbattle0 clears the map scene, places the board tiles and
 * calls startbattle. startbattle builds the ally deck, wires the card slots and sets two timers:
 * startbattle2 fires after two seconds, and either the draft starts after one second or SkipDraft
 * runs at once. The draft path goes through StockDraftDeck, startBattleFromDraft and DelayStart to
 * the turn button and the music. Shared fields such as _weightDeck, battleRewardStock,
 * tilePositionContainer, startTileCounter and gameBattleCount link these steps, so their order
 * matters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;

public partial class RockManager : MonoBehaviour
{

	/// <summary>
	/// Builds an eight-entry enemy lineup. Four picks come from rising mana bands (1–3, 3–4, 3–6,
	/// 4–6), then two random "master" cards, then 49 and 50. It also builds the reward list, and
	/// saves both lists. startbattle0 reads _enemyMasterList[gameBattleCount], so battle 0 faces
	/// the low-mana pick and battle 7 faces 50.
	/// </summary>
	private void generateEnemyMasterList2(){

		print("~~~~~~~~~~~~~ generateEnemyMasterList2 ~~~~~~~~~~~");
		List<int> _masterList = new List<int>();
		List<int> _lineUp = new List<int>();
		List<int> _selectedList = new List<int>();

		// The pool holds every index below characterRandomMaxNumber whose card can be a master and
		// whose group is "common" or "master".
		for ( int i = 0; i < characterRandomMaxNumber; i ++ ){
			string _groupType = _cardData.GetGroupType(i);
			bool _beMaster = _cardData.GetBeMaster(i);

			if ( _beMaster ){
				if ( _groupType == "common" || _groupType == "master"){
					_masterList.Add(i);
				}
			}
		}
		// Mana 0 is left out of the first band. If a band has no candidate, reading
		// _selectedList[0] throws ArgumentOutOfRangeException.
		for ( int i = 0; i < _masterList.Count; i ++ ){
			int _manaCost = _cardData.GetMana(_masterList[i]);
			if ( _manaCost > 0 && _manaCost <= 3 ){
				_selectedList.Add(_masterList[i]);
			}
		}
		// Shuffling and then taking element 0 is a uniform random pick. Removing the pick from
		// _masterList stops the overlapping bands (3 appears in three of them) from choosing the
		// same card twice.
		_common.reshuffleList(_selectedList);
		_lineUp.Add(_selectedList[0]);
		_masterList.Remove(_selectedList[0]);
		_selectedList = new List<int>();
		for ( int i = 0; i < _masterList.Count; i ++ ){
			int _manaCost = _cardData.GetMana(_masterList[i]);
			if ( _manaCost >= 3 && _manaCost <= 4 ){
				_selectedList.Add(_masterList[i]);
			}
		}
		_common.reshuffleList(_selectedList);
		_lineUp.Add(_selectedList[0]);
		_masterList.Remove(_selectedList[0]);
		_selectedList = new List<int>();
		for ( int i = 0; i < _masterList.Count; i ++ ){
			int _manaCost = _cardData.GetMana(_masterList[i]);
			if ( _manaCost >= 3 && _manaCost <= 6 ){
				_selectedList.Add(_masterList[i]);
			}
		}
		_common.reshuffleList(_selectedList);
		_lineUp.Add(_selectedList[0]);
		_masterList.Remove(_selectedList[0]);
		_selectedList = new List<int>();
		for ( int i = 0; i < _masterList.Count; i ++ ){
			int _manaCost = _cardData.GetMana(_masterList[i]);
			if ( _manaCost >= 4 && _manaCost <= 6 ){
				_selectedList.Add(_masterList[i]);
			}
		}
		_common.reshuffleList(_selectedList);
		_lineUp.Add(_selectedList[0]);
		_masterList.Remove(_selectedList[0]);

		_selectedList = new List<int>();


		// 49 and 50 are left out here because they are added as the last two entries. This step
		// needs at least three candidates, since index 2 is read below.
		for ( int i = 0; i < _masterList.Count; i ++ ){
			int _number = _masterList[i];
			string _groupType = _cardData.GetGroupType(_number);
			if ( _groupType == "master" && _number != 50 && _number != 49){
				_selectedList.Add(_masterList[i]);
			}
		}
		_common.reshuffleList(_selectedList);
		_lineUp.Add(_selectedList[0]);
		_masterList.Remove(_selectedList[0]);
		_lineUp.Add(_selectedList[1]);
		_masterList.Remove(_selectedList[1]);
		// The lineup is now 8 long: four band picks, two master picks, then 49 and 50.
		_lineUp.Add(49);
		_masterList.Remove(_selectedList[2]);
		_lineUp.Add(50);

		_selectedList = new List<int>();


		_battleRewardList = new List<int>();
		for ( int i = 0; i < 3; i ++ ){

			// Random.Range with int arguments excludes the upper bound, so each of the three
			// rewards is 0 or 1.
			int _rewardType = Random.Range(0, 2);
			_battleRewardList.Add(_rewardType);
		}


		_enemyMasterList = _lineUp;
		// Both lists are saved as int lists, so each call to openBox replaces the stored lineup
		// and rewards.
		_saveData.saveData("enemyMasterList", _saveData.makeSaveDataOnlyByInt(_enemyMasterList));
		_saveData.saveData("battleRewardList", _saveData.makeSaveDataOnlyByInt(_battleRewardList));


		print("===================");
		print("===================");
	}

	/// <summary>
	/// This returns the field itself, not a copy, so a caller that changes the list changes this
	/// class's stock.
	/// </summary>
	public List<int> getBattleRewardStock(){
		return battleRewardStock;
	}


    /// <summary>
    /// Switches the scene label to "Map" and hides the bag and quit buttons. It then builds a new
    /// lineup, saves the battle count and the resume state, and tweens the box and the camera.
    /// endOfStartTile runs when the 0.8s box move ends, while the 1.3s camera tween is still
    /// running.
    /// </summary>
    public void openBox()
    {
        print(" ---- openBox ----- ");
        _leaf1.Stop();
        _leaf2.Play();
        GameScene = "Map";
        _SE.playSE("openBox");
        _bagButton.SetActive(false);
        _quitButton.SetActive(false);
        generateEnemyMasterList2();

        vsButtonDelete();

        _saveData.saveDataInt("gameBattleCount", gameBattleCount);
        _saveData.saveData("globalGameState", "resumeToMenu");

        _startBox.transform.DORotate(new Vector3(0f, 14.0f, 0f), .6f, RotateMode.Fast).SetEase(Ease.InOutCubic);

        _camera.transform.DOLocalMove(new Vector3(.11f, -.9f, -.76f), 1.3f, false).SetEase(Ease.InOutCubic);
        _camera.transform.DORotate(new Vector3(312.0f, -2.0f, 0f), 1.3f).SetEase(Ease.InOutCubic);
        Vector3 _spin = new Vector3(-1.2f, 0.09f, 0f);
        _startBox.transform.DOLocalMove(_spin, .8f, false).SetEase(Ease.InOutCubic).OnComplete(endOfStartTile);

    }
    /// <summary>
    /// Plays the "ready" clip on the first Animation found under each of the two masters, then
    /// clears the vs buttons.
    /// </summary>
    public void readyToAttack()
    {
        mapMaster.gameObject.GetComponentInChildren<Animation>().Play("ready");
        breakMaster.gameObject.GetComponentInChildren<Animation>().Play("ready");
        vsButtonDelete();
    }

    public void closeMapView()
    {
        // The coroutine is started by its name, so the string must match the method name
        // startWinPanel.
        StartCoroutine("startWinPanel", .4f);
    }

    /// <summary>
    /// After the delay it sets gotoState to "Battle" and closes the title cover.
    /// </summary>
    IEnumerator startWinPanel(float time)
    {
        print("startWinPanel");
        yield return new WaitForSeconds(time);
        gotoState = "Battle";
        _titleCover.Close();
    }

    /// <summary>
    /// In single mode the enemy moves first and the enemy is the lineup entry for the current
    /// battle: with gameBattleCount 2 it is the pick from the 3–6 band. In multi mode the enemy is
    /// drawn from vsMasterList, whose int range never passes Count - 1. The method then tears down
    /// the map objects and moves on to tile placement.
    /// </summary>
    public void startbattle0()
    {
        GameObject.Find("Diorama").GetComponent<DioramaManager>().deleteDiorama();

        print("====== startbattle0 ========");
        if (isMultiMode == false)
        {
            _turnType = _ENEMY;
            enemyNum = _enemyMasterList[gameBattleCount];
        }
        else
        {

            enemyNum = vsMasterList[Random.Range(0, vsMasterList.Count)];
        }
        print(" ---- ok ----");
        string _name4 = _cardData.GetName(enemyNum).ToUpper();

        if (isMultiMode == false)
        {
            _katana.gameObject.SetActiveRecursively(false);
        }

        Transform _masterParent = GameObject.Find("masterContainer").transform;
        // Each child of masterContainer must carry a PawnController.
        for (int i = 0; i < _masterParent.childCount; i ++ )
        {
            _masterParent.GetChild(i).GetComponent<PawnController>().killSelf();

        }

        _cameraController.cameraUnLock();

        _startBoxUI.SetActive(false);
        _startBox.SetActiveRecursively(false);
        _startBox0.SetActiveRecursively(false);

        _bag.gameObject.SetActiveRecursively(false);
        _leaf2.gameObject.SetActiveRecursively(false);
        _background0.SetActiveRecursively(false);
        _selectedMaster.deleteObject();

        setTileShort();
    }

    /// <summary>
    /// Resets the counter, builds a new shuffled tile order and places every tile at once.
    /// setTilePositionShort then calls startbattle.
    /// </summary>
    public void setTileShort()
    {
        print("-- setTileShort -- ");
        startTileCounter = 0;
        setTilePositionContainerInit();
        setTilePositionShort();

    }


    /// <summary>
    /// The animated variant. This path does not call startbattle itself.
    /// </summary>
    public void setTile()
    {
        startTileCounter = 0;
        setTilePositionContainerInit();
        setTilePosition();
    }

    /// <summary>
    /// Rebuilds the list from scratch from the direct children of _matrixTile, in shuffled order.
    /// The order decides which tile drops first in startTilePosition.
    /// </summary>
    public void setTilePositionContainerInit()
    {
        tilePositionContainer = new List<Transform>();
        for (int i = 0; i < _matrixTile.transform.childCount; i++)
        {
            Transform _c = _matrixTile.transform.GetChild(i);
            tilePositionContainer.Add(_c);
        }
        _common.reshuffleTransform(tilePositionContainer);
    }
    /// <summary>
    /// Each tile's HOTween tweens are killed before it snaps to defaultPosition, so a running tween
    /// cannot move it again on the next update.
    /// </summary>
    public void setTilePositionContainerReset()
    {
        for (int i = 0; i < _matrixTile.transform.childCount; i++)
        {
            Transform _c = _matrixTile.transform.GetChild(i);
            Tile _t = _c.GetComponent<Tile>();
            HOTween.Kill(_c);
		    _c.localPosition = _t.defaultPosition;
        }
    }


    /// <summary>
    /// Places every tile of the board at once with no animation.
    /// The 2 taken off x offsets the board's own x of 2, so each tile still lands at its default
    /// world spot.
    /// </summary>
    public void setTilePositionShort()
    {
        _matrixTile.transform.localPosition = new Vector3(2f, 0f, 0.08f);

        for (int i = 0; i < tilePositionContainer.Count; i++)
        {
            Transform _selected = tilePositionContainer[i];
            Rigidbody _rigid = _selected.GetComponent<Rigidbody>();


            Tile _t = _selected.GetComponent<Tile>();
            float _fix = _t.defaultPosition.x -2f;
            float _fix2 = _t.defaultPosition.z;
            // Only x and z are reset. Each tile keeps its current y.
            _selected.localPosition = new Vector3(_fix, _selected.localPosition.y, _fix2);
        }
		// Runs once all tiles are placed. Its return value is ignored.
		startbattle();
    }
    public void setTilePosition()
    {
        _matrixTile.transform.localPosition = new Vector3(2f, 0f, 0.08f);
        // This runs once per tile, because startTilePosition calls setTilePosition again. Each
        // call resets the board position and starts a new coroutine with a 0.05s wait.
        StartCoroutine("startTilePosition", 0.05f);
    }

    /// <summary>
    /// Slides one tile in 0.4 back along z over 0.2s, then schedules the next one through
    /// setTilePosition. It stops after the last tile, so every tile drops in, one every 0.05s.
    /// </summary>
    IEnumerator startTilePosition(float time)
    {
        yield return new WaitForSeconds(time);
        // startTileCounter must stay below Count. setTile sets it to 0, and the check below stops
        // the chain after the last tile. An empty container throws here.
        Transform _selected = tilePositionContainer[startTileCounter];
        Tile _t = _selected.GetComponent<Tile>();
        float _fix = _t.defaultPosition.x -2f;

        float _fix2 = _t.defaultPosition.z;

        _selected.localPosition = new Vector3(_fix, _selected.localPosition.y, _selected.localPosition.z - 0.4f);
        TweenParms _p;
        _p = new TweenParms()
         .Prop("localPosition", new Vector3(_fix, _selected.localPosition.y, _fix2))
         .Ease(EaseType.EaseOutCubic);
        HOTween.To(_selected, .2f, _p);
        // The counter moves on before the check, so with 30 tiles the chain stops after index 29.
        startTileCounter ++;
        if (startTileCounter < tilePositionContainer.Count){
            setTilePosition();    
        }

    }

    /// <summary>
    /// Opens the title cover and snaps the camera to its battle view.
    /// </summary>
    private void openBattle() {
        print("openBattle");
        _titleCover.Open();
        setCameraPosition();
    }
    /// <summary>
    /// Sets the camera to a fixed angle and position with no tween.
    /// </summary>
    public void setCameraPosition()
    {
        _camera.transform.eulerAngles = new Vector3(314.5f, 0f, 0f);
        _camera.transform.localPosition = new Vector3(0f, -4.4f, -4.25f);
        Vector3 _l = initialCameraPosition;

        if (isMultiMode == true){
            Vector3 _l2 = new Vector3(0f, -3.7f, -3.6f);
        }

    }

    void setEnemyInstance()
    {
        enemyInstantiate(1, enemyNum);
    }

    /// <summary>
    /// Turns on the start-battle belt and plays its clip by name.
    /// </summary>
    public void endStartBox()
    {
        _startBattleBelt.gameObject.SetActiveRecursively(true);
        _startBattleBelt.Play("startBattleBelt");
    }

    /// <summary>
    /// Resets the per-battle lists and moves the party stage off screen to x 2000. It builds the
    /// ally deck and gives it to the ally slot, the ally CardManager and the selection slot. Then
    /// it sets standby, turn 1 and the timers that start the battle. It always returns true.
    /// </summary>
    public bool startbattle() //start battle
    {
        if (!isMultiMode)
        {
            // The beginner check runs only in single mode.
            checkBeginnerMode();
        }
        vsPawnButtonDelete();

        _menuButton.anchoredPosition = new Vector2(-160f, -128f);

        _menu.destroyChips();
        deleteProgress();
        bool _d = false;

        selectedPartyList = new List<PawnController>();

        _partyString = new List<string>();
        print("-----START BATTLE-----");
        _d = true;
        _PartyStage.transform.localPosition = new Vector3(2000f, 0f, 0f);


        List<int> _cardDeck = new List<int>();
        string _saveCard = null;
        _saveCard = loadStringArrays("organizedPartyPawn");
        _saveCard = "1,1,1,1,1,1,1,1";
        _saveCard = null;
        // _saveCard is null by this point, so the deck always comes from setCardDeck.
        if (_saveCard != null)
        {
            _cardDeck = decomposeRoomDeckList2(_saveCard, 0);
        }
        else
        {

            // Draws 8 cards from the pool of Ally, common and Hero cards, taking them out of
            // _weightDeck.
            _cardDeck = setCardDeck(true, 11,"Ally", 8);

        }
        // The shuffle comes before the rewards are added, so reward cards sit at the end in stock
        // order. For example, 8 drawn cards plus 2 rewards give a 10-card deck.
        _common.reshuffleList(_cardDeck);

		costCount = 0;

        if (battleRewardStock.Count > 0){
            for (int i = 0; i < battleRewardStock.Count; i ++ ){
                print("+++++++ battleRewardStock[i] " + battleRewardStock[i]);
                _cardDeck.Add(battleRewardStock[i]);    
            }

        }

        print("_cardDeck count " + _cardDeck.Count + "==========");

        for (int i = 0; i < _cardDeck.Count; i++)
        {
            print("_cardDeck ====  " + _cardDeck[i]);
        }

        CardSlot _cardSlot = _cardContainer.GetComponent<CardSlot>();
        _cardSlot.characterType = 2;
        // _cardSlot._stockDeck, _cardManagerAlly._stockDeck, _deckList and _selectSlot._stockDeck
        // all point to this same List, so a change made through one is seen by all of them.
        _cardSlot._stockDeck = _cardDeck;
        _cardSlot.slotID = 2;

        _cardManagerAlly = GameObject.Find("cardContainerAlly").GetComponent<CardManager>();
        _cardManagerAlly.characterType = 2;
        _cardManagerAlly._stockDeck = _cardDeck;
        _cardManagerAlly._deckList = _cardDeck;

        _deckView.SetDeck(_cardDeck, true);
        _deckView.SetDeck(battleRewardStock, false);


		// Any other manaMode leaves startMana unchanged. The value reaches the ally slot only when
		// cardMode is "session".
		if(manaMode == "Increase"){
			startMana = 0;
		}else if(manaMode == "3turn" ){
			startMana = 10;
		}

        print("==============================================");

        print("==============================================");
        if(cardMode == "session"){
            print("====== _cardSlotScript._mana ======= " + _cardSlot._mana);
            _cardSlot._mana = startMana;
        }

        // The enemy slot is characterType 3 and starts with startOpponentMana.
        CardSlot _enemySlot = _cardContainer2.GetComponent<CardSlot>();
        _enemySlot.characterType = 3;
		_enemySlot._mana = startOpponentMana;
        CardManager _cardManagerEnemy = GameObject.Find("cardContainerEnemy").GetComponent<CardManager>();
        _cardManagerEnemy.characterType = 3;
        _nowDeck = _cardContainer2;
		_opponentDeck = _cardContainer;
        CardSlot _selectSlot = selectCardContainer.GetComponent<CardSlot>();
        _selectSlot._stockDeck = _cardDeck;
        _selectSlot.characterType = 2;
        _selectSlot.slotID = 2;
        _selectSlot._mana = 10;
        _selectSlot.isSelectedMode = true;

        // During standby the current deck is the selection container. startbattle2 sets it back to
        // _cardContainer2.
        _nowDeck = selectCardContainer;
        _gameState = "standby";
        // This reassigns only the local variable. The lists already handed to the slots are not
        // touched.
        _cardDeck = null;
        _cardDeck = new List<int>();
        turnCount = 1;
        // The enemy slot must already hold at least one card here. makeSafeList4(1) must return at
        // least two entries.
        int _n = _enemySlot._stockDeck[0];

        List<Vector2> _pawnSet = _matrixTile.makeSafeList4(1);
        Vector3 _p = _matrixTile.MatrixToPosition(_pawnSet[1]);
        _p.z = -.2f;

        Destroy(GameObject.Find("coverBackground"));
        Destroy(GameObject.Find("organizeButton"));
        _mainLight.gameObject.SetActiveRecursively(true);
        _mapLight.gameObject.SetActiveRecursively(false);


        // startbattle2 runs 2s from now. With a debug deck, SkipDraft runs at once, and DelayStart
        // then lands about 2.1s later. Without one, the draft starts at 1s.
        StartCoroutine("startBattleWillStart", 2.0f);
        if (_cardManagerAlly._debugDeck.Count > 0)
        {
            print("AAAAAAAAA SkipDraft AAAAAAAAAA");
            SkipDraft();
        }
        else
        {
            Invoke("StartDraft", 1f);
        }


        ////// Not StartBattleBGM!!!!

        _menuButton.gameObject.SetActive(false);

        _settingView.InitBattle();
        return _d;
    }

    /// <summary>
    /// Tweens the camera back to initialCameraPosition over 0.5s after a 0.3s delay, then calls
    /// setMyMaster. It also has the enemy slot draw, plays the jingle and calls DelayStart 2s
    /// later.
    /// </summary>
    private void startBattleFromDraft()
    {
        Vector3 _l = initialCameraPosition;
        HOTween.To(
            _camera.transform,
            0.5f,
            new TweenParms()
                .Prop("localPosition", _l)
                .Delay(0.3f)
                .Ease(EaseType.EaseOutCubic)
                .OnComplete(setMyMaster)

        );
        _cardContainer2.GetComponent<CardSlot>().cardDraw(1, 0, false);
        blackOut();

        _Jingle.playBGM("jingle1");
        Invoke("DelayStart", 2.0f);
    }

    /// <summary>
    /// Shows the turn-end controls, opens the turn cover, shows the first-battle tutorial only once
    /// and starts the music.
    /// </summary>
    private void DelayStart()
    {
        StartTurnEndButton();
        _turnCover.Open();
        CheckTutorial("isFirstBattle");

        StartBattleBGM();
    }

    public void SkipDraft()
    {
        StockDraftDeck();
    }

    public void game_startButtonOff()
    {

        _game_startButton.SetActive(false);
        _abandonRunButton.SetActive(false);

    }

    public void BattleStartButtonOff()
    {
        _startButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pop-in effect: the button jumps 30 units up and tweens back to where it was over 0.2s.
    /// </summary>
    public void BattleStartButtonOn()
    {
        _startButton.gameObject.SetActive(true);
        RectTransform _rt = _startButton.GetComponent<RectTransform>();
        Vector3 _v = _rt.anchoredPosition;
        Vector3 _v2 = _rt.anchoredPosition;
        _v.y += 30f;
        _rt.anchoredPosition = _v;
        _rt.DOAnchorPos(_v2, .2f, false).SetEase(Ease.OutSine);
    }
	
    /// <summary>
    /// Same pop-in for the start button. The abandon button appears only after the first battle,
    /// 0.05s later.
    /// </summary>
    public void game_startButtonOn()
    {
        print(" +++ game_startButtonOn +++ ");

        RectTransform _rt = _game_startButton.GetComponent<RectTransform>();
        Vector3 _v = _rt.anchoredPosition;
        Vector3 _v2 = _rt.anchoredPosition;
        _v.y += 30f;
        _rt.anchoredPosition = _v;
        _rt.DOAnchorPos(_v2, .2f, false).SetEase(Ease.OutSine);

        _game_startButton.SetActive(true);
        if (gameBattleCount > 0)
        {
            RectTransform _rt2 = _abandonRunButton.GetComponent<RectTransform>();
            Vector3 _v3 = _rt2.anchoredPosition;
            Vector3 _v4 = _rt2.anchoredPosition;
            _v3.y += 30f;
            _rt2.anchoredPosition = _v3;
            _rt2.DOAnchorPos(_v4, .2f, false).SetEase(Ease.OutSine).SetDelay(.05f);

            _abandonRunButton.SetActive(true);

        }
    }

    /// <summary>
    /// Puts the drafted ally deck into the ally CardManager and appends the reward stock. It gives
    /// the drafted enemy deck to the enemy slot, hides the stock panel and starts the battle 0.1s
    /// later.
    /// </summary>
    public void StockDraftDeck()
    {
        print("[[[[[[[[ StockDraftDeck ]]]]]]]]");
        _cardManagerAlly = GameObject.Find("cardContainerAlly").GetComponent<CardManager>();
        _cardManagerAlly._stockDeck = _draftManager.GetAllyDeck();
        _cardManagerAlly._deckList = _draftManager.GetAllyDeck();
        _deckView.SetDeck(_draftManager.GetAllyDeck(), true);

        string _saveAddStock2 = _saveData.loadDataByString("battleRewardStock", null);
        if (battleRewardStock != null && battleRewardStock.Count > 0)
        {
            // The stock is read again from the saved "battleRewardStock" string. When the
            // in-memory stock is not empty, that saved string must hold comma-separated ints.
            battleRewardStock = decomposeStringToList(_saveAddStock2);
            _deckView.SetDeck(battleRewardStock, false);
            for (int i = 0; i < battleRewardStock.Count; i++)
            {
                _cardManagerAlly._stockDeck.Add(battleRewardStock[i]);
                _cardManagerAlly._deckList.Add(battleRewardStock[i]);
            }
        }
        
        CardSlot _cardSlot = _cardContainer2.GetComponent<CardSlot>();
        _cardSlot._stockDeck = _draftManager.GetEnemyDeck();

        // An empty enemy draft is filled with seven copies of card 16.
        if (_cardSlot._stockDeck.Count == 0)
        {
            _cardSlot._stockDeck.Add(16);
            _cardSlot._stockDeck.Add(16);
            _cardSlot._stockDeck.Add(16);
            _cardSlot._stockDeck.Add(16);
            _cardSlot._stockDeck.Add(16);
            _cardSlot._stockDeck.Add(16);
            _cardSlot._stockDeck.Add(16);
        }

        OffStockCards();
        Invoke("startBattleFromDraft", 0.1f);

    }

    /// <summary>
    /// Starts the draft draw. The reward panel is shown only when there is stock to show.
    /// </summary>
    private void StartDraft()
    {
        _draftManager.DraftDrawCard();
        print("battleRewardStock.Count " + battleRewardStock.Count);
        if (battleRewardStock.Count > 0)
        {
            ShowStockCards();
        }
    }

    /// <summary>
    /// Slides the stock panel in from 20 units to the left over 0.2s and draws one card for each
    /// stock entry.
    /// </summary>
    private void ShowStockCards()
    {
        _stockCardsContainer.gameObject.SetActive(true);
        Vector3 _v = _stockCardsContainer.anchoredPosition;
        Vector3 _v2 = _stockCardsContainer.anchoredPosition;
        _v2.x -= 20f;
        _stockCardsContainer.anchoredPosition = _v2;
        _stockCardsContainer.DOAnchorPos(_v, .2f, false).SetEase(Ease.OutSine);
        _stockCardsContainer.GetComponent<StockCardsView>().DrawCard(battleRewardStock.Count, battleRewardStock);
    }

    /// <summary>
    /// Slides 40 units left with InBack and is hidden, back at its place, only when the tween
    /// ends.
    /// </summary>
    private void OffStockCards()
    {
        Vector3 _v = _stockCardsContainer.anchoredPosition;
        Vector3 _v2 = _stockCardsContainer.anchoredPosition;
        _v2.x -= 40f;
        _stockCardsContainer.DOAnchorPos(_v2, .2f, false).SetEase(Ease.InBack).OnComplete(() =>
        {
            _stockCardsContainer.gameObject.SetActive(false);
            _stockCardsContainer.anchoredPosition = _v;
        });
    }

    /// <summary>
    /// Shows the turn-end button and the deck-view button, and the parent of the pawn count text.
    /// </summary>
    private void StartTurnEndButton()
    {
        _turnEndButton.gameObject.SetActive(true);
        _turnEndButton.StartIn();
        _deckViewButton.SetActive(true);
        pawnCountText.transform.parent.gameObject.SetActive(true);
    }



    IEnumerator startEnemyInstantiate(float time, int enemyNum)
    {
        yield return new WaitForSeconds(time);

    }


    IEnumerator startBattleWillStart(float time)
    {
        yield return new WaitForSeconds(time);
        startbattle2();
    }
	/// <summary>
	/// Keeps a running count and total of costs. For example, costs 2 and 4 give costCount 2 and
	/// aveCost 6.
	/// </summary>
	public void addCostAverage(int _cost){
		costCount ++;

			aveCost += _cost;
			print("aveCost " + aveCost);
	}

    /// <summary>
    /// Each key triggers its tutorial only once. The first call saves the key as true, shows the
    /// tutorial and plays the sound. Later calls do nothing.
    /// </summary>
    public void CheckTutorial(string _key)
    {
        int _counter = 0;
        if(_saveData.loadDataBool(_key)){

        }else
        {
            _counter++;
            _saveData.saveData(_key, true);
            _tutorial.Show(_key);
            print("== CheckTutorial == " + _key);
            _SE2.playSE("tutorialSE");
        }
    }

    /// <summary>
    /// Moves the cards marked startCardSelected from the selection container into the ally stock
    /// and destroys every selection card. It then shuffles the stock and pads it to 8 cards from
    /// the end of _weightDeck. Finally it freezes the board tiles.
    /// </summary>
    public void startbattle2() //start battle
	{

        GameScene = "Battle";
        _nowDeck = _cardContainer2;
        _opponentDeck = _cardContainer;
        _leaf1.Play();
		if(costAverage != null){
        	Destroy(costAverage);
		}
        CardSlot _allySlot = _cardContainer.GetComponent<CardSlot>();
        CardSlot _enemySlot = _cardContainer2.GetComponent<CardSlot>();
        _allySlot.setCardFont();
        _enemySlot.setCardFont();

        // Unity's Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay
        // valid through the whole loop.
        for (int i = 0; i < selectCardContainer.transform.childCount; i++){
            Card _card = selectCardContainer.transform.GetChild(i).GetComponent<Card>();
            if(_card.startCardSelected == true){
              _allySlot._stockDeck.Add(_card.cardNumber);
            }
            Destroy(_card.gameObject);
        }
        _common.reshuffleList(_allySlot._stockDeck);
		int _sabun = 8 - _allySlot._stockDeck.Count;
		print("--- sabun ---- " + _sabun);
		print("_cardSlotScript._stockDeck.Count " + _allySlot._stockDeck.Count);
		// For example, 5 cards gives _sabun 3, and the last three _weightDeck entries move over.
		// With 8 or more, nothing is added. Padding comes after the shuffle, so padded cards sit
		// at the end.
		if(_allySlot._stockDeck.Count < 8){
			for ( int i = 0; i < _sabun; i ++ ){
				_allySlot._stockDeck.Add(_weightDeck[_weightDeck.Count -1]);
				_weightDeck.RemoveAt(_weightDeck.Count -1);
				
			}
		}

        // Freezes the board's tiles so physics leaves the board alone during battle.
        int _maxDeck = tilePositionContainer.Count;
        for (int i = 0; i < _maxDeck; i++)
        {
            Rigidbody _r = tilePositionContainer[i].GetComponent<Rigidbody>();
            _r.isKinematic = true;
            _r.useGravity = false;
        }

    }

    /// <summary>
    /// Battles from index 7 on, the lineup slot that holds 50, get the boss music.
    /// </summary>
    private void StartBattleBGM()
    {
        _BGM.setVolume(.5f);
        if(gameBattleCount >= 7){
            _BGM.playBGM("bossBattle");
        }else{

            _BGM.playBGM("battle");
        }
    }



    /// <summary>
    /// Returns the saved string, or "0" when the key has no value.
    /// </summary>
    public string loadStringArrays(string _key)
    {
        string _t = _saveData.loadDataByString(_key, "0");

        return _t;
    }


    /// <summary>
    /// Fetches SaveData again before saving, records the scene name under "PreviousScene" and calls
    /// OnSave.
    /// </summary>
    public void saveCurrentScene(string _name)
    {
        _saveData = gameObject.GetComponent<SaveData>();
        _saveData.saveData("PreviousScene", _name);
        _saveData.OnSave();
    }



    /// <summary>
    /// _weightDeck is built only when it is empty. It holds every index whose group is _groupType,
    /// "common" or "Hero", minus any index already in battleRewardStock. Each call shuffles it and
    /// takes the first drawCount entries out, so the pool shrinks across calls. For example, a
    /// 20-card pool gives 8 and leaves 12. startbattle2 pads from the 12 that remain.
    /// </summary>
    List<int> setCardDeck(bool isSelected, int classLimit, string _groupType, int drawCount)
    {
        List<int> _cardDeck2 = new List<int>();

        print(_groupType);
        print("----------------");
        if(_weightDeck.Count == 0){
            for (int i = 0; i < characterRandomMaxNumber; i++)
            {
                string _gType = _cardData.GetGroupType(i);
                for (int j = 0; j < 1; j++)
                {
                    if(battleRewardStock.Count > 0){
                        bool _flag = false;
                        for (int l = 0; l < battleRewardStock.Count; l ++){
                            if (battleRewardStock[l] == i){
                                _flag = true;
                                break;
                            }
                        }
                        if (_flag == false && (_gType == _groupType || _gType == "common" ||  _gType =="Hero"))
                        {
                            _weightDeck.Add(i);
                        }
                    }else
                    {
                        if (_gType == _groupType || _gType == "common" ||  _gType =="Hero")
                        {
                            _weightDeck.Add(i);
                        }
                    
                    }
                }

            }
        }
        _common.reshuffleList(_weightDeck);




        List<int> _selected3 = new List<int>();
        for (int i = 0; i < drawCount; i++)
        {
            int _rand = Random.Range(0, _weightDeck.Count);
            _cardDeck2.Add(_weightDeck[i]);
            _selected3.Add(_weightDeck[i]);

        }
        // Each index is added to the pool at most once, so Remove takes out exactly the card that
        // was picked.
        for ( int i = 0; i < _selected3.Count; i ++ ){
            _weightDeck.Remove(_selected3[i]);
        }



        print("-------------_weightDeck " + _weightDeck.Count);
        print("#################");
        return _cardDeck2;
    }

    /// <summary>
    /// Places card 39 at matrix cell mx, under _Stage, at z -0.2 and unit scale.
    /// </summary>
    public void summonSkeleton(Vector2 mx, int _characterType)
    {
        Vector3 _position2 = _matrixTile.MatrixToPosition(mx);
        _position2.z = -.2f;
        Vector3 _scale = new Vector3(1f, 1f, 1f);
        setPawnFromCardNumber(39, _Stage.transform, _position2, true, false, false, _scale, _characterType, true, true);
    }

    /// <summary>
    /// Maps 1 and 2 to 3, 3 and 4 to 2, and 5 to 1. Any other number gives 0.
    /// </summary>
    int GetWeight(int _num)
    {
        int _weight = 0;

        if (_num == 1)
        {
            _weight = 3;
        }
        if (_num == 2)
        {
            _weight = 3;
        }
        if (_num == 3)
        {
            _weight = 2;
        }
        if (_num == 4)
        {
            _weight = 2;
        }
        if (_num == 5)
        {
            _weight = 1;
        }
        return _weight;
    }


    /// <summary>
    /// Clears the target mark on every child of _Stage, each of which must have a PawnController,
    /// then clears the tile highlights.
    /// </summary>
    public void deleteTargetmark()
    {

        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            _Stage.transform.GetChild(i).GetComponent<PawnController>().deleteTargetMark();
        }
        _matrixTile.removeHighLight();
    }


    public void setTarget(PawnController _target)
    {

    }
    /// <summary>
    /// Selection is a toggle. A pawn can be selected only with Stamina above 0, and deselection
    /// always goes through.
    /// </summary>
    public void onSelected(PawnController _p)
    {
        if (_p.isSelected == false)
        {
            if (_p.Stamina > 0)
            {
                _p.onSelected(true);
            }
        }
        else
        {
            _p.onSelected(false);
        }
    }

    /// <summary>
    /// Splits entry _n of _saveDataList on '/', takes part _order, splits that on ':' and parses
    /// the second piece. For example, "a:3/b:7" with _order 1 gives 7.
    /// </summary>
    int decomposeStringToInt(int _n, int _order)
    {
        List<string> _processList1;
        int _k;
        List<string> _all;
        _all = _saveDataList[_n].Split('/').ToList();
        _processList1 = _all[_order].Split(':').ToList();
        _k = int.Parse(_processList1[1]);
        return _k;
    }

    /// <summary>
    /// Decks are separated by '#' and cards by ','. For example, "1,2#3,4" with _selectID 1 gives
    /// [3, 4]. A non-numeric card throws FormatException.
    /// </summary>
    List<int> decomposeRoomDeckList2(string _str, int _selectID)
    {
        List<string> _savedRoomDeckList = _str.Split('#').ToList();
        string _roomDeck = _savedRoomDeckList[_selectID];
        print("_roomDeck " + _roomDeck);

        string[] _split = _roomDeck.Split(new char[] { ',' });


        List<int> _intArray = new List<int>();
        for (int i = 0; i < _split.Length; i++)
        {

            _intArray.Add(int.Parse(_split[i]));
        }
        return _intArray;
    }

    /// <summary>
    /// Same '#' split, but returns the chosen deck as its raw string, with the index parsed from
    /// _selectID.
    /// </summary>
    string decomposeRoomDeckList(string _str, string _selectID)
    {
        int _n = int.Parse(_selectID);
        string _retString = null;

        List<string> _processList1 = _str.Split('#').ToList();
        _retString = _processList1[_n];

        return _retString;
    }
    /// <summary>
    /// Parses a comma-separated list. For example, "3,5,9" gives [3, 5, 9]. Any non-numeric part
    /// throws FormatException.
    /// </summary>
    public List<int> decomposeStringToList(string _str)
    {
        List<int> _intArray = new List<int>();
        string[] _split = _str.Split(new char[] { ',' });
        for (int i = 0; i < _split.Length; i++)
        {

            _intArray.Add(int.Parse(_split[i]));
        }
        return _intArray;
    }

}
