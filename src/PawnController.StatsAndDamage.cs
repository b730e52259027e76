/*
 * Keeps a pawn's combat numbers and their on-screen display in step. setParameter loads stats from
 * the card data for one card number, sets AI score bonuses and move state, and startSet follows it
 * with a status redraw. Hits reach Damaged either directly or through preDamage, which stores the
 * arguments for preAttack to replay. Damaged takes off shield or master shield, updates Stamina,
 * master HP and the alive flag, then plays a shake and a delayed damage balloon. The attack total
 * is the same ten-term sum of ATK and nine bonus fields, used by getPower, setAttackPower and the
 * status display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public partial class PawnController : MonoBehaviour
{
    // --- [ Pawnに属する情報をUIで更新する ] ---	
    public void reloadStatusUI(bool isShake)
    {
        // The shake runs only when asked and when the shown stamina text differs from Stamina, so
        // a redraw with an unchanged value stays still; the target offset is 30 right and 50 up
        // from the current local position.
        if (isShake && _statusText1.text != Stamina.ToString())
        {
            var t = _statusText1.transform;
            var currentPosition = t.localPosition;
            currentPosition.y += 50;
            currentPosition.x += 30;

            // ステータス表示のシェイクアニメーション
            HOTween.Shake(
                t,
                0.5f,
                new TweenParms()
                    .Prop("localPosition", currentPosition)
                    .Delay(0)
                    .Ease(EaseType.Linear), 0.1f, 0.12f);
        }
        // Stacked pawns get ATK recomputed from Stamina on every redraw, before any of the display
        // logic below reads it.
        if (isStack) { ATK = getStackPower(); }

        _statusText1.text = Stamina.ToString();
        _statusText2.text = "";
        _statusText3.text = "";

        // Negative ATK is shown as its absolute value in green; with a positive attackBuff the
        // shown value is -(ATK - attackBuff), e.g. ATK -3 and buff 2 shows 5.
        if (ATK < 0) {
            _statusText4.text = (-ATK).ToString();
            if (attackBuff > 0) {
                _statusText4.text = (-(ATK - attackBuff)).ToString();
            }
            _statusText4.color = new Color(0f,1f,0f,1f);
        } else if (attackBuff > 0 || dontMoveBuff>0 || chainedBuff > 0 || extraAttackPower > 0 || fieldAttackPower > 0 || rageAttackPower > 0 || soulPower > 0 || flagPower != 0 || attackDebuff != 0)
        {
            // The shown power is floored at 1, e.g. ATK 2 with attackDebuff -4 sums to -2 and
            // displays 1.
            int power = ATK + attackBuff + dontMoveBuff + chainedBuff + attackDebuff + extraAttackPower + flagPower + fieldAttackPower + rageAttackPower + soulPower;
            if (power < 1) { power = 1; }

            // HP-attack pawns add the bonuses to Stamina and write the result, unfloored, into the
            // stamina text, leaving the power text untouched.
            if (isHPAttack)
            {
                power = Stamina + attackBuff + dontMoveBuff + chainedBuff + attackDebuff + extraAttackPower + flagPower + fieldAttackPower + rageAttackPower + soulPower;
                _statusText1.text = power.ToString();
            }
            else
            {
                int current = int.Parse(_statusText4.text); // not use currentPower
                _statusText4.text = power.ToString();
                _statusText4.color = new Color(0.8f, 0.1f, 0.0f, 1f);
            }
        }
        else
        {
            // Reached when ATK is zero or more, attackDebuff and flagPower are zero and every
            // other bonus is zero or less.
            if (attackDebuff < 0)
            {
                _statusText4.color = new Color(0f, 0.5f, 1f, 1f);
            }
            else
            {
                _statusText4.color = new Color(1f, 1f, 1f, 1f);
            }

            if (isHPAttack)
            {
                _statusText1.text = (Stamina + attackDebuff).ToString();
            }
            else
            {
                _statusText4.text = (ATK + attackDebuff).ToString();
            }
        }
        // This override changes state, not only text: all nine bonus fields are cleared and ATK is
        // forced to 2. It must come after the branches above, or their text and colour would
        // replace it.
        if (!isHPAttack && isPower2) {
            attackBuff = 0;
            dontMoveBuff = 0;
            chainedBuff  = 0;
            attackDebuff = 0;
            extraAttackPower = 0;
            fieldAttackPower = 0;
            rageAttackPower = 0;
            flagPower = 0;
            soulPower = 0;
            ATK = 2;

            _statusText4.color = new Color(0.8f, 0.0f, 0f, 1f);
            _statusText4.text = 2.ToString();
        }

        // Any redraw with no shield left removes the shield icons from the status UI.
        if (_shieldPower <= 0) {
            shieldBreak();
        }
    }
    public void useTurnNoAction() {
        endAttackTurn();
    }
    private void resetTargetPawn() {
        if (_targetPawn != null) {
            _targetPawn = null;
        }
    }
    public void setPawnMx(Vector2 mx) { pawnMx = mx;}

    /// <summary>
    /// Stats are loaded before the first redraw so the text shows card values; the first draw never
    /// shakes.
    /// </summary>
    public void startSet(int _num)
    {
        setParameter(_num);
        reloadStatusUI(false);
    }

    /// <summary>
    /// Raw ATK without bonuses; getPower gives the buffed total.
    /// </summary>
    public int getAttackPower()
    {
        return ATK;
    }

    public void getATK()
    {
        // Overwrites ATK from the card data, replacing any stack-derived value set by
        // reloadStatusUI.
        ATK = _cardData.GetPower(_myNumber);        // cardData から Power=ATK 値を取ってくる
    }

    public int getPower()
    {
        // Unlike the status display, this sum is not floored and can be negative.
        return ATK + attackBuff + dontMoveBuff + chainedBuff + attackDebuff + extraAttackPower + flagPower + fieldAttackPower + rageAttackPower + soulPower;
    }

    private void setParameter(int _num)
    {
        _myNumber = _num;
        HP = _cardData.GetHP(_num);

        _groupType = _cardData.GetGroupType(_num);
        // Leaders and master-group pawns of characterType 3 use the master HP; this must precede
        // the copies into StaminaMax, Stamina and maxHP below.
        if (characterType == 3)
        {
            if (isLeader || _groupType == "master") HP = _cardData.GetMasterHP(_num);
        }
        string _name = _cardData.GetTrueName(_num);
        // Only master-group pawns take the card's true name as GameObject name, which setLocater
        // later matches on.
        if (_groupType == "master") base.name = _name;

        Mana = _cardData.GetMana(_num);
        _attackSE = _cardData.GetAttackSE(_num);
        actionCountMax = _cardData.GetActionCount(_num); 
        // A fresh pawn starts with its full action count.
        actionCount = actionCountMax;
        StaminaMax = HP;
        Stamina = StaminaMax;
        _pawnType = _cardData.GetType(_num);
        deathAbility = _cardData.GetDeathAbility(_num);
        physicalShield = _cardData.GetPhysicalShield(_num);
        _deployTime = _cardData.GetDeployTime(_num);
        _shootType = _cardData.GetShootType(_num);
        _shootHeight = _cardData.GetShootHeight(_num);
        _shootSpeed = _cardData.GetShootSpeed(_num);
        _groupType = _cardData.GetGroupType(_num);
        _rollType = _cardData.GetRollType(_num);
        _actionDelay = _cardData.GetActionDelay(_num);
        _attackMoveRange = _cardData.GetAttackMoveRange(_num);
        is2x = _cardData.GetIs2x(_num);
        _buffType = _cardData.GetBuffType(_num);

        // AI score bonuses by role: the four fighting roles get distance 1 and attackable 2, with
        // risk 1 only for SHOOTER and MAGIC; MASTER gets -2, 1, 2 and masterPoint 30, which
        // setAttackPower adds to totalPower. Other roles keep their previous bonus values.
        masterPoint = 0;
        if (_rollType == "ATK" || _rollType == "TANK" || _rollType == "SHOOTER" || _rollType == "MAGIC")
        {
            classDistanceBonus = 1;     // ユニットのAI距離によるスコアボーナス
            classAttackableBonus = 2;   // 攻撃可能時のスコアボーナス
            if (_rollType == "SHOOTER" || _rollType == "MAGIC") {
                classRiskBonus = 1;     // 危険スコアへのボーナス値
            } else {
                classRiskBonus = 0;
            }
        } else if (_rollType == "MASTER") {
            classDistanceBonus = -2;
            classAttackableBonus = 1;
            classRiskBonus = 2;
            masterPoint = 30;           // masterにボーナスポイント
        }

        // A positive shieldPower adds the shield buff icon that shieldBreak and shieldReduce later
        // look up by name.
        if (shieldPower > 0){
            setShieldBuff();
        }
        // More than one stacked card marks the pawn as a stack, so reloadStatusUI derives ATK from
        // Stamina.
        if (_stackCount > 1) { print("=== isStack　=== "); isStack = true; }

        defaultPosition = transform.localPosition;      // 現在位置取得
        HIT = 100;
        maxHP = HP;
        moveRangeMax = _cardData.GetMove(_num);
        moveRange = moveRangeMax;
        attackRange = _cardData.GetRange(_num);
        skillList = new List<int>();

        // The skill list is rebuilt in card order, so attackReady's index picks the same skill as
        // the card data.
        int[] tempList = _cardData.GetSkillList(_num);
        for (int i = 0; i < tempList.Length; i++) {
            skillList.Add(tempList[i]);
        }

        _cardData.GetName(_num).ToUpper();

        // global value
        getATK();

        // 合体値がある場合は
        stackPower = _cardData.GetPower(_num);

        _skillData.GetCount();

        // A non-static pawn with deploy time left spends one unit of it and cannot move;
        // otherwise, on its own side's turn, it is woken, its attack count reset and its kill
        // count cleared.
        if (!isStatic) {
            if (_deployTime > 0) {
                _deployTime -= 1;
                moveFalse();
            } else {
                if (_gameManager._turnType == characterType) {
                    moveTrue();
                    isSleep = false;
                    attackCountReset();
                    isReflectable = true;
                    killCount = 0;
                }
            }
        }

        // The AI flag is copied from the AI component, whose action counters restart from zero
        // with this pawn's maximum.
        isAI = _AI.isAI;
        isisAI = isAI;
        if (isAI) {
            _AI.actionCount = 0;
            _AI.actionCountMax = actionCountMax;
        }
        if (characterType == 3 && !isMaster && !isStatic) { allyPawnAttackMap(2); }
        // Masters may move on their own turn and get defense point 5 under AI; other pawns not yet
        // woken get move range 0.
        if (_rollType == "MASTER") {
            if (_gameManager._turnType == characterType) { moveTrue(); }
            if (_AI.isAI) { masterDefensePoint = 5; }
        } else {
            if (!isWakeUp) {
                moveRange = 0;
            }
        }
        // In multi mode on turn 1 this restores full move range, overriding the zero set just
        // above, so the order matters.
        if (_gameManager.isMultiMode && _gameManager.turnCount == 1) { moveRange = moveRangeMax; }

        // 合体用のステータスバフメータを無効にする
        if (ATK <= 0) { _attackBuff.gameObject.SetActiveRecursively(false); }

        // Effect lookups by name are deferred by 0.2 seconds through setLocater.
        StartCoroutine(setLocater(0.2f));
    }

    /// <summary>
    /// Matches the GameObject's exact name to find effect locators among children; Hanzo's particle
    /// system is stopped here so it plays only when playFireEffect restarts it.
    /// </summary>
    private IEnumerator setLocater(float time)
    {
        yield return new WaitForSeconds(time);
        if (name == "Rifleman")
        {
            _effectLocater = gameObject.GetComponentInChildren<EffectLocater>();
            _weaponEffect = _effectLocater.gameObject.GetComponent<ParticleSystem>();
        }
        else if (name == "Kabuki" || name == "odorico")
        {
            _effectLocater = gameObject.GetComponentInChildren<EffectLocater>();
        }

        if (name == "Yoichi")
        {
            _effectLocater = gameObject.GetComponentInChildren<EffectLocater>();
        }
        else if (name == "Catapult")
        {
            _cannonBall = gameObject.GetComponentInChildren<EffectLocater>().gameObject;
        }
        else if (name == "HANZO" || name == "Hanzo" || name == "hanzo")
        {
            _effectLocater = gameObject.GetComponentInChildren<EffectLocater>();
            _weaponEffect = _effectLocater.gameObject.GetComponent<ParticleSystem>();
            _weaponEffect.Stop();
        }
    }

    private int getStackPower()
    {
        // Rounds Stamina up to a multiple of stackPower: Stamina 7 and stackPower 3 give
        // CeilToInt(2.33) = 3, so 9; Stamina 0 gives 0.
        int countV = Mathf.CeilToInt((float)Stamina / (float)stackPower);
        int valueV = stackPower * countV;
        print("========== getStackPower ==============");
        print(Mathf.CeilToInt(Stamina / stackPower));
        print(stackPower * countV);

        return valueV;
    }

    public void setDefaultPosition() {
        // The saved position has z fixed at -0.195; adjustTransform snaps the pawn back to it.
        defaultSetPosition = transform.localPosition;
        defaultSetPosition.z = -0.195f;
    }

    public void setWeaponCardList()
    {
    }

    public void onSelected(bool _selection)
    {
        if (_selection)
        {
            isSelected = true;
            // The marker is named "selectionMarker" so deselection can find it by name;
            // deselecting with no marker does nothing.
            _common.InstantObject(_resource.selectedPartyMarkerPrefab,
                                                        transform,
                                                        new Vector3(0,0,-200))
                                                        .name = "selectionMarker";
        }
        else
        {
            isSelected = false;
            Transform last = transform.Find("selectionMarker");
            if (last != null) {
                Destroy(last.gameObject);
            }
        }
    }
    public void preDamage(
                          int _damage,
                          Vector3 _knockBackPos,
                          string _damageType,
                          GameObject _gb
                          )
    {
        // The hit is only stored and isPreDamage raised; preAttack replays it into Damaged, which
        // clears the flag.
        attackerDamage = _damage;
        attack_knockBackPos = _knockBackPos;
        attackerDamageType = _damageType;
        attackerObject = _gb;
        isPreDamage = true;
    }
    public void preAttack() { Damaged(attackerDamage, attack_knockBackPos, attackerDamageType, attackerObject); }

    // ----- [ ダメージを受けた事の処理 ] -----
    public void Damaged(
                        int _damage,
                        Vector3 _knockBackPos,
                        string _damageType,
                        GameObject _gb
                        )
    {
        isPreDamage = false;
        print("Damaged "+ base.name);
        print("damageType " + _damageType);
        print("damage " + _damage.ToString());
        print("===========");

        // Revive pawns take 0; a "buff" with negative damage passes through as a heal. Otherwise
        // master shield is subtracted, but a personal shield absorbs the whole hit: shield 5, hit
        // 3 leaves shield 2 and DAM 0; shield 3, hit 5 breaks the shield and still leaves DAM 0.
        int DAM = 0;
        if (isRevive) {
            DAM = 0;
        }else if (_damageType == "buff" && _damage < 0) {
            DAM = _damage;
        }else{
            DAM = _damage - masterShieldPower;
            if (_shieldPower > 0) {   // 防御力カウント
                DAM = _damage - _shieldPower;
                _shieldPower = _shieldPower - _damage;
                _sound.playSE("shield");
                if (_shieldPower <= 0) {  // 防御力が0以下になったとき
                    _shieldPower = 0;
                    shieldBreak();
                    // TILE ANIMATION
                    _gameManager.HitRock(transform.position, 1);
                    DAM = 0;
                }else{
                    DAM = 0;
                    shieldReduce(_shieldPower);
                }
            }else {
                // Rock hit strength for unshielded hits: DAM up to 2 gives 1, 3 to 5 gives 2,
                // above 5 gives 3.
                int _num = 1;
                if (DAM >=3 && DAM <= 5) {
                    _num = 2;
                }else if (DAM > 5) {
                    _num = 3;
                }
                _gameManager.HitRock(transform.position, _num);
            }
            // The clamp keeps a master shield larger than the hit from turning it into a heal.
            if (DAM <= 0) {
                DAM = 0;
            }

            // Only damage to characterType 2 pawns is added to the game manager's total.
            if (characterType == 2) {
                _gameManager.GetTotalDamage(DAM);
            }
        }

        // 吸収魔方陣用
        if (_gb != null) { _gb.GetComponent<PawnController>().forLifeSteal = DAM; }

        // DAM / 2 is integer division before CeilToInt, so it rounds down: DAM 5 gives 2; the next
        // line lifts DAM 1 from 0 to 1.
        this.reflectDamage = Mathf.CeilToInt(DAM / 2);
        if (reflectDamage <= 0 && DAM > 0) { reflectDamage = 1; }

        // A negative DAM raises Stamina; nothing here caps it at StaminaMax.
        this.Stamina = this.Stamina - DAM;		// stamina はHP
        if (isMaster && characterType == 2) {
            _gameManager.MasterHP = Stamina;
            _gameManager.setMasterHP();
        }
        // Revive pawns never die here, since their DAM is always 0.
        if (Stamina <= 0 && !isRevive) {
            this.Stamina = 0;
            this.isAlive = false;
        }

        rageDamage = DAM;
        // Screen position for the damage number, 40 units above the pawn.
        Vector3 scorePos = _gameManager.PositionToWorldToScreen(transform.localPosition);
        scorePos = _gameManager.getPosition(scorePos);
        scorePos.y += 40f;
        float scaleV = 1;
        // The attacker's "pawn" child x scale picks the balloon direction in AfterDamage: -1 keeps
        // one side, any other value mirrors it.
        if (_gb != null) { scaleV = _gb.transform.Find("pawn").localScale.x; }
        StartCoroutine(AfterDamage(0.1f, DAM, scorePos, scaleV));

        // Knockback is zeroed for reflected attacks and for hits that dealt no damage.
        Vector3 _knockBackPosAll = new Vector3(0.03f, 0.03f, 0f) + _knockBackPos;
        if (_damageType == "reflectAttack") _knockBackPosAll = new Vector3(0f, 0f, 0f);
        if (DAM <= 0) { _knockBackPosAll = new Vector3(0f, 0f, 0f); }
        print("DAM == " + DAM.ToString());
        // Positive damage shakes the body and bounces it physically, calling endDamage when done;
        // a heal shakes in place with the same callback; zero damage plays nothing and does not
        // reach endDamage from here.
        if (DAM > 0) { 
            print("DAM == A");
                HOTween.Shake(
                _body,
                0.5f,
                new TweenParms()
                    .Prop("localPosition", _knockBackPosAll)
                    .Delay(0)
                    .Ease(EaseType.Linear)
                    .OnComplete(endDamage, _gb), 0.1f, 0.12f);
            AddPressureBound(-1000, -3000);
        } else if (DAM == 0) {
            print("DAM == B");
        } else if (DAM < 0) {   // like heal. bless only?
            print("DAM == C");
            generateSkillEffect("other");
            HOTween.Shake(
                _body,
                0.5f,
                new TweenParms()
                    .Prop("localPosition", new Vector3(0f, 0f, 0f))
                    .Delay(0)
                    .Ease(EaseType.Linear)
                    .OnComplete(endDamage, _gb), 0.1f, 0.12f);
        }
    }

    private IEnumerator AfterDamage(float time, int _DAM, Vector3 pos, float _scaleDirection)
    {
        yield return new WaitForSeconds(time);
        // Only positive damage shows a counter and balloon; the balloon is taken from the stock's
        // first child and reparented, so the stock must hold at least one.
        if (_DAM > 0)
        {
            pos.z = -1000;
            if (_gameManager.isMultiMode && characterType == 2) { // 相手側のだけ
                pos.y -= 100;
            }
            int _damageNum = _DAM;
            GameObject _damageCount = _common.InstantObject(_resource.damageCountPrefab, _InstantStage, pos);
            _damageCount.GetComponent<DamageCounter>().Damage(_damageNum);

            Transform _hitBalloon = _hitBalloonStock.GetChild(0);
            _hitBalloon.parent = _InstantStage;

            HitBalloon _hitComp = _hitBalloon.Find("balloon").GetComponent<HitBalloon>();
            _hitBalloon.localPosition = pos;

            // Balloon and counter use 0.8 of the SmartResize threshold, or _resizeScale when
            // screenRatio is under 0.5.
            float _balloonScale = _hitBalloon.GetComponent<SmartResize>().GetThreshold() * 0.8f;
            _damageCount.transform.localScale = new Vector3(_balloonScale, _balloonScale, 1);
            if (screenRatio < 0.5f) { 

                _balloonScale = _resizeScale;
                _damageCount.transform.localScale = new Vector3(_balloonScale, _balloonScale, 1);
            } // 画面比で変えてみた

            if (_scaleDirection == -1f) { _hitBalloon.localScale = new Vector3(_balloonScale, _balloonScale, 1); } 
            else { _hitBalloon.localScale = new Vector3(-_balloonScale, _balloonScale, 1); }

            // For the opposing side in multi mode the balloon is flipped vertically and the
            // counter flipped by the game manager, matching the 100-unit drop above.
            if (_gameManager.isMultiMode && characterType == 2) {
                print("xxxxxxxxxxx FLIP xxxxxxxxxxxx");
                _hitBalloon.localScale = new Vector3(_hitBalloon.localScale.x, -_hitBalloon.localScale.y, 1);
                _gameManager.transformflipSelf(_damageCount.transform);
            }
            // The balloon component is handed the stock transform as its parent.
            _hitComp.SetParent(_hitBalloonStock);
            _hitBalloon.Find("balloon").GetComponent<Animation>().Play("hitBalloon");
        }
    }

    public void breakPawn()
    {
        // The pawn is stopped, killed and its effect map cleared before its GameObject is
        // destroyed.
        generateSkillEffect("other");
        moveFalse();
        endBreak();
        AddPressureBound(-1000, -3000);
    }

    private void endBreak() {
        killSelf();
        _gameManager.destroyPawnEffectMap(base.transform.position);	// 死亡時のEffect MAPを消す
        Destroy(this.gameObject);				// 消滅
    }

    private void AddPressureBound(int boundRange1, int boundRange2)
    {
        Rigidbody _rb = this.gameObject.GetComponent<Rigidbody>();
        // Pushes along z by a random amount from the given range and tilts each axis by a few
        // random degrees.
        Vector3 _boundForce = new Vector3(0, 0, UnityEngine.Random.Range(boundRange1, boundRange2));
        this.transform.eulerAngles = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-6, 6));
        _rb.AddForce(_boundForce);
    }
    public void holdRigidbody()	// 一時停止
    {
        Rigidbody _rb = this.gameObject.GetComponent<Rigidbody>();
        _rb.useGravity = false;
        // Kinematic with no gravity holds the pawn still until releaseRigidbody undoes both.
        _rb.isKinematic = true;	// RIGIDBODY固定
    }
    public void releaseRigidbody()	// 再び状態を戻す
    {
        Rigidbody _rb = this.gameObject.GetComponent<Rigidbody>();
        _rb.useGravity = true;
        _rb.isKinematic = false;
        // Only pawns that can still move have the tilt of their _pawn child reset.
        if (moveRange > 0)
        {
            _pawn.transform.eulerAngles = new Vector3(0f, 0f, 0f);    // ちょっとあおりをなくす(この値だけ初期化する)
        }
    }

    private void adjustTransform()
    {
        print("--- adjustTransform ---");
        // Running tweens are killed first so a shake cannot pull the pawn off the restored
        // position.
        HOTween.Kill(_body);
        HOTween.Kill(transform);

        this.GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, 0f);
        this.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        this.transform.eulerAngles = new Vector3(0f, 0f, 0f);

        print("defaultSetPosition >> " + defaultSetPosition);
        this.transform.localPosition = defaultSetPosition;
    }
    public void shieldBreak()
    {
        // Every icon named "shieldBuff" under the "buff" node is removed; Destroy is deferred to
        // the frame's end, so childCount stays stable during the loop.
        Transform buff = _statusUI.transform.Find("buff");
        if (buff != null)
        {
            for (int i = 0; i < buff.childCount; i++)
            {
                Transform _t = buff.GetChild(i);
                if (_t.name == "shieldBuff")
                {
                    shieldBreakImmidiately(_t, buff);
                }
            }
        }
    }
    private void shieldBreakImmidiately(Transform _t, Transform _st)
    {
        // The break effect is spawned at the icon's local position under the same parent before
        // the icon goes.
        _common.InstantObject(_resource.shieldBreakPrefab, _st, _t.localPosition);
        Destroy(_t.gameObject);
    }
    private IEnumerator shieldAfterBreak(float time, Transform _t, Transform _st)
    {
        // Same as shieldBreakImmidiately, but after a delay.
        yield return new WaitForSeconds(time);
        _common.InstantObject(_resource.shieldBreakPrefab, _st, _t.localPosition);
        Destroy(_t.gameObject);
    }
    public void shieldReduce(int _num)
    {
        Transform buff = _statusUI.transform.Find("buff");
        for (int i = 0; i < buff.childCount; i++)
        {
            Transform _t = buff.GetChild(i);
            if (_t.name == "shieldBuff")
            {
                // The icon label shows the remaining shield, then buffUpDown animates it.
                _t.Find("text").GetComponent<UILabel>().text = "" + _num;
                buffUpDown(_t);
            }
        }
    }
    public void Missed(Vector3 _knockBackPos)
    {
        Vector3 _shakeOffset = new Vector3(0f, 0f, 0f);
        // Knockback swaps axes and scales by -4, and is added to _piece permanently; the body
        // shake then calls deadCheck.
        Vector3 _knockBackPosAll = new Vector3(_knockBackPos.y * -4f, _knockBackPos.x * -4f, 0f);
        Vector3 _pos = transform.localPosition;
        _pos.y += 80;
        _pos.z = -200;
        // The "Miss" counter appears 80 units above the pawn.
        GameObject _miss = _common.InstantObject(_resource.damageCountPrefab, _InstantStage, _pos);
        _miss.GetComponent<DamageCounter>().Miss();

        Vector3 _newPosition = _piece.localPosition + _knockBackPosAll;
        _piece.localPosition = _newPosition;
        HOTween.Shake(
            _body,
            0.5f,
            new TweenParms()
                .Prop("localPosition", _shakeOffset)
                .Delay(0)
                .Ease(EaseType.Linear)
                .OnComplete(deadCheck, this.gameObject), 0.1f, 0.12f);
    }

    public void deleteAllFeedback()
    {
        List<PawnController> aList = new List<PawnController>();
        aList = _gameManager.getPawnList();

        // Disables the feedback UI on every pawn in the game manager's list.
        for (int i = 0; i < aList.Count; i++)
        {
            aList[i]._feedbackUI.disableFeedbackUI();
        }
    }
    public void deathAttack()
    {
        print("deathAttack !!");
        string _damageTypeD = _skillData.GetDamageType(deathAbility);
        print("Death Ability ===== " + _damageTypeD);
        // Damage and magic death abilities attack directly; any other type sets attack range 2
        // around pawnMx and fires the awake skill.
        if (_damageTypeD == "damage" || _damageTypeD == "magic")
        {
            attackTo(deathAbility);
        }
        else
        {
            setAttackRange(pawnMx, 2);
            activateAwakeSkill(2, false);
        }
    }

    public void deleteMoveRange() {  _MatrixTile.allTileDefault(); }

    public void attackReady(int _skillNum) {
        // The game state is set to busy; _skillNum indexes skillList, not the skill table.
        _gameManager._gameState = "busy";
        int _skillNumD = skillList[_skillNum];
        string _damageTypeD = _skillData.GetDamageType(_skillNumD);
        string _cardTypeD = _skillData.GetCardType(_skillNumD);
        print("<<<<<<<<<<< attackReady >>>>>>>>>>>>> " + base.name + "    cardType " + _cardTypeD);
        // Attack card types go to attackTo, with attackGain setting isGain first; any other type
        // is used as a skill on _targetPawn alone.
        if (_cardTypeD == "attack" || _cardTypeD == "lazer" || _cardTypeD == "attackAndSkill" || _cardTypeD == "attackHeal") {
            attackTo(_skillNumD);
        }else if (_cardTypeD == "attackGain") {
            isGain = true;
            attackTo(_skillNumD);
        }else if (_cardTypeD == "attackReActive") {
            attackTo(_skillNumD);
        }else{
            attackMarkList = new List<PawnController>();
            attackMarkList.Add(_targetPawn);
            activateAwakeSkill(0, true);
            attackDefault();
            moveFalse();
        }
    }

    IEnumerator playFireEffect(float time)
    {
        yield return new WaitForSeconds(time);
        _weaponEffect.Stop();
        _weaponEffect.Play();
        print("playFireEffect -----------");
    }

	public void auraActive()
	{
		// Both reflect flags are raised together.
		isReflectable = true;
		isReflectDamage = true;
	}
	public void auraDeActive()
	{
	}

    public void setAttackPower()
    {
        int rangeM = 1;
        // A cross area triples the sum: a sum of 4 gives 12, and a MASTER's totalPower adds 30 to
        // give 42.
        if (_rangeAreaType == "cross") { rangeM = 3; }
        attackPower = Mathf.FloorToInt(rangeM * (ATK + attackBuff + dontMoveBuff + chainedBuff + attackDebuff + extraAttackPower + flagPower + fieldAttackPower + rageAttackPower + soulPower));
        totalPower = attackPower + masterPoint;
    }
}
