/*
 * Carries out a pawn's skill effects, along with the status icons and tweens that go with them.
 * activateAwakeSkill is the hub: it looks up the card behind a skill slot and runs its type string
 * through a long series of separate checks. Each check acts on the pawn itself, on each marked
 * pawn in attackMarkList (ally or enemy by characterType), or on lists fetched from the game
 * manager. chainLightning, chainPower and chainPower2 walk the board through checkMxAround,
 * recursing into orthogonal neighbours. Buff counters and flags live on the pawn and are shown
 * through reloadStatusUI and icons stacked under the status UI's "buff" child. Draws, steals and
 * chain damage run through HOTween callbacks and coroutines, so they land after the calling method
 * has returned.
 */
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public partial class PawnController : MonoBehaviour
{
    /// <summary>
    /// Moves _t linearly to _targetPos over _shootSpeed seconds. Over the same time, its child
    /// "ball" eases to its parent's local origin. When the main tween finishes, attackEnd receives
    /// the pawn list, the default and knock-back positions, and _t.
    /// </summary>
    void shoot2(Transform _t, Vector3 _targetPos, List<PawnController> pList, Vector3 _defaultPos, Vector3 knockBackPos)
    {
        float time = _shootSpeed;
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", _targetPos);
        parms.Ease(EaseType.Linear);
        parms.OnComplete(attackEnd, pList, _defaultPos, knockBackPos, _t);

        Holoville.HOTween.HOTween.To(_t, time, parms);
        Transform ball = _t.Find("ball");
        Vector3 ball_localScale_def=new Vector3(0, 0, -0);
        TweenParms ball_parms = new TweenParms();
        ball_parms.Prop("localPosition", ball_localScale_def);
        ball_parms.Ease(EaseType.EaseInQuad);

        Holoville.HOTween.HOTween.To(ball, time, ball_parms);
    }

    void shootEnd(TweenEvent data)
    {
    }
    void myBackAngle(TweenEvent data)
    {
        // parms[0] must hold the Vector3 rotation that was applied earlier. Negating it gives the
        // turn that undoes it: a (0, 0, 15) tilt is answered by a -15 turn on z.
        Vector3 _angles = ((Vector3)data.parms[0]);
        _angles = -_angles;
        // The true argument makes the eulerAngles tween relative, so the pawn turns back by
        // _angles from wherever it is. The turn waits 0.6 s and lasts 0.2 s.
        Holoville.HOTween.HOTween.To(transform, 0.2F, new TweenParms().Prop("eulerAngles", _angles, true).Delay(0.6f).Ease(EaseType.EaseInBack).OnComplete(backAngleEnd));
    }
    void backAngleEnd()
    {
        // Sets the rotation to exactly zero after the relative turn-back, whatever angle the tween
        // left behind.
        transform.eulerAngles = new Vector3(0, 0, 0);
    }
    public void checkFlagPower()
    {
        // flagPower is only reassigned when the game manager's value differs, but the status UI is
        // refreshed on every call.
        if (flagPower != _gameManager.checkFlagPower(characterType))
        {
            flagPower = _gameManager.checkFlagPower(characterType);
        }
        reloadStatusUI(false);
    }
    public void soulPowerGain()
    {
        // Each call adds one point, which feeds the _skillPower total in activateAwakeSkill.
        soulPower++;
        generateSkillEffect("attack");
        reloadStatusUI(false);
    }

    public void activateAwakeSkill(int _skill, bool isAttack)
    {
        // _skill indexes skillList and must be in range. The card number it yields drives every
        // lookup below.
        int _cardNum = skillList[_skill];
        string _SkillType = _skillData.GetCardType(_cardNum);
        // passiveSkillType keeps the card's type on the pawn after this call returns.
        passiveSkillType = _skillData.GetCardType(_cardNum);
        string _name = _skillData.GetName(_cardNum);
        int _skillPower = (_skillData.GetMinPower(_cardNum) + attackBuff + dontMoveBuff);




        // _skillPower is the card's minimum power plus the pawn's current modifiers. Example: min
        // 2, attackBuff 1, dontMoveBuff 1, attackDebuff -1, the rest 0 gives 3. Only the
        // chainDamage and chainFlame branches read it; the other branches use GetMinPower
        // directly.
        _skillPower = (_skillData.GetMinPower(_cardNum) + attackBuff + dontMoveBuff + attackDebuff + extraAttackPower + flagPower + soulPower);


        print("== activateAwakeSkill == " + _name);
        // The checks are independent ifs, so one type can fire several blocks. "stanBuff" stuns
        // marked enemies in the loop and then raises the caster's own attackBuff;
        // "attackUpAndDraw2" buffs allies and then draws.
        if (_SkillType == "permanentAttackBuff")
        {
            // Stores the card's minimum power as flagPowerEffective, then has the game manager
            // recheck flag power for the pawns it lists.
            flagPowerEffective = _skillData.GetMinPower(_cardNum);
            List<PawnController> _pList = _gameManager.getPawnListOpponent(characterType);
            _gameManager.checkFlagPowerAll(_pList);
            generateSkillEffect("attack");
        }
        if (_SkillType == "soulAbsorb")
        {
            print("~~~~~soulAbsorb~~~~");
            isSoulAbsorb = true;
            generateSkillEffect("attack");
        }
        if (_SkillType == "explosion")
        {
            isExplosion = true;
            generateSkillEffect("attack");
        }
        if (_SkillType == "summonSkeleton")
        {
            isSummonSkeleton = true;
            summonSkeleton();
        }

        // Per-target effects need at least one marked pawn. With an empty attackMarkList they are
        // skipped, while the self effects after the loop still run.
        if (attackMarkList.Count > 0)
        {
            // The attack variants call attackTo once, before the loop. isGain and isReActive are
            // set before attackTo runs.
            if (_SkillType == "attack")
            {
                attackTo(_cardNum);
            }
            else if (_SkillType == "attackGain")
            {
                isGain = true;
                attackTo(_cardNum);
            }
            else if (_SkillType == "attackReActive")
            {
                isReActive = true;
                attackTo(_cardNum);
            }


            // A marked pawn counts as an ally when its characterType equals the caster's, and as
            // an enemy otherwise. The caster itself may be in the list.
            for (int i = 0; i < attackMarkList.Count; i++)
            {
                if (attackMarkList[i].characterType == characterType)
                {
                    if (_SkillType == "shieldAndHeal")
                    {
                        // For shieldAndHeal, the caster gets a one-point shield. Every other ally
                        // gets the card's minimum power through Damaged with the "buff" kind, with
                        // the caster as source.
                        if (gameObject == attackMarkList[i].gameObject)
                        {
                            _sound2.playSE("shield");
                            attackMarkList[i].physicalShield = 1;
                            attackMarkList[i].reloadStatusUI(false);
                            attackMarkList[i].setShieldBuff();
                            generateSkillEffect("shield");
                        }
                        else
                        {
                            attackMarkList[i].Damaged(_skillData.GetMinPower(_cardNum), new Vector3(0, 0, 0), "buff", gameObject);
                        }
                    }

                    if (_SkillType == "attackBuff" || _SkillType == "wakeAndAttackUp" || _SkillType == "attackUpAndDraw2")
                    {
                        // attackBuffPower is overwritten with the same value for each ally, while
                        // each ally's attackBuff accumulates. The caster's effect plays once per
                        // ally.
                        attackBuffPower = _skillData.GetMinPower(_cardNum);

                        attackMarkList[i].attackBuff += _skillData.GetMinPower(_cardNum);

                        attackMarkList[i].reloadStatusUI(false);

                        generateSkillEffect("attack");
                        attackMarkList[i].attackBuffUI();
                    }
                    if (_SkillType == "attackEachBuff")
                    {
                        isEachBuff = true;

                    }
                    if (_SkillType == "shieldBuff" || _SkillType == "wakeAndShieldUp")
                    {
                        _sound2.playSE("shield");
                        // The shield is assigned, not added, so an ally's existing physicalShield
                        // is replaced by the card's minimum power.
                        attackMarkList[i].physicalShield = _skillData.GetMinPower(_cardNum);
                        attackMarkList[i].reloadStatusUI(false);
                        attackMarkList[i].setShieldBuff();
                        generateSkillEffect("shield");
                    }
                    if (_SkillType == "shieldAttackBuff")
                    {
                        _sound2.playSE("shield");
                        attackBuffPower = _skillData.GetMinPower(_cardNum);
                        // shieldAttackBuff adds the card's power to attack and sets the shield to
                        // exactly 1.
                        attackMarkList[i].attackBuff += _skillData.GetMinPower(_cardNum);
                        attackMarkList[i].physicalShield = 1;
                        attackMarkList[i].reloadStatusUI(false);
                        attackMarkList[i].setShieldBuff();
                        attackMarkList[i].attackBuffUI();
                        generateSkillEffect("shield");
                    }

                    if (_SkillType == "wakeUp")
                    {
                        attackMarkList[i].beWakeUp(true);
                    }
                    if (_SkillType == "quick" || _SkillType == "quickSacrifice")
                    {
                        attackMarkList[i].quick();
                    }
                    if (_SkillType == "wakeUpOther")
                    {
                        attackMarkList[i].beWakeUp(true);
                    }
                    if (_SkillType == "clear")
                    {
                        attackMarkList[i].clearDebuff();
                    }

                    if (_SkillType == "areaHeal")
                    {
                        if (gameObject != attackMarkList[i].gameObject)
                        {
                            attackMarkList[i].Damaged(_skillData.GetMinPower(_cardNum), new Vector3(0, 0, 0), "buff", gameObject);
                        }
                    }
                }
                else//敵
                {
                    if (_SkillType == "attackDown")
                    {
                        // The debuff is only applied while the target's total attack stays above
                        // 1, so attackDown never drives it below 1.
                        if (attackMarkList[i].ATK + attackMarkList[i].attackBuff + attackMarkList[i].dontMoveBuff + attackMarkList[i].chainedBuff + attackMarkList[i].attackDebuff + attackMarkList[i].extraAttackPower + attackMarkList[i].soulPower > 1)
                        {
                            attackMarkList[i].attackDebuff--;
                        }
                        // The UI refresh and the attackDown call run even when the debuff was held
                        // back by the floor check.
                        attackMarkList[i].reloadStatusUI(false);
                        attackMarkList[i].attackDown();
                    }
                    if (_SkillType == "clear")
                    {
                        attackMarkList[i].clearBuff();
                    }
                    if (_SkillType == "stan")
                    {
                        // Each stun variant first recomputes the caster's own shieldPower, then
                        // tests the target. "stan" and "stanBuff" skip "arms" pieces and call
                        // stan(true). "stanAttack" only stuns "pawn" and "undead" pieces and calls
                        // stan(false).
                        shieldPower = physicalShield + fieldShieldPower;
                        if (attackMarkList[i]._pawnType != "arms" & attackMarkList[i]._shieldPower <= 0)
                        {
                            attackMarkList[i].stan(true);
                        }
                    }
                    else if (_SkillType == "atract")
                    {
                        attackMarkList[i].atract();
                    }
                    else if (_SkillType == "stanAttack")
                    {
                        shieldPower = physicalShield + fieldShieldPower;
                        if ((attackMarkList[i]._pawnType == "pawn" || attackMarkList[i]._pawnType == "undead") && attackMarkList[i].shieldPower <= 0)
                        {
                            attackMarkList[i].stan(false);
                        }
                        // attackTo runs inside the loop, once per marked enemy, whether or not
                        // that enemy was stunned.
                        attackTo(_cardNum);
                    }
                    else if (_SkillType == "stanBuff")
                    {
                        shieldPower = physicalShield + fieldShieldPower;
                        if (attackMarkList[i]._pawnType != "arms" && attackMarkList[i].shieldPower <= 0)
                        {
                            attackMarkList[i].stan(true);
                        }
                    }
                    if (_SkillType == "poison")
                    {
                        print(" POISON ");
                        _sound2.playSE("poison");
                        attackMarkList[i].poison();
                    }
                    if (_SkillType == "charm")
                    {
                        print(" CHARM ");
                        if (attackMarkList[i]._pawnType != "arms")
                        {
                            attackMarkList[i].charm();
                            // For an AI caster acting as an attack, each charmed target starts its
                            // own attackEndPawnWithAI coroutine with a one-second wait.
                            if (isAI & isAttack)
                            {
                                StartCoroutine(attackEndPawnWithAI(1f));
                            }
                        }
                    }
                    if (_SkillType == "chainDamage")
                    {
                        // The chain starts at the marked enemy with the full _skillPower and no
                        // delay; chainLightning lowers it by one per hop.
                        attackMarkList[i].chainLightning(characterType, _skillPower, 0f, "lightning", gameObject);
                    }
                    if (_SkillType == "chainFlame")
                    {
                        // The caster's attack animation restarts once per marked enemy.
                        anim.Play("attack");
                        print(" CHAIN FLAME ");
                        attackMarkList[i].chainLightning(characterType, _skillPower, 0f, "flame", gameObject);

                        if (isAI & isAttack)
                        {
                            StartCoroutine(attackEndPawnWithAI(1f));
                        }
                    }
                }

            }
        }

        if (_SkillType == "wakeAndAttackUp" || _SkillType == "wakeAndShieldUp")
        {
            // The caster wakes itself after the loop. The ally buff was already applied by the
            // matching loop branch.
            beWakeUp(false);
        }

        if (_SkillType == "damageAll")
        {
            print("damageAll!!");
            // damageAll uses the card's minimum power, not the _skillPower total.
            damageAll(_skillData.GetMinPower(_cardNum));
        }
        if (_SkillType == "blowUp")
        {
            print(" BLOW UP =====>>>>>>>> ");
            attackTo(_cardNum);
        }

        if (_SkillType == "manaGenerate")
        {
            print(" MANA GENERATE ");
            manaGenerate();
        }

        if (_SkillType == "quickSacrifice")
        {
            quickSacrifice();
        }
        // These two skills are matched on the card's name rather than its type.
        if (_name == "forcePower")
        {
            forceBuff();
        }
        if (_name == "forceTerror")
        {
            forceBuff();
        }

        if (_SkillType == "attackHeal")
        {
            isLifeSteal = true;
        }

        if (_SkillType == "chainPower")
        {
            chainBuff();
        }
        if (_SkillType == "fieldLinkPower")
        {
            fieldLinkBuff("attack");
        }
        if (_SkillType == "fieldLinkShield")
        {
            fieldLinkBuff("shield");
        }


        if (_SkillType == "masterShield")
        {
            print("---- masterShieldBuff ----");
            masterShieldBuff();
        }
        if (_SkillType == "killAttackBuff")
        {
            killAttackBuff();
        }
        if (_SkillType == "damagedAttackBuff")
        {
            damagedAttackBuff();
        }


        if (_SkillType == "reflectDamage")
        {
            print("========== reflectDamageBuff ===========");
            reflectDamageBuff();
        }
        if (_SkillType == "reflectPoison")
        {
            print("========== reflectPoison ===========");
            reflectPoisonBuff();
        }

        if (_SkillType == "revive")
        {
            // Revive sets the alive and revive flags and clears debuff icons and attackDebuff
            // through clearDebuff.
            isAlive = true;
            isRevive = true;
            clearDebuff();
            reloadStatusUI(false);
        }
        if (_SkillType == "stanBuff")
        {
            attackBuff += _skillData.GetMinPower(_cardNum);
            reloadStatusUI(false);
            generateSkillEffect("attack");
        }
        if (_SkillType == "wakeSteal")
        {
            beWakeUp(true);
            // Both steal types take one card after a 0.5 s wait.
            StartCoroutine(WaitAndcardSteal(0.5f, 1));
        }
        if (_SkillType == "cardSteal")
        {
            StartCoroutine(WaitAndcardSteal(0.5f, 1));
        }
        if (_SkillType == "manaSteal")
        {
            print(" MANA STEAL ");
            // The game manager receives the caster and the card's minimum power as the amount.
            _gameManager.manaSteal(gameObject, _skillData.GetMinPower(_cardNum));
            generateSkillEffect("other");
        }

        // The draw variants rewrite _SkillType to "drawCard", so the single draw block below
        // serves them all. Counts: "drawCard" draws 2, "wakeUpAndDraw" draws 1, and
        // "attackUpAndDraw2" and "wakeUpAndDraw2" draw 2.
        int drawNum = 0;
        if (_SkillType == "drawCard")
        {
            drawNum = 2;
        }
        if (_SkillType == "wakeUpAndDraw")
        {
            beWakeUp(true);
            _SkillType = "drawCard";
            drawNum = 1;
        }
        if (_SkillType == "attackUpAndDraw2")
        {
            _SkillType = "drawCard";
            drawNum = 2;
        }

        if (_SkillType == "wakeUpAndDraw2")
        {
            beWakeUp(true);
            _SkillType = "drawCard";
            drawNum = 2;
        }


        if (_SkillType == "drawCard")
        {
            //カードドロー
            print(" DRAW CARD ");
            generateSkillEffect("drawCard");
            // Side 2 draws through _cardManager, gated on deck count; any other side draws into
            // _cardContainer2's CardSlot, gated on stock. Both skip at 5 or more. The count is
            // read now and the cards land 0.4 s later, so 4 in hand with drawNum 2 ends at 6.
            if (characterType == 2)
            {
                if (_cardManager.GetDeckCount() < 5) { StartCoroutine(WaitAndDrawSkill2(0.4f, drawNum)); }
            }
            else
            {
                CardSlot _cardSlotScript = _gameManager._cardContainer2.GetComponent<CardSlot>();
                if (_cardSlotScript.checkCardStock() < 5) { StartCoroutine(WaitAndDrawSkill(0.4f, _cardSlotScript, drawNum)); }
                _cardSlotScript.checkCardStock();
            }
        }

    }
    public void playDiorama()
    {
        anim.Play("Diorama");
    }
    IEnumerator WaitAndDrawSkill(float time, CardSlot _cardSlotScript, int drawNum)
    {
        // The false passed to cardDraw matches the side-2 path; steals pass true instead.
        yield return new WaitForSeconds(time);
        _cardSlotScript.cardDraw(drawNum, 0, false);
    }
    IEnumerator WaitAndDrawSkill2(float time, int drawNum)
    {
        yield return new WaitForSeconds(time);
        _cardManager.DrawCard(drawNum, 0, false);
    }
    IEnumerator WaitAndcardSteal(float time, int _num)
    {
        yield return new WaitForSeconds(time);
        cardSteal(_num);
    }
    public void attackBuffUI()
    {
        // The _attackBuff icon rises 20 units and doubles its x/y scale over 0.2 s. From 0.7 s it
        // returns over 0.1 s. The rest position (39, -20, 0) and scale 1 are fixed here, so the
        // icon must sit there in the layout.
        float _s = 2f;
        Vector3 _scales = new Vector3(_s, _s, 1f);
        Vector3 _scaleDef = new Vector3(1, 1, 1);
        Vector3 _posDef = new Vector3(39, -20, 0);
        Vector3 _posTemp = new Vector3(_posDef.x, _posDef.y + 20, _posDef.z);
        Vector3 _posTemp2 = new Vector3(_posDef.x, _posDef.y, _posDef.z);
        Holoville.HOTween.HOTween.To(_attackBuff, 0.2F, new TweenParms().Prop("localPosition", _posTemp).Delay(0).Ease(EaseType.EaseOutSine));
        Holoville.HOTween.HOTween.To(_attackBuff, 0.1F, new TweenParms().Prop("localPosition", _posTemp2).Delay(0.7f).Ease(EaseType.EaseInSine));

        Holoville.HOTween.HOTween.To(_attackBuff, 0.2F, new TweenParms().Prop("localScale", _scales).Delay(0).Ease(EaseType.EaseOutBack));
        Holoville.HOTween.HOTween.To(_attackBuff, 0.1F, new TweenParms().Prop("localScale", _scaleDef).Delay(0.7f).Ease(EaseType.EaseInBack));
    }

    void damageAll(int _damage)
    {
        // Every pawn the game manager returns for enemyCharacterType takes the same damage, with
        // this pawn as source.
        List<PawnController> _pList = _gameManager.getPawnListOpponent(enemyCharacterType);
        for (int i = 0; i < _pList.Count; i++)
        {
            _pList[i].Damaged(_damage, new Vector3(0, 0, 0), "damage", gameObject);
        }
    }
    void areaAttackSE()
    {
        _sound.playSE(_attackSE);
        _sound2.playSE("hitKatana");
    }
    public void cardSteal(int _num)
    {
        CardSlot _cardSlotScript;
        _cardSlotScript = _gameManager._cardContainer.GetComponent<CardSlot>();
        // Side 2 steals through _cardManager. Other sides draw into _cardContainer's CardSlot, a
        // different container from the skill draws' _cardContainer2. Both pass true as the third
        // argument.
        if (characterType == 2)
        {
            _cardManager.DrawCard(_num,0,true);
        }
        else { _cardSlotScript.cardDraw(_num, 0, true); }
    }
    public void chargePower()
    {
        // dontMoveBuff only grows while below 1, so repeated charges hold it at 1. The UI and
        // effect update only when it rises.
        if (dontMoveBuff < 1)
        {
            dontMoveBuff++;
            reloadStatusUI(false);
            generateSkillEffect("attack");
        }
    }
    public void clearBuff()
    {
        print("clearBuff");
        // Besides the buffs, this also zeroes attackDebuff, but it removes only "shieldBuff"
        // icons.
        isPower2 = false;
        physicalShield = 0;
        attackBuff = 0;
        rageAttackPower = 0;
        dontMoveBuff = 0;
        extraAttackPower = 0;
        soulPower = 0;
        attackDebuff = 0;
        Transform _buffContainer = _statusUI.transform.Find("buff");
        // Unity defers Destroy until the end of the frame, so childCount and the child indices
        // stay stable while this loop runs.
        for (int i = 0; i < _buffContainer.childCount; i++)
        {
            Transform ch = _buffContainer.GetChild(i);
            if (ch.name == "shieldBuff")
            {
                Destroy(ch.gameObject);
            }
        }
        reloadStatusUI(false);
        generateSkillEffect("lightning");
    }
    public void clearDebuff()
    {
        print("clearDebuff");
        Transform _buffContainer = _statusUI.transform.Find("buff");
        for (int i = 0; i < _buffContainer.childCount; i++)
        {
            Transform ch = _buffContainer.GetChild(i);
            // attackDebuff is zeroed only when one of these two icons is found.
            if (ch.name == "posionDebuff" || ch.name == "attackDown")
            {
                attackDebuff = 0;
                Destroy(ch.gameObject);
            }
        }
        reloadStatusUI(false);
    }

    public void checkLinkField()
    {
        // Gives +1 field power to each pawn, other than this one, that getPawnListInRange2 returns
        // for pawnMx, range 1 and this side. Repeated calls keep adding.
        List<PawnController> _list = _gameManager.getPawnListInRange2(pawnMx, 1, characterType);
        for (int i = 0; i < _list.Count; i++)
        {
            // _linkTypeName is set by fieldLinkBuff. Any other value adds nothing.
            if (_list[i].gameObject != gameObject && _linkTypeName == "linkAttack")
            {
                print(name + " ==to==> " + _list[i].name);
                _list[i].addFieldPower("attack", 1);
            }
            if (_list[i].gameObject != gameObject && _linkTypeName == "linkShield")
            {
                _list[i].addFieldPower("shield", 1);
            }
        }
    }

    public void addFieldPower(string linkType, int _value)
    {
        if (linkType == "attack")
        {
            // The effect plays only while beforeFieldAttackPower is 0 or less. The counter rises
            // by one on every call.
            if (beforeFieldAttackPower <= 0)
            {
                generateSkillEffect("attack");
            }
            fieldAttackPower++;
            reloadStatusUI(false);
        }
        if (linkType == "shield")
        {
            if (beforeFieldShieldPower <= 0)
            {
                generateSkillEffect("shield");
            }
            fieldShieldPower++;
            // The shield path refreshes through setShieldBuff rather than reloadStatusUI.
            setShieldBuff();
            print("set shield " + name);
        }

    }

    //連鎖
    public void chainLightning(int attackerType, int _d, float _delay, string _effectType, GameObject _original)
    {
        float _defDelay = 0f;
        List<PawnController> _list = _gameManager.getPawnListWithoutChained(attackerType);
        // isChained is set to 2 before any neighbour is visited, marking this piece as reached.
        isChained = 2;
        if (_list.Count > 0 && isChained != 1)
        {
            List<Vector2> _MxArr = checkMxAround(pawnMx);

            Vector3 _localScale = _body.transform.localScale;
            print(" CHAIN LIGHTNING === " + pawnMx);
            // A zero-length tween to the current scale acts as a timer, so lightning fires with
            // the damage after _delay + _defDelay.
            HOTween.To(_body, 0f, new TweenParms().Prop("localScale", _localScale).Delay(_delay + _defDelay).OnComplete(lightning, _d, _effectType, _original));
            _defDelay = 0.15f;

            // Damage drops by one per hop but never below 1. Starting at 3: this piece 3,
            // neighbours 2, then 1 for every later hop. Each hop also adds 0.15 s of delay.
            int _dec = _d - 1;
            if (_dec < 1)
            {
                _dec = 1;
            }
            for (int j = 0; j < _MxArr.Count; j++)
            {
                for (int i = 0; i < _list.Count; i++)
                {
                    // The _pawnType test reads this piece's own type, so an "arms" piece takes the
                    // hit but spreads nothing.
                    if (_MxArr[j] == _list[i].pawnMx && _pawnType != "arms")
                    {
                        _list[i].chainLightning(attackerType, _dec, _delay + _defDelay, _effectType, _original);
                    }
                }
            }
        }
        else
        {
            print(" event close === " + pawnMx);
        }
    }
    void fieldLinkBuff(string _type)
    {
        print("linkBuff");
        // Clearing first leaves _linkTypeName empty when _type is neither "attack" nor "shield".
        _linkTypeName = "";
        if (_type == "attack")
        {
            _linkTypeName = "linkAttack";
        }
        if (_type == "shield")
        {
            _linkTypeName = "linkShield";
        }
        Transform _spriteTemp = _statusUI.transform.Find("buff/" + _linkTypeName);
        haveLinkField = true;
        // An existing icon is reused. Otherwise a new one is stacked 28 units above the last: with
        // 2 icons present it goes at y = -14 + 56 = 42.
        if (_spriteTemp != null)
        {
            _spriteTemp.gameObject.name = _linkTypeName;
        }
        else
        {
            Transform _buffContainer = _statusUI.transform.Find("buff");
            int _bnum = _buffContainer.childCount;
            var _temp = _common.InstantObject(_resource.debuffIconPrefab, _buffContainer, new Vector3(0, -14 + _bnum * 28, 0));

            UISprite _buffUpIconTemp = _temp.transform.Find("sprite").GetComponent<UISprite>();
            _buffUpIconTemp.spriteName = _linkTypeName;
            _temp.gameObject.name = _linkTypeName;
            _buffUpIconTemp.MakePixelPerfect();
        }
    }


    void chainBuff()
    {
        print("chainBuff");
        Transform _spriteTemp = _statusUI.transform.Find("buff/chainBuff");
        haveChainPower = true;
        if (_spriteTemp != null)
        {
            _spriteTemp.gameObject.name = "chainBuff";
        }
        else
        {
            Transform _buffContainer = _statusUI.transform.Find("buff");
            int _bnum = _buffContainer.childCount;
            var _temp = _common.InstantObject(_resource.debuffIconPrefab, _buffContainer, new Vector3(0, -14 + _bnum * 28, 0));

            UISprite _buffUpIconTemp = _temp.transform.Find("sprite").GetComponent<UISprite>();
            _buffUpIconTemp.spriteName = "chainIcon";
            _temp.gameObject.name = "chainBuff";
        }
        generateSkillEffect("attack");
        chainAllyCheck();
    }
    /// <summary>
    /// Flood-fills same-side, living pawns through orthogonal neighbours in the shared _matrxixList
    /// and returns the group size. The list is mutated for the caller too.
    /// </summary>
    public int chainPower2(List<int> _matrxixList)
    {
        int _chainNum = 0;
        // The managers are re-fetched by name on every call, including each recursive one.
        _MatrixTile = GameObject.Find("TileManager").GetComponent<RockTileMatrix>();
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        List<Vector2> _MxArr = checkMxAround(pawnMx);
        int _emptyTile = 0;
        for (int j = 0; j < _MxArr.Count; j++)
        {
            // matrixToArray's result is one higher than the list index.
            int _tempNum = _MatrixTile.matrixToArray(_MxArr[j]) - 1;
            // A 9 marks a tile not looked at yet. A tile becomes 2 for a living same-side pawn,
            // then recursion continues from that pawn; otherwise it becomes 0.
            if (_matrxixList[_tempNum] == 9)
            {
                PawnController _pScript = _gameManager.characterSearch(_MxArr[j]);
                if (_pScript != null)
                {
                    if (_pScript.characterType == characterType && _pScript.isAlive)
                    {
                        _matrxixList[_tempNum] = 2;
                        _pScript.chainPower2(_matrxixList);
                    }
                    else
                    {
                        _matrxixList[_tempNum] = 0;
                    }
                }
                else
                {
                    _matrxixList[_tempNum] = 0;
                }
            }
            else
            {
                _emptyTile++;
            }
        }
        // Counts every 2 in the whole list. For two adjacent allies A and B, calling on A marks B,
        // B marks A, and the result is 2. A pawn with no allied neighbour gets 0, since it never
        // marks its own tile.
        for (int i = 0; i < _matrxixList.Count; i++)
        {
            if (_matrxixList[i] == 2)
            {
                _chainNum++;
            }
            _MatrixTile.arrayToMatrix(i);
        }
        return _chainNum;
    }

    /// <summary>
    /// Spreads to neighbours found in _pawnList, passing _d and _effectType on unchanged and adding
    /// 0.05 s of delay per hop. Nothing else happens to the pieces reached.
    /// </summary>
    public void chainPower(int _d, float _delay, string _effectType, GameObject _original, List<GameObject> _pawnList)//パワー連鎖
    {
        float _defDelay = 0f;
        // A piece the chain has already reached (isChained 2) passes it on no further.
        if (_pawnList.Count > 0 && isChained != 2)
        {
            isChained = 2;
            List<Vector2> _MxArr = checkMxAround(pawnMx);

            if (_original != gameObject)
            {
                print(" CHAIN POWER ORIGINAL === " + name);
            }
            _defDelay = 0.05f;

            int _dec = _d;
            for (int j = 0; j < _MxArr.Count; j++)
            {
                for (int i = 0; i < _pawnList.Count; i++)
                {
                    PawnController _pScript = _pawnList[i].GetComponent<PawnController>();
                    if (_MxArr[j] == _pScript.pawnMx)
                    {
                        _pScript.chainPower(_dec, _delay + _defDelay, _effectType, _original, _pawnList);
                    }
                }
            }
        }
        else
        {
            print(" event close === " + pawnMx);
        }
    }

    public void chainedPowerFromNum(int _num)
    {
        // Negative input clamps to 0, so -1 gives 0. The UI and effect update only when the value
        // changes.
        int _Before = chainedBuff;
        chainedBuff = _num;
        if (chainedBuff < 0) { chainedBuff = 0; }
        if (_Before != chainedBuff)
        {
            reloadStatusUI(false);
            generateSkillEffect("attack");
        }
    }
    public void chainedPowerToOriginal(TweenEvent data)
    {
        // Tween callback: parms must hold an int, a string and a GameObject carrying a
        // PawnController. Each call adds one to that pawn's chainedBuff.
        int _d = (int)data.parms[0];
        string _effectType = (string)data.parms[1];
        GameObject _original = (data.parms[2] as GameObject);
        PawnController _originalPawn = _original.GetComponent<PawnController>();
        _originalPawn.chainedBuff = _originalPawn.chainedBuff + 1;
        _originalPawn.reloadStatusUI(false);
    }

    public void lightning(TweenEvent data)
    {
        int _d = (int)data.parms[0];
        // A damage value of 0 or less ends the hop without effect or damage.
        if (_d > 0)
        {
            string _effectType = (string)data.parms[1];
            GameObject _original = (data.parms[2] as GameObject);
            generateSkillEffect("flame");
            // The damage lands 0.5 s after the "flame" effect, with _original as its source.
            StartCoroutine(flameDamage(0.5f, _original, _d));
        }
    }
    IEnumerator flameDamage(float _time, GameObject _original, int _damage)
    {
        yield return new WaitForSeconds(_time);
        Damaged(_damage, new Vector3(0, 0, 0), "damage", _original);
    }


    /// <summary>
    /// Returns the in-range orthogonal neighbours in the order y-1, x-1, x+1, y+1. A corner tile
    /// yields 2 entries and an inner tile 4. The chain methods recurse in this order.
    /// </summary>
    public List<Vector2> checkMxAround(Vector2 mx)
    {
        List<Vector2> _MxArr = new List<Vector2>();
        Vector2 _tempMx = new Vector2();
        int _d = 1;

        _tempMx = new Vector2(mx.x, mx.y - _d);
        if (_MatrixTile.checkArrayRange(_tempMx))
        {
            _MxArr.Add(_tempMx);
        }
        _tempMx = new Vector2(mx.x - _d, mx.y);
        if (_MatrixTile.checkArrayRange(_tempMx))
        {
            _MxArr.Add(_tempMx);
        }
        _tempMx = new Vector2(mx.x + _d, mx.y);
        if (_MatrixTile.checkArrayRange(_tempMx))
        {
            _MxArr.Add(_tempMx);
        }
        _tempMx = new Vector2(mx.x, mx.y + _d);
        if (_MatrixTile.checkArrayRange(_tempMx))
        {
            _MxArr.Add(_tempMx);
        }
        return _MxArr;
    }


    public void manaGenerate()
    {
        Transform _debuffTemp2 = _statusUI.transform.Find("buff/manaGenerate");
        // Same icon pattern as the other buffs: reuse the named icon if present, otherwise stack a
        // new one, here from manaGenerateIconPrefab.
        if (_debuffTemp2 != null)
        {
            _debuffTemp2.gameObject.name = "manaGenerate";
        }
        else
        {
            Transform _buffContainer = _statusUI.transform.Find("buff");
            int _bnum = _buffContainer.childCount;
            var _temp = _common.InstantObject(_resource.manaGenerateIconPrefab, _buffContainer, new Vector3(0, -14 + _bnum * 28, 0));

            UISprite _debuffIconTemp = _temp.transform.Find("sprite").GetComponent<UISprite>();
            _debuffIconTemp.spriteName = "manaGenerate";
            _temp.gameObject.name = "manaGenerate";
        }
        generateSkillEffect("other");
    }
    public void eachPowerUp()
    {
    }

    public void forceBuff()
    {
        // The forceBuff icon is found or stacked as in manaGenerate, and the attack effect then
        // plays.
        Transform _debuffTemp2 = _statusUI.transform.Find("buff/forceBuff");
        if (_debuffTemp2 != null)
        {
            _debuffTemp2.gameObject.name = "forceBuff";
        }
        else
        {
            Transform _buffContainer = _statusUI.transform.Find("buff");
            int _bnum = _buffContainer.childCount;
            var _temp = _common.InstantObject(_resource.debuffIconPrefab, _buffContainer, new Vector3(0, -14 + _bnum * 28, 0));

            UISprite _debuffIconTemp = _temp.transform.Find("sprite").GetComponent<UISprite>();
            _debuffIconTemp.spriteName = "forceIcon";
            _temp.gameObject.name = "forceBuff";
        }
        generateSkillEffect("attack");
    }

    void extraAttackBuff()
    {
        extraAttackPower++;
        reloadStatusUI(false);
    }
    void doubleAttackBuff()
    {
        // Each call adds two to extraAttackPower and plays the attack effect, unlike
        // extraAttackBuff, which adds one silently.
        extraAttackPower += 2;
        reloadStatusUI(false);
        generateSkillEffect("attack");
    }

    void rageAttackBuff()
    {
        // No counter changes here; this only refreshes the UI and plays the effect.
        reloadStatusUI(false);
        generateSkillEffect("attack");
    }
    void damagedBuff()
    {
        int _temp = maxHP - Stamina;
        _temp = rageDamage;
        _temp = 2;
        // extraAttackPower grows by 2 on each call.
        extraAttackPower += _temp;
        reloadStatusUI(false);
        generateSkillEffect("attack");
    }

    public void killAttackBuff()
    {
        // The killAttackBuff icon is found or stacked, then isKillAttack is set.
        Transform _debuffTemp = _statusUI.transform.Find("buff/killAttackBuff");
        if (_debuffTemp != null)
        {
            _debuffTemp.gameObject.name = "killAttackBuff";
        }
        else
        {
            Transform _buffContainer = _statusUI.transform.Find("buff");
            int _bnum = _buffContainer.childCount;
            var _temp = _common.InstantObject(_resource.debuffIconPrefab, _buffContainer, new Vector3(0, -14 + _bnum * 28, 0));

            UISprite _debuffIconTemp = _temp.transform.Find("sprite").GetComponent<UISprite>();
            _debuffIconTemp.spriteName = "killUpIcon";
            _temp.gameObject.name = "killAttackBuff";
        }
        isKillAttack = true;
        generateSkillEffect("attack");
    }

    public void damagedAttackBuff()
    {
        Transform _debuffTemp = _statusUI.transform.Find("buff/damagedAttackBuff");
        if (_debuffTemp != null)
        {
            _debuffTemp.gameObject.name = "damagedAttackBuff";
        }
        else
        {
            Transform _buffContainer = _statusUI.transform.Find("buff");
            int _bnum = _buffContainer.childCount;
            // The new icon starts from -16 rather than the -14 used by the other buff icons.
            var _temp = _common.InstantObject(_resource.debuffIconPrefab, _buffContainer, new Vector3(0, -16 + _bnum * 28, 0));

            UISprite _debuffIconTemp = _temp.transform.Find("sprite").GetComponent<UISprite>();
            _debuffIconTemp.spriteName = "damagedUpIcon";
            _temp.gameObject.name = "damagedAttackBuff";
        }
        isDamagedAttack = true;
        generateSkillEffect("attack");
    }

    public void reflectPoisonBuff()
    {
        // Only sets the flag; no icon or effect is shown.
        isReflectPoison = true;
    }
    public void reflectDamageBuff()
    {
        Transform _debuffTemp = _statusUI.transform.Find("buff/reflectDamageBuff");
        if (_debuffTemp != null)
        {
            _debuffTemp.gameObject.name = ("reflectDamageBuff");
        }
        else
        {
            Transform _buffContainer = _statusUI.transform.Find("buff");
            int _bnum = _buffContainer.childCount;
            var _temp = _common.InstantObject(_resource.debuffIconPrefab, _buffContainer, new Vector3(0, -14 + _bnum * 28, 0));

            UISprite _debuffIconTemp = _temp.transform.Find("sprite").GetComponent<UISprite>();
            _debuffIconTemp.spriteName = "reflectShield";
            _temp.gameObject.name = ("reflectDamageBuff");
        }
        // Both reflect flags are set together with the reflectShield icon.
        isReflectable = true;
        isReflectDamage = true;
        generateSkillEffect("shield");
    }


}
