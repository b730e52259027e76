using UnityEngine;
using System.Collections.Generic;

public partial class RockManager : MonoBehaviour {

	const int _HERO = 2;
	const int _ENEMY = 3;

	/// <summary>
	/// Press at screen position pos. A card of _nowDeck under it is picked up and the tiles it may
	/// go to are lit; otherwise the pawn under it is tapped: a marked target is attacked, and a
	/// movable pawn of the side whose turn it is is picked up for releasePosition.
	/// </summary>
	public void tapPosition(Vector2 pos){
		tapPos = pos;
		_cardObj = cardAtScreen(pos);
		if(_cardObj != null){
			pickCard(_cardObj);
			return;
		}
		isHideCard = false;
		toggleCount = 0;
		PawnController _p = pawnAtScreen(pos);
		if(_p != null){
			bool isMarked = _p.isTargetMarked;
			_p.OnTap();
			// The lifted pawn's cell is freed; releasePosition marks the cell it is dropped on.
			if(!isMarked && _p.characterType == _turnType && _p.isMove){
				_p.setMyMatrixType(0, _p.pawnMx);
				_dragObj = _p;
				isPawnToggle = true;
			}
		}else{
			resumeIdle();
		}
	}

	/// <summary>
	/// The closest card whose centre lies within its _range of pos; card positions are UI
	/// coordinates centred on the screen.
	/// </summary>
	Card cardAtScreen(Vector2 pos){
		Card _card = null;
		Vector2 _uiPos = getPosition(pos);
		float _distance = float.MaxValue;
		foreach(Transform _t in _nowDeck.transform){
			Card _c = _t.GetComponent<Card>();
			float _d = Vector2.Distance(_uiPos, _t.localPosition);
			if(_c != null && _d <= _c._range && _d < _distance){
				_card = _c;
				_distance = _d;
			}
		}
		return _card;
	}

	/// <summary>
	/// The live pawn closest to pos on screen, within half a tile.
	/// </summary>
	PawnController pawnAtScreen(Vector2 pos){
		PawnController _pawn = null;
		float _distance = Vector2.Distance(PositionToWorldToScreen(_matrixTile.MatrixToPosition(new Vector2(1, 1))), PositionToWorldToScreen(_matrixTile.MatrixToPosition(new Vector2(2, 1)))) / 2f;
		List<PawnController> _pList = getPawnListAllyOpponent();
		for(int i = 0; i < _pList.Count; i++){
			float _d = Vector2.Distance(pos, PositionToWorldToScreen(_pList[i].transform.localPosition));
			if(_d < _distance){
				_pawn = _pList[i];
				_distance = _d;
			}
		}
		return _pawn;
	}

	/// <summary>
	/// The pawn set by SetAttackPawn (or a release with targets) attacks the tapped marked pawn.
	/// </summary>
	public void PawnAttack(PawnController _target){
		attackerPawn._targetPawn = _target;
		attackerPawn.attackReady(0);
	}

	public void SetAttackPawn(PawnController _p){
		attackerPawn = _p;
	}

	/// <summary>
	/// Snaps a board position to the nearest 2x2 centre and records it for get2xMatrixList2.
	/// </summary>
	public Vector3 getCenterIs2x(Vector3 pos){
		pos.z = 0f;
		return _matrixTile.compare2xCenterPosition(pos);
	}

	/// <summary>
	/// A small random offset so pawns dropped on a tile do not stand exactly on its centre.
	/// </summary>
	public Vector3 dropPositionRandom(Vector3 pos){
		pos.x += Random.Range(-0.01f, 0.01f);
		pos.y += Random.Range(-0.01f, 0.01f);
		return pos;
	}

	public Vector3 PositionToWorldToScreen(Vector3 pos){
		return _common.PositionToWorldToScreen(pos);
	}

	public Vector3 getPosition(Vector3 pos){
		return _common.getPosition(pos);
	}

	/// <summary>
	/// Effects are made once here and moved to where generateSkillEffect plays them; the 3D ones
	/// sit on the board stage, the others in the UI stage.
	/// </summary>
	void presetSkillEffect(){
		_attackEffect = presetEffect(_resource.attackEffectPrefab, _InstantStage).GetComponent<ParticleSystem>();
		_shieldEffect = presetEffect(_resource.shieldEffectPrefab, _InstantStage).GetComponent<ParticleSystem>();
		_yellowEffect = presetEffect(_resource.yellowEffectPrefab, _InstantStage).GetComponent<ParticleSystem>();
		_lightningEffect = presetEffect(_resource.lightningPrefab, _InstantStage).GetComponent<ParticleSystem>();
		_attackDownEffect = presetEffect(_resource.attackDownPrefab, _InstantStage).GetComponent<ParticleSystem>();
		_flameEffect = presetEffect(_resource.flamePrefab, _3DStage).GetComponent<ParticleSystem>();
		_smokeEffect = presetEffect(_resource.smokeEffectPrefab, _3DStage).GetComponent<ParticleSystem>();
		_buildupEffect = presetEffect(_resource.buildupPrefab, _3DStage).GetComponent<ParticleSystem>();
		_wakeUpEffect = presetEffect(_resource.wakeUpEffectPrefab, _InstantStage).GetComponent<Animation>();
		_freezeEffect = presetEffect(_resource.freezeEffectPrefab, _InstantStage).GetComponent<Animation>();
		_drawCardEffect = presetEffect(_resource.drawCardEffectPrefab, _InstantStage).GetComponent<Animation>();
	}

