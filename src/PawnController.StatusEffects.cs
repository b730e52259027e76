/*
 * Applies, shows and resolves per-pawn status effects for PawnController: knock-back, poison,
 * attack-down, charm, attract, stun, shields, attack buffs, revive, sleep and a summon. Each
 * effect marks itself by a child object named after it under the status UI's "buff" container, and
 * later code finds that icon by the same name path to decide whether the effect is still on.
 * buffDebuffCheck is the per-turn step that reads those icons and flags, deals effect damage,
 * reverses charm, draws cards and applies aura or force bonuses, while buffDebuffEnableCheck
 * reports without side effects whether any of those conditions hold. Most effects end in a visual
 * via generateSkillEffect and a body shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public partial class PawnController : MonoBehaviour
{
    /// <summary>
    /// Knocks this pawn onto board cell mx: isBlow stays true and the rigidbody stays held until
    /// the tween's OnComplete runs blowUpEnd, which writes the new cell back into the matrix.
    /// </summary>
    public void blowTo(Vector2 mx)
    {
        print("BLOW TO ------");
        isBlow = true;
        holdRigidbody();
        Vector3 targetPos = _MatrixTile.MatrixToPosition(mx);
        targetPos.z = -0.1f;
        // Waits 0.31 s, then moves over 0.2 s with an overshooting ease; the z of -0.1 set just
        // above is kept for the whole flight.
        HOTween.To(transform, 0.2f,new TweenParms().Prop("localPosition", targetPos).Delay(0.31f).Ease(EaseType.EaseOutBack)
        .OnComplete(blowUpEnd));
    }

    /// <summary>
    /// Finishes a knock-back by moving this pawn's mark in the tile matrix from its old cell to the
    /// cell under its landing position, then making that cell and position the new defaults.
    /// </summary>
    void blowUpEnd(){
        isBlow = false;
        releaseRigidbody();
        // The old cell has to be cleared while pawnMx still holds it; once pawnMx is reassigned
        // below, the old cell can no longer be found.
        setMyMatrixType(0, pawnMx);
        pawnMx = _MatrixTile.PositionToMatrix(transform.localPosition);
        setMyMatrixType(characterType, pawnMx);
        defaultMX = pawnMx;
        defaultPosition = transform.localPosition;
        setDefaultPosition();
    }

    /// <summary>
    /// Pushes every pawn in attackMarkList one cell further along the line from this pawn to it; a
    /// pawn that cannot move because the cell is taken deals 1 "magic" damage to whoever stands
    /// there instead.
    /// </summary>
    public void blowUp()
    {
        
        for (int i = 0; i < attackMarkList.Count; i++)
        {
            
            Vector2 _targetMx = new Vector2(0f,0f);
            // A 2x target is measured from its second cell, mxList[1], and not from its pawnMx.
            if(attackMarkList[i].is2x){
                _targetMx = attackMarkList[i].mxList[1];
            }
            else{
                _targetMx = attackMarkList[i].pawnMx;
            }
            
            string _direc = null;
            // A 2x attacker likewise measures the direction from its own second cell.
            if(is2x){
                _direc = getDirection(mxList[1], _targetMx);
            }
            else{
                _direc = getDirection(pawnMx, _targetMx);
            }

            Vector2 _blowMx = new Vector2(0f,0f);

            // The push cell is the target cell shifted one step: "UP" lowers y and "DOWN" raises
            // it, so a target at (3,4) seen "UP" is pushed to (3,3), and seen "RIGHT" to (4,4).
            if(_direc == "UP"){
                _blowMx = new Vector2(_targetMx.x, _targetMx.y - 1);
            }
            else if(_direc == "DOWN"){
                _blowMx = new Vector2(_targetMx.x, _targetMx.y + 1);
            }
            else if(_direc == "LEFT"){
                _blowMx = new Vector2(_targetMx.x - 1, _targetMx.y);
            }
            else if(_direc == "RIGHT"){
                _blowMx = new Vector2(_targetMx.x + 1, _targetMx.y);
            }

            print("targetMX => " + _targetMx);
            print("blowMx => " + _blowMx);

            // Off-board push cells are skipped with no move and no damage; an in-range cell whose
            // matrix value is 0 counts as free.
            if(_MatrixTile.checkArrayRange(_blowMx)){
                if(_MatrixTile.matrixToArrayContain(_blowMx) == 0)
                {
                    print("blow MOVE ");
                    attackMarkList[i].blowTo(_blowMx);
                }
                else
                {
                    // The occupant is found by comparing each pawn's pawnMx with the push cell, so
                    // only a pawn whose own main cell is that cell takes the hit.
                    List<PawnController> plist = new List<PawnController>();
                    plist = _gameManager.getPawnList();

                    for (int j = 0; j < plist.Count; j++)
                    {
                        if(plist[j].pawnMx == _blowMx){
                            plist[j].Damaged(1 ,new Vector3(0,0,0), "magic", null);
                        }
                    }
                }
            }


            print("_direc BLOW UP == >> " + _direc + "    blowMx " + _blowMx);

        }
    }



    /// <summary>
    /// Marks this pawn as poisoned with a "posionDebuff" icon, which buffDebuffCheck and
    /// buffDebuffEnableCheck look up by that exact name; a second poison reuses the icon rather
    /// than stacking another.
    /// </summary>
    public void poison()
    {
        Transform _t = _statusUI.transform.Find("buff/posionDebuff");
        if (_t != null)
        {
            _t.gameObject.name = "posionDebuff";
        }
        else
        {
            Transform _debuffContainer = _statusUI.transform.Find("buff");
            int _count = _debuffContainer.childCount;
            // New icons stack upward by 28 units per existing child: with 2 icons already in the
            // container the new one sits at y = -14 + 2*28 = 42.
            GameObject _c = _common.InstantObject(_resource.debuffIconPrefab, _debuffContainer,
             new Vector3(0, -14 + _count * 28, 0));

            _c.transform.Find("sprite").GetComponent<UISprite>().spriteName = "poisonIcon";
            _c.name = "posionDebuff";
        }
        
        Vector3 _effectPos = _MatrixTile.MatrixToPosition(pawnMx);
        _effectPos.y -= 0.06f;
        // The poison effect is placed slightly below the pawn's cell and parented to the pawn's
        // grandparent, so it does not move with the pawn.
        _common.InstantObject(_resource.poisonPrefab, transform.parent.parent, _effectPos);
        
        
        instantShake();


    }

    /// <summary>
    /// Adds or reuses the "attackDown" icon and plays the "attackDownx" effect; this method changes
    /// no attack value itself.
    /// </summary>
    public void attackDown()
    {
        Transform _t = _statusUI.transform.Find("buff/attackDown");
        if (_t != null)
        {
            _t.gameObject.name = "attackDown";
        }
        else
        {
            Transform _debuffContainer = _statusUI.transform.Find("buff");
            int _count = _debuffContainer.childCount;
            GameObject _c = _common.InstantObject(_resource.debuffIconPrefab, _debuffContainer, new Vector3
             (0, -14 + _count * 28, 0));

             _c.transform.Find("sprite").GetComponent<UISprite>().spriteName = "attackReduceIcon";
            _c.name = "attackDown";
        }
        
        generateSkillEffect("attackDownx");
        
        instantShake();


    }

    /// <summary>
    /// Adds or reuses the "charmDebuff" icon and hands this pawn to the AI; charmCheck later
    /// removes the icon and swaps sides back.
    /// </summary>
    public void charm()
    {
        Transform _t = _statusUI.transform.Find("buff/charmDebuff");

        if (_t != null)
        {
            _t.gameObject.name = "charmDebuff";
        }
        else
        {
            Transform _debuffContainer = _statusUI.transform.Find("buff");
            int _count = _debuffContainer.childCount;
            GameObject _c = _common.InstantObject(_resource.debuffIconPrefab, _debuffContainer,
             new Vector3(0, -14 + _count * 28, 0));
            _c.transform.Find("sprite").GetComponent<UISprite>().spriteName = "charmIcon";
            _c.name = "charmDebuff";
        }

        // Charm swaps this pawn's side with the enemy side and hands it to the AI. charmReset
        // swaps them back and restores isAI from isisAI, so the swap must stay paired: a pawn
        // that already carries the charm icon is not swapped again.
        isCharme = true;

        if (_t == null)
        {
            int enemy = characterType;
            characterType = enemyCharacterType;
            enemyCharacterType = enemy;
        }

        // The AI is given this pawn's current action budget and one move, so the charmed pawn can
        // act during the turn it is charmed.
        isAI = true;
        _AI.actionCount = actionCount;
        _AI.actionCountMax = actionCountMax;
        _AI.moveCount = 1;

        generateSkillEffect("other");

        instantShake();


    }

    /// <summary>
    /// Shakes the body's local position by 0.03 on x and y for 0.5 s, then resetPosition puts body
    /// and piece back where they rest.
    /// </summary>
    void instantShake()
    {
        Vector3 _shakeAmount = new Vector3(0.03f, 0.03f, 0);

        HOTween.Shake(_body, 0.5f, new TweenParms()
            .Prop("localPosition", _shakeAmount)
            .Delay(0)
            .Ease(EaseType.Linear)
            .OnComplete(resetPosition), 0.1f, 0.12f);
    }

    /// <summary>
    /// Snaps _body straight to bodyDefault and tweens _piece over 0.1 s to pieceDefaultPosition,
    /// the value that overwrites the local copied from defaultPosition.
    /// </summary>
    void resetPosition()
    {
        Vector3 _defaultPosition = defaultPosition;
        _defaultPosition = pieceDefaultPosition;
        _body.localPosition = bodyDefault;

        HOTween.To(_piece, 0.1f, new TweenParms()
            .Prop("localPosition", _defaultPosition)
            .Delay(0)
            .Ease(EaseType.EaseInOutSine));
    }

    /// <summary>
    /// Attract pins the pawn in place: moveRange becomes 0 at once, and buffDebuffCheck sets it to
    /// 0 again and removes the icon on the next check.
    /// </summary>
    public void atract()
    {
        
        Transform _t = _statusUI.transform.Find("buff/atractDebuff");
        if (_t != null)
        {
            _t.gameObject.name = "atractDebuff";
        }
        else
        {
            Transform _debuffContainer = _statusUI.transform.Find("buff");
            int _count = _debuffContainer.childCount;
            GameObject _c = _common.InstantObject(_resource.debuffIconPrefab, _debuffContainer,
             new Vector3(0, -14 + _count * 28, 0));
            
            _c.transform.Find("sprite").GetComponent<UISprite>().spriteName = "atractIcon";
            _c.name = "atractDebuff";
        }


        moveRange = 0;

        generateSkillEffect("other");

        instantShake();


    }

    /// <summary>
    /// Stuns the pawn: isFreeze is set and movement is turned off now, and the "stanDebuff" icon
    /// together with isFreeze makes buffDebuffCheck keep it stunned; destroyFreeze ends it.
    /// </summary>
    public void stan(bool isShake)
    {
        
        Transform _t = _statusUI.transform.Find("buff/stanDebuff");
        isFreeze = true;
        if (_t != null)
        {
            _t.gameObject.name = "stanDebuff";
        }
        else
        {
            Transform _debuffContainer = _statusUI.transform.Find("buff");
            int _count = _debuffContainer.childCount;
            GameObject _c = _common.InstantObject(_resource.debuffIconPrefab, _debuffContainer,
             new Vector3(0, -14 + _count * 28, 0));
            _c.transform.Find("sprite").GetComponent<UISprite>().spriteName = "stan";
            _c.name = "stanDebuff";
        }

        moveFalse();

        generateSkillEffect("freeze");
        if(isShake){
            instantShake();
        }


    }

    /// <summary>
    /// Undoes charm's side swap and restores isAI from isisAI, but only while the charm icon
    /// exists, so the swap is never reversed twice.
    /// </summary>
    void charmReset()
    {
        if (_statusUI.transform.Find("buff/charmDebuff") != null)
        {
            int enemy = characterType;
            characterType = enemyCharacterType;
            enemyCharacterType = enemy;
            isAI = isisAI;
        }
    }

    /// <summary>
    /// charmReset has to run first because it tests the same icon this method destroys; the icon
    /// also ends isCharme.
    /// </summary>
    void charmCheck()
    {
        charmReset();
        if (_statusUI.transform.Find("buff/charmDebuff") != null)
        {
            isCharme = false;

            Destroy(_statusUI.transform.Find("buff/charmDebuff").gameObject);

            instantShake();
        }
    }

    /// <summary>
    /// Summons a skeleton for this pawn's side on one random free neighbour; a cell qualifies when
    /// checkMoveAvaiable3 accepts it and its matrix value is 0, and with no such neighbour nothing
    /// happens.
    /// </summary>
    void summonSkeleton()
    {
        List<Vector2> _mxList = new List<Vector2>();
        Vector2 _tMX = pawnMx;
        _tMX = new Vector2(pawnMx.x, pawnMx.y - 1);
        if (_MatrixTile.checkMoveAvaiable3(_tMX) && _MatrixTile.matrixToArrayContain(_tMX) == 0)
        {
            _mxList.Add(_tMX);
        }
        print("mx " + _tMX);
        _tMX = new Vector2(pawnMx.x + 1, pawnMx.y);
        if (_MatrixTile.checkMoveAvaiable3(_tMX) && _MatrixTile.matrixToArrayContain(_tMX) == 0)
        {
            _mxList.Add(_tMX);
        }
        print("mx " + _tMX);
        _tMX = new Vector2(pawnMx.x - 1, pawnMx.y);
        if (_MatrixTile.checkMoveAvaiable3(_tMX) && _MatrixTile.matrixToArrayContain(_tMX) == 0)
        {
            _mxList.Add(_tMX);
        }
        print("mx " + _tMX);
        _tMX = new Vector2(pawnMx.x, pawnMx.y + 1);
        if (_MatrixTile.checkMoveAvaiable3(_tMX) && _MatrixTile.matrixToArrayContain(_tMX) == 0)
        {
            _mxList.Add(_tMX);
        }
        print("mx " + _tMX);

        if (_mxList.Count > 0)
        {
            print("summonSkeleton!!!p");

            generateSkillEffect("attack");
           
            // Shuffling the candidates and taking the first picks a random cell: a pawn at (2,3)
            // tests (2,2), (3,3), (1,3) and (2,4).
            _common.reshuffleVector(_mxList);
            _gameManager.summonSkeleton(_mxList[0], characterType);
        }

    }

    /// <summary>
    /// Applies this pawn's passive aura to the pawns in attackMarkList that share its
    /// characterType, adding the pawn itself to that list first so it buffs itself too.
    /// </summary>
    public void AddBuff()
    {
        if (attackBuffPower > 0)
        {
            setAttackRange(pawnMx, 1);
        }

        if (passiveSkillType == "attackBuff" || passiveSkillType == "shieldBuff" || passiveSkillType == "shieldAttackBuff")
        {
            // The self entry is appended after setAttackRange has run, so the loop below always
            // covers at least this pawn.
            attackMarkList.Add(gameObject.GetComponent<PawnController>());


            if (passiveSkillType == "shieldBuff" || passiveSkillType == "shieldAttackBuff")
            {
                // isOneShotSE lets only the first shield pawn processed during turn-start mode
                // play the shield sound; clearing it here silences the rest.
                if (_gameManager.isTurnStartMode && _gameManager.isOneShotSE == true)
                {
                    _sound.playSE("shield");
                    _gameManager.isOneShotSE = false;
                }
            }


            for (int i = 0; i < attackMarkList.Count; i++)
            {
                // Pawns of another side in attackMarkList are skipped.
                if (attackMarkList[i].characterType == characterType)
                {
                    if (passiveSkillType == "attackBuff")
                    {
                        attackMarkList[i].attackBuff += attackBuffPower;
                        attackMarkList[i].reloadStatusUI(false);
                        
                        attackMarkList[i].generateSkillEffect("attack");
                        
                        
                    }
                    if (passiveSkillType == "shieldBuff")
                    {
                        // shieldBuff sets physicalShield rather than adding to it, while
                        // attackBuff above accumulates across calls; setShieldBuff then adds
                        // physicalShield into _shieldPower.
                        attackMarkList[i].physicalShield = attackBuffPower;
                        attackMarkList[i].reloadStatusUI(false);
                        attackMarkList[i].setShieldBuff();
                        generateSkillEffect("shield");
                    }
                    if (passiveSkillType == "shieldAttackBuff")
                    {
                        attackMarkList[i].attackBuff += attackBuffPower;
                        // shieldAttackBuff always grants a physical shield of 2, whatever
                        // attackBuffPower is.
                        attackMarkList[i].physicalShield = 2;                      
                        attackMarkList[i].reloadStatusUI(false);
                        attackMarkList[i].setShieldBuff();
                        generateSkillEffect("other");
                    }
                }
            }

        }
    }

    /// <summary>
    /// Drops the accumulated shield to 0 and plays the break via shieldBreak, only when some shield
    /// is left.
    /// </summary>
    public void resetShieldBuff()
    {
        if (_shieldPower > 0)
        {
            _shieldPower = 0;
            shieldBreak();
        }
    }

    /// <summary>
    /// Clears the accumulated attack buff and refreshes the status UI, only when it is positive.
    /// </summary>
    public void resetBuff()
    {
        if (attackBuff > 0)
        {
            attackBuff = 0;
            reloadStatusUI(false);
        }
    }

    /// <summary>
    /// Breaks a stun only once buffDebuffCheck has set isStan: plays the break particles and sound,
    /// removes the stun icon and clears both isStan and isFreeze.
    /// </summary>
    public void destroyFreeze()
    {
        if (isStan)
        {
            ParticleSystem _breakFx = freezeboltContainer.GetComponent<ParticleSystem>();
            ParticleSystem _breakBolt = freezeboltContainer.transform.Find("freezeBolt").GetComponent<ParticleSystem>();
            _breakFx.Play();
            _breakBolt.Play();
            _sound2.playSE("iceBreak");
            Transform _t = _statusUI.transform.Find("buff/stanDebuff");
            if (_t != null)
            {               
                Destroy(_t.gameObject);
            }

            isStan = false;
            isFreeze = false;

        }

    }

    void instantShake2()
    {
        Vector3 _shakeAmount = new Vector3(0.03f, 0.03f, 0);

        HOTween.Shake(_body, 0.5f, new TweenParms()
            .Prop("localPosition", _shakeAmount)
            .Delay(0)
            .Ease(EaseType.Linear), 0.1f, 0.12f);
    }

    /// <summary>
    /// Draws cards after a delay: characterType 2 draws through _cardManager, any other side
    /// through the given CardSlot.
    /// </summary>
    IEnumerator waitAndDrawCard(float time, CardSlot _cardSlotScript)
    {
        yield return new WaitForSeconds(time);
        if(characterType == 2){
            _cardManager.DrawCard(1,7, true);
        }
        else{
            _cardSlotScript.cardDraw(1, 7, true);
        }
    }

    /// <summary>
    /// Reports, without changing any state, whether any turn-start effect condition holds for this
    /// pawn.
    /// </summary>
    public bool buffDebuffEnableCheck()
    {
        bool _isActive = false;
        if (_statusUI.transform.Find("buff/posionDebuff") != null)
        {
            _isActive = true;
        }
        if(isRevive3){
            _isActive = true;
        }
        // The "graveyard" pawn counts while the deck of the side whose turn it is holds fewer than
        // 5 cards: the card manager's deck on an "Ally" turn, the current CardSlot's stock
        // otherwise.
        if(name == "graveyard"){
            CardSlot deckScript = _gameManager._nowDeck.GetComponent<CardSlot>();
            if(_gameManager._turnStatus == "Ally"){
                if(_cardManager.GetDeckCount() < 5){
                    _isActive = true;
                }
            }
            else{
                if(deckScript.checkCardStock() < 5){
                    _isActive = true;
                }
            }
        }
        if(isEachBuff){
            _isActive = true;
        }
        if(_statusUI.transform.Find("buff/stanDebuff") != null && isFreeze == true){
            _isActive = true;
        }
        if(_statusUI.transform.Find("buff/forceBuff") != null){
            _isActive = true;
        }
        if(isRevive){
            _isActive = true;
        }
        
        return _isActive;

    }

    /// <summary>
    /// Runs this pawn's turn-start effects in a fixed order and returns true when poison, a
    /// graveyard draw, revive, aura or force fired; charm, stun, attract and chain never set the
    /// result.
    /// </summary>
    public bool buffDebuffCheck()
    {
        bool _buff = false;
        if (_statusUI.transform.Find("buff/posionDebuff") != null ){
            print("POISON DAMAGE");
            Damaged(1, new Vector3(0, 0, 0), "damage", null);
            _buff = true;
        }

        // Charm always ends at the next check, one turn after charm was applied.
        charmCheck();
        if (isSummonSkeleton == true)
        {
            summonSkeleton();
        }
        
        if(name == "graveyard"){
            CardSlot deckScript = _gameManager._nowDeck.GetComponent<CardSlot>();
            if(_gameManager._turnStatus == "Ally"){
                if(_cardManager.GetDeckCount() < 5){
                    generateSkillEffect("drawCard");
                    StartCoroutine(waitAndDrawCard(0.5f, deckScript));
                    _buff = true;
                }
            }
            else{
                if(deckScript.checkCardStock() < 5){
                    generateSkillEffect("drawCard");
                    StartCoroutine(waitAndDrawCard(0.5f, deckScript));
                    _buff = true;
                }
            }
        }

        // Revive only wakes a pawn that is not frozen: it re-enables movement, clears debuffs and
        // sets Stamina to 1.
        if(isRevive == true && isFreeze == false){
            moveTrue();
            isRevive = false;
            clearDebuff();
            Stamina = 1;
            reloadStatusUI(false);
            generateSkillEffect("wakeUp");
            _buff = true;
            isFreeze = false;
        }

        if(isEachBuff){
            _buff = true;

            // The aura skill is skillList[1]: pawns from getPawnListOpponent(characterType) that
            // are within that skill's range each gain its minimum power as attackBuff.
            int _auraSkill = skillList[1];
            int _auraRange = _skillData.GetRange(_auraSkill);
            List<PawnController> enemys = _gameManager.getPawnListOpponent(characterType);
            List<PawnController> _pList = GetBuffRangeList(pawnMx, enemys, characterType, _auraRange);
            generateSkillEffect("attack");
            print("isEachBuff ============");

            for (int i = 0; i < _pList.Count; i++)
            {
                print("plist " + _pList[i].gameObject.name);
                print("_skillData.GetMinPower(skillNum) " + _skillData.GetMinPower(_auraSkill));
                _pList[i].attackBuff += _skillData.GetMinPower(_auraSkill);
                _pList[i].reloadStatusUI(false);
                _pList[i].attackBuffUI();
            }
        }

        // A frozen pawn with the stun icon is marked isStan so destroyFreeze can break it, and a
        // revive still pending becomes isRevive2 instead of firing.
        if (_statusUI.transform.Find("buff/stanDebuff") != null && isFreeze == true)
        {
            isStan = true;
            print("STAN");
            moveFalse();

            instantShake2();

            if(isRevive == true){
                isRevive = false;
                isRevive2 = true;
            }


        }
        else if(_statusUI.transform.Find("buff/forceBuff") != null){
            print("FORCE");
            // Force is only checked when the pawn is not stunned, and it stacks: +2
            // extraAttackPower on each check, so three checks give +6.
            extraAttackPower += 2;
            reloadStatusUI(false);
            generateSkillEffect("attack");
            _buff = true;

        }
        // The attract icon is removed here, so moveRange stays 0 until something else restores it.
        if(_statusUI.transform.Find("buff/atractDebuff") != null){
            print("ATRACT");
            moveRange = 0;
            Destroy(_statusUI.transform.Find("buff/atractDebuff").gameObject);
            instantShake();
        }

        if (_statusUI.transform.Find("buff/chainBuff") != null)
        {
            print("CHAIN POWER ACTIVATE");
            chainAllyCheck();
        }

    return _buff;
}

    /// <summary>
    /// Sets chainedBuff to one less than the size of getPawnListOpponent(characterType) while the
    /// chain icon exists, refreshing the UI and effect only when the value changes.
    /// </summary>
    public void chainAllyCheck()
    {
        if (_statusUI.transform.Find("buff/chainBuff") != null)
        {
            List<PawnController> playerList = _gameManager.getPawnListOpponent(characterType);
            // With 4 pawns in the list chainedBuff becomes 3.
            int _count = playerList.Count - 1;
            print("chained count -------+++++++ " + playerList.Count);
            if (chainedBuff != _count)
            {
                chainedBuff = _count;
                reloadStatusUI(false);
                generateSkillEffect("attack");
            }
        }
    }

    /// <summary>
    /// Wakes a sleeping pawn by restoring moveRange and actionCount to their maximums; an awake
    /// pawn is left unchanged.
    /// </summary>
    public void beWakeUp(bool isEffect)
    {
        if (isSleep)
        {
            isWakeUp = true;
            moveRange = moveRangeMax;
            actionCount = actionCountMax;
            moveTrue();

            if(isEffect){
                generateSkillEffect("wakeUp");
            }

            isSleep = false;

            
            // An AI pawn also gets its budget copied to _AI and is aimed at a card container
            // before its next order.
            if (isAI)
            {
                _AI.actionCount = actionCount;
                _AI.actionCountMax = actionCountMax;
                _AI.moveCount = 1;


                GameObject _deck;
                // characterType 2 uses _cardContainer and every other side uses _cardContainer2.
                if(characterType == 2){
                    _deck = _gameManager._cardContainer;
                }
                else{
                    _deck = _gameManager._cardContainer2;
                }
                _AI.setAIM(_deck);

                StartCoroutine(beWakeUpNextOrder(1.5f, actionCount));
            }

        }
    }

    IEnumerator beWakeUpNextOrder(float time, int actionCount)
    {
        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// Refills actions and re-enables movement, but unlike beWakeUp it leaves moveRange as it is
    /// and does not touch the AI.
    /// </summary>
    public void quick()
    {
        actionCount = actionCountMax;
        moveTrue();
        generateSkillEffect("other");

        isSleep = false;
    }

    /// <summary>
    /// After 0.7 s this pawn deals 1 damage to itself, passing its own gameObject as the source.
    /// </summary>
    void quickSacrifice()
    {
        StartCoroutine(sacrifice(0.7f));
    }

    IEnumerator sacrifice(float time)
    {
        yield return new WaitForSeconds(time);
        Damaged(1, new Vector3(0, 0, 0), "daamge", gameObject);
    }

    /// <summary>
    /// Plays a named effect at this pawn: "flame", "buildup" and "buildup2" get the raw local
    /// position, and every other effect gets that position with z set to -0.195, passed through the
    /// game manager's two position conversions.
    /// </summary>
    public void generateSkillEffect(string _str){

        
        Vector3 _pPos;
        _pPos = transform.localPosition;
        _pPos.z = -0.195f;
        _pPos = _gameManager.PositionToWorldToScreen(_pPos);
        _pPos = _gameManager.getPosition(_pPos);

        if(_str == "flame" || _str == "buildup" || _str == "buildup2"){
            _gameManager.generateSkillEffect(_str, transform.localPosition);
        }
        else{
            _gameManager.generateSkillEffect(_str, _pPos);
        }



    }

    void setAttackBuff()
    {
        Vector3 _attackBuffPosition = _statusText4.transform.localPosition;
        Transform _debuffContainer = _statusUI.transform.Find("buff");
        int _count = _debuffContainer.childCount;
        // Attack-buff icons use a 16-unit step from -16, unlike the 28-unit step from -14 of the
        // other icons.
        GameObject _attackBuff = _common.InstantObject(_resource.attackBuffIconPrefab, _debuffContainer
            , new Vector3(0, -16 + _count * 16, 0));
        _attackBuff.transform.Find("text").GetComponent<UILabel>().text = attackBuff + "";

    }

    /// <summary>
    /// Adds physicalShield and fieldShieldPower to the running _shieldPower and shows the total on
    /// the "shieldBuff" icon; each call adds again, so a pawn with 1 shield that gets
    /// physicalShield 2 and fieldShieldPower 0 shows 3.
    /// </summary>
    public void setShieldBuff()
    {
        Vector3 _shieldBuffPosition = _statusText4.transform.localPosition;
        Transform _shield = _statusUI.transform.Find("buff/shieldBuff");

        _shieldPower = _shieldPower + physicalShield + fieldShieldPower;
        print("_shieldPower " + _shieldPower + "   " + name);
        print("physicalShield " + physicalShield + "   ");
        print("fieldShieldPower " + fieldShieldPower + "   ==============");

        // Only a characterType 2 pawn whose total reaches 10 or more notifies the game manager.
        if(characterType == 2){
            if(_shieldPower >= 10){
                _gameManager.shieldPower10();
            }

        }


        GameObject _c;

        
        // An existing icon has only its number replaced and bounces; otherwise a new icon is
        // stacked above the others.
        if (_shield != null)
        {
            _c = _shield.gameObject;
            _c.name = "shieldBuff";
            UILabel textTemp = _c.transform.Find("text").GetComponent<UILabel>();
            int _shownShield = int.Parse(textTemp.text);
            textTemp.text = _shieldPower + "";
            buffUpDown(_c.transform);
        }
        else
        {
            Transform _debuffContainer = _statusUI.transform.Find("buff");
            int _count = _debuffContainer.childCount;
            print("buff Count ---------- " + _count);
            Vector3 _pos = new Vector3(0, -14 + _count * 28, 0);
            _c = _common.InstantObject(_resource.shieldBuffIconPrefab, _debuffContainer, _pos);
            _c.name = "shieldBuff";
            _c.transform.Find("text").GetComponent<UILabel>().text = _shieldPower + "";
            buffUpDown(_c.transform);
            
        }

    }

    /// <summary>
    /// Bounces an icon up 30 units for 0.1 s and back down during the next 0.1 s.
    /// </summary>
    void buffUpDown(Transform _t){
        Vector3 _pos = _t.localPosition;
        Vector3 _tempPos = _t.localPosition;
        _tempPos.y = (_pos.y + 30f);
        // Killing the icon's running tweens keeps an earlier bounce from fighting this one; the
        // return target is the position read before the kill.
        HOTween.Kill(_t);
        float _time = 0.1f;
        HOTween.To(_t, _time, new TweenParms()
            .Prop("localPosition", _tempPos)
            .Ease(EaseType.Linear));
        HOTween.To(_t, _time, new TweenParms()
            .Prop("localPosition", _pos)
            .Delay(_time)
            .Ease(EaseType.Linear));   

    }

    /// <summary>
    /// Sets masterShieldPower to 2 and adds physicalShield, fieldShieldPower and that 2 into
    /// _shieldPower; its "masterShieldBuff" icon shows a sprite and no number.
    /// </summary>
    public void masterShieldBuff()
    {
        Vector3 _shieldBuffPosition = _statusText4.transform.localPosition;
        Transform _shield = _statusUI.transform.Find("buff/masterShieldBuff");
        

        masterShieldPower = 2;
        _shieldPower = _shieldPower + physicalShield + fieldShieldPower + masterShieldPower;
        print("shieldPower " + _shieldPower + "   " + name);


        if (_shield != null)
        {
            _shield.gameObject.name = "masterShieldBuff";
        }
        else
        {
            Transform _debuffContainer = _statusUI.transform.Find("buff");
            int _count = _debuffContainer.childCount;
            print("buffCount " + _count);
            GameObject _c = _common.InstantObject(_resource.debuffIconPrefab, _debuffContainer
                , new Vector3(0, -14 + _count * 28, 0));
            _c.name = "masterShieldBuff";
            _c.transform.Find("sprite").GetComponent<UISprite>().spriteName = "ultimateShield" ;
        }

    }


    /// <summary>
    /// The card type of skillList[2] is looked up, but the returned delay is 0 in every case.
    /// </summary>
    public float paasiveActivateDelay()
    {
        float _activateDelay = 0;
        _skillData.GetCardType(skillList[2]);

        return _activateDelay;
    }

    /// <summary>
    /// Only an "avoid" passive (the card type of skillList[2]) rolls dice, and the method returns 0
    /// in every case.
    /// </summary>
    public float passiveSkill()
    {
        float _wait = 0f;
        string _card = _skillData.GetCardType(skillList[2]);

        int _diceRoll = UnityEngine.Random.Range(10, 30);
        int _diceDefult = 10;
        // The dice total is 10 plus CND / 1.6 rounded down, so CND 16 gives 10 + 10 = 20.
        int _diceCnd = Mathf.FloorToInt(CND / 1.6f);
        int _diceSum = _diceDefult + _diceCnd;

        if (_card == "avoid")
        {
            _common.diceRoll(_diceSum);

        }

        return _wait;
    }

    /// <summary>
    /// Tween callback that starts the attack animation; one pawn name also plays a swing sound 0.2
    /// s later.
    /// </summary>
    void attackStart(TweenEvent data)
    {

        anim.Play("attack");

        if(name == "Miyamoto"){
            StartCoroutine(playSEdelay(0.2f, "swing3"));
        }
    }

    /// <summary>
    /// Starts the awake skill from a coroutine with a zero wait rather than calling
    /// activateAwakeSkill directly.
    /// </summary>
    public void waitActivateAwakeSkill(int _skillNum){
        StartCoroutine(waitAndAwakeSkill(0, _skillNum));
    }

    IEnumerator waitAndAwakeSkill(float time, int _skillNum)
    {
        yield return new WaitForSeconds(time);
        activateAwakeSkill(_skillNum, false);
    }
}
