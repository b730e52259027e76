/*
 * Works out which grid cells a pawn can move to or attack, runs the AI's move-then-attack turn,
 * finishes damage and death, and handles tap, drag and drop for the pawn. On a tap, OnTap clears
 * the pawn's own grid cell and fills moveRangeList through viewMoveRange and checkMoveMXaround. On
 * release, TapUp snaps the pawn to a cell from that list, writes its characterType back into the
 * grid and updates pawnMx. The AI path picks a cell from the same moveRangeList, tweens there,
 * then taps the strongest marked target or hands control back to _AI. After a hit, endDamage leads
 * to deadCheck, which either strikes back or ends in Dead and Death, which returns the object to
 * the pool.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public partial class PawnController : MonoBehaviour
{

	/// <summary>
	/// Walks up to _areaRange cells along each scanned axis and gathers every enemy pawn found,
	/// without stopping at occupied cells. "LEFT"/"RIGHT" scan only the vertical axis, "UP"/"DOWN"
	/// only the horizontal one, "none" scans both, and any other string returns an empty list.
	/// </summary>
	private List<PawnController> setAttackAreaRange(Vector2 mx, List<PawnController> _pList, string _direction){
		Vector2 targetMx = new Vector2(0, 0);
		List<PawnController> overlist = new List<PawnController>();
		print("_pList " + _pList.Count);
		print("mx " + mx);
		print("_areaRange " + _areaRange);

		if(_direction == "none" || _direction == "LEFT" || _direction == "RIGHT"){
			for(int i=1; i<=_areaRange; i++){
				targetMx = new Vector2(mx.x, mx.y - i);
				if(_MatrixTile.checkArrayRange(targetMx)){
					for(int j=0; j < _pList.Count; j++){
						// Cells off the board were already skipped; here a pawn counts only if its
						// single anchor cell matches and it belongs to the enemy side.
						if(targetMx == _pList[j].pawnMx && _pList[j].characterType == enemyCharacterType){
							overlist.Add(_pList[j]);
						}
					}
				}
			}
		}

		if(_direction == "none" || _direction == "LEFT" || _direction == "RIGHT"){
			for(int i=1; i<=_areaRange; i++){
				targetMx = new Vector2(mx.x, mx.y + i);
				if(_MatrixTile.checkArrayRange(targetMx)){
					for(int j=0; j < _pList.Count; j++){
						if(targetMx == _pList[j].pawnMx && _pList[j].characterType == enemyCharacterType){
							overlist.Add(_pList[j]);
						}
					}
				}
			}
		}

		if(_direction == "none" || _direction == "UP" || _direction == "DOWN"){
			for(int i=1; i<=_areaRange; i++){
				targetMx = new Vector2(mx.x + i, mx.y);
				if(_MatrixTile.checkArrayRange(targetMx)){
					for(int j=0; j < _pList.Count; j++){
						if(targetMx == _pList[j].pawnMx && _pList[j].characterType == enemyCharacterType){
							overlist.Add(_pList[j]);
						}
					}
				}
			}
		}
		
		if(_direction == "none" || _direction == "UP" || _direction == "DOWN"){
			for(int i=1; i<=_areaRange; i++){
				targetMx = new Vector2(mx.x - i, mx.y);
				if(_MatrixTile.checkArrayRange(targetMx)){
					for(int j=0; j < _pList.Count; j++){
						if(targetMx == _pList[j].pawnMx && _pList[j].characterType == enemyCharacterType){
							overlist.Add(_pList[j]);
						}
					}
				}
			}
		}
		return overlist;
	}

	private float attackJumpHeight = -0.07f;
	/// <summary>
	/// Appends mx to attackRangeList, the same list passed in, once for each pawn standing on it;
	/// for 2x pawns every cell of their mxList counts. targetType is not read here.
	/// </summary>
	private List<Vector2> attackRangeDirection(int _number, Vector2 mx, List<PawnController> _pList, List<Vector2> attackRangeList, int targetType){
		bool isTypeCheck = true;
		bool isLoop = true;
		// For "arch" range the first step of each line (_number 1, the adjacent cell) is never
		// added, so arch attacks only reach cells two or more steps away.
		if(_rangeType == "arch" && _number == 1){
			isTypeCheck = false;
		}
		if(isTypeCheck){
			for(int j=0; j<_pList.Count; j++){
				if(_pList[j].is2x == true){
					for (int i2 = 0; i2 < _pList[j].mxList.Count; i2++)
					{
						if(mx == _pList[j].mxList[i2]){
							attackRangeList.Add(mx);
							// For "single" the first match clears isLoop and breaks; in the 2x
							// branch this leaves only that pawn's cell loop, in the other branch
							// it leaves the pawn loop.
							if(_rangeType == "single" & isLoop){
								isLoop = false;
								break;
							}
						}
					}
				}else{
					if(mx == _pList[j].pawnMx){
						attackRangeList.Add(mx);
						if(_rangeType == "single" & isLoop){
							isLoop = false;
							break;
						}
					}
				}
			}
		}


		return attackRangeList;
	}
	/// <summary>
	/// Returns the cells within attackRange in a straight line that hold a pawn; _direc null means
	/// all four directions. For a 2x pawn a second parallel line is scanned one column or row over,
	/// so the whole two-by-two footprint is covered.
	/// </summary>
	public List<Vector2> viewAttackRange(Vector2 mx, List<PawnController> _pList, string damegeType, string _direc){
		Vector2 lineMx = new Vector2(0, 0);
		Vector2 lineMx2 = new Vector2(0, 0);
		List<Vector2> attackRangeList = new List<Vector2>();


		// damage, magic and debuff aim at the enemy side, anything else at this pawn's own side;
		// the value is passed down as targetType.
		int type = 0;
		if(damegeType == "damage" || damegeType == "magic" || damegeType == "debuff"){
			type = enemyCharacterType;
		}else{
			type = characterType;
		}
		//up
		bool fInit = true;
		if(_direc == null || _direc == "UP"){
			for(int i=1; i<=attackRange; i++){
				lineMx = new Vector2(mx.x, mx.y - i);
				lineMx2 = new Vector2(mx.x - 1, mx.y - i);

				if(_MatrixTile.checkArrayRange(lineMx) & fInit){
					attackRangeList = attackRangeDirection(i, lineMx, _pList, attackRangeList, type);
				}


				if(_MatrixTile.checkArrayRange(lineMx2) & fInit & is2x){
					attackRangeList = attackRangeDirection(i, lineMx2, _pList, attackRangeList, type);
				}
			}
		}


		//down
		fInit = true;
		if(_direc == null || _direc == "DOWN"){
			for(int i=1; i<=attackRange; i++){
				lineMx = new Vector2(mx.x, mx.y + i);
				
				// A 2x pawn spans rows y and y+1, so downward lines start one row lower; with mx
				// (3,3) and i = 1 both lines check row 5, at x 3 and x 2.
				if(is2x){
					lineMx = new Vector2(mx.x, mx.y + 1 + i);
				}
				lineMx2 = new Vector2(mx.x - 1, mx.y + 1 + i);

				if(_MatrixTile.checkArrayRange(lineMx) & fInit){
					attackRangeList = attackRangeDirection(i, lineMx, _pList, attackRangeList, type);

				}
				if(_MatrixTile.checkArrayRange(lineMx2) & fInit & is2x){
					attackRangeList = attackRangeDirection(i, lineMx2, _pList, attackRangeList, type);

				}
			}
		}


		//right
		fInit = true;
		if(_direc == null || _direc == "RIGHT"){
			for(int i=1; i<=attackRange; i++){
				lineMx = new Vector2(mx.x + i, mx.y);
				lineMx2 = new Vector2(mx.x + i, mx.y + 1);

				if(_MatrixTile.checkArrayRange(lineMx) & fInit){
					attackRangeList = attackRangeDirection(i, lineMx, _pList, attackRangeList, type);

				}
				if(_MatrixTile.checkArrayRange(lineMx2) & fInit & is2x){
					attackRangeList = attackRangeDirection(i, lineMx2, _pList, attackRangeList, type);

				}
			}
		}
		//left
		fInit = true;
		if(_direc == null || _direc == "LEFT"){
			for(int i=1; i<=attackRange; i++){
				lineMx = new Vector2(mx.x - i, mx.y);
				
				// Likewise a 2x pawn spans columns x-1 and x, so leftward lines start one column
				// further left: mx (3,3), i = 1 checks (1,3) and (1,4).
				if(is2x){
					lineMx = new Vector2(mx.x - 1 - i, mx.y);
				}
				lineMx2 = new Vector2(mx.x - 1 - i, mx.y + 1);

				if(_MatrixTile.checkArrayRange(lineMx) & fInit){
					attackRangeList = attackRangeDirection(i, lineMx, _pList, attackRangeList, type);

				}
				if(_MatrixTile.checkArrayRange(lineMx2) & fInit & is2x){
					attackRangeList = attackRangeDirection(i, lineMx2, _pList, attackRangeList, type);

				}
			}
		}

		print("=============================");
		return attackRangeList;
	}

	/// <summary>
	/// True only when mx is on the board, its grid value is 0, and it is not already in moveList;
	/// an empty moveList with a free cell gives true.
	/// </summary>
	public bool checkMoveMX(Vector2 mx, List<Vector2> moveList){
		bool moveAble = false;
		print("checkMoveMX -- " + mx + " ------------");
		if(_MatrixTile.checkArrayRange(mx)){
			print("_MatrixTile.matrixToArrayContain(mx) >> " + _MatrixTile.matrixToArrayContain(mx));
			if(_MatrixTile.matrixToArrayContain(mx) == 0){
				moveAble = true;
				for(int i=0; i<moveList.Count;i++){
					if(moveList[i] == mx){
						moveAble = false;
						break;
					}else{
						moveAble = true;
					}
				}
			}
		}
		return moveAble;
	}

	

	/// <summary>
	/// Builds moveRangeList by walking up to moveRange steps in each of four directions from mx,
	/// then highlights the result. A 2x pawn keeps the footprint list prepared by viewMoveRange and
	/// walks no directions.
	/// </summary>
	public void checkMoveMXaround(Vector2 mx, bool isView){
		
		Vector2 targetMX = new Vector2(0, 0);
		Vector2 targetMX2 = new Vector2(0, 0);

		if(!is2x) moveRangeList = new List<Vector2>();
		 	int arrayType = _MatrixTile.checkMoveAvaiable4(mx);

			// The starting cell is always kept when it is the pawn's own cell, even though
			// checkMoveAvaiable4 may not report it as free.
			if(mx == pawnMx){
				moveRangeList.Add(mx);
			}else if(arrayType == 0){
				moveRangeList.Add(mx);
			}


			// Each direction has its own flag: -1 stops it, 0 adds the cell, an enemy stops it,
			// and any other value is passed over without adding. With moveRange 2 and an ally
			// directly above, the empty cell two above is still added.
			if(moveRange > 0 && !_gameManager.isGameOver){

					bool isUp = true;
					bool isDown = true;
					bool isLeft = true;
					bool isRight = true;


					for(int i=1; i<= moveRange; i++){


								if(!is2x){
									//up
									targetMX = new Vector2(mx.x, mx.y - i);
									int cellType = _MatrixTile.checkMoveAvaiable4(targetMX);
									if(isUp){
										if(cellType == -1){
											isUp = false;
										}else if(cellType == 0){
											moveRangeList.Add(targetMX);
										}else if(cellType != characterType && cellType == enemyCharacterType){
											isUp = false;
										}
									}
								}


								if(!is2x){
									//left
									targetMX = new Vector2(mx.x - i, mx.y);
									int cellType = _MatrixTile.checkMoveAvaiable4(targetMX);
									if(isLeft){
										if(cellType == -1){
											isLeft = false;
										}else if(cellType == 0){
											moveRangeList.Add(targetMX);
										}else if(cellType != characterType && cellType == enemyCharacterType){
											isLeft = false;
										}
									}
								}

								if(!is2x){
									//right
									targetMX = new Vector2(mx.x + i, mx.y);
									int cellType = _MatrixTile.checkMoveAvaiable4(targetMX);
									if(isRight){
										if(cellType == -1){
											isRight = false;
										}else if(cellType == 0){
											moveRangeList.Add(targetMX);
										}else if(cellType != characterType && cellType == enemyCharacterType){
											isRight = false;
										}
									}

								}
								if(!is2x){
									//down
									targetMX = new Vector2(mx.x, mx.y + i);
									int cellType = _MatrixTile.checkMoveAvaiable4(targetMX);
									if(isDown){
										if(cellType == -1){

											isDown = false;
										}else if(cellType == 0){
											moveRangeList.Add(targetMX);
										}else if(cellType != characterType && cellType == enemyCharacterType){
											isDown = false;
										}

									}
								}




					}
			}
			// The loop index doubles as the highlight order passed to setHighlight.
			if(!_gameManager.isGameOver){
				for(int i=0; i < moveRangeList.Count; i++){
					if(isView && moveRange > 0){
						_MatrixTile.setHighlight(moveRangeList[i], i);
					}
				}
			}

	}

	public void defenseMapCheck(){
	}

	/// <summary>
	/// AI only: builds the attack and distance maps, scores the cells already in moveRangeList,
	/// taps this pawn's own screen position through the game manager, then moves or goes straight
	/// to the attack search.
	/// </summary>
	public void checkEvalutionMap(){
		if(isAI){
			PawnController _pawn = this.gameObject.GetComponent<PawnController>();
			allyPawnAttackMap(targetCharacterType);
			viewAttackMap();
			_evaluationMap.writeDistanceMap(distanceMapList, _pawn);
			Vector2 targetMx = _evaluationMap.getHighestScore(moveRangeList);
			Vector2 screenPos = (Vector2)_common.PositionToWorldToScreen(this.transform.localPosition);
			_gameManager.tapPosition(screenPos);
			if(_AI.moveCount > 0){
				StartCoroutine(movePawnWithAI(0.5f, targetMx));
				// Choosing to stay put ends further moves once no actions remain; a real move uses
				// up one move.
				if(targetMx == _pawn.pawnMx){
					if(_AI.actionCount <= 0){
						_AI.moveCount = 0;
					}
				}else{
					_AI.moveCount--;
				}
			}else{
				autoMoveEndsearchAttack(screenPos);
			}
		}
	}

	/// <summary>
	/// Acts only while the game is in "standby" and not over; with moveRange 0 or less the tween
	/// targets the current position, so the pawn stays where it is.
	/// </summary>
	private IEnumerator movePawnWithAI(float time, Vector2 MX){
		print(" - - - - - - - - movePawnWithAI - - - - - - - - ");
		if(_gameManager._gameState == "standby" && !_gameManager.isGameOver){
			Vector2 pos = (Vector2)_MatrixTile.MatrixToPosition(MX);
			yield return new WaitForSeconds(time);
			Vector3 movePos = new Vector3(pos.x, pos.y, -0.1f);
			if(moveRange <= 0){
				movePos = this.transform.localPosition;
			}
			// SpeedBased makes HOTween read 1.7 as units per second rather than a duration; the
			// board position is handed to autoMoveEnd as parms[0].
			HOTween.To(this.transform, 1.7f, new TweenParms().Prop("localPosition", movePos).SpeedBased().Delay(0f).Ease(EaseType.EaseInOutSine).OnComplete(autoMoveEnd, pos));
			print(name + "    ======= MX " + MX + "    pos " + pos);
		}
	}

	/// <summary>
	/// The state is checked again because it may have changed during the tween.
	/// </summary>
	private void autoMoveEnd(TweenEvent data){
		print("--- autoMoveEnd ---");
		Vector2 pos = (Vector2)data.parms[0];
		if(_gameManager._gameState == "standby" && !_gameManager.isGameOver){
			autoMoveEndsearchAttack(pos);
		}
	}

	/// <summary>
	/// Uses up one AI action and, if any living target-side pawn carries a target mark, taps the
	/// one with the highest totalPower after 0.3 s; otherwise hands the remaining action count back
	/// to _AI.
	/// </summary>
	private void autoMoveEndsearchAttack(Vector2 pos){
		_gameManager.releasePosition(pos);
		_AI.actionCount--;
		List<PawnController> childList = searchAttackMarker();
		print("^^^^^^^^^^^^^^^^^^^ childList ^^^^^^^^^^^ " + childList.Count);
		if(childList.Count > 0){
			// The comparison is reversed (second minus first), so the list sorts in descending
			// order: powers 3, 9, 5 become 9, 5, 3.
			childList.Sort((mca1, mca2) => mca2.totalPower - mca1.totalPower);
			print("childList ==== " + childList[0].name);
			Vector2 targetPos = (Vector2)_common.PositionToWorldToScreen(childList[0].transform.localPosition);
			StartCoroutine(attackPawnWithAI(0.3f, targetPos));
			return;
		}
		StartCoroutine(getBackOrder(0.3f));
	}

	private IEnumerator getBackOrder(float time){
		yield return new WaitForSeconds(time);
		_AI.getBackorder(_AI.actionCount);
	}

	private IEnumerator attackPawnWithAI(float time, Vector3 pos){
		yield return new WaitForSeconds(time);
		_gameManager.tapPosition((Vector2)pos);
	}

	/// <summary>
	/// Waits, then hands back to _AI with an action count of 0.
	/// </summary>
	private IEnumerator attackEndPawnWithAI(float time){
		yield return new WaitForSeconds(time);
		_AI.getBackorder(0);
	}

	/// <summary>
	/// A target is any status panel under _StatusStage with a child named "targetMark"; its owning
	/// pawn is reached through StatusUI._parent.
	/// </summary>
	private List<PawnController> searchAttackMarker(){
		List<PawnController> markedList = new List<PawnController>();
		for(int i=0; i<_StatusStage.childCount; i++){
			Transform child = _StatusStage.GetChild(i);
			if(child.Find("targetMark") != null){
				print("marker Find " + child);
				PawnController _p = child.GetComponent<StatusUI>()._parent.GetComponent<PawnController>();
				if(_p.characterType == targetCharacterType && _p.Stamina > 0){
					markedList.Add(_p);
				}
			}
		}
		print("searchAttackMarker");
		return markedList;
	}

	public List<Vector2> getMoveRangeList(){
		return moveRangeList;
	}


	/// <summary>
	/// Resets moveRangeList and seeds it before the directional walk. A 2x pawn ignores targetMx,
	/// using defaultMxList[1] and its whole footprint; any other pawn keeps targetMx only if that
	/// cell is empty or holds its own side.
	/// </summary>
	public void viewMoveRange(bool isView, Vector2 targetMx){
		Vector2 mx = targetMx;
		moveRangeList = new List<Vector2>();

		if(is2x){
			mx = defaultMxList[1];
			moveRangeList = _MatrixTile.mxTo2xMx(mx);
		}else if(_MatrixTile.matrixToArrayContain(mx) == 0 || _MatrixTile.matrixToArrayContain(mx) == characterType){
			moveRangeList.Add(mx);
		}
		checkMoveMXaround(mx, isView);
	}

//===========================================================================================

	bool isReflectRangeCheck(Vector2 mx, Vector2 mx2){
		bool overDist = false;

		// True when the floored distance is at most 1, which covers diagonal neighbours: (2,2) to
		// (3,3) is 1.41, floored to 1; (2,2) to (4,2) gives 2.
		if(Mathf.FloorToInt(Vector2.Distance(mx, mx2)) <= 1){
			overDist = true;
		}
		return overDist;
	}
	/// <summary>
	/// Returns the shaken piece to pieceDefaultPosition over 0.1 s, passing the attacker on to
	/// deadCheck, and refreshes the status UI right away.
	/// </summary>
	private void endDamage(TweenEvent data){
		GameObject attackTarget = data.parms[0] as GameObject;
		Vector3 originPos = defaultPosition;

		originPos = pieceDefaultPosition;

		HOTween.To(_piece, 0.1f, new TweenParms().Prop("localPosition", originPos).Delay(0f).Ease(EaseType.EaseInOutSine).OnComplete(deadCheck, attackTarget));
		reloadStatusUI(true);
		print(" == isBlow == " + isBlow);
		
	}
	/// <summary>
	/// Runs after the hit animation. A living pawn may gain a rage buff and strike back once; a
	/// dead pawn may poison its attacker and use its death ability before being removed.
	/// </summary>
	private void deadCheck(TweenEvent data){
		if(isAlive){

			if(isDamagedAttack && rageDamage > 0){
				damagedBuff();
			}
			print("name >> " + name);
			print("isReflectable " + isReflectable);
			print("isReflectDamage " + isReflectDamage);
			//reflect--------------------- (a heal, which also ends here, strikes nothing back)
			if(isReflectable && isReflectDamage && rageDamage > 0){
				// Both flags are cleared before the counterattack starts, so a reflect fires at
				// most once per setup.
				isReflectable = false;
				isReflectDamage = false;
				GameObject attackTarget = data.parms[0] as GameObject;
				if(attackTarget != null){
					PawnController _e = attackTarget.GetComponent<PawnController>();
					bool rangeOver = isReflectRangeCheck(pawnMx, _e.pawnMx);
					if(_e != null & rangeOver){
						Vector3 originPos = new Vector3(0, 0, 0);

						// The attack targets are narrowed to the attacker alone, and attackReady
						// then strikes it.
						attackMarkList = new List<PawnController>();
						attackMarkList.Add(_e);
						_targetPawn = _e;
						attackReady(0);

					}
				}
			}
			//----------------
		}else{

			if(isReflectPoison){
				print(" === isReflectPoison === ");
				GameObject attackTarget = data.parms[0] as GameObject;
				if(attackTarget != null){
					PawnController _e = attackTarget.GetComponent<PawnController>();
					bool rangeOver = isReflectRangeCheck(pawnMx, _e.pawnMx);
					if(_e != null & rangeOver){
						Vector3 originPos = new Vector3(0, 0, 0);

						_e.poison();
					}
				}
				// Cleared whether or not the attacker was in range.
				isReflectPoison = false;
			}

			// deathAbility is cleared in both branches so it fires once. With value 50 only the
			// death sound and animation play here and Dead is not called.
			if(deathAbility != 0){
				deathAttack();
				print("deathAbility " + deathAbility);
				if(deathAbility == 50){
					deathAbility = 0;
					_sound.playSE("dead");
					anim.Play("dead");

				}else{
					deathAbility = 0;
					Dead();
				}
			}else{
				Dead();
			}




		}


	}

	/// <summary>
	/// Drops a bone effect slightly below and in front of the pawn (z -0.3) under its grandparent
	/// transform, then pauses its particles after 5 s.
	/// </summary>
	private void generateBones(){
		Vector3 offset = transform.localPosition;
		offset.z = -0.3f;
		offset.y -= 0.04f;

		_bones = _common.InstantObject(_resource.bonePrefab, transform.parent.parent, offset);
		StartCoroutine(stopParticle(5f, _bones.gameObject));
		
	}
	IEnumerator stopParticle(float time, GameObject _g){
		yield return new WaitForSeconds(time);
		_g.GetComponentInChildren<ParticleSystem>().Pause();

	}
	
	//pawn === Dead
	public void Dead(){
		// isAlive is cleared first, so later checks (chain, link, counts) already treat this pawn
		// as gone.
		bool isMaster = false;
		isAlive = false;

		_gameManager.chainCheck();
		_gameManager.linkCheck();
		if(characterType == 3){
			_gameManager.DeadCount();

			// enemyDead decides whether this pawn was a master; characterType 2 also refreshes the
			// risk map.
			isMaster = _gameManager.enemyDead(pawnMx);
		}
		if(characterType == 2){
			isMaster = _gameManager.enemyDead(pawnMx);
			
			_gameManager.reactivateRiskMap();
		}


		// A pawn that was lending flag power resets it and has the opposing side's flag power
		// recomputed.
		if(flagPowerEffective != 0){
			flagPowerEffective = 0;
			List<PawnController> _pawnListTarget = _gameManager.getPawnListOpponent(characterType);
			_gameManager.checkFlagPowerAll(_pawnListTarget);
		}

		// Frees this pawn's grid cell (value 0); for a 2x pawn every footprint cell is cleared.
		setMyMatrixType(0, pawnMx);
		if(_statusUI != null){
			Destroy(_statusUI);
		}
		if(isFreeze && !isRevive){
			isStan = true;
			destroyFreeze();
		}
		
		

		// A non-master is removed with effects and pooled; a master is kept as _lastMasterPawn
		// instead of being pooled here.
		if(!isMaster){
			_sound.playSE("dead");
			_gameManager.DeadRock(transform.position);
			_gameManager.destroyPawnEffect(transform.localPosition);
			Death();
		}else{
			_gameManager._lastMasterPawn = this;

		}
		// Runs after the pawn may already be back in the pool.
		if(characterType == 2){
			_gameManager.CheckPawnCount();
		}
	}
	
	
		

	public void WinPose(){
		
		anim.Play("win");
		_sound.playSE("katanaNuku");
	}
	
	/// <summary>
	/// Same removal as the non-master branch of Dead, but none of its bookkeeping runs.
	/// </summary>
	public void DeadFromGameManager()
	{
		
		_sound.playSE("dead");
		_gameManager.DeadRock(transform.position);
		_gameManager.destroyPawnEffect(transform.localPosition);
		Death();
	}
	void Death()
	{
		smokeCount = 0;
		// The pool is keyed by _cardNumber; smokeCount is reset so a reused pawn starts clean.
		_gameManager.returnPawnToObjectPool(this.gameObject, _cardNumber);
		
	}



	


	/// <summary>
	/// Detaches the status panel from the pawn and parks it at local x 2000 instead of destroying
	/// it.
	/// </summary>
	public void killSelf(){
		if(_statusUI != null){
			
			_statusUI.GetComponent<StatusUI>()._parent = null;
			_statusUI.transform.localPosition = new Vector3(2000, 0, 0);
		}
	}

	public void DestroyUI(){
		if(_statusUI != null){
			Destroy(_statusUI);
		}
	}

	/// <summary>
	/// Float division: 50 of 200 gives 0.25; a StaminaMax of 0 gives infinity or NaN rather than an
	/// exception.
	/// </summary>
	public float HPpercent(){
		return (float)Stamina/(float)StaminaMax;
	}



	public void battleFeedback(){

		print("battleFeedback " + Stamina + "   " + gameObject.name);

	}




	
		
	public void attackTarget(PawnController _e){
	}
	
	public void moveStart(int num){
		
	}


	/// <summary>
	/// Writes _type into the grid at the cell under the current position; a 2x pawn instead writes
	/// all of defaultMxList, whatever its position.
	/// </summary>
	public void setMyMatrixType(int _type){
		Vector2 mx = _MatrixTile.PositionToMatrix(this.transform.localPosition);
		print("setMyMatrixType " + _type + "   mx " + mx+ "    " + name);
		if(is2x){
			for(int i=0; i<defaultMxList.Count; i++){
				_MatrixTile.arrayContainSwitch(_type, defaultMxList[i]);
				print("setMyMatrixType------------ " + defaultMxList[i]);
			}

		}else{
			if(_MatrixTile.checkArrayRange(mx)){
				_MatrixTile.arrayContainSwitch(_type, mx);
			}
		}
	}

	/// <summary>
	/// getCenterIs2x is called with the current position right before get2xMatrixList2, the same
	/// order as in setMyMatrixType(int, Vector2). mxList and defaultMxList then refer to the same
	/// list, and the cells are marked with characterType.
	/// </summary>
	public void setDefaultMxList(){
		_gameManager.getCenterIs2x(this.transform.localPosition);
		defaultMxList = _MatrixTile.get2xMatrixList2();
		mxList = defaultMxList;
		defaultMx2x = mx2x;
		for(int i=0; i<defaultMxList.Count; i++){
			_MatrixTile.arrayContainSwitch(characterType, defaultMxList[i]);
		}
	}
	/// <summary>
	/// For a 2x pawn the mx argument is ignored and the footprint is taken from the current
	/// position; the local mxList hides the field of the same name.
	/// </summary>
	public void setMyMatrixType(int _type, Vector2 mx){
		if(is2x){
			_gameManager.getCenterIs2x(this.transform.localPosition);
			List<Vector2> mxList = _MatrixTile.get2xMatrixList2();
			for(int i=0; i<mxList.Count; i++){
				_MatrixTile.arrayContainSwitch(_type, mxList[i]);
			}
		}else{
			if(_MatrixTile.checkArrayRange(mx)){
				_MatrixTile.arrayContainSwitch(_type, mx);
			}
		}
	}

	//hasty用
	private IEnumerator WaitAndJumpEnd(float time)
	{
		// After the delay, reports the end of a jump to the game manager with a zero position.
		yield return new WaitForSeconds(time);
		Vector3 originPos = new Vector3(0, 0, 0);
		_gameManager.endJump(characterType, 0, originPos);
	}





	public void jumpTile2(Vector2 _mx){
	}
	void jumpTile(int num, int _delay, int _counter){
		
	}
	void endJump(int _counter){

	}
	
	

// =====================PollEvent Start ==========================
	public void OnTap(){
		// Removes highlights, then either lets the current attacker hit this marked pawn, or picks
		// this pawn up if it is its side's turn and it is a player pawn (type 2) or multi mode is
		// on.
		print("OnTap");
		
		_MatrixTile.removeHighLight();
		if(isTargetMarked){
			print("isTargetMarked");
			_gameManager.PawnAttack(this);
		}else{
			if(_gameManager._turnType == characterType && (characterType == 2 || _gameManager.isMultiMode) && isMove){
				_gameManager.isAttackSelectPhase = true;
				_gameManager.isPawnTap = true;
				_cardGuide.cardGuideHidden();
				_gameManager.CheckTutorial("isFirstAttackReady");
				isHover = false;
				
				_sound.playSE("cardTap");
				holdRigidbody();
				Vector3 cardPos = this.transform.localPosition;
				cardPos.z = -0.07f;

				_gameManager.DeckDown();
				// Lifting and scaling to 1.3 happen only for pawns that can move or belong to type
				// 2.
				float scaleSize = 1.3f;

				float scaleY = scaleSize;
				if(moveRange > 0 || characterType == 2){
					this.transform.localPosition = cardPos;
					this.transform.localScale = new Vector3(scaleY, scaleSize, scaleSize);
					this.transform.eulerAngles = new Vector3(0, 0, 0);
				}

				// Gravity and motion are switched off so the held pawn does not fall or spin while
				// dragged.
				smokeCount = 0;
				Rigidbody rig = this.gameObject.GetComponent<Rigidbody>();
				rig.constraints = RigidbodyConstraints.FreezeRotation;
				rig.useGravity = false;
				rig.velocity = new Vector3(0, 0, 0);

				
				Vector3 mx = (Vector3)_MatrixTile.PositionToMatrix(cardPos);
				// The pawn's own cell is cleared before the range is built, so viewMoveRange
				// treats it as free; TapUp writes it back.
				setMyMatrixType(0, mx);
				viewMoveRange(true, defaultMX);
				readyPose();
				prevMx = _MatrixTile.PositionToMatrix(cardPos);
				print("defaultMX " + defaultMX);
				print("prevMx == " + prevMx);
				if(isAI){
					viewAttackMap();
				}
			}
		}

		// Runs in every case, including after an attack.
		_gameManager.deleteAllTargetMark();

	}
	/// <summary>
	/// Drops a held player pawn on the cell under it if that cell is in moveRangeList and
	/// checkMoveAvaiable3 accepts it, otherwise back on pawnMx, then looks for attack targets from
	/// there.
	/// </summary>
	public void TapUp(){

		_gameManager.hideCardDetail();
		OutOver();
		_gameManager.isPawnTap = false;
		if(_gameManager._turnType == 2 && characterType == 2 && isMove){

			Vector2 mouseMx = (Vector2)this.transform.localPosition;
			Vector2 mousePoint =  _MatrixTile.PositionToMatrix(mouseMx);;

			this.GetComponent<Rigidbody>().useGravity = true;
			this.transform.localScale = new Vector3(1, 1, 1);
			
			// Pawns on column 1 turn right and on column 4 turn left; other columns keep their
			// facing.
			if(mousePoint.x == 1){
				turnDirection("right");
			}else if(mousePoint.x == 4){
				turnDirection("left");
			}
			Vector3 dragPosition;
			List<Vector2> _moveList = moveRangeList;
			bool isMovableRange = false;

			for(int i=0; i< _moveList.Count; i++){
				if(_moveList[i] == mousePoint){
					isMovableRange = true;
				}
			}

			releaseRigidbody();

			_MatrixTile.removeHighLight();
			if(_MatrixTile.checkMoveAvaiable3(mousePoint) && isMovableRange){
				dragPosition = _MatrixTile.MatrixToPosition(mousePoint);
			}else{
				mousePoint = pawnMx;
				dragPosition = _MatrixTile.MatrixToPosition(mousePoint);
			}
			
			// Per-row height offset: row 1 +0.04, row 2 none, row 3 -0.05, row 4 -0.06.
			if(mousePoint.y == 1){
				dragPosition.y += 0.04f;
			}else if(mousePoint.y == 2){
			}else if(mousePoint.y == 3){
				dragPosition.y -= 0.05f;
			}else if(mousePoint.y == 4){
				dragPosition.y -= 0.06f;
			}
			dragPosition.z = this.transform.localPosition.z;
			// characterType is 2 inside this block, so the randomized drop position always applies
			// here.
			if(moveRange > 0 || characterType == 2){
				this.transform.localPosition = _gameManager.dropPositionRandom(dragPosition);
			}
			// If the drop cell gives targets, this pawn becomes the attacker and marks them;
			// otherwise a move within range uses up the turn with no action.
			setAttackRange(mousePoint, 0);
			if(attackMarkList.Count > 0){
				if(attackMarkList.Count > 0){
					_gameManager.SetAttackPawn(this);
					setAttackMark();
				}
			}else{
				if(isMovableRange){
					useTurnNoAction();
				}
			}

			// defaultSetPosition keeps the unrandomized cell position with a fixed z of -0.195.
			dragPosition.z = -0.195f;
			defaultSetPosition = dragPosition;
			// Restores the grid value cleared in OnTap, and pawnMx follows the drop cell.
			setMyMatrixType(characterType, mousePoint);
			pawnMx = mousePoint;
		}

		
		// Runs even when no pawn was picked up.
		_gameManager.SetDragObject(this);
		
	}
// =====================PollEvent End ==========================

	
// ======================Mouse Event ===========================
	public void OnOver(){
		// Shows the card guide only while no pawn is held and hovering is enabled.
		if(!_gameManager.isPawnTap && isOverEnable){
			_cardGuide.SetPosition(this.transform.position);
			_cardGuide.SetCardGuide(_cardNumber);
			isHover = true;
		}

	}

	public void OutOver(){
		_cardGuide.cardGuideResume();

		isHover = false;

	}



	
	/// <summary>
	/// While dragging, casts a ray from the mouse through the main camera against the
	/// IgnoreLayerMask layers and places the pawn at the hit point, pinned at z -0.1.
	/// </summary>
	public void OnDrag(){
		if(_gameManager._turnType == characterType && (characterType == 2 || _gameManager.isMultiMode) && isMove){
			if(_gameManager._turnStatus == "Ally" || _gameManager.isMultiMode){
				//生成したRayを飛ばした時の半直線状にぶつかったオブジェクトの情報を返します      
				Ray mousePosi = Camera.main.ScreenPointToRay( Input.mousePosition );    //マウス位置の取得
				RaycastHit hitPosi;     //スクリーンから飛ばしたレイの衝突したところの情報を受け取る

				hitPosi = new RaycastHit();       //RaycastHit型の変数を初期化
				if(Physics.Raycast(mousePosi , out hitPosi, Mathf.Infinity, IgnoreLayerMask)){    //無限の長さの光線を投げている
					GameObject hitObject = hitPosi.collider.gameObject;        //光線がぶつかったオブジェクトの名前
					Vector3 pos = hitPosi.point;

					pos.z = -0.1f;

					this.transform.position = pos;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Keeps the hover guide following the cursor while nothing is held.
		if(isHover && !_gameManager.isPawnTap){
			_cardGuide.SetGuidePosition();
		}

		// && binds tighter than ||, so this catches horizontal speeds strictly between 0 and 0.1
		// either way: 0.05 stops the body and makes it kinematic, while 0 or 0.2 do not.
		if((_rig.velocity.x) > 0 && (_rig.velocity.x) < 0.1f || (_rig.velocity.x) < 0 && (_rig.velocity.x) > -0.1f){
			_rig.velocity = Vector3.zero;
			_rig.angularVelocity = Vector3.zero;
			_rig.isKinematic = true;
		}
	}

	
	public float _resizeScale = 1.5f;
}
