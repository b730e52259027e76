/*
 * Resolves a pawn's attack on a grid board: it picks the pawns a skill strikes and damages them,
 * runs the tween callbacks that finish the attack and hand the turn on, and fills the evaluation
 * maps the AI reads. getAttackList reads the first skill in skillList, calls preDamage on each
 * target, and records isAttackDamage, isLifeSteal and killCount. attackEnd runs when the strike
 * tween completes; it plays effects and tweens the pawn home, then chains endAttack, which calls
 * endAttackNoSkill, which calls endAttackTurn and so _gameManager.nextTurn. The risk, attackable,
 * defense and distance maps are flat lists of MaxHorizontal * MaxVertical cells. They are filled
 * by setAttackArea and the *MapWrite helpers, so they must be initialized before any write.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Holoville.HOTween;
using Debug = UnityEngine.Debug;

public partial class PawnController : MonoBehaviour
{
    /// <summary>
    /// Sets the shared fields _range, _rangeType, _rangeAreaType and damageType from skillList[0],
    /// then chooses targets. With a "wide" range type it hits each distinct live pawn found in
    /// viewAttackRange once. Otherwise it walks the first _listCount entries of _pList. The
    /// returned list holds every pawn that got a preDamage call, in the order hit.
    /// </summary>
    private List<PawnController> getAttackList(List<PawnController> _pList, Vector3 _defaultPos,
        Vector3 _knockBackPos)
    {
        List<PawnController> _attackFinalList = new List<PawnController>();
        int _skillNumber = skillList[0];
        List<PawnController> attackReactPawnList = new List<PawnController>();
        _range = _skillData.GetRange(_skillNumber);
        _rangeType = _skillData.GetAttackRange(_skillNumber);
        _rangeAreaType = _skillData.GetRangeAreaType(_skillNumber);
        string _skillName = _skillData.GetName(_skillNumber);
        string _cardType = _skillData.GetCardType(_skillNumber);
        damageType = _skillData.GetDamageType(_skillNumber);
        // With 1 only _pList[0] is struck, so the list needs at least one pawn. Spear and lazer
        // range types, or cross, box, wide and frontCross area types, strike every pawn in the
        // list.
        int _listCount = 1;
        if (_rangeType == "spear" || _rangeType == "lazer")
            _listCount = _pList.Count;
        if (_rangeAreaType == "cross" || _rangeAreaType == "box" || _rangeAreaType == "wide" || _rangeAreaType == "frontCross")
            _listCount = _pList.Count;
        // endAttack checks this flag to heal the attacker by forLifeSteal once the pawn is back
        // home.
        if (_cardType == "attackHeal")
            isLifeSteal = true;
        string _direc = null;
        // Cleared for this attack; only the non-wide branch sets it back to true, and attackEnd
        // uses it to decide on hit stop and screen shake.
        isAttackDamage = false;
        int _damage = visionATK;
        if (_rangeType == "wide") // 攻撃力全てを同じステップに与える
        {
            List<Vector2> _viewAttackRange;
            // With no _targetPawn, _direc stays null and viewAttackRange gets a null direction. A
            // 2x target is aimed at through mxList[1] rather than pawnMx.
            if (_targetPawn!=null)
            {
                Vector2 _targetMx = new Vector2(0, 0);
                if (_targetPawn.is2x)
                {
                    _targetMx = _targetPawn.mxList[1];
                }
                else
                {
                    _targetMx = _targetPawn.pawnMx;
                }
                _direc = getDirection(pawnMx, _targetMx);
            }
            print("===================== _direc " + _direc);

            // Passes _damageType, the field that setAttackRange or setAttackArea last filled, not
            // the damageType read above.
            _viewAttackRange = viewAttackRange(pawnMx, _pList, _damageType, _direc);
            // A 2x pawn is added once for every range cell that overlaps any of its cells, so the
            // same pawn can appear several times; pawns with Stamina 0 or less are skipped.
            for (int j = 0; j < _pList.Count; j++)
            {
                for (int i = 0; i < _viewAttackRange.Count; i++)
                {
                    if (_pList[j].is2x)
                    {
                        bool hitCheck = false;
                        for (int k = 0; k < _pList[j].mxList.Count; k++)
                        {
                            if (_pList[j].mxList[k] == _viewAttackRange[i])
                            {
                                hitCheck = true;
                            }
                        }                       
                        if (hitCheck && _pList[j].Stamina>0)
                        {                        
                            _attackFinalList.Add(_pList[j]);
                        }
                    }
                    else if (_pList[j].pawnMx == _viewAttackRange[i] && _pList[j].Stamina>0)
                    {
                        _attackFinalList.Add(_pList[j]);            
                    }
                }
            }
            print("attackFinalList.Count --- " + _attackFinalList.Count);
            if (_attackFinalList.Count > 0)
            {
                // Removes the repeats so that each pawn in the area takes the full _damage exactly
                // once.
                List<PawnController> _list = new List<PawnController>();

                foreach (var pawn in _attackFinalList)
                {
                    if (!_list.Contains(pawn))
                        _list.Add(pawn);
                }

                for (int l = 0; l < _list.Count; l++)
                {
                    print("ATTACK ---------+++++ " + _list[l]);
                    _list[l].preDamage(_damage, _knockBackPos, damageType, this.gameObject);                       
                    attackReactPawnList.Add(_list[l]);
                }
            }
        }
        else
        {
            for (int i = 0; i < _listCount; i++)          
            {
                PawnController _attackTarget = _pList[i];
                int _hitDamage = _damage;
                // For cross and box areas the damage is visionATK floored at 1, so visionATK 0
                // hits for 1. A spear range type then resets it to the unfloored _damage, so the
                // same 0 stays 0.
                if (_rangeAreaType == "cross" || _rangeAreaType == "box")
                {
                    print("visionATK " + visionATK);
                    _hitDamage = visionATK;
                    if (_hitDamage <= 1)
                        _hitDamage = 1;
                }

                if (_rangeType == "spear")
                {
                    _hitDamage = _damage;
                    print("#### _damage ### " + _hitDamage);
                }

                // Damage-dealing card types. An "attackUp" card instead raises buffATK by the
                // skill's min power once per loop pass, so with _listCount 3 the buff is applied
                // three times.
                if (_cardType == "attack" || _cardType == "stanAttack" || _cardType=="blowUp" || _cardType=="lazer" || _cardType == "attackAndSkill" || _cardType == "attackGain" || _cardType == "attackReActive" || _cardType == "attackHeal")
                {
                    // spiderWeb stuns targets that have no shield left and deals 0 damage, but the
                    // target still goes through preDamage below.
                    if (_skillName== "spiderWeb")
                    {
                        if (_attackTarget.shieldPower <=0)
                            _attackTarget.stan(false);
                        _hitDamage = 0;
                    }   
                        
                    if (_attackTarget.Stamina > 0)
                    {
                        _attackTarget.preDamage(_hitDamage, _knockBackPos, damageType, this.gameObject);
                        attackReactPawnList.Add(_attackTarget);
                        // A kill is counted from visionHP and shieldPower as they stand once
                        // preDamage returns. killCount then drives the extra-action rules in
                        // endAttack and endAttackNoSkill.
                        if (_attackTarget.visionHP <= 0 && _attackTarget.shieldPower <= 0) 
                        {                                 
                            killCount++;
                        }
                        isAttackDamage = true;
                    }
                }
                else if (_cardType == "attackUp")
                {
                    int _num = _skillData.GetMinPower(_skillNumber);
                    attackUp(_num);
                }
            }
        }
        return attackReactPawnList;
    }

    /// <summary>
    /// Stopping before playing restarts the hit effect from its first frame, even when an earlier
    /// hit is still playing.
    /// </summary>
    public void fireballHit()
    {
        _fireballHit.Stop();
        _fireballHit.Play();
    }

    /// <summary>
    /// HOTween completion callback for the strike. parms[0] is the target list, parms[1] the home
    /// position and, for shuriken, parms[3] the thrown Transform. After the effects and sounds it
    /// calls preAttack on the targets, applies blowUp and hit stop, and then tweens back home, with
    /// endAttack as the next callback.
    /// </summary>
    private void attackEnd(TweenEvent data)
    {
        print("==ATTACK END==");
        List<PawnController> _pList = data.parms[0] as List<PawnController>;
        Vector3 _myPos = (Vector3) data.parms[1];

        float _afterFireBallRange = 0f;

        // Hides the cannonball by scaling it to zero and parents it back under this pawn.
        if (_shootType == "cannon")
        {
            _cannonBall.transform.localScale = new Vector3(0f, 0f, 0f);
            _cannonBall.transform.parent = transform;
            // Only fireball and shuriken use this value, as the delay before the targets'
            // preAttack. A cannon shot takes the immediate branch further down.
            _afterFireBallRange = 0.8f;
            for (int i = 0; i < _pList.Count; i++)
            {
                _pList[i].fireballHit();
            }
        }
        else if (_shootType == "fireball")
        {
            _afterFireBallRange = 0.8f;
            for (int i = 0; i < _pList.Count; i++)
            {
                _pList[i].fireballHit();
            }

            _weaponEffect.Stop();
        }
        else if (_shootType == "shuriken")
        {
            _afterFireBallRange = 0.5f;
            Transform _shurikenObj = data.parms[3] as Transform;
            _sound2.playSE("damaged");
            // The shuriken object is destroyed one second later through afterDestroy.
            StartCoroutine(afterDestroy(1f, _shurikenObj.gameObject));
        }
        else
        {
            _sound2.playSE("damaged");
        }

        int _skillNumber = skillList[0];
        string _cardType = _skillData.GetCardType(_skillNumber);
        damageType = _skillData.GetDamageType(_skillNumber);

        _sound.playSE(_attackSE);
        // These checks compare against the GameObject's name, so a renamed prefab loses its
        // special case.
        if (name == "Rifleman")
        {
            _weaponEffect.Play();
        }

        print("name == " + name);

        if (name == "Miyamoto")
        {
            generateSkillEffect("buildup2");

            print("_pList.Count " + _pList.Count);

            for (int i = 0; i < _pList.Count; i++)
            {
                // Spawns one wave at the position of each target.
                GameObject _wave = Instantiate(_resource.miyamotoWavePrefab);
                _wave.transform.position = _pList[i].transform.position;
            }
        }

        if (_shootType == "fireball" || _shootType == "shuriken")
        {
            StartCoroutine(afterPreAttack(_afterFireBallRange, _pList));
        }
        else
        {
            for (int k = 0; k < _pList.Count; k++)
            {
                _pList[k].preAttack();
            }
        }

        if (_cardType == "blowUp")
        {
            blowUp();
        }

        // Hit stop and shake scaled by visionATK run only when getAttackList landed a non-wide
        // hit.
        if (isAttackDamage)
        {
            _gameManager.HitStop();
            _gameManager.ShakePosition(visionATK);
        }

        // Delay in seconds before the move home. It is 0.7 on the last attack of a sequence and
        // 0.15 while more remain: with attackReadyListCountMax 3, attackCount 0 or 1 gives 0.15
        // and attackCount 2 gives 0.7. Thief (0.9) and karateka (1.0) override both values.
        float _returnTime = 0.7f;

        if (attackCount < attackReadyListCountMax - 1)
            _returnTime = 0.15f;
        if (name == "Thief")
            _returnTime = 0.9f;
        else if (name == "karateka")
            _returnTime = 1.0f;

        isMove = false;
        // The home position is raised to attackJumpHeight on z before the return tween.
        _myPos.z = attackJumpHeight;

        // The 0.15 s return tween starts after _returnTime, and its completion passes the same
        // target list on to endAttack.
        HOTween.To(transform, 0.15f,
            new TweenParms().Prop("localPosition", _myPos).Delay(_returnTime)
                .Ease(EaseType.EaseOutSine)
                .OnComplete(endAttack, _pList));
    }

    /// <summary>
    /// Sets Unity's global time scale, which slows every scaled tween and WaitForSeconds in the
    /// scene, not only this pawn.
    /// </summary>
    private void slowTime()
    {
        Time.timeScale = 0.05f;
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so a hit stop or slowTime during the wait stretches the
    /// delay before the targets react.
    /// </summary>
    IEnumerator afterPreAttack(float time, List<PawnController> _pList)
    {
        yield return new WaitForSeconds(time);
        for (int k = 0; k < _pList.Count; k++)
        {
            _pList[k].preAttack();
        }

    }

    /// <summary>
    /// Returns the direction from _a toward _b, testing the branches in order. b.x greater gives
    /// RIGHT. Otherwise a.y &gt; b.y gives UP, then a.x at least b.x + 1 gives LEFT, then b.y at
    /// least a.y + 1 gives DOWN. For example (3,3)→(3,5) is DOWN, (3,3)→(2,3) is LEFT, and
    /// (4,4)→(2,1) is UP because UP is tested before LEFT. The same cell returns null.
    /// </summary>
    string getDirection(Vector2 _a, Vector2 _b)
    {
        string _direc = null;
        if (_a.x < _b.x)
        {
            _direc = "RIGHT";
        }
        else if (_a.x >= _b.x && _a.y > _b.y)
        {
            _direc = "UP";
        }
        else if (_a.x - 1 >= _b.x)
        {
            _direc = "LEFT";
        }
        else if (_a.y + 1 <= _b.y)
        {
            _direc = "DOWN";
        }

        return _direc;
    }





    /// <summary>
    /// buffATK grows with each call, and the counter shows the running total: buffATK 2 plus num 3
    /// shows 5. The counter spawns 80 units above the pawn at z -200 so it draws in front.
    /// </summary>
    public void attackUp(int num)
    {
        buffATK = buffATK + num;
        Vector3 pos = transform.localPosition;
        pos.y = pos.y + 80;
        pos.z = -200f;
        GameObject _counterObject =
            _common.InstantObject(_resource.damageCountPrefab, _InstantStage, pos);
        DamageCounter _counter = _counterObject.GetComponent<DamageCounter>();
        _counter.Buff(buffATK);
    }

    /// <summary>
    /// Adds the stun icon only when no "stan" child exists yet, so a second stun while stunned
    /// changes neither the icon nor stanCount. The icon stacks 13 units under the existing buffs;
    /// with two buffs already present its y is -39. It pops from 0.4 to 1.6 in 0.3 s and then eases
    /// back to 1.
    /// </summary>
    public void Staned(int _n)
    {
        int _buffCount = _buffContainer.childCount;
        print("bunNum " + _buffCount);
        Vector3 pos = new Vector3(0, -13 - (_buffCount * 13), 0);
        if (_buffContainer.Find("stan") == null)
        {
            var buffContainer =
                _common.InstantObject(_resource.buffPrefab, _buffContainer, pos);
            buffContainer.name = "stan";
            var sp = buffContainer.transform.Find("sprite").GetComponent<UISprite>();
            sp.spriteName = "stan";
            sp.MakePixelPerfect();
            stanCount = _n;
            Vector3 _up = new Vector3(1.6f, 1.6f, 1f);
            Vector3 _down = new Vector3(1f, 1f, 1f);
            buffContainer.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
            HOTween.To(buffContainer.transform, 0.3f,
                new TweenParms().Prop("localScale", _up).Delay(0).Ease(EaseType.EaseOutSine));
            HOTween.To(buffContainer.transform, 0.3f, new TweenParms().Prop("localScale", _down).Delay(0.3f)
                .Ease(EaseType.EaseOutBack));
        }
    }

    /// <summary>
    /// Uses up one stunned turn, shakes the body for 1.4 s, and then lets endStanAction finish the
    /// turn.
    /// </summary>
    public void stanAction()
    {
        stanCount--;
        Vector3 _pos = new Vector3(10f, 5f, 0f);
        HOTween.Shake(_body, 1.4f, new TweenParms().Prop("localPosition", _pos).Delay(0.2f)
            .Ease(EaseType.Linear).OnComplete(endStanAction), 0.1f, 0.12f);
    }

    /// <summary>
    /// The icon is removed only when stanCount has reached 0 or below, and the count is clamped to
    /// 0. The turn is always handed on, so a stunned pawn loses its action.
    /// </summary>
    public void endStanAction()
    {
        Transform stanBuff = _buffContainer.Find("stan");
        if (stanBuff != null && stanCount <= 0)
        {
            stanCount = 0;
            Destroy(stanBuff.gameObject);
        }

        _gameManager.nextTurn();
    }

    /// <summary>
    /// The per-attack buffs isPower2, attackBuff and dontMoveBuff are cleared unless isHPAttack is
    /// set.
    /// </summary>
    private void attackDefault()
    {
        print(" == attackDefault == ");
        if (!isHPAttack)
        {
            isPower2 = false;
            attackBuff = 0;
            dontMoveBuff = 0;
        }

        reloadStatusUI(false);
    }

    /// <summary>
    /// Only waits and logs; it changes no animation state.
    /// </summary>
    private IEnumerator animStop(float time)
    {
        yield return new WaitForSeconds(time);
        print("// // // // animStop // // // //");
    }

    /// <summary>
    /// Refills actionCount to actionCountMax and recomputes attack through getATK before the UI
    /// refresh.
    /// </summary>
    public void attackCountReset()
    {
        actionCount = actionCountMax;
        getATK();
        reloadStatusUI(false);
    }

    /// <summary>
    /// Runs attackDefault first so buffs are cleared before the action accounting. A living pawn
    /// snaps its body rotation to (90,180,0) at once.
    /// </summary>
    private void endAttackNoSkill()
    {
        attackDefault();
        if (isAlive)
        {
            print("*++++++++++++++++++ endAttackNoSkill " + base.name);
            print("actionCount " + actionCount);
            print("killCount " + killCount);
            print("isGain " + isGain);
     
            Vector3 _pos = new Vector3(90,180,0);
            _body.DOLocalRotate(_pos, 0).SetDelay(0f);

            //撃破後の追加攻撃
            if (killCount > 0 && (isGain || isReActive))
            {
                // A kill with isGain or isReActive refills the AI's action count and ends the turn
                // without spending this pawn's own action.
                _AI.actionCount = _AI.actionCountMax;
                endAttackTurn();
            }
            else
            {                
                // Spends one action. At zero the pawn is marked unable to move, and a charmed pawn
                // runs charmCheck.
                actionCount--;
                if (actionCount <= 0)
                {
                    moveFalse();
                    if (isCharme)
                        charmCheck();
                }
                                
                endAttackTurn();
                
            }
        }
        else
        {             
            // Killed during its attack (by a strike back): its own deadCheck runs Dead(), so here
            // the turn only goes on.
            endAttackTurn();
        }
        
        // Explosion self-damage of 1 magic point is applied after the turn has already been handed
        // on, whether or not the pawn is alive.
        if (isExplosion)
        {
            Damaged(1, new Vector3(0f, 0f, 0f), "magic", gameObject);
        }

        // Cleared last, so every check above sees the kills that getAttackList counted for this
        // attack.
        killCount = 0;
    }

    /// <summary>
    /// Completion callback of the return tween. Windmill shoot types keep their current animation
    /// instead of fading to idle.
    /// </summary>
    private void endAttack(TweenEvent data)
    {
        if (_shootType != "windmill" && _shootType != "windmill2")
            anim.CrossFade(idleAnim, 0.2f);

        if (killCount > 0) // 撃破したときのアクション（HP継続、追加アクション、追加マス移動）
        {
            // isKillAttack adds the double-attack buff. isGain and isReActive also make the
            // current cell and position the pawn's new home, and only isGain adds extraAttackBuff.
            if (isKillAttack)
                doubleAttackBuff();
            if (isGain) 
            {
                extraAttackBuff();
                generateSkillEffect("wakeUp");
                setDefaultPosition();
                defaultMX = pawnMx;
                defaultPosition = transform.localPosition;
            }
            else if (isReActive) 
            {
                generateSkillEffect("wakeUp");
                setDefaultPosition();
                defaultMX = pawnMx;
                defaultPosition = transform.localPosition;
            }
        }

        if (isLifeSteal)
        {
            // The heal goes through Damaged as negative magic damage; Abs means forLifeSteal 4 and
            // -4 both heal 4.
            Damaged(-Mathf.Abs(forLifeSteal), new Vector3(0f, 0f, 0f), "magic", gameObject);
        }
            

        // Highlights are cleared before endAttackNoSkill hands the turn on. The rigidbody is
        // released after that.
        _MatrixTile.removeHighLight();
        endAttackNoSkill();
        releaseRigidbody();
                
        
        // For characterType 2 the card guide is shown again and the deck resumes.
        if(characterType == 2)
        {
            _cardGuide.cardGuideVisible();
            _gameManager.DeckResume();
        }
            
        _gameManager.isAttackSelectPhase = false;
    }

    /// <summary>
    /// Resets the attack sequence counters that attackEnd reads for its return delay, and clears
    /// the target before the game manager moves to the next turn.
    /// </summary>
    private void endAttackTurn()
    {
        print("********************** endAttackTurn " + name);
        attackReadyListCountMax = 0;
        attackCount = 0;
        resetTargetPawn();

        _gameManager.nextTurn();
        // A strike back made in the other side's turn hands nothing back to the AI. The game manager
        // runs the hand-back, so it still comes when this pawn dies and goes back to the pool.
        if (isAI && !_gameManager.isMultiMode && _gameManager._turnType == characterType)
        {
            _gameManager.StartCoroutine(attackEndPawnWithAI(0.5f));
        }
    }

    /// <summary>
    /// Adds any pawn except this one. It does not skip pawns that are already in the list.
    /// </summary>
    private void attackMarkListAdd(PawnController _p, int targetType)
    {
        PawnController _pOwn = this.gameObject.GetComponent<PawnController>();
        if (_p != _pOwn)
        {
            attackMarkList.Add(_p);            
        }        
    }

    public void checkAttackArea(List<Vector2> moveRangeList)
    {
    }

    public void writeMasterDefenseMap() // 味方同士マップ
    {
        _evaluationMap.writeMasterDefenseMap(masterDefenseMapList);
    }
    /// <summary>
    /// Pushes both the defense map and the attackable map to _evaluationMap.
    /// </summary>
    public void viewAttackMap() // 評価マップ
    {        
        _evaluationMap.writeMasterDefenseMap(masterDefenseMapList); 
        _evaluationMap.writeAttackableMap(attackableMapList); 
    }

    /// <summary>
    /// Rebuilds the risk, attackable, defense and distance maps as zero-filled lists. The write
    /// helpers index these lists directly, so they must exist first.
    /// </summary>
    public void mapInitialize()
    {
        riskMapInitialize();
        attackableMapInitialize();
        distanceMapInitialize();      
    }

    public void riskMapInitialize()
    {
        // The loop runs from 1 to the product inclusive, giving one entry per cell: an 8 x 6 board
        // gets 48 entries, indexed 0 to 47.
        riskMapDamageList = new List<int>(); //damage マップ用
        for (int i = 1; i <= MaxHorizontal * MaxVertical; i++)
            riskMapDamageList.Add(0);
    }

    public void attackableMapInitialize()
    {       
        attackableMapList = new List<int>(); //attackableマップ用
        masterDefenseMapList = new List<int>(); // 味方同士マップ
        for (int i = 1; i <= MaxHorizontal * MaxVertical; i++)            
        {
            masterDefenseMapList.Add(0);
            attackableMapList.Add(0);
        }
    }

    public void distanceMapInitialize()
    {
        distanceMapList = new List<int>(); //distance マップ用
        for (int i = 1; i <= MaxHorizontal * MaxVertical; i++)
        {           
            distanceMapList.Add(0);
        }
    }

    /// <summary>
    /// Clears the attackable, defense and distance maps and computes the move range from defaultMX.
    /// setAttackArea in "allyPawnAttackMap" mode then fills attackableMapList. Finally
    /// riskMapDamageList is replaced by _MatrixTile's risk list.
    /// </summary>
    public void allyPawnAttackMap(int _targetcharacterType)
    {
        _gameManager.getPawnListOpponent(_targetcharacterType);
        attackableMapInitialize();
        distanceMapInitialize();
        viewMoveRange(false, defaultMX);
        List<Vector2> _moveRangeList = getMoveRangeList();       
        setAttackArea(_moveRangeList, "allyPawnAttackMap");
        riskMapDamageList = _MatrixTile.getRiskMapList();       
    }


    /// <summary>
    /// Overwrites rather than adds, and ignores points of 0 or less, so such a value never clears a
    /// cell.
    /// </summary>
    public void defenseMapWrite(int arrayInt, int masterDefensePoint) // 味方同士マップ
    {
        if (masterDefensePoint > 0)
            masterDefenseMapList[arrayInt] = masterDefensePoint;
    }

    void riskMapWrite(int arrayInt, int _damage) // damageマップ
    {
        // Risk accumulates, so several threats on one cell add up: 3 plus 2 gives 5.
        riskMapDamageList[arrayInt] = riskMapDamageList[arrayInt] + _damage;
        _MatrixTile.arrayToMatrix(arrayInt);
    }

    void attackableMapWrite(int arrayInt, int _damage) // attackableマップ
    {        
        // Adds to the cell, so attack values from several move cells add up.
        attackableMapList[arrayInt] = attackableMapList[arrayInt] + _damage;        
    }

    /// <summary>
    /// Writes _n when the cell is this pawn's own cell or when matrixToArrayContain returns 0. Any
    /// other cell gets -99.
    /// </summary>
    void distanceMapWrite(int arrayInt, int _n) // distanceマップ
    {
        Vector2 _mx = _MatrixTile.arrayToMatrix(arrayInt);
        int _occupant = _MatrixTile.matrixToArrayContain(_mx);
        if (_mx == pawnMx)
        {
            distanceMapList[arrayInt] = _n;
            
        }
        else if (_occupant == 0)
        {
            distanceMapList[arrayInt] = _n;
            
        }
        else
        {
            distanceMapList[arrayInt] = -99;
            
        }
    }



    /// <summary>
    /// Reads the first skill into the shared range fields and picks the target side. It then scans
    /// every cell in moveRangeList plus the pawn's own cell. "opponentRiskMap" gathers every cell
    /// reachable by an attack into the risk maps. "allyPawnAttackMap" marks in the attackable map
    /// each move cell from which a target stands in range.
    /// </summary>
    public void setAttackArea(List<Vector2> moveRangeList, string _mode)
    {
        
        int nowSkill = 0;
        int _skillNumber = skillList[nowSkill];
        _damageType = _skillData.GetDamageType(_skillNumber);        
        _range = _skillData.GetRange(_skillNumber);
        _rangeType = _skillData.GetAttackRange(_skillNumber);
        _rangeAreaType = _skillData.GetRangeAreaType(_skillNumber);
        attackRange = _range;
        string _cardType = _skillData.GetCardType(_skillNumber);
        targetCharacterType = 0;
        // damage, magic and debuff skills aim at enemyCharacterType; any other damage type aims at
        // the pawn's own side.
        if (_damageType == "damage" || _damageType == "magic" || _damageType == "debuff")
            targetCharacterType = enemyCharacterType;
        else
            targetCharacterType = characterType;
        List<PawnController> _targetOpponentPawnList = new List<PawnController>();
        attackMarkList = new List<PawnController>();
        // A blowUp card on characterType 2 considers every pawn that getPawnList returns, not just
        // one side.
        if (_cardType == "blowUp" && characterType == 2)
        {
            _targetOpponentPawnList = _gameManager.getPawnList();
        }
        else
        {
            _targetOpponentPawnList = _gameManager.getPawnListOpponent(targetCharacterType);
        }            
        List<Vector2> _pawnOfArea = new List<Vector2>();
        List<Vector2> _pawnOfAllListAll = new List<Vector2>();
        int _damage = getAttackPower();
        // Appends the current cell so the pawn can attack without moving. This changes the
        // caller's list as well.
        moveRangeList.Add(pawnMx);
        for (int k = 0; k < moveRangeList.Count; k++)
        {
            Vector2 mx = moveRangeList[k];

            if (_mode == "opponentRiskMap")
            {
                getAttackRangeAdd(mx, _pawnOfArea);
            }
            else if (_mode == "allyPawnAttackMap")
            {
                _pawnOfArea = new List<Vector2>();
                getAttackRangeAdd(mx, _pawnOfArea);
                bool _inPawn = false;
                int _diffHP = 100;
                List<PawnController> moveRangeOpponentPawnList = new List<PawnController>();
                for (int i = 0; i < _pawnOfArea.Count; i++)
                {
                    for (int j = 0; j < _targetOpponentPawnList.Count; j++)
                    {
                        if (_pawnOfArea[i] == _targetOpponentPawnList[j].pawnMx)
                        {
                            int _diffCheck = Mathf.Abs(_targetOpponentPawnList[j].Stamina - _damage);
                            // attackDiffPoint is written on the target pawn as 12 - |HP - damage|
                            // + masterPoint; HP 5, damage 3 and masterPoint 1 give 11.
                            _targetOpponentPawnList[j].attackDiffPoint = 12 - Mathf.Abs(_targetOpponentPawnList[j].HP - _damage) + masterPoint;
                            moveRangeOpponentPawnList.Add(_targetOpponentPawnList[j]);
                            if (_diffCheck < _diffHP)
                            {
                                _diffHP = _diffCheck;
                            }

                            _inPawn = true;
                        }
                    }
                }

                // A move cell is kept only when at least one target stands in its attack range.
                if (_pawnOfArea.Count > 0 & _inPawn)
                {
                    _pawnOfAllListAll.Add(mx);
                }
            }
        }

        List<Vector2> _range1StepList = new List<Vector2>();

        if (_mode == "opponentRiskMap")
        {
            foreach (var _mx in _pawnOfArea)
            {
                if (!_range1StepList.Contains(_mx))
                    _range1StepList.Add(_mx);

            }
        }
        else if (_mode == "allyPawnAttackMap")
        {
            foreach (var _mx in _pawnOfAllListAll)
            {
                if (!_range1StepList.Contains(_mx))
                    _range1StepList.Add(_mx);
            }
        }

        for (int z = 0; z < _range1StepList.Count; z++)
        {
            // matrixToArray is one-based here, so 1 is subtracted to index the flat maps.
            int arrayInt = _MatrixTile.matrixToArray(_range1StepList[z]) - 1;
            if (_mode == "opponentRiskMap")
            {
                riskMapWrite(arrayInt, _damage);
                _MatrixTile.riskMapWrite(arrayInt, _damage);
            }
            else if (_mode == "allyPawnAttackMap")
            {          
                // The attackable weight is damage times classAttackableBonus: damage 3 with bonus
                // 2 writes 6.
                int _wPoint = _damage * classAttackableBonus;
                attackableMapWrite(arrayInt, _wPoint);              
            }
        }
    }


    /// <summary>
    /// Appends a plus shape of cells up to attackRange away in each of the four directions,
    /// skipping off-board cells and the center. At (3,3) with range 2 it can add
    /// (3,2),(3,1),(3,4),(3,5),(2,3),(1,3),(4,3),(5,3). Repeats across calls are possible.
    /// </summary>
    void getAttackRangeAdd(Vector2 mx, List<Vector2> _list)
    {
        Vector2 _mx = new Vector2(0, 0);
        for (int i = 1; i <= attackRange; i++)
        {
            _mx = new Vector2(mx.x, mx.y - i);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                _list.Add(_mx);
            }
        }

        for (int i = 1; i <= attackRange; i++)
        {
            _mx = new Vector2(mx.x, mx.y + i);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                _list.Add(_mx);
            }
        }

        for (int i = 1; i <= attackRange; i++)
        {
            _mx = new Vector2(mx.x - i, mx.y);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                _list.Add(_mx);
            }
        }

        for (int i = 1; i <= attackRange; i++)
        {
            _mx = new Vector2(mx.x + i, mx.y);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                _list.Add(_mx);
            }
        }
    }






    /// <summary>
    /// Fills attackMarkList with the target-side pawns that viewAttackRange reaches from mx with no
    /// direction. The skill fields are refreshed first, as in setAttackArea.
    /// </summary>
    public void setAttackRange(Vector2 mx, int nowSkill)
    {
        print("setAttackRange ---------------------");
        int _skillNumber = skillList[nowSkill];
                       
        _damageType = _skillData.GetDamageType(_skillNumber);        
        _range = _skillData.GetRange(_skillNumber);
        _rangeType = _skillData.GetAttackRange(_skillNumber);
        _rangeAreaType = _skillData.GetRangeAreaType(_skillNumber);
        attackRange = _range;
        string _cardType = _skillData.GetCardType(_skillNumber);
        targetCharacterType = 0;
        if (_damageType == "damage" || _damageType == "magic" || _damageType == "debuff")
            targetCharacterType = enemyCharacterType;
        else
            targetCharacterType = characterType;

        List<PawnController> _targetOpponentPawnList = new List<PawnController>();
        attackMarkList = new List<PawnController>();
        if (_cardType == "blowUp" && characterType == 2)
        {
            _targetOpponentPawnList = _gameManager.getPawnList();
        }
        else
        {
            _targetOpponentPawnList = _gameManager.getPawnListOpponent(targetCharacterType);
        }            
        List<Vector2> _pawnOfArea = new List<Vector2>();
        
        _pawnOfArea = viewAttackRange(mx, _targetOpponentPawnList, _damageType, null);
        
        for (int j = 0; j < _targetOpponentPawnList.Count; j++)
        {
            for (int i = 0; i < _pawnOfArea.Count; i++)
            {
                // A 2x pawn is tested on each of its mxList cells and again on pawnMx, and every
                // match calls attackMarkListAdd.
                if (_targetOpponentPawnList[j].is2x)
                {
                    for (int k = 0; k < _targetOpponentPawnList[j].mxList.Count; k++)
                    {
                        if (_targetOpponentPawnList[j].mxList[k] == _pawnOfArea[i])
                        {
                            attackMarkListAdd(_targetOpponentPawnList[j], targetCharacterType);
                        }
                    }
                }

                if (_targetOpponentPawnList[j].pawnMx == _pawnOfArea[i])
                {
                    attackMarkListAdd(_targetOpponentPawnList[j], targetCharacterType);
                }
            }
        }
    }

    /// <summary>
    /// Empties attackMarkList and hides the feedback UI on every pawn that getPawnList returns.
    /// </summary>
    public void reserAttackRange()
    {
        List<PawnController> allPlayerPawnList = new List<PawnController>();
        attackMarkList = new List<PawnController>();
        allPlayerPawnList = _gameManager.getPawnList();

        for (int i = 0; i < allPlayerPawnList.Count; i++)
        {
            allPlayerPawnList[i]._feedbackUI.disableFeedbackUI();
        }
    }

    /// <summary>
    /// Scans a plus shape reaching _range + 1 cells in each direction, so _range 1 looks two cells
    /// out. At each distance it checks up, left, right, then down. Only pawns whose characterType
    /// equals _targetType are taken, and this pawn is always appended last, whatever its type.
    /// </summary>
    public List<PawnController> GetBuffRangeList(Vector2 mx, List<PawnController> _pList, int _targetType, int _range)
    {
        int _maxRange = _range + 1;
        print("maxRange " + _maxRange);
        List<PawnController> _buffTargetPawnList = new List<PawnController>();
        for (int i = 1; i <= _maxRange; i++)
        {
            Vector2 _mx = new Vector2(mx.x, mx.y - i);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                for (int j = 0; j < _pList.Count; j++)
                {
                    if (_mx == _pList[j].pawnMx && _pList[j].characterType == _targetType)
                    {
                        _buffTargetPawnList.Add(_pList[j]);
                    }
                }
            }  
            
            _mx = new Vector2(mx.x - i, mx.y);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                for (int j = 0; j < _pList.Count; j++)
                {
                    if (_mx == _pList[j].pawnMx && _pList[j].characterType == _targetType)
                    {
                        _buffTargetPawnList.Add(_pList[j]);
                    }
                }
            }
            
            _mx = new Vector2(mx.x + i, mx.y);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                for (int j = 0; j < _pList.Count; j++)
                {
                    if (_mx == _pList[j].pawnMx && _pList[j].characterType == _targetType)
                    {
                        _buffTargetPawnList.Add(_pList[j]);
                    }
                }
            }
            
            _mx = new Vector2(mx.x, mx.y + i);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                for (int j = 0; j < _pList.Count; j++)
                {
                    if (_mx == _pList[j].pawnMx && _pList[j].characterType == _targetType)
                    {
                        _buffTargetPawnList.Add(_pList[j]);
                    }
                }
            }            
        }               

        _buffTargetPawnList.Add(this);
        return _buffTargetPawnList;
    }






    /// <summary>
    /// Uses the _areaRange and _damageType fields. Each pass i, from 1 to _areaRange + 1, checks
    /// the four cells i away in straight lines and the center cell; from i = 2 it also checks the
    /// four diagonal cells i - 1 away. _areaRange 2 therefore covers a 3x3 box plus the four cells
    /// two steps out.
    /// </summary>
    public List<PawnController> setAttackAreaRangeBox(Vector2 mx, List<PawnController> _pList)
    {
        int _maxRange = _areaRange + 2;
        print("maxRange " + _maxRange);
        List<PawnController> allAttackRangeList = new List<PawnController>();
        for (int i = 1; i < _maxRange; i++)
        {
            Vector2 _mx = new Vector2(mx.x, mx.y - i);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                for (int j = 0; j < _pList.Count; j++)
                {
                    if (_mx == _pList[j].pawnMx)
                    {
                        // A pawn counts when it is on enemyCharacterType, or on any side for
                        // "areaPawn" and "buff" damage types.
                        if (_pList[j].characterType == enemyCharacterType || _damageType == "areaPawn" || _damageType == "buff")
                        {
                            allAttackRangeList.Add(_pList[j]);
                        }
                    }
                }
            }

            _mx = new Vector2(mx.x - i, mx.y);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                for (int j = 0; j < _pList.Count; j++)
                {
                    if (_mx == _pList[j].pawnMx)
                    {
                        if (_pList[j].characterType == enemyCharacterType || _damageType == "areaPawn" || _damageType == "buff")
                        { 
                            allAttackRangeList.Add(_pList[j]);
                        }
                    }
                }
            }

            // The center takes only enemy pawns and is checked on every pass, so with _areaRange 2
            // an enemy there is added twice.
            _mx = new Vector2(mx.x, mx.y);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                for (int j = 0; j < _pList.Count; j++)
                {
                    if (_mx == _pList[j].pawnMx && _pList[j].characterType == enemyCharacterType)
                    {
                        if (_pList[j].characterType == enemyCharacterType || _damageType == "areaPawn" || _damageType == "buff")
                        {
                            allAttackRangeList.Add(_pList[j]);
                        }
                    }
                }
            }

            _mx = new Vector2(mx.x + i, mx.y);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                for (int j = 0; j < _pList.Count; j++)
                {
                    if (_mx == _pList[j].pawnMx)
                    {
                        if (_pList[j].characterType == enemyCharacterType || _damageType == "areaPawn" || _damageType == "buff")
                        {
                            allAttackRangeList.Add(_pList[j]);
                        }
                    }
                }
            }

            _mx = new Vector2(mx.x, mx.y + i);
            if (_MatrixTile.checkArrayRange(_mx))
            {
                for (int j = 0; j < _pList.Count; j++)
                {
                    if (_mx == _pList[j].pawnMx)
                    {
                        if (_pList[j].characterType == enemyCharacterType || _damageType == "areaPawn" || _damageType == "buff")
                        {
                            allAttackRangeList.Add(_pList[j]);
                        }
                    }
                }
            }

            if (i > 1)
            {
                int _num = i - 1;
                _mx = new Vector2(mx.x - _num, mx.y - _num);
                if (_MatrixTile.checkArrayRange(_mx))
                {
                    for (int j = 0; j < _pList.Count; j++)
                    {
                        if (_mx == _pList[j].pawnMx)
                        {
                            if (_pList[j].characterType == enemyCharacterType || _damageType == "areaPawn" || _damageType == "buff")
                            {
                                allAttackRangeList.Add(_pList[j]);
                            }
                        }
                    }
                }

                _mx = new Vector2(mx.x + _num, mx.y - _num);
                if (_MatrixTile.checkArrayRange(_mx))
                {
                    for (int j = 0; j < _pList.Count; j++)
                    {
                        if (_mx == _pList[j].pawnMx)
                        {
                            if (_pList[j].characterType == enemyCharacterType || _damageType == "areaPawn" || _damageType == "buff")
                            {
                                allAttackRangeList.Add(_pList[j]);
                            }
                        }
                    }
                }

                _mx = new Vector2(mx.x - _num, mx.y + _num);
                if (_MatrixTile.checkArrayRange(_mx))
                {
                    for (int j = 0; j < _pList.Count; j++)
                    {
                        if (_mx == _pList[j].pawnMx)
                        {
                            if (_pList[j].characterType == enemyCharacterType || _damageType == "areaPawn" || _damageType == "buff")
                            {
                                allAttackRangeList.Add(_pList[j]);
                            }
                        }
                    }
                }

                _mx = new Vector2(mx.x + _num, mx.y + _num);
                if (_MatrixTile.checkArrayRange(_mx))
                {
                    for (int j = 0; j < _pList.Count; j++)
                    {
                        if (_mx == _pList[j].pawnMx)
                        {
                            if (_pList[j].characterType == enemyCharacterType || _damageType == "areaPawn" || _damageType == "buff")
                            {
                                allAttackRangeList.Add(_pList[j]);
                            }
                        }
                    }
                }
            }
        }

        return allAttackRangeList;
    }
}
