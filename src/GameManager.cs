/*
 * Runs one card-battle scene from party selection through alternating turns to a win or loss. On
 * start it finds the stage, party, enemy and info-window objects, restores the debug flag, creates
 * two card containers and a cover, then loads the saved room deck to place the enemy leader
 * preview and the four party circles. startbattle turns the placed party into a weighted ally deck
 * and gives each side's CardSlot three cards and three mana; a blackout tween then calls reStart,
 * which places the pawns on the tile board. endTurn flips _turnStatus and _turnType (Ally/2,
 * Enemy/3) and holds _gameState at "busy" until its banner tween ends. enemyDead checks both
 * leaders, saves the win or loss counts and locks the state at "areaClear" until resetAll tears
 * everything down and rebuilds party selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GameManager : MonoBehaviour {
	public GameObject _playerPrefab;
	public GameObject _enemyPrefab;
	public GameObject _blackOutPrefab;
	public GameObject _skillButtonPrefab;
	public GameObject _player;
	GameObject _enemy;
	GameObject _blackOut;
	public GameObject _UI;
	public GameObject _Stage;
	public Vector2[] _playerDefaultPosition;
	public Vector2[] _enemyDefaultPosition;
	MatrixTile _MatrixTile;
	ManaManager _manaManager;
	public ResourceContainer _resource;
	GameObject _gesture;
	/// <summary>
	/// Turn owner, either "Ally" or "Enemy". endTurn always changes it together with _turnType, and
	/// pawnAllActive reads it to decide which side's buffs to check and which side's isMoved flags
	/// to clear.
	/// </summary>
	public string _turnStatus;
	public int _turnType;
	/// <summary>
	/// Values set here are "standby", "selectParty", "busy" and "areaClear". "areaClear" sticks:
	/// nextTurn leaves it in place, and enemyDead counts a result only while the state is something
	/// else.
	/// </summary>
	public string _gameState;
	/// <summary>
	/// Starts at 1 and is shown as "AREA n" on the blackout overlay. areaClear, viewAreaClear and
	/// the exit event in endJump each raise it.
	/// </summary>
	public int _areaCount = 1;
	public GameObject _attackPlayer,_damagedPlayer;
    public Vector2 screenOffset;
    public List<Vector2> startPosition;
    int backUpHP;
	GameObject eventWindow;
    GameObject blankWindow;
    public int _allyActionCountMax;
    public int _allyActionCount;
    public int _enemyActionCountMax;
    public int _enemyActionCount;
    public GameObject[] _enemiesPrefab;
    public GameObject[] _alliesPrefab;
    public GameObject turnBannerPrefab;
    GameObject turnBanner;
    /// <summary>
    /// Tile positions from MatrixTile.makeSafeList3. The ally takes the first entry, and each enemy
    /// takes and removes a later entry that is farther than nearLimit from that first one.
    /// </summary>
    List<Vector2> _safeArray;
    int playerCorner;
    int enemySide;
    int[] enemyEncountArray;
    int[] enemyEncountArray2;
    string[] enemyTypeArray;
    int[] enemyEncountTypeArray;
    string[] skillSetArray;
    float _skillButtonOffset;
    float _skillButtonMargin;
    public int _manaStone;
    public int _manaTurnSupplyCount;
    public float _attackDelayTime;
    public int itemSlotMax;
    public int _lightGage;
    UIFilledSprite _lightGageSprite;
    public int _sight;
    int nowTileNumberBackup;
    bool endJumpFlag;
    int jumpCounter;
    int enemyCounter;
    public int enemyMoveCount;
    UILabel _displayDice;
    /// <summary>
    /// Queue of enemies that move one at a time. enemyTurn starts the first one, and each
    /// endEnemyTurn starts the next one and removes it from the front.
    /// </summary>
    List<PawnController> enemyList;
    GameObject _InfowWindow;
    /// <summary>
    /// Ally hand (CardSlot characterType 2, slotID 2). _cardContainer2 is the enemy hand
    /// (characterType 3, slotID 3). Both are created in Start under the info window and are only
    /// emptied, never destroyed, by resetAll.
    /// </summary>
    public GameObject _cardContainer;
    public GameObject _cardContainer2;

    /// <summary>
    /// The scene objects are looked up and the components fetched before partySelection runs at the
    /// end, because that call uses the card data, save data and stages found here.
    /// </summary>
    void Start () {
        Application.targetFrameRate = 60;
        screenOffset.x = -370;
        screenOffset.y = 530;

        pawnCounter = 0;
        turnCount   = 0;
        selectSkillID = 0;
        _UI = gameObject;
        _Stage = GameObject.Find("Stage");
        _MatrixTile = gameObject.GetComponentInChildren<MatrixTile>();
        _common     = gameObject.GetComponent<Common>();
        _InfowWindow= GameObject.Find("InfoWindow");
        _InstantStage = GameObject.Find("InstantStage").transform;
        _EnemyStage = GameObject.Find("EnemyStage").transform;
        _resource   = gameObject.GetComponent<ResourceContainer>();
		_gameState = "standby";
		_cardData = GameObject.Find("DataObject").GetComponent<CardData>();
		_skillData= GameObject.Find("DataObject").GetComponent<SkillData>();
        _PartyStage = GameObject.Find("PartyStage").transform;
        _button = GameObject.Find("button").transform;

        _saveData = gameObject.GetComponent<SaveData>();
        // This replaces the "standby" set above, so the scene always opens in party selection.
        _gameState = "selectParty";//TEST
        _saveDataList = new List<string>();
        // Card numbers run from 0 to this count minus one. setCardDeck scans that whole range, and
        // random enemy cards are drawn from it.
        characterRandomMaxNumber = _cardData.GetCount();

        _offset.x = 120;
        // Sets _offset.y to -360. The tile is lowered by that amount first; z is set to -200 only
        // after the assignment, so the tile keeps its own z. For example, a tile at (0,0,0) moves
        // to (0,-360,0), and the three stages move to (0,-360,-200).
        _offset.y = 820 - 1180;
        pawnOffsetY = 40;
        basePosition = new Vector3(_MatrixTile.transform.localPosition.x, _MatrixTile.transform.localPosition.y + _offset.y, _MatrixTile.transform.localPosition.z);
        _MatrixTile.transform.localPosition = basePosition;
        basePosition.z = -200;

        _Stage.transform.localPosition = basePosition;
        _InstantStage.localPosition = basePosition;
        _PartyStage.localPosition = basePosition;

        // Home position of the info window, which slideInfoBack tweens back to.
        infoWindowDefault = _InfowWindow.transform.localPosition;
        // The saved "PartyStock" key is cleared on every scene start, the same as resetButton
        // does.
        _saveData.deleteKeyName("PartyStock");

        loadDataInitialize();

        _turnStatus = "Ally";
        // The scene opens on the ally turn, and the button tint matches the ally colour that
        // endTurn and resetAll use.
        _turnType = 2;
        GameObject.Find("turnEnd").transform.Find("sprite").GetComponent<UISprite>().color = new Color(0.5f, 1, 0.7f, 1);

        _cardContainer = _common.InstantObject(_resource.cardContainerPrefab, _InfowWindow.transform,new Vector3(0, -1170, 0));
        _cardContainer2= _common.InstantObject(_resource.cardContainerPrefab, _InfowWindow.transform,new Vector3(0, -1170, 0));

        // The full-screen cover is named so that startbattle can find it and destroy it by name.
        GameObject _cover = _common.InstantObject(_resource.coverPrefab,transform, new Vector3(0, 0, -20));
        _cover.transform.localScale = new Vector3(1000, 1000, 1);
        _cover.name = "coverBackground";

        partySelection();
    }
    public void basePositionChange(){
    }
    /// <summary>
    /// Moves the stages to another transform's local position. Stage and PartyStage use depth -200
    /// and InstantStage uses -100, the same depths Start gives them.
    /// </summary>
    public void basePositionChangeByTransform(Transform _t){
        Vector3 _v = _t.localPosition;
        _v.z = -200;
        _Stage.transform.localPosition = _v;
        _PartyStage.localPosition = _v;
        _v.z = -100;
        _InstantStage.localPosition = _v;
    }
    public void setPawnFromCard(Card _card,Vector2 mx){
    }
    /// <summary>
    /// Runs when an enemy's spawn-scale tween completes, with the pawn in parms[0]. It reads the
    /// pawn's second skill (index 1), so skillList needs at least two entries. It stores that
    /// skill's damage type, and for a "self" range it marks the pawn as its own attack target
    /// before chainCheck re-evaluates chain powers.
    /// </summary>
    void activatePawn(TweenEvent data){
        PawnController _p = (data.parms[0] as PawnController);
        int skillID = _p.skillList[1];
        string areaType = _skillData.GetAttackRange(skillID);
        string _rangeAreaType = _skillData.GetRangeAreaType(skillID);
        _p._damageType = _skillData.GetDamageType(skillID);
        print("_p "+  _p.name);
        print("rangeArea " + _rangeAreaType + "    name " + _skillData.GetName(skillID));
        if(areaType == "self")
        _p.attackMarkList.Add(_p);
        chainCheck();
    }
    /// <summary>
    /// Restores the debug flag that debugChange saves under "DebugMode" and tints the debug button
    /// red when the flag is on.
    /// </summary>
    void loadDataInitialize(){
        debugMode = _saveData.loadDataBool("DebugMode");
        if(debugMode)
            _button.transform.Find("debug").GetComponent<Button>().colorRed();
    }

    /// <summary>
    /// Only PartyStage children that carry a PawnController are collected, so the empty circles are
    /// skipped. With no party the method returns false, yet it still removes the cover and the
    /// organize button.
    /// </summary>
    public bool startbattle(){
        bool isStart = false;
        _MatrixTile.basePositionChange();
        selectedPartyList = new List<PawnController>();
        _partyString = new List<string>();
        for(int i = 0; i < _PartyStage.childCount;i ++){
            PawnController _temp  =  _PartyStage.GetChild(i).GetComponent<PawnController>();
            if(_temp != null){
                selectedPartyList.Add(_temp);
            }
        }

        if(selectedPartyList.Count > 0){
            print("-----START BATTLE-----");
            isStart = true;
            for(int i = 0; i < _PartyStage.childCount;i ++){
                PawnController _temp  =  _PartyStage.GetChild(i).GetComponent<PawnController>();
            }
            // Removes the enemy leader preview that partySelection placed on EnemyStage.
            for(int i = 0; i < _EnemyStage.childCount;i ++){
                GameObject _temp  =  _EnemyStage.GetChild(i).GetComponent<PawnController>().gameObject;
                Destroy(_temp);
            }
            // The party is moved off-screen instead of being destroyed, because allyInstantiate,
            // reached later through the blackout tween and reStart, still clones selectedPartyList
            // and only then destroys these originals.
            _PartyStage.transform.localPosition = new Vector3(2000,0,0);
            blackOut();
            int _totalA = 0;
            // Builds the ally deck from "Ally" and "common" cards that cost less than 10 mana,
            // with the party's own cards first (see setCardDeck).
            List<int> _ally = setCardDeck(true,10,"Ally");
            CardSlot _c = _cardContainer.GetComponent<CardSlot>();
            _c.characterType = 2;
            _c._stockDeck = _ally;
            _c.slotID = 2;
            // Deals three opening cards to the ally hand. Its mana display sits at y -300 and the
            // enemy's at y 330.
            _c.cardDraw(3,0,false);
            ManaManager _manaManager = _common.InstantObject(_resource.manaContainerPrefab,transform, new Vector3(345,-300,0)).GetComponent<ManaManager>();
            // _mana is set before setMana so that the display starts at the same value the slot
            // holds.
            _c._mana = 3;
            _manaManager.setMana(_c._mana);
            _c._manaManager = _manaManager;

            CardSlot _c2 = _cardContainer2.GetComponent<CardSlot>();

            // The enemy slot's _stockDeck and slotID were already set by partySelection, so this
            // draw uses the saved room deck.
            _c2.cardDraw(3,0,false);
            ManaManager _manaManager2 = _common.InstantObject(_resource.manaContainerPrefab,transform, new Vector3(345,330,0)).GetComponent<ManaManager>();
            _c2.characterType = 3;
            _c2._mana = 3;
            _manaManager2.setMana(_c2._mana);
            _c2._manaManager = _manaManager2;

            // The score adds up every entry of the weighted deck, so a card of weight 3 with score
            // 10 adds 30.
            for(int i = 0; i < _ally.Count;i ++){
                _totalA += _cardData.GetScore(_ally[i]);
            }

            _ally = null;
            _ally = new List<int>();

            transform.Find("scoreBoard/allyScore/text").GetComponent<UILabel>().text = "AllyScore : " + _totalA.ToString();
            // The turn count restarts at 1 for each battle.
            turnCount = 1;
            _turnScore.text = "turn : " + turnCount.ToString();
        }
        Destroy(GameObject.Find("coverBackground"));
        Destroy(GameObject.Find("organizeButton"));
        return isStart;
    }
    /// <summary>
    /// Writes the scene name under "PreviousScene" and flushes it at once.
    /// </summary>
    public void saveCurrentScene(string _name){
        _saveData.saveData("PreviousScene",_name);
        _saveData.OnSave();
    }
    /// <summary>
    /// Eligible cards are those whose group type matches _groupType or is "common" and whose mana
    /// is below classLimit. The list is shuffled, party cards are forced to the front, the first
    /// six are copied as many times as their weight, and the result is shuffled again.
    /// </summary>
    List<int> setCardDeck(bool isSelected,int classLimit,string _groupType){
        List<int> _cardPool = new List<int>();
        List<int> _deck = new List<int>();
            for(int i = 0; i < characterRandomMaxNumber; i ++ ){
                int _mana = _cardData.GetMana(i);
                string _type = _cardData.GetGroupType(i);
                if(_type == _groupType || _type == "common"){
                    if(_mana < classLimit)
                        _cardPool.Add(i);
                }
            }
        _common.reshuffleList(_cardPool);
        int length = 6;
        int aIdx = 0;
        // Each party card is removed and re-inserted at index 0, so the last party child ends up
        // first. Insert runs even when Remove finds nothing, so party cards lead the list even if
        // the filter left them out. For example, party cards 4 and 7 give a list that starts
        // [7,4,...].
        for(int i = 0; i < _PartyStage.childCount;i ++){
            PawnController _temp  =  _PartyStage.GetChild(i).GetComponent<PawnController>();
            if(_temp != null){
                aIdx ++;
                _cardPool.Remove(_temp._cardNumber);
                _cardPool.Insert(0,_temp._cardNumber);
            }
        }
        // Only the first six entries enter the deck, so at least six must be present or
        // _cardPool[i] throws. Weights 2,1,1,1,1,1 give a deck of seven cards.
        for(int i = 0; i < length;i ++){
            int _weight = _cardData.GetWeight(_cardPool[i]);
            for(int j = 0; j < _weight; j ++){
                _deck.Add(_cardPool[i]);
            }
        }
        _common.reshuffleList(_deck);

        return _deck;
    }
    public void deleteTargetmark(){
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            _Stage.transform.GetChild(i).GetComponent<PawnController>().deleteTargetMark();
        }
    }
	public void setTarget(PawnController _target){
	}
	/// <summary>
	/// Toggles selection. A pawn can be selected only while its Stamina is above 0, but deselection
	/// is always allowed.
	/// </summary>
	public void onSelected(PawnController _p){
        if(!_p.isSelected){
            if(_p.Stamina > 0){
                _p.onSelected(true);
            }
        }else{
            _p.onSelected(false);
        }
    }

    /// <summary>
    /// Reads one '/'-separated field of a saved entry. For example, "12/50/30" with _order 1 gives
    /// 50; party strings follow the card/CND/Stamina layout.
    /// </summary>
    int decomposeStringToInt(int _n,int _order){
        return int.Parse(_saveDataList[_n].Split('/')[_order]);
    }
    /// <summary>
    /// Picks one '#'-separated room deck. For example, "3,5,9#1,2,4" with _selectID "1" gives
    /// "1,2,4".
    /// </summary>
    string decomposeRoomDeckList(string _str,string _selectID){
        int sID = int.Parse(_selectID);
        return _str.Split('#')[sID];
    }
    /// <summary>
    /// Parses a comma-separated list, so "3,5,9" becomes [3,5,9]. An empty piece makes int.Parse
    /// throw.
    /// </summary>
    List<int> decomposeStringToList(string _str){
        List<int> _list = new List<int>();
        string[]cardNum = _str.Split(',');
        for(int i = 0; i < cardNum.Length; i ++){
            _list.Add(int.Parse(cardNum[i]));
        }
        return _list;
    }
    /// <summary>
    /// The selected room ID picks which '#' section of the room deck string is used.
    /// </summary>
    void partySelection(){
        List<int> _leaderCandidates = new List<int>();
        int mana = 3;

        string _roomDeckList = _saveData.loadDataByString("roomDeckList",null);
        string _selectedRoomID = _saveData.loadDataByString("selectedRoomID","0");
        if(_roomDeckList != null){
            string _selectedRoomDeckList = decomposeRoomDeckList(_roomDeckList,_selectedRoomID);
            List<string>strCharacter = new List<string>();
            // The first decomposed entry is taken as the enemy leader's card number.
            strCharacter = _saveData.decomposeLoadData(_selectedRoomDeckList);

            enemyLeader = int.Parse(strCharacter[0]);
            // The enemy leader preview is built from _alliesPrefab[0] but marked characterType 3
            // and isLeader, fixed in place (isMove false), and placed at (600,-174) on EnemyStage.
            GameObject _pawn = Instantiate(_alliesPrefab[0]);

            PawnController _p = _pawn.GetComponent<PawnController>();
            _pawn.transform.parent = _EnemyStage;
            _p.characterType = 3;
            _p.isCharacter = true;
            _p._cardNumber = enemyLeader;
            _p.isLeader = true;
            _p.Stamina = _cardData.GetHP(_p._cardNumber);
            _p.isMove = false;

            _pawn.transform.localPosition = new Vector3(600,-174,0);
            _pawn.transform.localScale = new Vector3(1,1,1);
            // The rest of the room deck becomes the enemy stock deck. List.Remove drops only the
            // first copy of the leader, so any duplicate copies stay in the deck.
            List<int> _otherMemberList = decomposeStringToList(_selectedRoomDeckList);
            _otherMemberList.Remove(enemyLeader);

            CardSlot _c = _cardContainer2.GetComponent<CardSlot>();
            _c._stockDeck = _otherMemberList;
            _c.slotID = 3;
            // The enemy score counts the leader plus every remaining deck card.
            int _totalE = 0;
            _totalE += _cardData.GetScore(_p._cardNumber);
            for(int i = 0; i < _otherMemberList.Count;i ++){
                _totalE += _cardData.GetScore(_otherMemberList[i]);
            }

            // The start button is created only once and is found again by name after later resets.
            if(_button.Find("startBattle") == null){
                GameObject _startButton = _common.InstantObject(_resource.startBattleButtonPrefab,_button,new Vector3(51,140,-100));
                _startButton.name = "startBattle";
            }

            // A new scoreboard is made on each call; resetAll destroys the old "scoreBoard" before
            // rebornAll calls this again.
            GameObject _scoreBoard = _common.InstantObject(_resource.scoreBoardPrefab,transform,new Vector3(-210,580,0));
            _scoreBoard.name = "scoreBoard";
            UILabel _win = _scoreBoard.transform.Find("win/text").GetComponent<UILabel>();
            UILabel _lose = _scoreBoard.transform.Find("lose/text").GetComponent<UILabel>();
            _turnScore = _scoreBoard.transform.Find("width/text").GetComponent<UILabel>();
            UILabel _eScore = _scoreBoard.transform.Find("enemyScore/text").GetComponent<UILabel>();

            _eScore.text = "EnemyScore : " + _totalE.ToString();
            _turnScore.text = "turn : " + turnCount.ToString();

            List<string>strWL = new List<string>();
            // "winlose" holds [wins, losses], as written by setWinLoseCount. An empty result
            // starts both counts at zero.
            strWL = _saveData.loadData("winlose");
            if(strWL.Count > 0){
                winCount = int.Parse(strWL[0]);
                loseCount = int.Parse(strWL[1]);
            }else{
                winCount = 0;
                loseCount = 0;
            }

            _win.text = "Win : " + winCount.ToString();
            _lose.text = "Lose : " + loseCount.ToString();
            setCircle();
        }else{
            // Without a saved room deck, the enemy leader is drawn at random from cards costing at
            // least 3 mana. Random.Range with ints excludes its upper bound, so every index of
            // _leaderCandidates can be picked.
            for(int i = 0; i < characterRandomMaxNumber; i ++ ){
                int _mana = _cardData.GetMana(i);
                if(_mana >= mana){
                    _leaderCandidates.Add(i);
                }
            }
            enemyLeader = _leaderCandidates[Random.Range(0,_leaderCandidates.Count)];
        }
        StartCoroutine("waitAndSetParty",0.1f);
    }
    /// <summary>
    /// Places four party circles 170 apart at x 130, 300, 470 and 640 (y -200), named "0" to "3",
    /// then restores the saved pawns 40 units above them at depth -100.
    /// </summary>
    void setCircle(){
        for(int i = 0; i < 4; i ++){
            Vector3 _p = new Vector3(130 + i * 170,-200,0);
            GameObject g = _common.InstantObject(_resource._circlePrefab,_PartyStage,_p);
            g.name = i.ToString();
        }
        _PartyStage.localPosition = new Vector3(-375,360,-200);

        string _str = _saveData.loadDataByString("organizedPartyPawn",null);
        if(_str != null){
            print("loadDataByString " + _str);
            List<string>loadP = new List<string>();
            loadP = _saveData.decomposeLoadData(_str);

            for(int i = 0; i < loadP.Count;i ++){
                Vector3 _p = new Vector3(130 + i * 170,-200,0);
                _p.y += 40;
                _p.z  = -100;
                int number = int.Parse(loadP[i]);
                // The circles are PartyStage's first children, so index i maps to circle i. Only
                // entries whose child carries a Circle get a pawn.
                Circle _c = _PartyStage.GetChild(i).GetComponent<Circle>();
                if(_c != null){
                    setPawnFromCardNumber(number,_PartyStage,_p);
                }
            }
        }
    }
    /// <summary>
    /// Creates a party pawn at 0.8 scale with Stamina taken from the card's HP and remembers its
    /// position in defaultLocalPosition. A pawn whose Stamina is 0 or less is shaded
    /// half-transparent black.
    /// </summary>
    void setPawnFromCardNumber(int _num,Transform _parent,Vector3 pos){
        GameObject _g = Instantiate(_resource._pawnPrefab);
        PawnController p = _g.GetComponent<PawnController>();
        p.isCharacter = true;
        p._cardNumber = _num;
        p.Stamina = _cardData.GetHP(p._cardNumber);
        p.defaultLocalPosition = pos;

        _g.transform.parent = _parent;
        _g.transform.localPosition = pos;
        _g.transform.localScale = new Vector3(0.8f,0.8f,1);
        print("characterType characterType " + p.characterType);

        Transform _t = _g.transform.Find("piece/character");
        UISprite _s = _g.GetComponentInChildren<UISprite>();
        if(p.Stamina <= 0){
            _s.color = new Color(0,0,0,0.5f);
        }
    }
    /// <summary>
    /// Stores the counts as [wins, losses], the order partySelection reads them back in. The caller
    /// must still call OnSave, as enemyDead does.
    /// </summary>
    void setWinLoseCount(){
        List<string>strWL = new List<string>();
        strWL.Add(winCount.ToString());
        strWL.Add(loseCount.ToString());
        _saveData.makeSaveData("winlose",strWL);
    }
    IEnumerator waitAndSetParty(float time){
        yield return new WaitForSeconds(time);//0.1
    }
    void setParty(){
        int r  = Random.Range(0,_PartyStage.childCount - 1);
        List<string>party = new List<string>();
        for(int i = 0; i < _PartyStage.childCount;i ++){

            PawnController _temp  =  _PartyStage.GetChild(i).GetComponent<PawnController>();
            // Party entries use the layout cardNumber/CND/Stamina, the same layout saveParty and
            // allyDead produce.
            string _str = _temp._cardNumber.ToString() +"/" + _temp.CND.ToString() + "/" + _temp.Stamina.ToString();
            party.Add(_str);
            _temp.reloadStatusUI(false);

        }
    }
    public void GoMap(){
        // The "Gestures" object is destroyed before the Map scene loads.
        Destroy(GameObject.Find("Gestures"));
		Application.LoadLevel("Map");
	}
    /// <summary>
    /// Caps Stamina at HP and appends each board pawn's card/CND/Stamina string. _partyString is
    /// created in startbattle, so this must run after it.
    /// </summary>
    public void saveParty(){
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            PawnController _temp  =  _Stage.transform.GetChild(i).GetComponent<PawnController>();
            _temp.Stamina = _temp.Stamina;
            if(_temp.Stamina >= _temp.HP){
                _temp.Stamina = _temp.HP;
            }
            string _str = _temp._cardNumber.ToString() +"/" + _temp.CND.ToString() + "/" + _temp.Stamina.ToString();
            _partyString.Add(_str);
        }
    }
    public void slideInfo(PawnController _p){
    }
    /// <summary>
    /// Clears the enemy hand's displayed cards and slides the info window back to its saved home
    /// position over 0.3 seconds.
    /// </summary>
    public void slideInfoBack(){
        isSlidingInfo = false;
        if(_cardContainer2.transform.childCount > 0){
            for(int i = 0;i < _cardContainer2.transform.childCount;i ++){
                Destroy(_cardContainer2.transform.GetChild(i).gameObject);
            }
        }
         HOTween.To(_InfowWindow.transform,0.3f, new TweenParms()
                .Prop("localPosition", infoWindowDefault)
                .Delay(0f)
                .Ease(EaseType.EaseOutSine));
    }
    /// <summary>
    /// Called when the blackout tween completes. The safe list is rebuilt before allyInstantiate,
    /// because both the ally and the enemies take their tiles from it.
    /// </summary>
    void reStart(){
        Destroy(_blackOut);
        _gameState = "standby";
        _safeArray = _MatrixTile.makeSafeList3();
        allyInstantiate();
    }
    void diplayDice(int num){
        _displayDice.text = "";
    }
    /// <summary>
    /// Runs three tweens on the child "window" at once: it moves to pos and spins -360 on x over
    /// 0.1 seconds, and shrinks to zero over 0.2 seconds. The longest tween, the shrink, removes
    /// the whole object when it completes. The blank backdrop is removed at once.
    /// </summary>
    public void closeEventWindow(GameObject _gb,Vector3 pos){
        float _time = 0.1f;
        Vector3 _endScale = new Vector3(0,0,-300);
        Vector3 _smallScale = new Vector3(0,0,1);
        Vector3 _angle = new Vector3(360 * -1,0,0);
        Transform _window = _gb.transform.Find("window");
        HOTween.To(_window,_time, new TweenParms()
               .Prop("localPosition", pos)
               .Delay(0f)
               .Ease(EaseType.Linear));
        HOTween.To(_window,_time + 0.1f, new TweenParms()
               .Prop("localScale", _smallScale)
               .Delay(0f)
               .Ease(EaseType.Linear)
               .OnComplete(gameObject, "destroyEventWindow", _gb));
        HOTween.To(_window,_time, new TweenParms()
               .Prop("eulerAngles", _angle)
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
    /// Keeps the player's HP in backUpHP, clears the board and tiles, and shows the blackout, whose
    /// tween leads through reStart to a fresh spawn. _player must be set.
    /// </summary>
    void floorClear(){
		PawnController _p = _player.GetComponent<PawnController>();
        backUpHP = _p.HP;

		_gameState = "busy";
		enemyCounter = 0;
		enemyMoveCount = 0;
		destroyStageChildren();
		destroyMatrixChildren();
		_MatrixTile.resetTile();
        blackOut();
		StartCoroutine("makeroot",0.1f);
	}
	IEnumerator makeroot(float time){
		yield return new WaitForSeconds(time);
	}
	IEnumerator WaitTime(float time){
		yield return new WaitForSeconds(time);
	}
	public void OnApplicationQuit () {
		// Flushes PlayerPrefs so saved values survive quitting.
		PlayerPrefs.Save();
		print("QUIT");
	}
	/// <summary>
	/// Same teardown as floorClear, but the tiles are not reset and the turn passes to "Enemy".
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
	public int diceRoll(){
		// Returns 1 to 100 inclusive, because the integer Random.Range excludes its upper bound.
		return Random.Range(1,101);
	}
    /// <summary>
    /// Overlay shown at depth -30 with the area label. Its tween has zero length and only a
    /// 0.6-second delay, so it works as a timer that calls reStart.
    /// </summary>
    void blackOut(){
        _blackOut = Instantiate(_blackOutPrefab);
        _blackOut.transform.parent = transform;
        _blackOut.transform.localScale = new Vector3(1,1,1);
        _blackOut.transform.localPosition = new Vector3(0,0,-30);
        Vector3 _temp = _blackOut.transform.localPosition;

        _blackOut.transform.Find("label").GetComponentInChildren<UILabel>().text = "AREA " + _areaCount.ToString();

		HOTween.To(_blackOut.transform,0.0f, new TweenParms()
               .Prop("localPosition", _temp)
               .Delay(0.6f)
               .Ease(EaseType.Linear)
               .OnComplete(reStart));
    }
    void destroyStageChildren(){
    }
    void destroyMatrixChildren(){
		// Destroy is deferred to the end of the frame, so iterating over the children while
		// destroying them does not skip any.
		foreach (Transform child in _MatrixTile.transform) {
			Destroy(child.gameObject);
		}
        foreach (Transform child in _Stage.transform) {
            Destroy(child.gameObject);
        }
	}
	public void lightGageChange(int _num){

    }
    public void endJump(int _type,int eventNum,Vector3 pos){
        // _type 2 is an ally landing and 3 an enemy landing. Event 2 raises the area count and
        // clears the floor after enemyTurn has already run; event 4 opens an event window at the
        // landing position.
        if(_type == 2){
            if(eventNum == 1){
                print("S T A R T ");
            }
            enemyTurn();
            if(eventNum == 2){
                _areaCount ++;
                print("E X I T ");
				floorClear();
			}
            if(eventNum == 4){
                startEventWindow(pos,"event");
            }
        }else if(_type == 3){
            endEnemyTurn();
        }
    }
    /// <summary>
    /// Counts each finished enemy move. For example, with enemyCounter 3, the first two ends start
    /// the next queued enemy, and the third returns to "standby" and rechecks the tiles. The else
    /// branch needs enemyList to still hold an entry.
    /// </summary>
    void endEnemyTurn(){
        enemyMoveCount ++;
        print("enemyMoveCount " + enemyMoveCount.ToString() + "   enemyCounter " + enemyCounter.ToString());
		if(enemyMoveCount >= enemyCounter){
			_gameState = "standby";
            _MatrixTile.allCheckTileNumber();
		}else{
            print("enemyList " + enemyMoveCount.ToString() + "    " + enemyList[0].ToString() );

            enemyList[0].moveStart(1);
            enemyList.RemoveAt(0);
        }
    }
    /// <summary>
    /// Records a fallen ally's card/CND/Stamina string into the party record.
    /// </summary>
    public void allyDead(GameObject _g){
        PawnController _p = _g.GetComponent<PawnController>();
        string _str = _p._cardNumber.ToString() +"/" + _p.CND.ToString() + "/" + _p.Stamina.ToString();
        _partyString.Add(_str);
        print("_strP " + _str);
    }
    /// <summary>
    /// Checks which leaders are alive: enemyLeaderAlive follows a living leader of characterType
    /// 3 and playerLeaderAlive one of characterType 2. The result is decided once either flag is
    /// false.
    /// </summary>
    public void enemyDead(){
        print("----enemyDead-----");
        bool enemyLeaderAlive  = false;
        bool playerLeaderAlive = false;
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            PawnController _p = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            if(_p.characterType == 3 && _p.isAlive ){
                if(_p.isLeader){
                    enemyLeaderAlive = true;
                }
            }
            if(_p.characterType == 2 && _p.isAlive ){
                if(_p.isLeader){
                    playerLeaderAlive = true;
                }
            }
        }
        if(!enemyLeaderAlive || !playerLeaderAlive){
            // The "areaClear" guard means a second death after the result counts nothing more.
            if(_gameState != "areaClear"){
                string _str = "";
                Color _color = new Color(0,1,1,1);
                // If only the type-3 leader lives, this is a loss (red); if only the type-2 leader
                // lives, a win (cyan). If neither lives, the text stays empty and no count
                // changes, though the counts are still saved.
                if(enemyLeaderAlive){
                    loseCount ++;
                    _str = "YOU LOSE...";
                    _color = new Color(1,0,0,1);
                }
                if(playerLeaderAlive){
                    winCount ++;
                    _str = "YOU WIN !!";
                    _color = new Color(0,1,1,1);
                }
                setWinLoseCount();
                _saveData.OnSave();
                _gameState = "areaClear";
                viewAreaClear(_str,_color);
                print("AREA CLEAR !!  YOU WIN ");
            }
        }
        chainCheck();
	}
	/// <summary>
	/// Shows a card detail 70 units above the touch point at depth -700. It starts squashed to 0.7
	/// by 0.4 and pops to full size over 0.1 seconds; the name lets deleteCardDetail find it.
	/// </summary>
	public void longPopUp(Vector3 pos){
        pos.y += 70;
        pos.z  = -700;

        GameObject _detail = _common.InstantObject(_resource.cardDetailPrefab,_InstantStage,pos);
        _detail.name = "cardDetail";
        _detail.transform.localScale = new Vector3(0.7f,0.4f,1);
        HOTween.To(_detail.transform,0.1f, new TweenParms()
               .Prop("localScale", new Vector3(1,1,1))
               .Delay(0f)
               .Ease(EaseType.EaseOutBack));
    }
    public void deleteCardDetail(){
        for(int i = 0; i < _InstantStage.childCount;i ++){
            Transform _t = _InstantStage.GetChild(i);
            if(_t != null && _t.name == "cardDetail"){
                Destroy(_t.gameObject);
            }
        }
    }
    /// <summary>
    /// Raises the area count and shows the result banner, named "areaClear" so that resetAll can
    /// find and remove it.
    /// </summary>
    void viewAreaClear(string str,Color _color){
        _areaCount++;
        Vector3 pos = new Vector3(0,140,-800);
        GameObject _g = _common.InstantObject(_resource.areaClearPrefab,transform,pos);
        UILabel _l = _g.transform.Find("text").GetComponent<UILabel>();
        _l.text = str;
        _l.color = _color;
        _g.name = "areaClear";
    }
    /// <summary>
    /// Refills the enemy queue with the stage's enemies, resets the move count, and drops to
    /// "standby" when the stage holds at most one pawn.
    /// </summary>
    public void enemyTurn(){
        PawnController _playerPawn = _player.GetComponent<PawnController>();
        enemyList = null;
        enemyList = new List<PawnController>();
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            PawnController _p = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            if(_p.characterType == 3){
                enemyList.Add(_p);
            }
        }
        enemyMoveCount = 0;
        if(_Stage.transform.childCount <= 1){
            _gameState = "standby";
        }
        if(enemyList.Count > 0){
			// Sorts nearest to the player first. The distance difference is floored to an int, so
			// distances 5.7 and 2.2 compare as 3.
			enemyList.Sort((PawnController mca1, PawnController mca2)=>{
			                  return Mathf.FloorToInt(mca1.playerDistance - mca2.playerDistance);
		                  });
            enemyList[0].moveStart(1);
            enemyList.RemoveAt(0);
        }
    }
    IEnumerator WaitAndDraw(float time){
        yield return new WaitForSeconds(time);
    }
    public void endAttack(){
        enemyTurn();
    }
    public void endTurnButton(UILabel _label){
        endTurn(_label);
    }
    /// <summary>
    /// The banner slides in from x 1000 over 0.1 seconds, waits 0.6 seconds, then slides out to
    /// -1000. Its completion, endTurnBanner, destroys it and restores "standby", so input stays
    /// "busy" in between.
    /// </summary>
    public void endTurn(UILabel _label){
        GameObject _turnBanner = _common.InstantObject(_resource.turnBannerPrefab,transform, new Vector3(1000,0,-600));
        HOTween.To(_turnBanner.transform,0.1f, new TweenParms()
               .Prop("localPosition", new Vector3(0,0,-600))
               .Delay(0)
               .Ease(EaseType.EaseOutSine));
        HOTween.To(_turnBanner.transform,0.1f, new TweenParms()
               .Prop("localPosition", new Vector3(-1000,0,-600))
               .Delay(0.6f)
               .Ease(EaseType.EaseInSine)
               .OnComplete(endTurnBanner,_turnBanner));
        _gameState = "busy";
        // turnCount rises now, but the label only shows it when endTurnBanner runs. _label's
        // parent must have a child named "sprite".
        turnCount ++;
        UISprite _s = _label.transform.parent.Find("sprite").GetComponent<UISprite>();

        UISprite _banner = _turnBanner.GetComponentInChildren<UISprite>();

        // Ally becomes Enemy (type 3, red, "enemyTurn" banner); any other status becomes Ally
        // (type 2, green, "playerTurn").
        if(_turnStatus == "Ally"){
            _turnStatus = "Enemy";
            _turnType = 3;
            _s.color = new Color(1,0.2f,0.2f,1);
            _banner.spriteName = "enemyTurn";

        }else{
            _turnStatus = "Ally";
            _turnType = 2;
            _s.color = new Color(0.5f,1,0.7f,1);
            _banner.spriteName = "playerTurn";
        }
    }
    /// <summary>
    /// Plays the same banner with the player-turn image, but leaves the turn owner and count
    /// unchanged.
    /// </summary>
    void startTurn(){
        GameObject _turnBanner = _common.InstantObject(_resource.turnBannerPrefab,transform, new Vector3(1000,0,-600));
        HOTween.To(_turnBanner.transform,0.1f, new TweenParms()
               .Prop("localPosition", new Vector3(0,0,-100))
               .Delay(0)
               .Ease(EaseType.EaseOutSine));
        HOTween.To(_turnBanner.transform,0.1f, new TweenParms()
               .Prop("localPosition", new Vector3(-1000,0,-600))
               .Delay(0.6f)
               .Ease(EaseType.EaseInSine)
               .OnComplete(endTurnBanner,_turnBanner));
        _gameState = "busy";
        UISprite _banner = _turnBanner.GetComponentInChildren<UISprite>();
        _banner.spriteName = "playerTurn";
    }
    /// <summary>
    /// parms[0] is the banner that endTurn or startTurn passed in.
    /// </summary>
    void endTurnBanner(TweenEvent data){
        _turnScore.text = "turn : " + turnCount.ToString();
        Destroy((data.parms[0] as GameObject));
        _gameState = "standby";
        print("_turnStatus ---------" + _turnStatus);
        pawnAllActive();
    }
	public void manaSupply(int _num){
    }
    /// <summary>
    /// Resets every board pawn's movement, sleep, attack count and reflect flag at each turn start.
    /// </summary>
    void pawnAllActive(){
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            PawnController _pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            _pawn.moveTrue();
            _pawn.isSleep = false;
            _pawn.attackCountReset();
            _pawn.isReflectable = true;
            // && binds tighter than ||, so this reads as (Ally turn and type 2) or charmed. A
            // charmed pawn therefore always gets exactly one buff check, from the first branch.
            if(_turnStatus == "Ally" && _pawn.characterType == 2 ||_pawn.isCharme)
                _pawn.buffDebuffCheck();
            else if(_turnStatus == "Enemy" && _pawn.characterType == 3 ||_pawn.isCharme)
                _pawn.buffDebuffCheck();

            // isMoved is cleared for type 2 during the Enemy turn and for type 3 during the Ally
            // turn.
            if(_turnStatus == "Enemy" && _pawn.characterType == 2){
                _pawn.isMoved = false;
            }else if(_turnStatus == "Ally" && _pawn.characterType == 3){
                _pawn.isMoved = false;
            }
        }
    }
    public void gameOver(){
        _turnStatus = "Enemy";
    }
	/// <summary>
	/// Places a turn banner from the public prefab at depth -100; this method does not animate or
	/// remove it.
	/// </summary>
	public void turnBannerStart(){
		turnBanner = Instantiate(turnBannerPrefab);
		turnBanner.transform.parent = transform;
		turnBanner.transform.localScale = new Vector3(1,1,1);
		turnBanner.transform.localPosition = new Vector3(0,0,-100);
		print("■■■■■■■■■　turn banner start !!!　■■■■■■■■■ "+ _turnStatus);
	}
    Vector2 setPositionRandom(){
        Vector2 _v = new Vector2(0,0);

        _v = new Vector2(Mathf.FloorToInt(_v.x),Mathf.FloorToInt(_v.y));
        return _v;
    }
    public void SwipeMove(Vector2 mx,string _direction){
    }
    /// <summary>
    /// Positions outside the matrix are ignored without error.
    /// </summary>
    public void setMyMatrixType(int _type,Vector2 mx){
        if(_MatrixTile.checkArrayRange(mx)){
            _MatrixTile.arrayContainSwitch(_type,mx);
        }
    }
    void allyInstantiate(){
        int _area = Random.Range(2,5);
        List<Vector2>positions = new List<Vector2>();
        // The loop runs once, so only the first selected party member enters the board.
        for(int i = 0; i < 1; i++){
            Vector2 _v = new Vector2(0,0);

            // Takes the first safe position and stops. With an empty list, _v stays (0,0).
            foreach (Vector2 _t in _safeArray){
                _v = _t;
                positions.Add(_v);
                break;
            }
            // Clones the party pawn because the PartyStage originals are destroyed at the end of
            // this method.
            GameObject _p = Instantiate(selectedPartyList[i].gameObject);
            PawnController _pawn = _p.GetComponent<PawnController>();
            _pawn.isLeader = true;
            _pawn.isCharacter = true;
            _pawn.isCopied = true;//TEST
            _pawn.isMove = true;

            Vector3 _pos = _MatrixTile.MatrixToPosition2(_v);
            _p.transform.parent = _Stage.transform;
            UISprite _s = _p.GetComponentInChildren<UISprite>();
            // Depth follows the row: y -300 gives z -30.
            _pos.z = _pos.y/10;
            _p.transform.localPosition = _pos;
            _p.transform.localScale = new Vector3(1,1,1);
            _p.name = "Player" + i.ToString();
            // Marks the ally's tile with type 2. The pawn takes the current pawnCounter as its ID
            // and raises it for the next pawn.
            setMyMatrixType(2,_v);
            _pawn.ID = pawnCounter;
            pawnCounter ++;

        }
        // The enemy count is fixed at 1 after the random pick.
        int eNum = Random.Range(2,4);
        eNum = 1;
        enemyInstantiate(eNum);

        for(int i = 0; i < _PartyStage.childCount;i ++){
            Destroy(_PartyStage.GetChild(i).gameObject);
        }
    }
	void playerSetPosition(){
		Vector2 _v = setPositionRandom();
		_MatrixTile.matrixToArrayContain(_v);
		Vector3 _pos = _MatrixTile.MatrixToPosition2(_v);

		_player.transform.localPosition = new Vector3(_pos.x,_pos.y,-15);
	}
    public PawnController characterSearch(Vector2 mx){
        PawnController _p = null;
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            _Stage.transform.GetChild(i).GetComponent<PawnController>();
        }
        return _p;
    }
    /// <summary>
    /// Also resets isChained to 0 on every pawn, which chainCheck depends on to start each pass
    /// clean.
    /// </summary>
    public List<PawnController> getPawnList(){
        List<PawnController> _list = new List<PawnController>();
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            PawnController _p = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            _p.isChained = 0;
            _list.Add(_p);
        }       
        return _list;
    }
    /// <summary>
    /// Returns unchained pawns whose characterType differs from the argument; the GameObject
    /// version below returns unchained pawns of that same type.
    /// </summary>
    public List<PawnController> getPawnListWithoutChained(int _characterType){
        List<PawnController> _list = new List<PawnController>();
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            PawnController _p = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            if(_p.isChained == 0 && _p.characterType != _characterType){
                _list.Add(_p);
            }
        }       
        return _list;
    }
    public List<GameObject> getPawnListWithoutChainedGameObject(int _characterType){
        List<GameObject> _list = new List<GameObject>();
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            PawnController _p = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            if(_p.isChained == 0 && _p.characterType == _characterType){
                _list.Add(_p.gameObject);
            }
        }       
        return _list;
    }
    public void enemyInstantiate(int _number){
		for(int i = 0; i < _number; i++){
			GameObject _enemy = Instantiate(_alliesPrefab[0]);
			PawnController _p = _enemy.GetComponent<PawnController>();
			_p.characterType = 3;
            _p.isCharacter = true;
            // CND is random from 20 to 99. The first enemy uses enemyLeader's card, and any others
            // use a random card.
            int _cnd = Random.Range(20,100);
            _p._cardNumber = Random.Range(0,characterRandomMaxNumber);
            if(i == 0){
                _p._cardNumber = enemyLeader;
            }
            _p.CND = _cnd;
            _p.Stamina = _cardData.GetHP(_p._cardNumber);
            _p.isMove = true;
            _p.isLeader = true;
            Vector2 _v = new Vector2(0,0);
            // Takes the first safe tile after index 0 that lies farther than nearLimit from entry
            // 0, where the ally stands, and removes it so the next enemy gets another tile. Entry
            // 0 is never taken, and with no match the enemy goes to (0,0).
            for(int iii = 1; iii < _safeArray.Count;iii ++){
                if(Vector2.Distance(_safeArray[iii],_safeArray[0]) > _MatrixTile.nearLimit){
                    _v = _safeArray[iii];
                    _safeArray.RemoveAt(iii);
                    break;
                }
            }
			Vector3 _pos = _MatrixTile.MatrixToPosition2(_v);
			_enemy.transform.parent = _Stage.transform;
			UISprite _s = _enemy.GetComponentInChildren<UISprite>();
			_pos.z = _pos.y/10;
			_enemy.transform.localPosition = _pos;
			_enemy.transform.localScale = new Vector3(1,1,1);
			// Every enemy in one call gets the same name, built from the count rather than the
			// index.
			_enemy.name = "Enemy" + _number.ToString();
			_p._type = "Enemy";
			_p.ID = pawnCounter;
			// enemyCounter sets how many move ends endEnemyTurn waits for; pawnCounter supplies
			// the next ID.
			enemyCounter ++;
			pawnCounter ++;
            // The scale already equals the target, so this 0.1-second tween only delays
            // activatePawn until it completes.
            HOTween.To(_p.transform,0.1f, new TweenParms()
                   .Prop("localScale", new Vector3(1,1,1))
                   .Delay(0f)
                   .Ease(EaseType.Linear)
                   .OnComplete(activatePawn,_p));
		}
        

        // After 0.1 seconds, nextTurn clears the marks and returns to "standby".
        StartCoroutine("waitAndSetWT",0.1f);
	}
    IEnumerator waitAndSetWT(float time){
        yield return new WaitForSeconds(time);
        nextTurn();

    }
    /// <summary>
    /// getPawnList resets every chain flag first. Then each pawn with chain power is given a list
    /// of roomWidths squared entries all set to 9 (25 for width 5), and the count it returns, minus
    /// one, is applied back to that pawn.
    /// </summary>
    public void chainCheck(){
        List<PawnController>pList = getPawnList();
        for(int i = 0; i < pList.Count;i ++){
            if(pList[i].haveChainPower){
                print("CHECK  CHAIN  POWER " + pList[i].name);
                List<int>chainArray = new List<int>();
                for(int j = 0; j < _MatrixTile.roomWidths * _MatrixTile.roomWidths;j ++){
                    chainArray.Add(9);
                }
                int _num = pList[i].chainPower2(chainArray);
                print(">>>>>>> chainNum <<<<<<<<" + _num);
                pList[i].chainedPowerFromNum(_num - 1);

            }
        }
    }
    /// <summary>
    /// The taker's side comes from the pawn's characterType: type 2 takes from the enemy slot, any
    /// other type from the ally slot. The gain is capped at the victim's mana, and the victim is
    /// floored at 0. For example, victim 2 and steal 3 give the taker +2, and the victim drops to
    /// -1, which is clamped to 0.
    /// </summary>
    public void manaSteal(GameObject _g,int _stealPoint){
        PawnController pc = _g.GetComponent<PawnController>();
        CardSlot _p1 = _cardContainer.GetComponent<CardSlot>();
        CardSlot _p2 = _cardContainer2.GetComponent<CardSlot>();
        print("_stealPoint " + _stealPoint.ToString());

        if(pc.characterType == 2){
            if(_p2._mana >= _stealPoint){
                _p1._mana += _stealPoint;
            }else{
                _p1._mana += _p2._mana;
            }
            _p2._mana -= _stealPoint;
            if(_p2._mana < 0)_p2._mana = 0;

            _p1._manaManager.setMana(_p1._mana);
            _p2._manaManager.setMana(_p2._mana);
        }else{
            if(_p1._mana >= _stealPoint){
                _p2._mana += _stealPoint;
            }else{
                _p2._mana += _p1._mana;
            }
            _p1._mana -= _stealPoint;
            if(_p1._mana < 0)_p1._mana = 0;
            _p1._manaManager.setMana(_p1._mana);
            _p2._manaManager.setMana(_p2._mana);

        }
    }
    public void setInfoWindow(){
    }
    public void deleteAllTargetMark(){
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            PawnController _temp  =  _Stage.transform.GetChild(i).GetComponent<PawnController>();
            _temp.deleteTargetMark();
        }
    }
    /// <summary>
    /// Clears all target marks and the attacker, and returns to "standby" unless the result banner
    /// has locked the state.
    /// </summary>
    public void nextTurn(){
        print("====nextTurn====");
        deleteAllTargetMark();
        attackerPawn = null;
        if(_gameState != "areaClear")
            _gameState = "standby";
    }
    /// <summary>
    /// Draws after the delay only while the ally hand has at most five children, passing the count
    /// as the slot position.
    /// </summary>
    IEnumerator waitAndSetCard(float time){
        yield return new WaitForSeconds(time);
        int _count = _cardContainer.transform.childCount;
        if(_count <= 5){
            drawCard(_nowTurnPawn,_count);
        }
    }
    public List<int> readyToSelectedCardList(){
        List<int> selectdCardList = new List<int>();
        if(_cardContainer.transform.childCount > 0){
            for(int i = 0;i < _cardContainer.transform.childCount;i ++){
                GameObject _s = _cardContainer.transform.GetChild(i).gameObject;
            }
        }
        return selectdCardList;
    }
    public void defaultSkillSelect(bool isReset){
        
        if(_cardContainer.transform.childCount > 0){
            for(int i = 0;i < _cardContainer.transform.childCount;i ++){
                GameObject _s = _cardContainer.transform.GetChild(i).gameObject;
            }
        }
    }

    void setCard(GameObject _s, int _skillNumber){
    }
    public void drawCard(){
        // The child count minus one is the new card's slot, at x 170 + slot*130.
        int cardContinerCount = _cardContainer.transform.childCount - 1;
        if(cardContinerCount <= 4){
            Vector3 stocDeckPos = new Vector3(170 + cardContinerCount * 130,-1090,- 100);
            GameObject skillCardPawn = _common.InstantObject(_resource.skillCardPrefab,_cardContainer.transform, stocDeckPos);
            // The integer Random.Range excludes its upper bound, so the ID runs from 0 to
            // GetCount()-1; 10 skills give 0 to 9.
            int _skillID = Random.Range(0, _skillData.GetCount());
            setCard(skillCardPawn,_skillID);
        }
    }
    /// <summary>
    /// The card spawns at the deck spot x 820, the ID is added to the pawn's deckList, and the card
    /// tweens over 0.15 seconds to x 170 + (count-1)*130. For example, count 3 lands at x 430.
    /// </summary>
    public void drawCard(PawnController _p,int cardContinerCount){
        if(cardContinerCount <= 5){
            Vector3 _DeckPos = new Vector3(820,-1090,- 100);
            GameObject skillCardPawn = _common.InstantObject(_resource.skillCardPrefab,_cardContainer.transform, _DeckPos);
            int _skillID = Random.Range(0, _skillData.GetCount());
            _p.deckList.Add(_skillID);
            setCard(skillCardPawn,_skillID);
            Vector3 stocDeckPos = new Vector3(170 + (cardContinerCount - 1) * 130,-1090,- 100);
            HOTween.To(skillCardPawn.transform,0.15f, new TweenParms()
                   .Prop("localPosition", stocDeckPos)
                   .Delay(0.1f)
                   .Ease(EaseType.EaseInOutSine));
        }
    }
    public void damaged(){
        // isDamaged stops shakes from overlapping until damagedEnd clears it. The offset is 30 to
        // 39 on each axis.
        if(!isDamaged)
        {
            int x = Random.Range(30,40);
            int y = Random.Range(30,40);
            Vector3 _offset = new Vector3(x,y,0);

            float _time = 0.25f;
            // The 0.6-second duration replaces the 0.25 above.
            _time = 0.6f;
            HOTween.Shake(transform,_time, new TweenParms()
                   .Prop("localPosition", _offset)
                   .Delay(0f)
                   .Ease(EaseType.Linear)
                   .OnComplete(damagedEnd),0.1f,0.12f);
            skillActivate = false;
        }
        isDamaged = true;
    }
    void damagedEnd(){
        isDamaged = false;
    }
    public void tagetMark(PawnController _p){
        deleteTargetmark();
        // Tapping the current target again clears it instead of retargeting. Otherwise the pawn in
        // turn, _nowTurnPawn, is told the new target.
        if(_p == _targetObj){
            _targetObj = null;
            return;
        }
        print("target " + _p.name);
        setTarget(_p);
        _nowTurnPawn.Targeting(_p);
        _targetObj = _p;
    }
    /// <summary>
    /// The marker is created once under the info window and is then moved under the card named
    /// "skillCard" plus selectSkillID at y -940; that card must exist.
    /// </summary>
    public void moveSelectMarker(){
        Transform marker = _InfowWindow.transform.Find("selectMarker");
        Transform targetObj  = _cardContainer.transform.Find("skillCard" + selectSkillID.ToString());

        if(marker == null){
            GameObject g = _common.InstantObject(_resource.selectMarkerPrefab,_InfowWindow.transform, new Vector3(0,0,0));
            g.name = "selectMarker";
            marker = g.transform;
        }

        marker.localPosition = new Vector3(targetObj.localPosition.x,-940,-100);
    }
    public void resetButton(){
        _saveData.deleteKeyName("PartyStock");
        resetAll();
    }
    public void mapButton(){
        Application.LoadLevel("Map");
    }
    public void battleButton(){
    }
    /// <summary>
    /// Destroys board pawns, the party, mana displays, the enemy preview, the scoreboard, the
    /// marker, hand cards and the result banner. The card containers themselves stay, and only
    /// their card arrays are reset.
    /// </summary>
    public void resetAll(){
        _MatrixTile.resetTile();
        for(int i = 0; i < _Stage.transform.childCount;i ++){
            GameObject _temp  =  _Stage.transform.GetChild(i).gameObject;
            PawnController _p = _temp.GetComponent<PawnController>();
            Destroy(_temp);
        }
        for(int i = 0; i < _PartyStage.childCount;i ++){
            Destroy(_PartyStage.GetChild(i).gameObject);
        }
        // Mana displays are found by component among all UI children, since both were created
        // under this transform.
        for(int i = 0; i < _UI.transform.childCount;i ++){
            ManaManager _mm = _UI.transform.GetChild(i).GetComponent<ManaManager>();
            if(_mm != null){
                Destroy(_mm.gameObject);
            }
        }
        for(int i = 0; i < _EnemyStage.childCount;i ++){
            Destroy(_EnemyStage.GetChild(i).gameObject);
        }

        Transform _scoreBoard = transform.Find("scoreBoard");
        if(_scoreBoard != null){
            Destroy(_scoreBoard.gameObject);
        }

        Transform _pMarker = _InfowWindow.transform.Find("selectMarker");
        if(_pMarker != null){
            Destroy(_pMarker.gameObject);
        }

        if(_cardContainer.transform.childCount > 0){
            for(int i = 0;i < _cardContainer.transform.childCount;i ++){
                Destroy(_cardContainer.transform.GetChild(i).gameObject);
            }
            _cardContainer.GetComponent<CardSlot>().cardArrayReset();
        }
        if(_cardContainer2.transform.childCount > 0){
            for(int i = 0;i < _cardContainer2.transform.childCount;i ++){
                Destroy(_cardContainer2.transform.GetChild(i).gameObject);
            }
            _cardContainer2.GetComponent<CardSlot>().cardArrayReset();
        }

        Transform _Clear = transform.Find("areaClear");
        if(_Clear != null){
            Destroy(_Clear.gameObject);
        }

        // The turn returns to Ally/2 with the green tint, and the safe tiles are rebuilt.
        _safeArray = new List<Vector2>();
        _safeArray = _MatrixTile.makeSafeList3();
        _turnStatus = "Ally";
        UILabel _turnUi = GameObject.Find("turnEnd").transform.Find("text").GetComponent<UILabel>();
        _turnUi.text = _turnStatus;
        _turnUi.transform.parent.Find("sprite").GetComponent<UISprite>().color = new Color(0.5f,1,0.7f,1);
        _turnType = 2;
        selectSkillID = 0;
        // Destroy takes effect at the end of the frame, so the 0.1-second wait lets the destroyed
        // children leave before rebornAll rebuilds PartyStage, whose circles setCircle finds by
        // child index.
        StartCoroutine("resetAndReborn",0.1f);
    }
    IEnumerator resetAndReborn(float time){
        yield return new WaitForSeconds(time);
        rebornAll();
    }
    /// <summary>
    /// Returns PartyStage to its start position, puts the state back to "selectParty" and rebuilds
    /// the selection screen.
    /// </summary>
    void rebornAll(){
        _PartyStage.localPosition = basePosition;
        _MatrixTile.basePositionChange();
        _gameState = "selectParty";
		partySelection();
    }
    void resetWT(){
    }
    /// <summary>
    /// Saves the flag under the same key that loadDataInitialize reads at start.
    /// </summary>
    public void debugChange(bool isDebug){
        if(isDebug){
            debugMode = true;
        }else{
            debugMode = false;
        }
        _saveData.saveData("DebugMode",debugMode);
    }
    void Update(){
    }
	int supplyMana = 1;

    /// <summary>
    /// Raised once for each spawned enemy and used as the next pawn ID.
    /// </summary>
    public int pawnCounter;
    public int movableID;
    Common _common;
    PawnController _targeting;
    int turnCount;
    /// <summary>
    /// Suffix of the "skillCard" name that moveSelectMarker looks up; resetAll sets it back to 0.
    /// </summary>
    public int selectSkillID;
    SkillData _skillData;
    CardData _cardData;
    /// <summary>
    /// Acting pawn that tagetMark and waitAndSetCard use; it must be set before they run.
    /// </summary>
    public PawnController _nowTurnPawn;
    Transform _PartyStage;
    Transform _button;
    SaveData _saveData;
    List<string>_saveDataList;
    List<PawnController> selectedPartyList;
    /// <summary>
    /// card/CND/Stamina strings added by saveParty and allyDead; the list is created fresh in
    /// startbattle.
    /// </summary>
    List<string>_partyString;
    PawnController _targetObj;
    public bool debugMode = false;

    int characterRandomMaxNumber;
    Vector3 infoWindowDefault;
    public bool isSlidingInfo = false;
    public bool skillActivate = false;
    public bool isDamaged = false;
    public PawnController infoPawn;
    public PawnController attackerPawn;
    public Vector2 _offset;
    public int pawnOffsetY;
    Transform _InstantStage;
    Transform _EnemyStage;
    /// <summary>
    /// Card number of the enemy leader, taken from the saved room deck or picked at random.
    /// </summary>
    int enemyLeader;

    Vector3 basePosition;
    /// <summary>
    /// Win and loss counts, loaded in partySelection and saved by setWinLoseCount.
    /// </summary>
    int winCount;
    int loseCount;
    UILabel _turnScore;

}
