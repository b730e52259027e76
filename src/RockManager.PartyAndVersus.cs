  /*
   * Sets up the party screen and the two-player turn flow for RockManager, storing wins, losses
   * and tile blocks through _saveData. partySelection fills the enemy card stock from card data,
   * and setCircle, setPawnSelectedMaster and setMyMaster all spawn pawns through
   * setPawnFromCardNumber, which sets physics, team, leader base, board cell and activation. A
   * turn change is a tap-then-release pair: the tap clears tapCancel and moves the camera and
   * deck, turnButtonTapCancel can set it in between, and the release either restores the view or
   * flips pawns and status UI and calls turnChange. The last methods animate the update banner and
   * the versus button with DOTween.
   */
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine;
  using UnityEngine.EventSystems;
  using DG.Tweening;
  using Holoville.HOTween;
  using Holoville.HOTween.Core;
  using System.Linq;
  using UnityEngine.SceneManagement;
  using System;
  using TMPro;
  using UnityEngine.UI;
  
  public partial class RockManager : MonoBehaviour {
  
      /// <summary>
      /// Parses a '#'-separated list of integers, for example "3#7#12" gives [3, 7, 12]. An empty
      /// or non-numeric piece makes int.Parse throw, so an empty input string fails instead of
      /// returning an empty list.
      /// </summary>
      private List<int> decomposeStringToList2(string _str) {
          List<int> _intList = new List<int>();
  
          string[] stringList = _str.Split("#"[0]);
          print("stringList length " + stringList.Length.ToString());
  
          for (int i = 0; i < stringList.Length; i++) {
              _intList.Add(int.Parse(stringList[i]));
          }
          return _intList;
      }
  
      /// <summary>
      /// Builds the enemy stock deck for the next battle and hands it to the CardSlot on
      /// _cardContainer2.
      /// </summary>
      private void partySelection() {
          print("gameBattleCount >>>>>>>>>>>>> " + gameBattleCount.ToString());
          _enemyStockDeck = new List<int>();
          int _party_amount = 3;
          _saveData.loadDataByString("battleEnemyDeck", "0");
          List<int> _safeList = new List<int>();
  
  
          // Only card indices below characterRandomMaxNumber whose group is "Enemy" or "common"
          // can go into the enemy deck.
          for (int i = 0; i < characterRandomMaxNumber; i++) {
              string _groupType = _cardData.GetGroupType(i);
              string _type2 = "Enemy";
              if (_groupType == _type2 || _groupType == "common") {
                  _safeList.Add(i);
              }
          }
  
          int _first = 12;
          int _safe;
          _common.reshuffleList(_safeList);
          // After shuffling, the first 12 candidates become the deck, so the pool needs at least
          // 12 entries or indexing goes out of range.
          for (int i2 = 0; i2 < _first; i2++) {
              _safe = UnityEngine.Random.Range(0, _safeList.Count);
              _enemyStockDeck.Add(_safeList[i2]);
          }
  
          List<int> _emList = new List<int>();
          // Master cards other than indices 0 and 50 form a separate pool, shuffled so that its
          // first element is a random master.
          for (int i = 0; i < characterRandomMaxNumber; i++) {
              if (_cardData.GetGroupType(i) == "master") {
                  if (i != 0 && i != 50) {
                      _emList.Add(i);
                  }
              }
          }
          _common.reshuffleList(_emList);
  
          if (_enemyStockDeck != null) {
              // From the sixth battle on, the first deck slot is replaced by a random master, so
              // later battles include one master card.
              if (gameBattleCount >= 6) {
                  _enemyStockDeck[0] = _emList[0];
              }
              // _newStock refers to the same list as _enemyStockDeck, so removing the enemy leader
              // also changes _enemyStockDeck, and List.Remove drops only its first occurrence.
              List<int> _newStock = _enemyStockDeck;
              _newStock.Remove(enemyLeader);
  
              CardSlot _c2 = _cardContainer2.GetComponent<CardSlot>();
              _c2._stockDeck = _newStock;
              _c2.slotID = 3;
  
  
              // The button is looked up by name, so repeated calls create only one start button.
              if (_button.Find("startBattle") == null) {
                  Transform _t = _common.InstantObject(_resource.startBattleButtonPrefab, _button, new Vector3(51.0f, 0.0f, -100.0f)).transform;
                  _t.name = "startBattle";
              }
  
              // The "winlose" record holds the win count at index 0 and the loss count at index 1,
              // the same order setWinLoseCount writes.
              List<string> _saveimList = _saveData.loadData("winlose");
              if (_saveimList.Count > 0) {
                  winCount = int.Parse(_saveimList[0]);
                  loseCount = int.Parse(_saveimList[1]);
              } else {
                  winCount = 0;
                  loseCount = 0;
              }
          } else {
              for (int _i = 0; _i < characterRandomMaxNumber; _i++) {
                  int _mana = _cardData.GetMana(_i);
              }
          }
      }
  
      public void playMultiMode() {
      }
  
      /// <summary>
      /// Lays out eight circles in a row on _PartyStage at x = 130, 300, ... 1320, named "0" to
      /// "7", and then places the party pawns over them.
      /// </summary>
      private void setCircle() {
          for (var i = 0; i < 8; i++) {
              Vector3 _pos = new Vector3(130 + (i * 170), 0, 0);
              _common.InstantObject(_resource._circlePrefab, _PartyStage, _pos).transform.name = i.ToString();
          }
  
          string _setStr = _saveData.loadDataByString("organizedPartyPawn", "");
          if (_setStr == null) {
              _setStr = "0,1,2";
          }
          else {
              print("loadDataByString " + _setStr);
          }
  
          _setStr = "0,1,2";
          var _pawnIDLIst = _saveData.decomposeLoadData(_setStr);
          // Pawns go in a grid of four per row: for _i = 5, k = 5/4 = 1 in integer division and
          // the column is 1, which gives x = -0.37 + 0.25 = -0.12 and y = 0.4 - 0.35 = 0.05.
          for (int _i = 0; _i < _pawnIDLIst.Count; _i++) {
              var h = 4;
              var k = Mathf.RoundToInt(_i / h);
              Vector3 _pos = new Vector3(-0.37f + (_i % h) * 0.25f, 0.4f - (k * 0.35f), -0.2f);
              int _pawnNumber = int.Parse(_pawnIDLIst[_i]);
              // The circles are the first children of _PartyStage and pawns are appended after
              // them, so for indices under eight this check finds a circle. Pawns are spawned as
              // kinematic, inactive and non-static with team type 2.
              if (_PartyStage.GetChild(_i).GetComponent<Circle>() != null){
                  Vector3 _scale = new Vector3(0.8f, 0.8f, 0.8f);
                  setPawnFromCardNumber(_pawnNumber, _PartyStage, _pos, false, false, false, _scale, 2, false, true);
              }
          }
      }
  
      /// <summary>
      /// Shared pawn factory that instantiates _pawnPrefab, sets its card number, HP-based stamina,
      /// team type and physics, and then parents and positions it. isGravity selects a physics body
      /// placed at z = -0.40 instead of a kinematic one at z = -0.01. isStatic removes the tap
      /// trigger and skips board registration. isActive makes the pawn movable, and when it also
      /// has gravity it grows to full scale before activatePawn runs.
      /// </summary>
      private PawnController setPawnFromCardNumber(int _num, Transform _parent, Vector3 pos, bool isGravity, bool isActive, bool isLeader, Vector3 _scale, int _type, bool isStatic, bool isShake) {
          print("///// setPawnFromCardNumber //////");
  
          var _pawn = Instantiate(_pawnPrefab);
  
          PawnController _pc = _pawn.GetComponent<PawnController>();
          _pc.characterType = _type;
          _pc.isLeader = isLeader;
          _pc.isMaster = isLeader;
          _pc._isShake = isShake;
          _pc.isStatic = isStatic;
  
          // Type 3 is the enemy side: non-static type 3 pawns are driven by AIController, and all
          // type 3 pawns get the enemy base texture below.
          if (_type == 3 && !isStatic) {
              _pawn.GetComponent<AIController>().isAI = true;
          }
  
          _pc.InstantiatePawn(_num);
  
          _pc.isCharacter = true;
  
          Rigidbody _r = _pawn.GetComponent<Rigidbody>();
          if (isGravity) {
              _r.useGravity = true;
              _r.isKinematic = false;
          }
          else {
              _r.useGravity = false;
              _r.isKinematic = true;
          }
  
          _pc._cardNumber = _num;
          _pc.characterType = _type;
          _pc.Stamina = _cardData.GetHP(_pc._cardNumber);
          pos.z = -0.40f;
          if (!isGravity) {
              pos.z = -0.01f;
              _pc.isStarting = false;
          }
          _pc.defaultLocalPosition = pos;
          _pawn.transform.parent = _parent;
          _pawn.transform.localPosition = pos;
          _pawn.transform.localScale = _scale;
          _pc.isStarting = true;
          _pc.OnStart();
  
          //出陣マスタ
          if (isLeader) {
              // A leader's "pawn/base" is replaced with a base4Prefab instance set slightly
              // forward at z = -0.0125, registered with setPiece before the old base is destroyed.
              Transform _pt = _pc.transform.Find("pawn");
              Transform _bs = _pc.transform.Find("pawn/base");
              Vector3 _baseP = _bs.localPosition;
              _baseP.z = -0.0125f;
              GameObject _bb = _common.InstantObject(_resource.base4Prefab, _pt, _baseP);
      
              _pc.setPiece(_bb);
              Destroy(_bs.gameObject);
          }
  
          if (_type == 3) {
              _pc.transform.Find("pawn/base").GetComponent<Renderer>().material.mainTexture = _resource.enemyBaseTexture;
          }
          // Only pawns that are both physical and non-static take part in the board: their
          // position is turned into a matrix cell that becomes the pawn's current and default cell
          // and is marked through setMyMatrixType.
          if (isGravity && !isStatic) {
  
              Vector2 _m = _matrixTile.PositionToMatrix(pos);
              _pc.pawnMx = _m;
              _pc.defaultMX = _m;
              _pc.setDefaultPosition();
  
              setMyMatrixType(_pc.characterType, _m);
          }
          if (isActive) {
              _pc.isMove = true;
              _pc.setCommon(_common);
              _pc.activeColor();
              // The scale tween runs from the scale passed in to 1 over 0.2 seconds, and
              // activatePawn receives the controller only when the tween completes.
              if (isGravity) {
                  _pc.isMaster = true;
                  HOTween.To(_pc.transform, 0.2f, new TweenParms()
                      .Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))
                      .Delay(0)
                      .Ease(EaseType.Linear)
                      .OnComplete(activatePawn, _pc)
                  );
              }
          }
          // Removing the EventTrigger on the "collider" child stops a static pawn from reacting to
          // pointer events.
          if (isStatic) {
              var _et = _pawn.transform.Find("collider").GetComponent<EventTrigger>();
              if (_et != null) {
                  Destroy(_et);
              }
          }
          return _pc;
      }
      
      /// <summary>
      /// Writes wins then losses as strings under "winlose", the layout partySelection reads back.
      /// </summary>
      private void setWinLoseCount() {
  
          var _winList = new List<string>();
          _winList.Add(winCount.ToString());
          _winList.Add(loseCount.ToString());
          _saveData.makeSaveData("winlose", _winList);
      }
  
      private IEnumerator waitAndSetParty(float time) {
          yield return new WaitForSeconds(time);
      }
  
      /// <summary>
      /// Refreshes the status UI of each _PartyStage child and formats each as "card/CND/stamina",
      /// for example card 12, CND 3, stamina 40 gives "12/3/40". Each child must have a
      /// PawnController.
      /// </summary>
      private void setParty() {
          var _r = UnityEngine.Random.Range(0, _PartyStage.childCount - 1);
          var _pList = new List<string>();
          for (var i = 0; i < _PartyStage.childCount; i++) {
              PawnController _pc = _PartyStage.GetChild(i).GetComponent<PawnController>();
              var _p = _pc._cardNumber.ToString() + '/' + _pc.CND.ToString() + '/' + _pc.Stamina.ToString();
              _pList.Add(_p);
              _pc.reloadStatusUI(false);
          }
      }
  
      public void GoMap() {
          Destroy(GameObject.Find("GesturesRock"));
          GotoGame();
      }
  
      /// <summary>
      /// Reads "tileBlocks" (0 if absent), writes the same value back and calls OnSave, so the key
      /// is persisted even on first use.
      /// </summary>
      public int GetTileBlocks() {
          print("_saveData-" + _saveData);
          int _blocks = _saveData.loadDataInt("tileBlocks", 0);
          print("_blocks " + _blocks.ToString());
  
          _saveData.saveDataInt("tileBlocks", _blocks);
          _saveData.OnSave();
  
          return _blocks;
      }
  
      /// <summary>
      /// Advances the tile block count through the cycle 3, 4, 5, 6, 7, 3 and reloads the title
      /// scene. A stored value below 3 is first raised to 3, so 0 becomes 4, and a value above 7 is
      /// saved unchanged.
      /// </summary>
      public void setTileBlocks() {
          int _blocks = _saveData.loadDataInt("tileBlocks", 0);
  
          if (_blocks < 3) {
              _blocks = 3;
          }
  
          if (_blocks == 3) {
              _blocks = 4;
          } else if (_blocks == 4) {
              _blocks = 5;
          } else if (_blocks == 5) {
              _blocks = 6;
          } else if (_blocks == 6) {
              _blocks = 7;
          } else if (_blocks == 7) {
              _blocks = 3;
          }
          print("_blocks " + _blocks.ToString());
  
          _saveData.saveDataInt("tileBlocks", _blocks);
          _saveData.OnSave();
  
          Destroy(GameObject.Find("GesturesRock"));
          GotoGame();
      }
  
      /// <summary>
      /// Frees unused assets and forces a garbage collection before loading the "Title" scene with
      /// the older Application.LoadLevel call.
      /// </summary>
      public void GotoGame() {
          Resources.UnloadUnusedAssets();
          GC.Collect();
          Application.LoadLevel("Title");
      }
      /// <summary>
      /// Appends one "card/CND/stamina" entry per _Stage child to _partyString, first clamping
      /// stamina to HP: stamina 55 with HP 50 is saved as 50. The list is not cleared here, so each
      /// call adds to earlier entries.
      /// </summary>
      public void saveParty() {
          // パーティ情報を保存をおこなう
          for (var i = 0; i < this._Stage.transform.childCount; i++) {
              PawnController _pawn = this._Stage.transform.GetChild(i).GetComponent<PawnController>();
  
              var _hp = _pawn.Stamina;
              if (_hp >= _pawn.HP) {
                  _pawn.Stamina = _pawn.HP;
                  _hp = _pawn.HP;
              }
              var _stamina = _pawn.Stamina;
  
              var _p = _pawn._cardNumber.ToString() + '/' + _pawn.CND.ToString() + '/' + _pawn.Stamina.ToString();
              _partyString.Add(_p);
          }
      }
  
      public void slideInfo(PawnController _p) {
      }
  
      public void slideInfoBack() {
          // スライダーを戻す
          this.isSlidingInfo = false;
          
          // Every child of _cardContainer2 is destroyed before the info window slides back to
          // infoWindowDefault over 0.3 seconds.
          if (this._cardContainer2.transform.childCount > 0) {
              for (var i = 0; i < this._cardContainer2.transform.childCount; i++) {
                  Destroy(this._cardContainer2.transform.GetChild(i).gameObject);
              }
          }
          HOTween.To(this._InfowWindow.transform, 0.3f, new TweenParms()
              .Prop("localPosition", this.infoWindowDefault)
              .Delay(0)
              .Ease(EaseType.EaseOutSine)
          );
      }
  
      /// <summary>
      /// Shows a selected master as a static, physical pawn of type 2 under _tr. Being static, it
      /// gets no board cell and no tap trigger.
      /// </summary>
      public void setPawnSelectedMaster(Transform _tr, int num) {
          print("-- setPawnSelectedMaster -- " + _tr.name + " " + num.ToString());
  
          var _p = new Vector3(0.23f, -1.02f, 0.042f);
          var _s = new Vector3(1f, 1f, 1f);
          print("_tr " + _tr);
          setPawnFromCardNumber(num, _tr, _p, true, false, false, _s, 2, true, false);
      }
      /// <summary>
      /// Places the player's own master on the first cell of makeSafeList4(nearLimit) as an active
      /// leader. In multi mode a random entry of vsMasterList replaces savedMasterPawn, and
      /// Random.Range with integer bounds excludes the upper bound, so every index is valid.
      /// </summary>
      private void setMyMaster() {
          var _safeList4 = _matrixTile.makeSafeList4(_matrixTile.nearLimit);
          Vector3 _p = _matrixTile.MatrixToPosition(_safeList4[0]);
          _p.z = -0.40f;
          Vector3 _s = new Vector3(1f, 1f, 1f);
  
          int _num = savedMasterPawn;
          if (isMultiMode) {
              _num = vsMasterList[UnityEngine.Random.Range(0, vsMasterList.Count)];
          }
  
          setPawnFromCardNumber(_num, _Stage.transform, _p, true, true, true, _s, 2, false, true);
      }
  
      private void rotateForRedTurn() {
      }
  
      public void cameraToCenterPosition() {
          // Killing the camera's running HOTween tweens first keeps them from fighting the moves
          // set here.
          HOTween.Kill(_camera.transform);
          isShake = false;
          // The camera snaps to the side whose turn it is; the turn itself changes on release.
          if (_turnType == _HERO) {
              _camera.transform.localPosition = new Vector3(0, -3.7f, -3.6f);
              _camera.transform.eulerAngles = new Vector3(314.5f, 0, 0);
              
          }else if (_turnType == _ENEMY) {
              _camera.transform.localPosition = new Vector3(0, 3.7f, -3.6f);
              _camera.transform.eulerAngles = new Vector3(45.5f, 0, 0);
          }else{
              // When the turn is neither side, the method flips pawns and status UI and switches
              // to the enemy side at once, as a blue release does.
              flipPawns(-0.02f);
              blueTurnButton();
              statusUIflip(true);
              _camera.transform.DOLocalMove(new Vector3(0,3.7f,-3.6f), 0.2f).SetEase(Ease.InOutSine);
              _camera.transform.DORotate(new Vector3(45.5f,0,0), 0.2f).SetEase(Ease.InOutSine);
          }
  
  
          // Whatever the branch, the camera then eases to the overhead view at (0, 0, -6) with no
          // rotation over 0.2 seconds.
          _camera.transform.DOLocalMove(new Vector3(0, 0, -6f), 0.2f).SetEase(Ease.OutSine);
          _camera.transform.DORotate(new Vector3(0,0,0), 0.2f).SetEase(Ease.OutSine);
      }
  
      /// <summary>
      /// Starts a blue turn hand-off: it clears tapCancel so the release commits unless
      /// turnButtonTapCancel runs in between, moves the deck 200 units down from its default, and
      /// enlarges the blue button to 1.6.
      /// </summary>
      public void blueTurnButtonTap() {
          this.tapCancel = false;
          this.cameraToCenterPosition();
          Vector3 _ntp = _nowDeck.transform.GetComponent<CardSlot>().containerDefaultPosition;
          _ntp.y = _ntp.y - 200;
          _nowDeck.transform.DOLocalMove(_ntp, 0.2f);
  
          var _r = 1.6f;
          var _s = new Vector3(_r, _r, _r);
          _blueTurnButton.DOScale(_s, 0.3f).SetEase(Ease.OutBack);
      }
  
      /// <summary>
      /// Mirror of blueTurnButtonTap for red, with the deck moved 200 units up.
      /// </summary>
      public void redTurnButtonTap() {
          this.tapCancel = false;
          this.cameraToCenterPosition();
          Vector3 _ntp = _nowDeck.transform.GetComponent<CardSlot>().containerDefaultPosition;
          _ntp.y = _ntp.y + 200;
          _nowDeck.transform.DOLocalMove(_ntp, 0.2f);
  
          var _r = 1.6f;
          var _s = new Vector3(_r, _r, _r);
          _redTurnButton.DOScale(_s, 0.3f).SetEase(Ease.OutBack);
      }
  
      public void turnButtonTapCancel() {
          print("cancel");
          this.tapCancel = true;
      }
  
      /// <summary>
      /// Sets absolute world rotations (180 or 0 degrees around z) rather than toggling, so
      /// repeated calls with the same flag give the same result.
      /// </summary>
      private void statusUIflip(bool isFlip) {
          Transform st = GameObject.Find("StatusStage").transform;
          for (int i = 0; i < st.childCount; i++) {
              Transform child = st.GetChild(i);
              if (isFlip) {
                  child.eulerAngles = new Vector3(0, 0, 180);
              } else {
                  child.eulerAngles = new Vector3(0, 0, 0);
              }
          }
      }
  
      /// <summary>
      /// Negating y scale toggles each pawn's vertical mirror, so two calls restore it, while the
      /// inner "pawn" y offset is set outright to p1. Each _Stage child must have "pawn/pawn"
      /// children.
      /// </summary>
      private void flipPawns(float p1) {
          for (int i = 0; i < _Stage.childCount; i++) {
              Transform p = _Stage.GetChild(i).Find("pawn");
  
              Vector3 _p = p.localScale;
              _p.y = _p.y * -1;
              p.localScale = _p;
  
              Transform pw = p.Find("pawn");
              Vector3 _pos = pw.localPosition;
              _pos.y = p1;
              pw.localPosition = _pos;
          }
      }
  
      /// <summary>
      /// Single-pawn form of flipPawns that uses the blue-side offset of -0.02.
      /// </summary>
      private void flipPawnSelf(Transform _pawn) {
          Transform p = _pawn.transform.Find("pawn");
  
          Vector3 _p = p.localScale;
          _p.y = _p.y * -1;
          p.localScale = _p;
  
          Transform pw = p.Find("pawn");
          Vector3 _pos = pw.localPosition;
          _pos.y = -0.02f;
          pw.localPosition = _pos;
  
      }
  
      public void transformflipSelf(Transform _t) {
          _t.eulerAngles = new Vector3(0, 0, 180);
      }
  
      /// <summary>
      /// Ends a blue tap. Both buttons go back to scale 1, and a cancelled tap returns the camera
      /// to the blue view and the deck to its default. Otherwise it flips pawns, hands the turn to
      /// red, flips the status UI, moves the camera to red's view and calls pawnAllActive after 0.5
      /// seconds.
      /// </summary>
      public void blueTurnButtonTapRelease() {
          _camera.transform.DOKill();
          var _r = 1f;
          var _s = new Vector3(_r, _r, _r);
          _blueTurnButton.DOScale(_s, 0.2f).SetEase(Ease.OutBack);
          _redTurnButton.DOScale(_s, 0.2f).SetEase(Ease.OutBack);
          if (this.tapCancel) {
              _camera.transform.DOLocalMove(new Vector3(0, -3.7f, -3.6f), 0.1f).SetEase(Ease.InOutSine);
              _camera.transform.DORotate(new Vector3(314.5f, 0, 0), 0.1f).SetEase(Ease.InOutSine);
              Vector3 _ntp = _nowDeck.transform.GetComponent<CardSlot>().containerDefaultPosition;
              _nowDeck.transform.DOLocalMove(_ntp, 0.2f);
          } else {
              flipPawns(-0.02f);
              blueTurnButton();
              statusUIflip(true);
              _camera.transform.DOLocalMove(new Vector3(0, 3.7f, -3.6f), 0.2f).SetEase(Ease.InOutSine);
              _camera.transform.DORotate(new Vector3(45.5f, 0, 0), 0.2f).SetEase(Ease.InOutSine);
              nowDeckMoveForward();
              this.Invoke("pawnAllActive", 0.5f);
          }
      }
  
      private void nowDeckMoveForward() {
          Vector3 _ntp = _nowDeck.transform.GetComponent<CardSlot>().containerDefaultPosition;
          _nowDeck.transform.DOLocalMove(_ntp, 0.2f);
      }
  
      /// <summary>
      /// Mirror of blueTurnButtonTapRelease for red: a committed release uses offset -0.01, hands
      /// the turn to blue, unflips the status UI and moves the camera to blue's view.
      /// </summary>
      public void redTurnButtonTapRelease() {
          _camera.transform.DOKill();
          var _r = 1f;
          var _s = new Vector3(_r, _r, _r);
          _blueTurnButton.DOScale(_s, 0.2f).SetEase(Ease.OutBack);
          _redTurnButton.DOScale(_s, 0.2f).SetEase(Ease.OutBack);
          if (this.tapCancel) {
              _camera.transform.DOLocalMove(new Vector3(0, 3.7f, -3.6f), 0.1f).SetEase(Ease.InOutSine);
              _camera.transform.DORotate(new Vector3(45.5f, 0, 0), 0.1f).SetEase(Ease.InOutSine);
              Vector3 _ntp = _nowDeck.transform.GetComponent<CardSlot>().containerDefaultPosition;
              _nowDeck.transform.DOLocalMove(_ntp, 0.2f);
          } else {
              flipPawns(-0.01f);
              redTurnButton();
              statusUIflip(false);
              _camera.transform.DOLocalMove(new Vector3(0, -3.7f, -3.6f), 0.2f).SetEase(Ease.InOutSine);
              _camera.transform.DORotate(new Vector3(314.5f, 0, 0), 0.2f).SetEase(Ease.InOutSine);
              nowDeckMoveForward();
              this.Invoke("pawnAllActive", 0.5f);
          }
      }
  
      /// <summary>
      /// Only one turn button is visible at a time: ending blue's turn shows the red button and
      /// calls turnChange(2), and redTurnButton does the reverse with turnChange(1).
      /// </summary>
      public void blueTurnButton() {
          _blueTurnButton.gameObject.SetActiveRecursively(false);
          _redTurnButton.gameObject.SetActiveRecursively(true);
          _SE2.playSE("turnEnd");
          turnChange(2);
      }
      public void redTurnButton() {
          _blueTurnButton.gameObject.SetActiveRecursively(true);
          _redTurnButton.gameObject.SetActiveRecursively(false);
          _SE2.playSE("turnEnd");
          turnChange(1);
      }
  
      public void updateBannerOpen() {
      }
  
      private void updateBannerShake() {
          _updateBanner.GetComponent<Animation>().Play("updateBanner");
          _updateBannerButton.SetActive(true);
      }
      /// <summary>
      /// Lifts the versus button to z -0.15 after 0.1 seconds, drops it back to -0.028 with a
      /// bounce at 0.3 seconds, and spins it a full turn around world z. WorldAxisAdd adds the -360
      /// degrees, so it ends at its starting angle.
      /// </summary>
      private void vsButtonAlert() {
          GameObject _selectedPawnButton = GameObject.Find("vsPawnButton");
          _selectedPawnButton.transform.DOMoveZ(-0.15f, 0.2f).SetDelay(0.1f).SetEase(Ease.OutSine);
          _selectedPawnButton.transform.DOMoveZ(-0.028f, 0.2f).SetDelay(0.3f).SetEase(Ease.OutBounce);
          Vector3 _r = new Vector3(0, 0, -360);
          _selectedPawnButton.transform.DORotate(_r, 0.3f, RotateMode.WorldAxisAdd).SetDelay(0.2f);
      }
  
      /// <summary>
      /// Unless the banner was already tapped, it shrinks to zero and flies to vsPos, and then
      /// vsButtonAlert draws attention to the versus button. The banner's button is destroyed in
      /// every case.
      /// </summary>
      public void updateBannerClose() {
          if (!didVsBannerTap) {
              _updateBanner.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear).OnComplete(vsButtonAlert);
              _updateBanner.transform.DOMove(vsPos, 0.4f).SetEase(Ease.InBack);
          }
          Destroy(_updateBannerButton);
      }
  
      public void vsPawnButtonDelete() {
          var _vsButtonWindow = GameObject.Find("vsPawnButton");
          if (_vsButtonWindow != null) {
              Destroy(_vsButtonWindow);
          }
      }
  
      private void vsButtonOn() {
      }
  
      private void vsButtonOff() {
          _vsButton.SetActive(false);
      }
  
      public void vsButtonDelete() {
          print("--- vsButtonDelete ---");
          Destroy(_vsButton);
      }
  
      /// <summary>
      /// Expects an active object named "vsPawnButton", since GameObject.Find returns null
      /// otherwise. It enlarges, lifts and spins that button, hides the start box and plays the
      /// click sound.
      /// </summary>
      public void vsButtonTap() {
          print("_gameState >> " + _gameState);
          GameObject _selectedPawnButton = GameObject.Find("vsPawnButton");
          Vector3 _s = new Vector3(1.2f, 1.2f, 1.2f);
          _selectedPawnButton.transform.DOScale(_s, 0.2f).SetEase(Ease.OutBack);
          _selectedPawnButton.transform.DOMoveZ(-0.15f, 0.2f).SetEase(Ease.OutBack);
          Vector3 _r = new Vector3(0, 0, -360);
          _selectedPawnButton.transform.DORotate(_r, 0.3f, RotateMode.WorldAxisAdd);
          _startBoxUI.SetActive(false);
          _SE.playSE("click1");
      }
  }