	GameObject presetEffect(GameObject _prefab, Transform _parent){
		return InstantObject(_prefab, _parent, new Vector3(2000f, 0f, 0f));
	}

	/// <summary>
	/// flame, buildup and smoke take a board position; the others a UI position.
	/// </summary>
	public void generateSkillEffect(string _name, Vector3 pos){
		ParticleSystem _particle = null;
		Animation _anim = null;
		if(_name == "attack"){
			_particle = _attackEffect;
		}else if(_name == "shield"){
			_particle = _shieldEffect;
		}else if(_name == "other"){
			_particle = _yellowEffect;
		}else if(_name == "lightning"){
			_particle = _lightningEffect;
		}else if(_name == "attackDownx"){
			_particle = _attackDownEffect;
		}else if(_name == "flame"){
			_particle = _flameEffect;
		}else if(_name == "smoke"){
			_particle = _smokeEffect;
		}else if(_name == "buildup" || _name == "buildup2"){
			_particle = _buildupEffect;
		}else if(_name == "wakeUp"){
			_anim = _wakeUpEffect;
		}else if(_name == "freeze"){
			_anim = _freezeEffect;
		}else if(_name == "drawCard"){
			_anim = _drawCardEffect;
		}
		if(_particle != null){
			_particle.transform.localPosition = pos;
			_particle.Play();
		}else if(_anim != null){
			_anim.transform.localPosition = pos;
			_anim.Play();
		}
	}

	/// <summary>
	/// The flag bonus of a side: the sum of flagPowerEffective over its live pawns.
	/// </summary>
	public int checkFlagPower(int _characterType){
		int _power = 0;
		List<PawnController> _pList = getPawnListOpponent(_characterType);
		for(int i = 0; i < _pList.Count; i++){
			_power += _pList[i].flagPowerEffective;
		}
		return _power;
	}

	public void checkFlagPowerAll(List<PawnController> _pList){
		for(int i = 0; i < _pList.Count; i++){
			_pList[i].checkFlagPower();
		}
	}

	/// <summary>
	/// Takes the pooled pawn named by the card number out of the pool and activates it; null when
	/// the pool holds none.
	/// </summary>
	GameObject searchGameObjectFromObjectPool(int cardNum){
		GameObject _pawn = objectPoolPawnList.Find(_g => _g.name == cardNum.ToString());
		if(_pawn != null){
			objectPoolPawnList.Remove(_pawn);
			_pawn.SetActive(true);
		}
		return _pawn;
	}

	public void returnPawnToObjectPool(GameObject _pawn, int cardNum){
		_pawn.transform.parent = _objectPoolContainer;
		_pawn.name = cardNum.ToString();
		objectPoolPawnList.Add(_pawn);
		_pawn.SetActive(false);
	}

	/// <summary>
	/// Fills the pool with one pawn of every unit card.
	/// </summary>
	void setAllPawn(){
		for(int i = 0; i < characterRandomMaxNumber; i++){
			if(_cardData.GetType(i) != "spell"){
				setPawnFromCard(i);
			}
		}
	}

	/// <summary>
	/// A random push along z on every pawn but _except.
	/// </summary>
	public void AddPressureOther(GameObject _except, int min, int max){
		List<PawnController> _pList = getPawnList();
		for(int i = 0; i < _pList.Count; i++){
			if(_pList[i].gameObject != _except){
				_pList[i].GetComponent<Rigidbody>().AddForce(0, 0, Random.Range(min, max));
			}
		}
	}

	public void AddPressureTiles(int min, int max){
		foreach(Transform _tile in _matrixTile.transform){
			_tile.GetComponent<Rigidbody>().AddForce(0, 0, Random.Range(min, max));
		}
	}

	/// <summary>
	/// A spell card released on an occupied tile hits the pawns on and around it; the spell is
	/// told by the card's asset name.
	/// </summary>
	public void spellActivate(int cardNum, Vector2 mx){
		List<PawnController> _pList = getPawnListInRange(mx, 1, 0);
		string _spell = _cardData.GetAssetName(cardNum);
		if(_spell == "lightning"){
			lightningShoot(mx, _pList);
		}else if(_spell == "fireball"){
			fireballShoot(mx, _pList);
		}else if(_spell == "freezebolt"){
			freezeboltShoot(characterSearch(mx), _pList);
		}
	}
}
