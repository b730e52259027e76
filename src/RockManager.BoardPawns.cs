/*
 * Builds pawns on the stage grid, answers queries about which pawns stand where, moves mana
 * between the two card slots, draws skill cards and tears the board down for a new party
 * selection. Pawns are children of _Stage, and every lookup walks those children in order and
 * reads pawnMx, so a pawn's tile must be stored in pawnMx once it is placed. Placement marks the
 * tile type through setMyMatrixType before the pawn scales in. resetAll clears the tiles and
 * destroys the stage, party, enemy, UI and card children, then reopens party selection through a
 * coroutine 0.1 s later. Camera moves for the settings view use DOTween, while pawn spawns, card
 * slides and the damage shake use HOTween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using Holoville.HOTween;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class RockManager : MonoBehaviour
{
    private int MasterHPMax = 40;

    Vector3 initialCameraPosition = new Vector3(0f, -3.2f, -3f);

    public int _areaCount = 1;

    int supplyMana = 10;  // 初期値
    int startMana = 10;  // 初期値
    int limitMana = 10;  // 初期値
    int limitMana2 = 10;  // 初期値
    int supplyLevel = 1;  // 初期値
    int startOpponentMana = 10;  // 初期値
    int supplyTurnCount = 3;  // 初期値
    string manaMode = "3turn";  // 初期値

    /// <summary>
    /// SerializeField shows this private list in the Unity Inspector and saves it with the scene or
    /// prefab.
    /// </summary>
    [SerializeField]
    List<int> battleRewardStock = new List<int>();

    public string cardMode = "session";  // 初期値

    Vector3 katanaDefaultPos = new Vector3(0.1f, 0.64f, 0.13f);
    Vector3 katanaDestinationPos = new Vector3(0.36f, 1.3f, 0.13f);
    public string _language = "EN";

    public bool isFreeCost = true;

/// <summary>
/// Serialized for the same reason as battleRewardStock: the private list can be seen and filled in
/// the Inspector.
/// </summary>
[SerializeField]
    List<GameObject> objectPoolPawnList = new List<GameObject>();

    List<GameObject> coinList = new List<GameObject>();

    bool isSE = true;
    Vector3 coinAnchorOut = new Vector3(95f, 100f, 0);
    Vector3 coinAnchorIn = new Vector3(95f, -85f, 0);
  
    /// <summary>
    /// Opens the settings view. Outside standby it first closes the main menu and hides the bag and
    /// quit buttons. It then hides the UI of the current scene (Battle or Map), turns the start
    /// button off, moves the camera to a fixed side pose and sets isSettings.
    /// </summary>
    public void GoSttings(){
        
        if(_gameState!="standby"){
            _mainMenuUI.Close();
            _bagButton.SetActive(false);
            _quitButton.SetActive(false);
        }

        if(GameScene == "Battle"){
            CloseBattleUI();
        }else if(GameScene == "Map"){
            _startBox.SetActive(false);
            BattleStartButtonOff();
            _progressContainer.gameObject.SetActive(false);
        }

        print("GameScene " + GameScene);

game_startButtonOff();
      
        Vector3 camTurnTo = new Vector3(350f, 350f, 45f);
        Vector3 camPosTo = new Vector3(-1.07f, -1.43f, -4.62f);

        // Stops any tween still running on _camera's transform, so an earlier camera tween does
        // not keep driving it while the new move and rotation start.
        _camera.transform.DOKill();

        // The move waits 0.1 s and then runs for 0.3 s, while the rotation below starts at once.
        // The rotation therefore finishes 0.1 s before the position does.
        GameObject.Find("Camera3D").transform.DOMove(camPosTo, .3f)
                .SetEase(Ease.InOutSine)
                .SetDelay(.1f)
                .OnComplete(cameraCheck);

        _camera.transform.DORotate(camTurnTo, .3f)
                .SetEase(Ease.InOutSine);

        _settingView.gameObject.SetActive(true);
        _settingView.Open();
        isSettings = true;
    }

    void cameraCheck(){
        print("cameraCheck");
    }

    /// <summary>
    /// Started as a coroutine: it puts off the pawn's buffDebuffCheck by time seconds.
    /// </summary>
    IEnumerator delayBuffDebuff(float time,PawnController _p){
        yield return new WaitForSeconds(time);
        _p.buffDebuffCheck();
    }

    /// <summary>
    /// Only hands _turnStatus to Enemy; all other game state is left as it is.
    /// </summary>
    public void gameOver(){
        _turnStatus = "Enemy";
    }

    /// <summary>
    /// Spawns the banner as a child of this manager, resets its scale to 1 and places it at local
    /// (0, 0, -100).
    /// </summary>
    public void turnBannerStart () {
        turnBanner = Instantiate(turnBannerPrefab);
				turnBanner.transform.parent = this.transform;
				turnBanner.transform.localScale = new Vector3(1, 1, 1);
				turnBanner.transform.localPosition = new Vector3(0, 0, -100);
				print("■■■■■■■■■　turn banner start !!!　■■■■■■■■■ "+_turnStatus);
    }

    //座標の位置をランダムで指定する
    private Vector2 setPositionRandom()
    {
        // Starts from (0,0). Flooring each axis keeps the value on whole tile coordinates, so the
        // result here is (0,0).
        Vector2 _mx = new Vector2(0f, 0f);
        _mx = new Vector2(Mathf.FloorToInt(_mx.x), Mathf.FloorToInt(_mx.y));

        return _mx;
    }

		//スワイプを行う
    public void SwipeMove(Vector2 mx, string _direction)
    {

    }

    //MatrixTileのmx座標のタイルのタイプを_typeに変更する
    public void setMyMatrixType(int _type, Vector2 mx)
    {
        print("setMyMatrixType "+_type+"   mx "+mx+"     Gamemanager");
        // Coordinates outside the grid are ignored without any error, so the tile simply stays
        // unchanged.
        if (_matrixTile.checkArrayRange(mx))
        {
            _matrixTile.arrayContainSwitch(_type, mx);
        }
    }

    //Playerを生成し位置を指定する
    //生成したキャラクターは移動が可能
    private void allyInstantiate(){
        int n = UnityEngine.Random.Range(2,5);
        n = 1;
        List<Vector2> _charravgList = new List<Vector2>();
        print("============== allyInstantiate ============");
        // The loop runs once with i = 0, so only the first selected party entry becomes a board
        // pawn.
        for(int i = 0; i < 1; i++) {
            Vector2 _mx = new Vector2(0f, 0f);


            for(int n2 = 0; n2 < _safeArray.Count; n2++) {
                _mx = _safeArray[n2];
                break;
            }

            // Indexing [0] requires makeSafeList4 to return at least one tile, or this line
            // throws.
            _mx = _matrixTile.makeSafeList4(_matrixTile.nearLimit)[0];
            // The leader is placed on tile column 2, row 4.
            _mx = new Vector2(2f,4f);
            _charravgList.Add(_mx);

            // Instantiate clones the party entry. The card number is then copied onto the clone's
            // PawnController by hand.
            GameObject g = Instantiate(selectedPartyList[i].gameObject);
            PawnController _pawn = g.GetComponent<PawnController>();
            _pawn._cardNumber = selectedPartyList[i]._cardNumber;
            print("_pawn._cardNumber "+_pawn._cardNumber);
            _pawn.isMaster = true;
            _pawn.characterType = 2;
            _pawn.isLeader = true;
            _pawn.isCharacter = true;
            _pawn.isCopied = true;
            _pawn.isMove = true;

                    // With gravity off and kinematic on, physics does not move the pawn from where
                    // it is placed. shootDrop receives this rigidbody below.
                    Rigidbody _rigid;
                    _rigid = g.GetComponent<Rigidbody>();
                    _rigid.useGravity = false; 
                    _rigid.isKinematic = true;

            // Once parented to _Stage, the pawn is seen by every lookup in this class that walks
            // _Stage's children.
            g.transform.SetParent(_Stage.transform);		// 親オブジェクトを設定
            Vector3 _pos = _matrixTile.MatrixToPosition(_mx);

            UISprite _image = g.GetComponentInChildren<UISprite>();
             // The pawn is lifted to z -0.7 relative to the tile position; enemyInstantiate uses
             // the same depth.
             _pos.z = -.7f;
            g.transform.localPosition = _pos;
            g.transform.localScale = new Vector3(1, 1, 1);

            g.name = "Player" + i;

            print("setMyMatrixType " + _pawn.name);
            // The tile is marked with ally type 2 both through the manager and through the pawn's
            // own setter. The ID comes from the shared pawnCounter, which enemyInstantiate also
            // advances, so ally and enemy IDs do not collide.
            setMyMatrixType(2, _mx);
            _pawn.ID = pawnCounter;
            pawnCounter++;
            _pawn.pawnMx = _mx;
            _pawn.defaultMX = _mx;
            _pawn.setPawnMx(_mx);
            _pawn.setMyMatrixType(_pawn.characterType, _mx);
            _pawn.setCommon(_common);
            _pawn.activeColor();
            _pawn.auraActive();
            _pawn.shootDrop(_rigid, -.6f, .3f);
            // Scale was already set to 1 above, so this tween changes nothing visible. It acts as
            // a 0.1 s timer that calls activatePawn with the pawn when it ends.
            HOTween.To
                    (
                        _pawn.transform, .1f, 

                            new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))
                            
                            .Delay(.0f)
                            .Ease(EaseType.Linear)
							.OnComplete(activatePawn,_pawn)
                    );
            _pawn.setDefaultPosition();
        }

            int _listCount = UnityEngine.Random.Range(2, 4); 
            // n is forced to 1, so only the first stage child is checked and it reads the tile
            // recorded above.
            for(int n2 = 0; n2 < n; n2++) {
                // GetChild requires _Stage to have at least n children, each carrying a
                // PawnController. A child whose characterType is not 2 keeps its current pawnMx.
                PawnController pawn = _Stage.transform.GetChild(n2).GetComponent<PawnController>();
                if(pawn.characterType == 2) {
                    pawn.pawnMx = _charravgList[n2];
                }
            }
        // Destroy only takes effect at the end of the frame, so childCount and the indices stay
        // stable for the whole loop.
        for(int i3 = 0; i3 < _PartyStage.childCount; i3++) {
            Destroy(_PartyStage.GetChild(i3).gameObject);
        }

    }

    /// <summary>
    /// Adds _dam to the running total rather than returning it; a negative value lowers the total.
    /// </summary>
    public void GetTotalDamage(int _dam){
        totalDamage = totalDamage+_dam;
    }
    public void UsePawnCount(){
        usePawnCount++;
    }
    /// <summary>
    /// Reports a shield power of 10 to the achievement check.
    /// </summary>
    public void shieldPower10(){
        _achieve.MaxShieldPowerCheck(10);
    }
    /// <summary>
    /// Returns the HP of the last leader found among the living type-2 pawns, or 0 when there is
    /// none. getPawnListOpponent already drops pawns that are dead or have zero stamina, so a
    /// fallen leader reports 0.
    /// </summary>
    int GetMasterHP(){
        int _hp = 0;
        List<PawnController> _p = getPawnListOpponent(2);
        for(int i = 0; i < _p.Count; i++) {
            if(_p[i].isLeader){
                _hp = _p[i].HP;
            }
        }
        return _hp;
    }

/// <summary>
/// Places _player on the tile from setPositionRandom and marks that tile through
/// matrixToArrayContain. It uses MatrixToPosition2 rather than MatrixToPosition and sets a fixed z
/// of -15.
/// </summary>
void playerSetPosition() {
      Vector2 _startMx = setPositionRandom();
        _matrixTile.matrixToArrayContain(_startMx);
      Vector3 pos = _matrixTile.MatrixToPosition2(_startMx);
        _player.transform.localPosition = new Vector3(pos.x, pos.y, -15f);
    }
    //mx座標のタイルからキャラクターを探して返す
    public PawnController characterSearch(Vector2 mx)
    {
        // Returns null when no pawn stands on mx.
        PawnController _character = null;
        // The first child in hierarchy order whose pawnMx equals mx wins. Unity's Vector2 ==
        // compares approximately, so tiny float drift still counts as a match.
        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            PawnController pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();

            // The GetComponent result is used without a null check, so every child of _Stage must
            // carry a PawnController.
            if (pawn.pawnMx == mx)
            {
                _character = pawn;
                break;
            }
        }

        return _character;

    }

    //全キャラクターを含んだリストを返す
    public List<PawnController> getPawnList()
    {
        // Returns every stage pawn, alive or not. As a side effect it sets isChained to 0 on each
        // one, so any filter on isChained that runs afterwards sees every pawn as unchained.
        List<PawnController> _pawn = new List<PawnController>();
        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            PawnController pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            pawn.isChained = 0;
            _pawn.Add(pawn);
        }

        return _pawn;
    }

    //味方と敵が含まれたキャラクターリストを返す
    public List<PawnController> getPawnListAllyOpponent(){
        // Includes both sides, but only pawns that are alive and have stamina above 0.
        List<PawnController> _pawn = new List<PawnController>();
        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            PawnController pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            if(pawn.isAlive && pawn.Stamina > 0) {
                _pawn.Add(pawn);
            }
        }

        return _pawn;
    }
    
    /// <summary>
    /// Despite its name, this keeps pawns whose characterType equals the argument, so the caller
    /// picks the side. GetMasterHP, for example, passes 2 for the player's pawns. Dead pawns and
    /// pawns with zero stamina are left out.
    /// </summary>
    public List<PawnController> getPawnListOpponent(int targetCharacterType)
    {
        List<PawnController> _pawn = new List<PawnController>();
        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            PawnController pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            if(pawn.characterType == targetCharacterType && pawn.isAlive && pawn.Stamina > 0){
                _pawn.Add(pawn);
            }
        }

        return _pawn;
    }

    /// <summary>
    /// Type 0 matches any side, and matched pawns have isChained reset to 0. The Euclidean tile
    /// distance is floored before the comparison. For example, from (0,0) a pawn at (1,1) is 1.41
    /// away, floored to 1, so it is inside range 1. A pawn at (2,1) is 2.23 away, floored to 2, so
    /// it is outside.
    /// </summary>
    public List<PawnController> getPawnListInRange(Vector2 mx, int _range,int targetCharacterType)
    {
        List<PawnController> _pawn = new List<PawnController>();
        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            PawnController pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            int _distance = Mathf.FloorToInt(Vector2.Distance(mx, pawn.pawnMx));
            if(targetCharacterType == 0)
            {
                if (_distance <= _range && pawn.Stamina > 0)
                {
                    pawn.isChained = 0;
                    _pawn.Add(pawn);
                }
            }
            else
            {
                if (_distance <= _range && pawn.characterType == targetCharacterType && pawn.Stamina > 0)
                {
                    pawn.isChained = 0;
                    _pawn.Add(pawn);
                }
            }

        }

        return _pawn;
    }

    

    /// <summary>
    /// Compares the raw float distance, does not check isAlive or stamina, and leaves isChained
    /// untouched. A pawn at (1,1) from (0,0) is 1.41 away, so it falls outside range 1 here but
    /// inside it for getPawnListInRange.
    /// </summary>
    public List<PawnController> getPawnListInRange2(Vector2 mx, float _range, int targetCharacterType)
    {
        List<PawnController> _pawn = new List<PawnController>();
        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            PawnController pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            int _distance = Mathf.FloorToInt(Vector2.Distance(mx, pawn.pawnMx));
            float _distance2 = Vector2.Distance(mx, pawn.pawnMx);
            if (targetCharacterType == 0)
            {
                if (_distance2 <= _range)
                {
                    _pawn.Add(pawn);
                }
            }
            else
            {
                if (_distance2 <= _range && pawn.characterType == targetCharacterType)
                {
                    _pawn.Add(pawn);
                }
            }

        }

        return _pawn;
    }

    /// <summary>
    /// Keeps unchained pawns whose type differs from the argument. The GameObject variant below
    /// uses the opposite test and keeps unchained pawns whose type matches.
    /// </summary>
    public List<PawnController> getPawnListWithoutChained(int _characterType)
    {
        List<PawnController> _pawn = new List<PawnController>();
        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            PawnController pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            if (pawn.isChained == 0 && pawn.characterType != _characterType)
            {
                _pawn.Add(pawn);
            }

        }
        return _pawn;
    }

    /// <summary>
    /// Keeps unchained pawns whose characterType equals the argument and returns their GameObjects.
    /// </summary>
    public List<GameObject> getPawnListWithoutChainedGameObject(int _characterType)
    {
        List<GameObject> _pawn = new List<GameObject>();
        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            PawnController pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            if (pawn.isChained == 0 && pawn.characterType == _characterType)
            {
                _pawn.Add(pawn.gameObject);
            }

        }
        return _pawn;
    }

    /// <summary>
    /// Collects the card indices in [0, characterRandomMaxNumber) whose group type is "master",
    /// shuffles them with _common.reshuffleList and returns the first. If there are no master
    /// cards, the [0] lookup throws ArgumentOutOfRangeException.
    /// </summary>
    private int setRandomMaster(){
        List<int> _masterList = new List<int>();
         for(int i = 0; i < characterRandomMaxNumber; i++) {
            if(_cardData.GetGroupType(i)=="master"){
                _masterList.Add(i);
            }
        }

        _common.reshuffleList(_masterList);

        string debug = _cardData.GetName(_masterList[0]);
        print("_deck ===== >>>>> "+ debug);

        return _masterList[0];

    }

    /// <summary>
    /// Spawns _number enemy pawns of type 3 from _pawnPrefab. The first keeps cardNumber as its
    /// _cardNumber, and the rest get a random card in [0, characterRandomMaxNumber). Stamina
    /// follows that _cardNumber, while the displayed name is always taken from cardNumber. Each
    /// enemy gets an enemy base piece, marks its tile, and scales in before it drops.
    /// </summary>
    public void enemyInstantiate(int _number,int cardNumber)
    {
        print("enemyInstantiate "+_number);
        Vector2 _mx;
        for (int i = 0; i < _number; i++)
        {
            GameObject g = Instantiate(_pawnPrefab);

            
            PawnController _pawn = g.GetComponent<PawnController>();
            _pawn.characterType = 3;
            _pawn.isCharacter = true;
            _pawn.InstantiatePawn(cardNumber);
            _pawn._isShake = true;

            g.gameObject.GetComponent<AIController>().isAI = true;
            // isMasterEnemy is only ever switched on here; a non-master card does not clear it.
            if(_cardData.GetGroupType(cardNumber)=="master"){
                isMasterEnemy = true;
            }
                // Random.Range with int arguments excludes its maximum, so CND falls between 20
                // and 99.
                int rndInt = Random.Range(20, 100);
                _pawn._cardNumber = Random.Range(0, characterRandomMaxNumber);
                if(i== 0){
                    _pawn._cardNumber = cardNumber;
                }

                _pawn.CND = rndInt;
                _pawn.Stamina = _cardData.GetHP(_pawn._cardNumber);
                _pawn.isMove = true;
                _pawn.isMaster = true;

                _pawn.isLeader = true;
                _mx = new Vector2(0f, 0f);

                // A tile is requested for each enemy, and [0] requires at least one safe tile to
                // come back.
                _mx = _matrixTile.makeSafeList4(1)[0];

                g.transform.SetParent(_Stage.transform);		// 親オブジェクトを設定
                UISprite _image = g.GetComponentInChildren<UISprite>();
                Vector3 _pos = _matrixTile.MatrixToPosition(_mx);

                _pos.z = -.7f;
                g.transform.localPosition = _pos;
                g.transform.localScale = new Vector3(1, 1, 1);

                _pawn.isStarting = true;
                _pawn.OnStart();
                Rigidbody _rigid;
                _rigid = _pawn.gameObject.GetComponent<Rigidbody>();
                // The prefab must contain "pawn" and "pawn/base" children, since both Find results
                // are used without null checks.
                Transform _pawnTf = _pawn.transform.Find("pawn");
                Transform _baseParent = _pawn.transform.Find("pawn/base");
                Vector3 _localPos;
                _localPos = _baseParent.localPosition;
                _localPos.z = -.0125f;
                
        // The new base4Prefab piece takes the old base's local position with z set to -0.0125. It
        // is handed to the pawn before the old base object is destroyed.
        GameObject setPiece = _common.InstantObject(_resource.base4Prefab, _pawnTf, _localPos);
                               
        _pawn.setPiece(setPiece);
                    Destroy(_baseParent.gameObject);

                 // Accessing .material gives this renderer its own material instance, so the enemy
                 // texture does not spread to other objects that share the prefab's material.
                 setPiece.GetComponent<Renderer>().material.mainTexture = _resource.enemyBaseTexture;

                g.name = "Enemy" + _number;
                _pawn._type = "Enemy";
                // pawnCounter numbers pawns on both sides, while enemyCounter counts only enemies.
                _pawn.ID = pawnCounter;
                enemyCounter++;
                pawnCounter++;

                print("setMyMatrixType " + _pawn.name);
                setMyMatrixType(3, _mx);

                _pawn.pawnMx = _mx;
                _pawn.defaultMX = _mx;
                _pawn.setCommon(_common);
                _pawn.activeColor();
                _pawn.name = _cardData.GetName(cardNumber);
                _pawn.setDefaultPosition();
                // The scale is already 1, so this works as a 0.2 s timer that calls activatePawn.
                // The drop that follows uses -0.3, where the ally spawn uses -0.6.
                HOTween.To
        (
            _pawn.transform, .2f, 

                new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))
                .Delay(.0f)
                .Ease(EaseType.Linear)
                .OnComplete(activatePawn,_pawn)
        );
                _pawn.shootDrop(_rigid, -.3f, .3f);
        }
    }



 


    /// <summary>
    /// Tints the renderer's own material instance orange-red (1, 0.25, 0).
    /// </summary>
    void setMaterialColor(GameObject _g)
    {
        _g.GetComponent<Renderer>().material.color = new Color(1f, .25f, 0f, 1f);
    }

    /// <summary>
    /// Ends the turn after the given delay. WaitForSeconds uses scaled time, so the game speed
    /// setting shortens the wait.
    /// </summary>
    IEnumerator waitAndSetWT(float time)
    {
      //timeにはwaitしたい時間（秒）を入れる
      yield return new WaitForSeconds(time);
      endTurn();
    }

    /// <summary>
    /// getPawnList first resets every pawn's isChained to 0, so each check starts from an unchained
    /// board. Then each living pawn with chain power runs chainAllyCheck, in child order.
    /// </summary>
    public void chainCheck()
    {
        List<PawnController> _c = getPawnList();
        for (int i = 0; i < _c.Count; i++)
        {
            if (_c[i].haveChainPower && _c[i].isAlive)
            {
                _c[i].chainAllyCheck();
            }
        }


    }

    public void linkCheck()
    {
    }

    /// <summary>
    /// If _g is the player's pawn (type 2), mana moves from the enemy slot to the player; otherwise
    /// it moves the other way. The gain is capped at what the victim holds, and the victim is
    /// floored at 0. For example, with the enemy at 3 and a steal of 5, the player gains 3 and the
    /// enemy goes 3 - 5 = -2, then is clamped to 0.
    /// </summary>
    public void manaSteal(GameObject _g, int _stealPoint)
    {
        PawnController _pawn = _g.GetComponent<PawnController>();
        CardSlot PlayerCard = _cardContainer.GetComponent<CardSlot>();
        CardSlot EnemyCard = _cardContainer2.GetComponent<CardSlot>();
        print("_stealPoint "+_stealPoint);
        if (_pawn.characterType == 2)
        {
            if (EnemyCard._mana >= _stealPoint)
            {
                PlayerCard._mana = PlayerCard._mana + _stealPoint;
            }
            else
            {
                PlayerCard._mana = PlayerCard._mana + EnemyCard._mana;
            }
            
            EnemyCard._mana = EnemyCard._mana - _stealPoint;
            if (EnemyCard._mana < 0)
            {
                EnemyCard._mana = 0;
            }

        }
        else
        {
            if (PlayerCard._mana >= _stealPoint)
            {
                EnemyCard._mana = EnemyCard._mana + _stealPoint;
            }
            else
            {
                EnemyCard._mana = EnemyCard._mana + PlayerCard._mana;
            }
            PlayerCard._mana = PlayerCard._mana - _stealPoint;
            if (PlayerCard._mana < 0)
            {
                PlayerCard._mana = 0;
            }
        }      

    }

    public void setInfoWindow()
    {
    }



    /// <summary>
    /// Unlike the other _Stage walks, this one skips children that have no PawnController.
    /// </summary>
    public void deleteAllTargetMark()
    {
        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
        PawnController pawn = _Stage.transform.GetChild(i).GetComponent<PawnController>();
            if(pawn!=null){
            pawn.deleteTargetMark();
            }
        }
    }

  /// <summary>
  /// Clears all target marks and the attacker. The state returns to standby unless an area-clear or
  /// area-clear-reward state is in progress, in which case that state is kept.
  /// </summary>
  public void nextTurn() {
        print("====nextTurn====");
        deleteAllTargetMark();
        attackerPawn = null;
        
            if(_gameState!= "areaClear" && _gameState!= "areaClearReward"){
                _gameState = "standby";
            } 
        
    }

    /// <summary>
    /// After the delay, draws one card for _nowTurnPawn if the hand has fewer than 5 children. The
    /// current count is passed along so the card's slide target can be worked out.
    /// </summary>
    IEnumerator waitAndSetCard(float time)
    {
      //timeにはwaitしたい時間（秒）を入れる
      yield return new WaitForSeconds(time);

              int _listCount;
              _listCount = _cardContainer.transform.childCount;
		if(_listCount < 5)
		    {
                drawCard(_nowTurnPawn,_listCount);

            }

    }


    public List<int> readyToSelectedCardList()
    {
        List<int> returnList = new List<int>();
         // 親オブジェクトのTransformを取得
            if (_cardContainer.transform.childCount > 0) { // 子要素の数を取得
                for (int i = 0; i < _cardContainer.transform.childCount; i++) {        // 子要素のループ
                    GameObject childObject = _cardContainer.transform.GetChild(i).gameObject; // 子要素の取得

                }}

            return returnList;

    }

    public void defaultSkillSelect(bool isReset)
    {
            // 親オブジェクトのTransformを取得
            if (_cardContainer.transform.childCount > 0) { // 子要素の数を取得
                for (int i = 0; i < _cardContainer.transform.childCount; i++) {        // 子要素のループ
                    GameObject childObject = _cardContainer.transform.GetChild(i).gameObject; // 子要素の取得

                }
            }
    }

    private void setCard(GameObject _s, int _skillNumber)
    {
    }

    /// <summary>
    /// _count is the number of children minus one, and a card is added only while it is below 4.
    /// The x position is 170 + _count * 130: with 3 children, _count is 2 and x is 430. An empty
    /// container gives _count -1 and x 40.
    /// </summary>
    public void drawCard()
    {

        int _count = _cardContainer.transform.childCount - 1;

        if (_count < 4)
        {
            Vector3 _target = new Vector3(170 + _count * 130, -1090, -100);
            GameObject skillCard = _common.InstantObject(_resource.skillCardPrefab, _cardContainer.transform, _target);
            int _skillNumber = UnityEngine.Random.Range(0, _skillData.GetCount());
            setCard(skillCard, _skillNumber);
        }


    }

    /// <summary>
    /// The card spawns at x 820 and its skill number is added to the pawn's deckList. After 0.1 s
    /// it slides over 0.15 s to 170 + (count - 1) * 130. For example, a count of 3 sends it to x
    /// 430. The count is the value read before this card was added.
    /// </summary>
    public void drawCard(PawnController _p, int cardContinerCount){

        

        if (cardContinerCount < 5)
        {
            Vector3 _toPos = new Vector3(820, -1090, -100);
            GameObject skillCard = _common.InstantObject(_resource.skillCardPrefab, _cardContainer.transform, _toPos);
            // Int Random.Range excludes its maximum, so the skill index runs from 0 to GetCount()
            // - 1.
            int _skillNumber = UnityEngine.Random.Range(0, _skillData.GetCount());
            _p.deckList.Add(_skillNumber); 
            setCard(skillCard, _skillNumber);
            Vector3 _target = new Vector3(170 + (cardContinerCount-1) * 130, -1090, -100);

                    HOTween.To(skillCard.transform, .15f, new TweenParms().Prop("localPosition", _target).Delay(.1f).Ease(EaseType.EaseInOutSine));



        }
    }


    /// <summary>
    /// Shakes this manager's transform on each hit window. isDamaged blocks further shakes until
    /// damagedEnd clears it when the 0.6 s shake ends. The punch offsets are random values from 30
    /// to 39 on x and y, and skillActivate is switched off.
    /// </summary>
    public void damaged()
    {

        if (!isDamaged)
        {
            int _random = UnityEngine.Random.Range(30, 40);
            int _random2 = UnityEngine.Random.Range(30, 40);
            Vector3 _punch = new Vector3(_random, _random2, 0);
            Vector3 _move = new Vector3(1.01f, 1.01f, 1f);
            Vector3 _default = new Vector3(1f, 1f, 1f);
            Vector3 _move2 = new Vector3(1.05f, 1.05f, 1f);
            Vector3 _move3 = new Vector3(1.05f, 1.1f, 1f);
            float _time = .25f;
            _time = .6f;
            UnityEngine.Debug.Log("DA MA GE D");

            HOTween.Shake(transform, _time, new TweenParms().Prop("localPosition", _punch).Delay(.0f).Ease(EaseType.Linear).OnComplete(damagedEnd), .1f, .12f);
            skillActivate = false;

        }

        // The flag is set after the check, so calls made while the shake is running change
        // nothing.
        isDamaged = true;

    }



    void damagedEnd()
    {
        isDamaged = false;
    }

    /// <summary>
    /// Works as a toggle. Picking the current target clears it; picking another pawn marks it and
    /// tells _nowTurnPawn to target it. Existing marks are deleted first in both cases.
    /// </summary>
    public void tagetMark(PawnController _p)
    {

        deleteTargetmark();

        if (_p == _targetObj)
        {
            _targetObj = null;
        }
        else
        {
            print("target "+_p.name);
            setTarget(_p);
            _nowTurnPawn.Targeting(_p);
            _targetObj = _p;
        }
    }

    IEnumerator ActivateAttackSelect(float time)
    {
        print("ActivateAttackSelect");
        yield return new WaitForSeconds(time);
        isAttackSelectPhase = false;
        print("ActivateAttackSelect - END");
    }

    public void CancelAttackSelectPhase()
    {
        StopCoroutine(_activateCoroutine);
    }

    /// <summary>
    /// Opens the attack-select phase and at once schedules it to close 2 s later through
    /// ActivateAttackSelect.
    /// </summary>
    public void ActivateIsAttackSelectPhase()
    {
        isAttackSelectPhase = true;
        DeactivateIsAttackSelectPhase();
    }

    public void DeactivateIsAttackSelectPhase()
    {
        // Started by its string name. A coroutine started this way can also be stopped by name
        // with StopCoroutine(string).
        StartCoroutine("ActivateAttackSelect", 2f);
    }

    /// <summary>
    /// Creates the marker under the info window the first time and names it, so later Find calls
    /// reuse it. Each call then moves the marker to the x of skillCard{selectSkillID} at y -940.
    /// That card must exist, since selectCard is used without a null check.
    /// </summary>
    public void moveSelectMarker()
    {
        Transform _selectMarker = _InfowWindow.transform.Find("selectMarker");
        Transform selectCard = _cardContainer.transform.Find("skillCard" + selectSkillID);

        if (_selectMarker == null)
        {

            GameObject marker = _common.InstantObject(_resource.selectMarkerPrefab, _InfowWindow.transform, new Vector3(0.0f, 0.0f, 0.0f));
            marker.name = "selectMarker";
            _selectMarker = marker.transform;
        }
        _selectMarker.localPosition = new Vector3(selectCard.localPosition.x, -940, -100);
    }

    /// <summary>
    /// With isStart true, gameSpeed is flipped once before the toggle below flips it back, so the
    /// saved speed is reapplied. With false it simply toggles. For example, a saved 2 with isStart
    /// true goes 2 to 1, then 1 to 2, giving a time scale of 1.6. Time.timeScale also speeds up
    /// tweens and WaitForSeconds waits.
    /// </summary>
    public void gameSpeedChange(bool isStart)
    {
        UISprite _speedSprite = GameObject.Find("speed").transform.Find("sprite").GetComponent<UISprite>();

        if (isStart)
            {
                if (gameSpeed == 1)
                {
                    gameSpeed = 2;
                }
                else if (gameSpeed == 2)
                {
                    gameSpeed = 1;
                }
            }

        if (gameSpeed == 1)
        {
            gameSpeed = 2;
            Time.timeScale = 1.6f;
            _speedSprite.spriteName = "xspeed";
        }
        else
        {
            gameSpeed = 1;
            Time.timeScale = 1f;
            _speedSprite.spriteName = "normalSpeed";
        }
        // The value is stored under "gameSpeed" and then written out by OnSave.
        _saveData.saveDataInt("gameSpeed", gameSpeed);
        _speedSprite.MakePixelPerfect();
        _saveData.OnSave();
    }

    /// <summary>
    /// Deletes the saved "PartyStock" key before the full reset, so the party is chosen again from
    /// scratch.
    /// </summary>
    public void resetButton()
    {
        _saveData.deleteKeyName("PartyStock");
        resetAll();
    }

    public void mapButton()
    {
        GotoGame ();
    }
    public void battleButton()
    {
    }

    /// <summary>
    /// Resets the tile grid first. Each stage pawn then also sets its own tile back to type 0
    /// before it is destroyed.
    /// </summary>
    public void resetAll()
    {
        _matrixTile.resetTile();
        // Destroy takes effect at the end of the frame, so indexing the children inside these
        // loops stays valid.
        for (int i = 0; i < _Stage.transform.childCount; i++)
        {
            GameObject g = _Stage.transform.GetChild(i).gameObject;
            PawnController pawn = g.GetComponent<PawnController>();
            pawn.setMyMatrixType(0, pawn.pawnMx);
            Destroy(g);
        }

        for (int i = 0; i < _PartyStage.childCount; i++)
        {
            PawnController pawn = _PartyStage.GetChild(i).GetComponent<PawnController>();
            Destroy(pawn.gameObject);
        }

        for (int i = 0; i < _UI.transform.childCount; i++)
        {
            ManaManager _mana = _UI.transform.GetChild(i).GetComponent<ManaManager>();
            if (_mana != null)
            {
                Destroy(_mana.gameObject);
            }
        }

        for(int i=0; i < _EnemyStage.childCount; i++)
        {
            Destroy(_EnemyStage.GetChild(i).gameObject);
        }

        Transform _scoreBoard = transform.Find("scoreBoard");

        if (_scoreBoard != null)
        {
            Destroy(_scoreBoard.gameObject);
        }

        Transform selectMarker = _InfowWindow.transform.Find("selectMarker");

        if (selectMarker != null)
        {
            Destroy(selectMarker.gameObject);
        }

        // 親オブジェクトのTransformを取得
        if (_cardContainer.transform.childCount > 0)
        { // 子要素の数を取得
            for (int i = 0; i < _cardContainer.transform.childCount; i++)
            { // 子要素のループ
                GameObject childObject = _cardContainer.transform.GetChild(i).gameObject; // 子要素の取得
                    Destroy(childObject);

            }
            // cardArrayReset runs only when the container had children.
            _cardContainer.GetComponent<CardSlot>().cardArrayReset();
            
        }

        // 親オブジェクトのTransformを取得
        if (_cardContainer2.transform.childCount > 0)
            { // 子要素の数を取得
            for (int i = 0; i < _cardContainer2.transform.childCount; i++)
            { // 子要素のループ
                GameObject childObject = _cardContainer2.transform.GetChild(i).gameObject; // 子要素の取得
                    Destroy(childObject);

            }
            _cardContainer2.GetComponent<CardSlot>().cardArrayReset();
            
        }

        Transform _areaClearObj = transform.Find("areaClear");

        if (_areaClearObj != null)
        {
            Destroy(_areaClearObj.gameObject);
        }

        // Safe tiles are rebuilt from the grid that was just reset.
        _safeArray = new List<Vector2>();
        _safeArray = _matrixTile.makeSafeList3();

        // The turn goes back to the ally side, with the hero turn type first and the enemy as the
        // opponent. The skill selection goes back to 0.
        _turnStatus = "Ally";
        _turnType = _HERO;
        _opponentTurnType = _ENEMY;
        selectSkillID = 0;

        // When rebornAll runs 0.1 s later, the objects destroyed above are gone, because Destroy
        // completes at the end of the frame.
        StartCoroutine("resetAndReborn", .1f);
        
    }

    IEnumerator resetAndReborn(float time)
    {
      //timeにはwaitしたい時間（秒）を入れる
      yield return new WaitForSeconds(time);
      rebornAll();
    }

    /// <summary>
    /// Sets the state to selectParty before partySelection starts.
    /// </summary>
    private void rebornAll()
    {
        _gameState = "selectParty";
   
        partySelection();
    }

    void resetWT()
    {
    }

    /// <summary>
    /// Stores the flag under "DebugMode". Unlike gameSpeedChange, this method does not call OnSave.
    /// </summary>
    public void debugChange(bool isDebug)
    {

        if (isDebug)
        {
            debugMode = true;
        }
        else
        {
            debugMode = false;
        }

        _saveData.saveData("DebugMode", debugMode);

    }
	
}
