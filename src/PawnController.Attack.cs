using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using DG.Tweening;
#if UNITY_EDITOR
using UnityEditor;
#endif

public partial class PawnController : MonoBehaviour
{
	public void attackTo(int _skill)
	{
		isReflectable  = false;
		isReflectDamage = false;
		if(anim == null) 
		{
			anim = this.transform.Find("pawn/pawn").GetComponent<Animation>();
			anim.wrapMode = WrapMode.ClampForever;
		}
		Vector3 _forwardPos = new Vector3(0f,0f,0f);
		Vector3 knockBackPos = new Vector3(0f,0f,0f);
		Vector3 dashPos = new Vector3(0f,0f,0f);
		Vector3 dottedPos = new Vector3(0f,0f,0f);
		Vector3 _defaultPos = this.transform.localPosition;
		float _moveRange = _attackMoveRange;
		float _knockbackRange = 0.05f;
		float _dashRange = 0.02f;
		float _dortedRange = 20;
		int _ATK = ATK + attackBuff + dontMoveBuff + chainedBuff + attackDebuff + extraAttackPower + flagPower + fieldAttackPower + rageAttackPower + soulPower;
		if(isHPAttack) _ATK = Stamina + attackBuff + dontMoveBuff + chainedBuff + attackDebuff + extraAttackPower + flagPower + fieldAttackPower + rageAttackPower + soulPower;
		if(_ATK < 1) _ATK = 1;
		if(this._skillData.GetMinPower(_skill) < 0) _ATK = this._skillData.GetMinPower(_skill) - attackBuff - dontMoveBuff + attackDebuff;
		if(isPower2) _ATK = 2;
		print("card name +++++++++ " + this._skillData.GetName(_skill) );
		int _Mana = this.Mana;
		int _stan = this._skillData.GetStanTurn(_skill);
		HIT = 100;
		if(this._gameManager.debugMode == true && this.characterType == 2)
		{
			debugATK = 99;
			debugHIT = 100;
		}
		else
		{
			debugHIT = 0;
			debugATK = 0;
		}
		bool isAttackMarkedTarget = false;
		if(attackMarkList.Count > 0)
		{
			for(int i = 0; i < attackMarkList.Count; i++)
			{
				float CND1 = CND;
				float CND2 = attackMarkList[i].CND;
				float ATK = _ATK;
				float HIT = this.HIT;
				visionATK = Mathf.FloorToInt((CND1 - CND2) / 2 / 100f * ATK +this.ATK + debugATK);
				visionHIT = Mathf.FloorToInt((CND1 - CND2) / 2 / 100f * HIT + this.HIT + debugHIT);
				visionATK = _ATK + debugATK;
				visionHIT = this.HIT + debugHIT;
				visionHIT = 100;
				if(visionHIT >= 100) visionHIT = 100;
				attackMarkList[i].visionHP = attackMarkList[i].Stamina - visionATK;

				if(_targetPawn != null)
				{
					if(_targetPawn == attackMarkList[i]) isAttackMarkedTarget = true;
				}
			}

			PawnController _target = attackMarkList[0];

			if(isAttackMarkedTarget == true)
			{
				_target = _targetPawn;

				attackMarkList.Remove(_target);
				attackMarkList.Insert(0,_target);
			}

			Vector2 _v = new Vector2(0f,0f);
			if(this._rangeType == "self") _v = this.pawnMx;
			else _v = _target.pawnMx;
			Vector3 targetPosition = _MatrixTile.MatrixToPosition(_v);

			_areaRange = this._skillData.GetAreaRange(_skill);
			this._damageType = this._skillData.GetDamageType(_skill);
			if(_rangeAreaType == "cross")
			{
				List<PawnController> _pawnList = new List<PawnController>();
				_pawnList = _gameManager.getPawnList();
				attackMarkList = setAttackAreaRange(_v,_pawnList,"none");
				attackMarkList.Add(_target);
			}


			if(_rangeAreaType == "frontCross")
			{
				List<PawnController> _pawnList = new List<PawnController>();
				attackMarkList = new List<PawnController>();

				_pawnList = _gameManager.getPawnListOpponent(targetCharacterType);

				string _direc = this.getDirection(this.pawnMx,_v);
				print("_direc ++++++++++++++++++" + _direc);
				if(_direc == "RIGHT")
				{
					for(int i = 0; i < _pawnList.Count; i++)
					{
						if(_pawnList[i].isTargetMarked == true && _pawnList[i].pawnMx.x >= this.pawnMx.x)
						{
							attackMarkList.Add(_pawnList[i]);
						}
					}
				}
				else if(_direc == "LEFT")
				{
					for(int i = 0; i < _pawnList.Count; i++)
					{
						if(_pawnList[i].isTargetMarked == true && _pawnList[i].pawnMx.x <= this.pawnMx.x)
						{
							attackMarkList.Add(_pawnList[i]);
						}
					}
				}
				else if(_direc == "UP")
				{
					for(int i = 0; i < _pawnList.Count; i++)
					{
						if(_pawnList[i].isTargetMarked == true && _pawnList[i].pawnMx.y <= this.pawnMx.y)
						{
							attackMarkList.Add(_pawnList[i]);
						}
					}
				}
				else if(_direc == "DOWN")
				{
					for(int i = 0; i < _pawnList.Count; i++)
					{
						if(_pawnList[i].isTargetMarked == true && _pawnList[i].pawnMx.y >= this.pawnMx.y)
						{
							attackMarkList.Add(_pawnList[i]);
						}
					}
				}

				for(int i = 0; i < attackMarkList.Count; i++)
				{
					Debug.Log("attackMarkList @@@@@@@@ " + attackMarkList[i]);
				}
			}

			if(_rangeAreaType == "wide")
			{
				List<PawnController> _pawnList = new List<PawnController>();
				_pawnList = _gameManager.getPawnList();
				string _direc = this.getDirection(this.pawnMx,_v);
				print("_direc >>>>>>>>>> "  + _direc);
				attackMarkList = setAttackAreaRange(_v,_pawnList,_direc);
				attackMarkList.Add(_target);
			}

			if(_rangeAreaType == "box")
			{
				List<PawnController> _pawnList = new List<PawnController>();
				_pawnList = _gameManager.getPawnList();


				attackMarkList = setAttackAreaRangeBox(_v,_pawnList);
				attackMarkList.Add(_target);
			}
			if(_rangeType == "spear" ||_rangeType == "lazer")
			{
				List<PawnController> _finalList = new List<PawnController>();
				for(int i = attackMarkList.Count - 1; i >= 0; i--)
				{
					_finalList.Add(attackMarkList[i]);
				}

				for(int i = 0; i < _finalList.Count; i++)
				{
					PawnController _p = _finalList[i];
					if(pawnMx.y == _target.pawnMx.y && _target.pawnMx.x < pawnMx.x)
					{
						if(pawnMx.x <= _p.pawnMx.x) attackMarkList.Remove(_p);
					}
					else if(pawnMx.y == _target.pawnMx.y && _target.pawnMx.x > pawnMx.x)
					{
						if(_p.pawnMx.x <= pawnMx.x) attackMarkList.Remove(_p);
					}
					else if(pawnMx.x == _target.pawnMx.x && _target.pawnMx.y < pawnMx.y)
					{
						if(_p.pawnMx.y >= pawnMx.y) attackMarkList.Remove(_p);
					}
					else if(pawnMx.x == _target.pawnMx.x && _target.pawnMx.y > pawnMx.y)
					{
						if(_p.pawnMx.y <= pawnMx.y) attackMarkList.Remove(_p);
					}
				}
				_finalList = null;
			}
			Vector3 _stretchScale = new Vector3(1f, 1f, 1f);
			float _backRotateY = 0f;
			string _direction = "";
			if(_target.pawnMx.x > pawnMx.x)
			{
				_forwardPos = new Vector3(_moveRange,0f ,0);
				knockBackPos = new Vector3(_knockbackRange,0f ,0);
				dashPos = new Vector3(-_dashRange,0f, _backRotateY);
				dottedPos = new Vector3(0f,-_dortedRange, 0f);
				this.turnDirection("right");
				_direction = "right";
				_stretchScale = new Vector3(1.3f, 1f, 1f);
			}
			else if(_target.pawnMx.x < pawnMx.x)
			{
				_forwardPos = new Vector3( -_moveRange,0f , 0);
				knockBackPos = new Vector3( -_knockbackRange,0f , 0);
				dashPos = new Vector3(_dashRange,0f, _backRotateY);
				dottedPos = new Vector3(0f, _dortedRange, 0f);
				_direction = "left";
				this.turnDirection("left");
				_stretchScale = new Vector3(1.3f, 1f, 1f);
			}
			else if(_target.pawnMx.y > pawnMx.y)
			{
				_forwardPos = new Vector3( 0f ,-_moveRange, 0);
				knockBackPos = new Vector3( 0f , -_knockbackRange, 0);
				dashPos = new Vector3(0f, _dashRange, _backRotateY);
				dottedPos = new Vector3(-_dortedRange, 0f, 0f);
				_direction = "up";
				_stretchScale = new Vector3(1f, 1.3f, 1f);
			}
			else if(_target.pawnMx.y < pawnMx.y)
			{
				_direction = "down";
				_forwardPos = new Vector3( 0f ,_moveRange, 0);
				knockBackPos = new Vector3( 0f ,_knockbackRange, 0);
				dashPos = new Vector3(0f, -_dashRange, _backRotateY);
				dottedPos = new Vector3(_dortedRange, 0f, 0f);
				_stretchScale = new Vector3(1f, 1.3f, 1f);
			}
			else if(this._rangeType == "self")
			{
				_forwardPos = new Vector3(0,0,0);
			}
            holdRigidbody();
            setDefaultPosition();
			_forwardPos += _defaultPos;
			Vector3 _defPos = _defaultPos;
			this.transform.localPosition = new Vector3(_defPos.x,_defPos.y,_defPos.z);
			Vector3 _pivotZ = -(dottedPos / 2);
			Vector3 _scale = new Vector3(1f,1f,1f);
			_scale = this._body.transform.localScale;
            float backMoveTime = 0.2f;
			float myBackTime = 0.4f;
			float attackBackDelay = 0.09f;

			myBackTime = 0.2f;

			if(_ATK <= 0)
			{
				backMoveTime = 0.02f;
				attackBackDelay = 0.04f;
			}
			else if(_ATK == 1)
			{
				backMoveTime = 0.02f;
				attackBackDelay = 0.02f;
				attackBackDelay = 0.05f;
			}
			else if(_ATK == 2)
			{
				backMoveTime = 0.02f;
				attackBackDelay = 0.02f;
				attackBackDelay = 0.06f;
			}
			else if(_ATK == 3)
			{
				backMoveTime = 0.04f;
				attackBackDelay = 0.05f;
				attackBackDelay = 0.1f;
			}
			else if(_ATK == 4)
			{
				backMoveTime = 0.05f;
				attackBackDelay = 0.08f;
				attackBackDelay = 0.3f;
			}
			else if(_ATK >= 5)
			{
				backMoveTime = 0.1f;
				myBackTime = 0.1f;
				attackBackDelay = 0.4f;
			}
			if(_ATK >= 20)
			{
				_gameManager.damage20();
			}
			else if(_ATK >= 10)
			{
				_gameManager.damage10();
			}

			print("+=+=+= +=+=+= Attack to +=+=+= +=+=+=");
			print("_ATK " + _ATK);
			print("backMoveTime " + backMoveTime);
			print("myBackTime " + myBackTime);
			print("attackBackDelay " + attackBackDelay);
			print("_actionDelay " + _actionDelay);
			print("_shootType " + _shootType);
			print("+=+=+= +=+=+= +=+=+= +=+=+= +=+=+=");
			List<PawnController> _ppList = getAttackList(attackMarkList, _defaultPos, knockBackPos);
			_MatrixTile.removeHighlightByAttackList(_ppList);

			HOTween.To(_body,0.001f,new TweenParms().Prop("localScale", _scale).Delay(0f).OnComplete(attackStart, _stretchScale));
			if(_shootType == "cannon" || _shootType =="shuriken" || _shootType == "superArrow" || _shootType == "windmill")
			{
				this.transform.DOLocalMove(_forwardPos, 0.04f).SetDelay(_actionDelay).SetEase(Ease.InSine).OnComplete(()=>{
					shootStart(_ppList, _defaultPos, knockBackPos, targetPosition, _direction);
				});
				return;
			}
			else if(_shootType == "windmill2")
			{
				DOVirtual.DelayedCall(_actionDelay + 0.04f, ()=>{
					shootStart(_ppList, _defaultPos, knockBackPos, targetPosition, _direction);
				});
			}
			else
			{
				HOTween.To(this.transform,0.04f,new TweenParms().Prop("localPosition", _forwardPos).Delay(_actionDelay).Ease(EaseType.EaseInBack).OnComplete(attackEnd, _ppList, _defaultPos, knockBackPos));
			}

			float _delay = 0f;

			if(this.name == "shibainu" || this.name == "odorico" || this.name == "kunoichi" || this.name == "kisyu Inu" || this.name == "tosa Inu" || this.name == "shikoku Inu" || this.name == "Miyamoto")
			{
				if(_direction == "down")
				{
					Vector3 _rotation = new Vector3(270,0,0);
					this._body.DOLocalRotate(_rotation, _delay,RotateMode.Fast).SetDelay(0f);
				}
				else if(_direction == "up")
				{
					Vector3 _rotation = new Vector3(90,180,0);
					this._body.DOLocalRotate(_rotation, _delay,RotateMode.Fast).SetDelay(0f);
				}
				else if(_direction == "left")
				{
					Vector3 _rotation = new Vector3(0,270,90);
					this._body.DOLocalRotate(_rotation, _delay,RotateMode.Fast).SetDelay(0f);
				}
				else if(_direction == "right")
				{
					Vector3 _rotation = new Vector3(0,270,90);
					this._body.DOLocalRotate(_rotation, _delay,RotateMode.Fast).SetDelay(0f);
				}
			}
			else if(this.name == "asura")
			{
			}
			else 
			{
				if(_direction == "down")
				{
					Vector3 _rotation = new Vector3(360,270,90);
					this._body.DOLocalRotate(_rotation, _delay,RotateMode.Fast).SetDelay(0); 
				}
				else if(_direction == "up")
				{
					Vector3 _rotation = new Vector3(0,90,270);
					this._body.DOLocalRotate(_rotation, _delay, RotateMode.Fast).SetDelay(0);
				}
			}
		}
		else
		{
			if(this.isAlive)
			{
				this.endAttackNoSkill();
			}
			else
			{
				this.Dead();
			}
		}
	}
	void shootStart(List<PawnController> pList, Vector3 _defaultPos, Vector3 knockBackPos, Vector3 targetPosition, string _direction)
	{
		Vector3 _targetPos = this.transform.localPosition;
		_targetPos.z = -0.3f;
		Vector3 _t1 = targetPosition;
		_t1.z = -0.1f;
		Vector3 _halfWay = new Vector3((_t1.x - _targetPos.x) / 2 + _targetPos.x,(_t1.y - _targetPos.y) / 2 + _targetPos.y, -0.2f);
		float _shootSpeed = this._shootSpeed;
		float _shootHeight = this._shootHeight;
		print("_sp " + _shootSpeed);

		if(_shootType == "cannon")
		{
			this._sound.playSE("releaseCard");
			this._cannonBall.transform.localScale = new Vector3(1f,1f,1f);
			this._cannonBall.transform.localPosition = new Vector3(0,0,0);
			this._cannonBall.transform.parent = this.transform.parent.parent;
			this._cannonBall.transform.DOLocalMove(_halfWay, _shootSpeed).SetEase(Ease.Linear).OnComplete(()=>{

				shoot2(_cannonBall.transform, _t1, pList, _defaultPos, knockBackPos);
			});
			Transform _trans = this._cannonBall.transform.Find("ball");
			Vector3 _BallPos = new Vector3(0,0, _shootHeight);
			_trans.DOLocalMove(_BallPos, _shootSpeed).SetEase(Ease.OutQuad);
		}
		else if(_shootType == "windmill" || _shootType =="windmill2")
		{
			this._sound2.playSE("arrowShoot");
			_targetPos.z = -0.4f;
			Vector2 mx = new Vector2(0,0);
			int _flyTiles = 2;
			if(_shootType == "windmill2") _flyTiles = 3;
			if(_direction == "right") mx = new Vector2(pawnMx.x + _flyTiles, pawnMx.y);
			if(_direction == "left") mx = new Vector2(pawnMx.x - _flyTiles, pawnMx.y);
			if(_direction == "up") mx = new Vector2(pawnMx.x, pawnMx.y + _flyTiles);
			if(_direction == "down") mx = new Vector2(pawnMx.x, pawnMx.y - _flyTiles);
			Vector3 _homePos = _MatrixTile.MatrixToPosition(pawnMx);
			Vector3 _temp = _MatrixTile.MatrixToPosition(mx);
			Vector3 _targetPosLeft1 = new Vector3(_targetPos.x + 0.05f, _targetPos.y, _targetPos.z - 0.05f);
			Vector3 _targetPosLeft2 = new Vector3(_targetPos.x - 0.05f, _targetPos.y, _targetPos.z - 0.02f);
			Vector3 _targetPosLeft3 = new Vector3(_targetPos.x, _targetPos.y, _targetPos.z + 0.02f);
			GameObject _prefab = _resource.lancePrefab;
			Vector3 _scale = new Vector3(1f,1f,1f);
			if(this.name == "odorico")
			{
				_prefab = _resource.kasaPrefab;
			}
			_scale = new Vector3(0.1f,0.1f,0.1f);
			GameObject _instance = _common.InstantObject(_prefab, _effectLocater.transform, new Vector3(0,0,0));
			print("_sca "+ _scale);
			_instance.transform.eulerAngles = new Vector3(0,0,180f);
			_instance.transform.parent = this.transform.parent.parent;
			if(this.name == "odorico")
			{
				_instance.transform.localScale = _scale;
			}
			else
			{
				_scale = new Vector3(0.07f,0.07f,0.07f);
				_instance.transform.localScale = _scale;
				_instance.transform.eulerAngles = new Vector3(0,90f,90f);
			}
			Vector3 _lancePos = _instance.transform.localPosition;

			_temp.z = _instance.transform.localPosition.z;
			_temp.y -= 0.1f;
			_temp.z -= 0.1f;
			_homePos.z = _temp.z;
			Vector3 _rota1 = new Vector3(0,360,180f);
			_temp.z = -0.06f;
			_homePos.z = -0.06f;
			if(this.name == "odorico")
			{
				_instance.transform.localEulerAngles = new Vector3(90f,0,180f);
			}
			float atkTime = 0.15f;
			HOTween.To( _instance.transform, atkTime,new TweenParms().Prop("localPosition", _temp).Ease(EaseType.Linear).OnComplete(attackEnd,pList,_defaultPos, knockBackPos));
			HOTween.To( _instance.transform, atkTime + 0.1f ,new TweenParms().Prop("localPosition", _homePos).Delay(atkTime + 0.6f).Ease(EaseType.Linear).OnComplete(endWindmill, _instance));
		}
		else if(_shootType =="shuriken")
		{

			this._sound2.playSE("arrowShoot");
			_targetPos.z = -0.4f;
			_t1.z = -0.1f;
			GameObject _prefab = _resource.shurikenPrefab;

			Vector3 _targetPosLeft1 = new Vector3(_t1.x + 0.05f, _t1.y, _t1.z - 0.05f);
			Vector3 _targetPosLeft2 = new Vector3(_t1.x - 0.05f, _t1.y, _t1.z - 0.02f);
			Vector3 _targetPosLeft3 = new Vector3(_t1.x, _t1.y, _t1.z + 0.02f);
			GameObject _instance = this._common.InstantObject(_resource.shurikenPrefab,this.transform.parent.parent, _targetPos);
			HOTween.To( _instance.transform, _shootSpeed,new TweenParms().Prop("localPosition", _targetPosLeft1).Ease(EaseType.Linear).Delay(0f).OnComplete(OnDestroySelf, _instance));
			GameObject _instance2 = this._common.InstantObject(_resource.shurikenPrefab,this.transform.parent.parent, _targetPos);
			HOTween.To( _instance2.transform, _shootSpeed - 0.05f,new TweenParms().Prop("localPosition", _targetPosLeft2).Ease(EaseType.Linear).Delay(0f).OnComplete(OnDestroySelf, _instance2));
			GameObject _instance3 = this._common.InstantObject(_resource.shurikenPrefab,this.transform.parent.parent, _targetPos);
			HOTween.To( _instance3.transform, _shootSpeed + 0.05f,new TweenParms().Prop("localPosition", _targetPosLeft3).Ease(EaseType.Linear).Delay(0f).OnComplete(attackEnd,pList,_defaultPos, knockBackPos, _instance3.transform));
		}
		else if(_shootType == "superArrow")
		{
			_targetPos.z = -0.2f;
			_t1.z = -0.1f;
			this._sound2.playSE("arrowShoot");
			GameObject _instance = this._common.InstantObject(_resource.arrowPrefab,this._effectLocater.transform, new Vector3(0,0,0));
			_instance.transform.localPosition = new Vector3(0,0,0);

			_instance.transform.rotation = new Quaternion(0,0,0,0);


			HOTween.To( _instance.transform, 0.35f,new TweenParms().Prop("localPosition", new Vector3(-30f,0,0)).Ease(EaseType.Linear).Delay(0f).OnComplete(arrowRain, _instance, pList,_defaultPos, knockBackPos));

			GameObject _instance1 = this._common.InstantObject(_resource.arrowPrefab,this._effectLocater.transform, new Vector3(0,0,0));
			_instance1.transform.localPosition = new Vector3(0,0,0);

			_instance1.transform.rotation = new Quaternion(0,0,0,0);

			GameObject _instance2 = this._common.InstantObject(_resource.arrowPrefab,this._effectLocater.transform, new Vector3(0,0,0));
			_instance2.transform.localPosition = new Vector3(0,0,0);

			_instance2.transform.rotation = new Quaternion(0,0,0,0);

			HOTween.To( _instance1.transform, 0.40f,new TweenParms().Prop("localPosition", new Vector3(-30f,0,-0.8f)).Ease(EaseType.Linear).Delay(0f).OnComplete(OnDestroySelf, _instance1));
			HOTween.To( _instance2.transform, 0.30f,new TweenParms().Prop("localPosition", new Vector3(-30f,0,0.8f)).Ease(EaseType.Linear).Delay(0f).OnComplete(OnDestroySelf, _instance2));
		}
	}
	void endWindmill(TweenEvent data)
	{
		Destroy(data.parms[0] as GameObject);
		print(" +_+_+_+_ endWindmill +_+_+_+_+ ");
		anim.Play("endAttack");
	}
	void arrowRain(TweenEvent data)
	{
		print("--- arrowRain ---");
		GameObject _instant = data.parms[0] as GameObject;
		List<PawnController> pawnList = data.parms[1] as List<PawnController>;
		for(int i = 0; i < pawnList.Count; i++)
		{
			Vector3 _pos = this._MatrixTile.MatrixToPosition(pawnList[i].pawnMx);
			_pos.z = -1f;
			this._common.InstantObject(_resource.arrowRainPrefab,this.transform.parent.parent, _pos);
		}

		this.StartCoroutine(playSEdelay(0.45f, "arrowRain"));
		HOTween.To( _instant.transform, 1f,new TweenParms().Prop("localPosition", _instant.transform.localPosition).Ease(EaseType.Linear).Delay(0f).OnComplete(attackEnd, data.parms[1], data.parms[2], data.parms[3]));

		this.StartCoroutine(afterDestroy(1.5f, _instant));
	}
	IEnumerator playSEdelay(float time, string _se)
	{
		yield return new WaitForSeconds (time);
		_sound2.playSE(_se);
	}
	void OnDestroySelf(TweenEvent data)
	{
		GameObject _data = data.parms[0] as GameObject;
		this.StartCoroutine(afterDestroy(1.0f, _data));
	}
	IEnumerator afterDestroy(float time, GameObject _g)
	{
		yield return new WaitForSeconds (time);

		Destroy( _g );
	}
}
