/*
 * Drives the board's visual feedback and piece spawning: camera shakes, rock debris and
 * explosions, a detail panel for a held card or piece, pieces dropped onto the grid, and the
 * bag-opening camera move to master selection. Update counts frames while a card or piece toggle
 * is held and opens the panel through setCardDetail or setPawnDetail, which share isTracking and
 * toggleCount with hideCardDetail. Placed pieces come from a pool that setPawnFromCard fills, or
 * from the 2x prefab. Both paths scale in over 0.2 s, and the tween's completion calls
 * activatePawn, which waits 0.6 s, applies the piece's second skill, then calls chainCheck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Holoville.HOTween;
using DG.Tweening;
using TMPro;

public partial class RockManager : MonoBehaviour {

	/// <summary>
	/// Only one shake runs at a time: isShake blocks new calls until shakeEnd or adjustCamera
	/// clears it. The damage tiers pick an x amplitude and a speed; negative damage other than -1
	/// keeps the defaults of x 0.5 and speed 0.5.
	/// </summary>
	public void ShakePosition(int _damage){
		if(isShake == false){
			isShake = true;
			float shakeSpeed = 0.8f;
			Vector3 shakePositionRange = new Vector3(0.5f,-2.0f,-2.0f);
			shakeSpeed = 0.5f;
			// For example, damage 4 reaches the >=3 branch: x becomes 0.3 and the speed stays at
			// the 0.5 set above.
			if(_damage >= 5){
				shakePositionRange = new Vector3(0.4f,-2.2f,-2.0f);
				shakeSpeed = 1.2f;
			}else if(_damage >= 3){
				shakePositionRange = new Vector3(0.3f,-2.0f,-1.8f);
			}else if(_damage >= 2){
				shakePositionRange = new Vector3(0.2f,-2.0f,-1.8f);
				shakeSpeed = 1.0f;
			}else if(_damage >= 1){
				shakePositionRange = new Vector3(0.1f,-1.8f,-1.4f);
				shakeSpeed = 0.75f;
			}else if(_damage == 0){
				shakePositionRange = new Vector3(0.04f,-0.05f,-0.1f);		
			}
			Vector3 _baseCameraPosition = _camera.transform.localPosition;

			// These two overwrites mean the y and z from the tier are discarded, so only the
			// tier's x reaches the tween.
			shakePositionRange.y = initialCameraPosition.y;
			shakePositionRange.z = initialCameraPosition.z;

			// The integer overload excludes its maximum, so the result is 0 or 1, giving an even
			// chance of shaking left or right.
			int randomInt = Random.Range(0,2);
			print("randomInt ================ " + randomInt);
			if(randomInt == 0){
				// The target takes y from the z copied out of initialCameraPosition and keeps the
				// camera's current z.
				shakePositionRange = new Vector3(shakePositionRange.x,shakePositionRange.z,_baseCameraPosition.z);
			}else {
				shakePositionRange = new Vector3(-shakePositionRange.x,shakePositionRange.z,_baseCameraPosition.z);
			}
			// -1 ignores the tiers and the sign and uses a small fixed offset from the camera's
			// current position, with a shorter speed.
			if(_damage == -1){
				shakePositionRange = new Vector3( _baseCameraPosition.x - 0.1f,_baseCameraPosition.y + 0.1f, _baseCameraPosition.z + 0.02f);
				shakeSpeed = 0.3f;
			}
			// On an enemy turn in multi mode the target's y and z are fixed values, replacing
			// whatever the branches above produced.
			if(isMultiMode && _turnType == _ENEMY){
				print("isMultiMode && _turnType == 3");
				shakePositionRange.y = 3.8f;
				shakePositionRange.z = -3.6f;
			}
			HOTween.Shake(_camera.transform,shakeSpeed,   
				new TweenParms()
				.Prop( "localPosition", shakePositionRange)
				.Delay(0f)
				.Ease( EaseType.Linear)
				.OnComplete( shakeEnd)
				,0.1f, 0.12f); 
		}
	}
	/// <summary>
	/// Completion callback of the shake tween; a kill of the camera's tweens clears isShake
	/// itself.
	/// </summary>
	private void shakeEnd(){

		isShake = false;
	}

	public void HitStop () {
	}

	/// <summary>
	/// Restores the normal time scale once time seconds of scaled time have passed.
	/// </summary>
	IEnumerator HitStopRecover(float time){
		yield return new WaitForSeconds(time);
		Time.timeScale = 1;
	}

	private void adjustCamera(){
		isSwing = false;
		// Killing the camera's tweens also stops any running shake before its OnComplete fires, so
		// the flag reset on the next line is what allows later shakes.
		HOTween.Kill(_camera.transform);
		isShake = false;

		// Two parallel 0.1 s tweens return the camera's rotation and local position to their
		// defaults.
		HOTween.To(_camera.transform, 0.1f,
			new TweenParms()
			.Prop("eulerAngles",defaultCameraEulerAngles)
			.Delay(0f)
			.Ease( EaseType.Linear)
		); 

		HOTween.To(_camera.transform, 0.1f,
			new TweenParms()
			.Prop("localPosition",defaultCameraPosition)
			.Delay(0f)
			.Ease( EaseType.Linear)
		); 

	}


	public void HitEffect(Vector3 pos){	

		// The hit effect is parented to _InstantStage, so pos is local to that stage.
		var obj = InstantObject(hitPrefab, _InstantStage, pos);
		obj.transform.localScale = new Vector3(1,1,1);

	}

	public void destroyPawnEffect(Vector3 pos){	
	}

	public void destroyPawnEffectMap(Vector3 pos){	
		_SE.playSE("dead");
		print("+++ destroyPawnEffectMap +++");
		print("pos " + pos);
		Vector3 subPos = pos;
		subPos.z = -0.05f;

		// Unlike the other effects this one has no parent, so subPos is a world position, and the
		// debris is shrunk to 0.2.
		var obj = Instantiate(_rockFragmentDead);
		obj.transform.position = subPos;
		obj.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
	}

	/// <summary>
	/// Levels 1 to 3 pick the small, medium or large fragment; any other level spawns nothing. pos
	/// is local to this object's parent, with z forced to -0.04.
	/// </summary>
	public void HitRock(Vector3 pos , int _level  ){	

		Vector3 subPos = pos;
		subPos.z = -0.04f;
		if(_level == 1){
			InstantObject(_rockFragmentSmall, transform.parent, subPos);
		}else if(_level == 2){
			InstantObject(_rockFragmentMidium, transform.parent, subPos);
		}else if(_level == 3){
			InstantObject(_rockFragmentLarge, transform.parent, subPos);
		}
	}

	public void DeadRock(Vector3 pos  ){	

		Vector3 subPos = pos;
		subPos.z = -0.05f;
		// Same placement as HitRock but always the dead-rock fragment at z -0.05.
		InstantObject(_rockFragmentDead, transform.parent, subPos);
	}

	/// <summary>
	/// Same level-to-fragment mapping as HitRock, placed at z -0.05.
	/// </summary>
	public void groundRock (Vector3 pos , int _level ){
		Vector3 subPos = pos;
		subPos.z = -0.05f;

		if(_level == 1){
			InstantObject(_rockFragmentSmall, transform.parent, subPos);
		}else if(_level == 2){
			InstantObject(_rockFragmentMidium, transform.parent, subPos);
		}else if(_level == 3){
			InstantObject(_rockFragmentLarge, transform.parent, subPos);
		}
	}

	/// <summary>
	/// The loop starts at 1, so randNum - 1 pieces spawn and a roll of 0 or 1 spawns none. For
	/// example, ranges 3 and 8 give randNum 3 to 7, which is 2 to 6 pieces.
	/// </summary>
	public void rockExplosion(Vector3 pos, int numRange1, int numRange2, float extraPower){

		// The cap is applied before map view triples both bounds, so map view can roll up to 89
		// and spawn 88 pieces.
		if(numRange2 > 30){
			numRange2 = 30;
		}
		int randNum = Random.Range(numRange1,numRange2);

		print("gameState " + _gameState);
		if(_gameState == "mapView"){
			randNum = Random.Range(numRange1 * 3,numRange2 * 3); //map
			for(int i = 1; i < randNum; i++){
				// Map pieces spread ±0.05 around pos at z 0.2 under _mapRockContainer. Their z
				// push is scaled by a fixed 0.4 instead of extraPower, and their sideways force is
				// capped at ±6.
				Vector3 subPos = new Vector3(Random.Range(-0.05f, 0.05f) + pos.x , Random.Range(-0.05f, 0.05f) + pos.y , 0.2f );
				var obj = InstantObject(_rockPrefabMapVew,_mapRockContainer, subPos);
				float randomScale = Random.Range (0.1f, 1.1f);
				obj.transform.localScale = new Vector3(randomScale,randomScale,randomScale);

				float randPower = 6.0f;
				obj.GetComponent<Rigidbody>().AddForce(Random.Range(-randPower, randPower), Random.Range(-randPower, randPower), Random.Range(-70, -120) * 0.4f); 
				// Random.Range(500, 500) always returns 500, so every piece gets the same spin.
				obj.GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(500, 500),200,200);
			}
		}else{
			for(int i = 1; i < randNum; i++){
				// Board pieces use a random prefab from _rockPrefab, spread ±0.1 at z 1.4, and get
				// up to ±15 sideways force with the z push scaled by extraPower.
				Vector3 subPos = new Vector3(Random.Range(-0.1f, 0.1f) + pos.x , Random.Range(-0.1f, 0.1f) + pos.y , 1.4f );
				int randPrefab = Random.Range(0,_rockPrefab.Length);
				var obj = InstantObject(_rockPrefab[randPrefab],_rockContainer.transform, subPos);
				float randomScale = Random.Range (0.1f, 1.1f);
				Vector3 randomScaleVector = new Vector3(randomScale,randomScale,randomScale);
				obj.transform.localScale = randomScaleVector;
				float randPower = 15.0f;
				obj.GetComponent<Rigidbody>().AddForce(Random.Range(-randPower, randPower), Random.Range(-randPower, randPower), Random.Range(-70, -120) * extraPower); 
				obj.GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(500, 500),200f,200f);
			}
		}

	}

	/// <summary>
	/// The parent is set before localPosition, so pos is measured relative to _parent; with a null
	/// parent the object sits at the scene root and pos is a world position.
	/// </summary>
	public GameObject InstantObject(GameObject _prefab, Transform _parent, Vector3 pos  ){

		var obj = Instantiate(_prefab);
		obj.transform.parent = _parent;
		obj.transform.localPosition = pos;
		return obj;
	}

	/// <summary>
	/// Clearing isCardToggle makes this run once per hold. isTracking is set even when no panel
	/// opens, so the panel cannot reopen until hideCardDetail clears it.
	/// </summary>
	private void setCardDetail(){
		Vector3 corner= _camera.ViewportToWorldPoint(cardTogglePosition);  
		isCardToggle = false;
		toggleCount = 0;
		if(!isTracking && _cardObj != null){
			_cardDetail.gameObject.SetActiveRecursively(true);
			Vector3 position = _cardObj.transform.position;
			position.y += 0.27f;
			setDetailText(_cardObj.cardNumber,_cardObj.cardName.ToUpper());

			// The panel starts 0.07 below its target, 0.27 above the card, and slides up over 0.1
			// s.
			Vector3 startPosition = position;
			startPosition.y -= 0.07f;
			_cardDetail.position = startPosition;

			HOTween.To(_cardDetail.transform, 0.1f,
				new TweenParms()
					.Prop("position",position)
					.Ease( EaseType.EaseOutSine)
			);         
		}
		isTracking = true;
	}

	/// <summary>
	/// Unknown language codes leave both texts unchanged. EN shows the name the caller passes,
	/// while the other codes look up a translated name by card number.
	/// </summary>
	private void setDetailText(int cardNum, string _name){

		if(_language == "EN"){
			_cardDetailText.text = _cardData.GetSkillText(cardNum).ToUpper();
			_cardDetailName.text = _name;
		}else if(_language == "DE"){
			_cardDetailText.text = _cardData.GetSkillTextDE(cardNum).ToUpper();
			_cardDetailName.text = _cardData.GetNameDE(cardNum).ToUpper();
		}else if(_language == "FR"){
			_cardDetailText.text = _cardData.GetSkillTextFR(cardNum).ToUpper();
			_cardDetailName.text = _cardData.GetNameFR(cardNum).ToUpper();
		}else if(_language == "JP"){
			_cardDetailText.text = _cardData.GetSkillTextJP(cardNum).ToUpper();
			_cardDetailName.text = _cardData.GetNameJP(cardNum).ToUpper();
		}else if(_language == "CH1"){
			_cardDetailText.text = _cardData.GetSkillTextCH1(cardNum).ToUpper();
			_cardDetailName.text = _cardData.GetNameCH1(cardNum).ToUpper();
		}else if(_language == "CH2"){
			_cardDetailText.text = _cardData.GetSkillTextCH2(cardNum).ToUpper();
			_cardDetailName.text = _cardData.GetNameCH2(cardNum).ToUpper();
		}
	}


	/// <summary>
	/// Opens the panel for the dragged piece under the same once-per-hold and isTracking rules as
	/// setCardDetail.
	/// </summary>
	private void setPawnDetail(){
		Vector3 corner= _camera.ViewportToWorldPoint(defaultPosition);  
		isPawnToggle = false;
		toggleCount = 0;
		print (" ----------setPawnDetail----------isTracking " + isTracking);
		if(!isTracking){
			_cardDetail.gameObject.SetActiveRecursively(true);
			print("_dragObj " + _dragObj.transform.localPosition);
			print("defaultPosition" + defaultPosition);
			print("pos " + corner);
			Vector3 position = _dragObj.transform.position;


			position.y += 0.27f; 
			Vector3 detailScreenPosition = new Vector3((_dragObj.transform.localPosition.x * screenVector.x ) + (screenVector.x / 2) , _dragObj.transform.localPosition.y * screenVector.y , 0f);
			setDetailText(_dragObj._cardNumber,_dragObj.name.ToUpper());
			print("_dragObj.pawnMx " + _dragObj.pawnMx);
			Vector3 mxPosition = _matrixTile.MatrixToPosition2(_dragObj.pawnMx);
			positionToUI(mxPosition);
			positionToUI2(mxPosition);
	
			// The panel starts at tapPos shifted by half of screenVector in x and y, with z -1000.
			Vector3 panelPosition = tapPos;
			panelPosition.x -= screenVector.x / 2f;
			panelPosition.y -= screenVector.y / 2f;
			panelPosition.z = -1000f;
			_cardDetail.localPosition = panelPosition;
			// The tween then lifts the panel by a seventh of screenVector.y for characterType 2
			// and by a twentieth for every other type.
			if(_dragObj.characterType == 2){
				panelPosition.y += screenVector.y / 7f;
			}else{
				panelPosition.y += screenVector.y / 20f;
			}
			HOTween.To(_cardDetail.transform, 0.1f,
				new TweenParms()
					.Prop("localPosition",panelPosition)
					.Ease( EaseType.EaseOutSine)
			);         
		}
		isTracking = true;
	}

	/// <summary>
	/// isTracking is always cleared, but the panel is moved off to x 3000 and hidden only during
	/// the Ally turn.
	/// </summary>
	public void hideCardDetail(){	
	
		isTracking = false;
		if(_turnStatus == "Ally"){
			_cardDetail.localPosition = new Vector2(3000f, 0f);
			_cardDetail.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// A toggle must be held for 6 frames before a panel opens, and only on the Ally turn with
	/// isHideCard false. A card toggle takes priority over a piece toggle. Off the Ally turn
	/// toggleCount keeps rising, so the panel opens on the first frame the turn becomes Ally.
	/// </summary>
	void Update () {
		if(isCardToggle == true){
			toggleCount ++;	
			if(toggleCount >= 6 && isHideCard == false){	
				if(_turnStatus == "Ally"){
					setCardDetail();
				}
			}
		}else if(isPawnToggle == true){
			toggleCount ++;	
			if(toggleCount >= 6  && isHideCard == false){					
				if(_turnStatus == "Ally"){
					setPawnDetail();
				}
			}
		}
		_counter ++;
		// _counter wraps back to 0 after passing 600.
		if(_counter > 600){	
			_counter = 0;
		}

	}

	public void basePositionChange (){	
	}

	/// <summary>
	/// Both stages move to the transform's local x and y, with z fixed at -200.
	/// </summary>
	public void basePositionChangeByTransform (Transform _t){
		Vector3 subPos = _t.localPosition;
		subPos.z = -200f;
		_Stage.transform.localPosition = subPos;
		_InstantStage.localPosition = subPos;
	}

	public void pawnInitializeFromObjectPool(int cardNum, Vector2 mx){
		// On a pool miss, setPawnFromCard adds an inactive piece for this card and the search runs
		// again.
		var _pawn = searchGameObjectFromObjectPool(cardNum);

		if(_pawn == null){//objectPool searched by name
			setPawnFromCard(cardNum);
			_pawn = searchGameObjectFromObjectPool(cardNum);
		}

		print("///// pawnInitialize //////");
		Vector3 _pos1 = _matrixTile.MatrixToPosition(mx);
		int _manaEuro = _cardData.GetMana(cardNum);
		// Drop height depends on mana: 5 or more drops from -0.8, 2 to 4 from -0.4, and anything
		// lower from -0.3.
		_pos1.z = -0.3f;
		if(_manaEuro >= 5){
			_pos1.z = -0.8f;
		}else if( _manaEuro >= 2 ){
			_pos1.z = -0.4f;
		}
		_pawn.transform.parent = _Stage.transform;
		_pawn.transform.localPosition = _pos1;


		var _pawnCon =_pawn.GetComponent<PawnController>();
		_pawnCon.isCharacter = true;
		_pawnCon.isStatic = false;
		_pawnCon.isMove = false;
		_pawnCon.isStarting = true;
		_pawnCon._isShake = true;

		Rigidbody _physicObj = _pawn.GetComponent<Rigidbody>();
		_physicObj.useGravity = true;
		_physicObj.isKinematic = false;

		// The resting position sits at z -0.195 with a per-row y nudge: row 1 +0.04, row 3 -0.05,
		// row 4 -0.06, and other rows unchanged.
		_pos1.z = -0.195f;
		if(mx.y == 1){
			_pos1.y += 0.04f;
		}else if(mx.y == 2){
		}else if(mx.y == 3){
			_pos1.y -= 0.05f;
		}else if(mx.y == 4){
			_pos1.y -= 0.06f;
		}
		_pawnCon.defaultSetPosition = _pos1;
		_pawnCon.setDefaultPosition();
		// The integer overload excludes its maximum, so tilts fall in -1..0 for mana 3 or more and
		// -2..1 otherwise; heavier pieces also get a stronger drop force.
		int _rot = 2;
		
		if(_manaEuro >= 5){
			_pawn.transform.eulerAngles = new Vector3(Random.Range(-1, 1),Random.Range(-1, 1),Random.Range(-1, 1));
			_pawnCon.shootDrop( _physicObj,-0.6f,0.3f);
		}else if(_manaEuro >= 3){
			_pawn.transform.eulerAngles = new Vector3(Random.Range(-1, 1),Random.Range(-1, 1),Random.Range(-1, 1));
			_pawnCon.shootDrop( _physicObj,-0.4f,0.3f);
		}else{
			_pawn.transform.eulerAngles = new Vector3(Random.Range(-_rot, _rot),Random.Range(-_rot, _rot),Random.Range(-_rot, _rot));
			_pawnCon.shootDrop( _physicObj,-0.3f,0.3f);
		}

		// Type 2 marks an Ally-turn piece with the ally base texture; any other turn gives type 3,
		// the enemy texture and AI control.
		if(_turnStatus == "Ally"){
			_pawnCon.characterType = 2;

			_pawnCon.transform.Find("pawn/base").GetComponent<Renderer>().material.mainTexture = _resource.allyBaseTexture;
		}else{
			_pawnCon.characterType = 3;
			_pawnCon.transform.Find("pawn/base").GetComponent<Renderer>().material.mainTexture = _resource.enemyBaseTexture;
			_pawn.gameObject.GetComponent<AIController>().isAI=true;
		}
		_pawnCon._cardNumber = cardNum;

		print("_pawn._cardNumber ============ " + _pawnCon._cardNumber);
		print("================");
		_pawnCon.Stamina = _cardData.GetHP(_pawnCon._cardNumber);

		_pawnCon.startFromMoveFalse = false;
		_pawnCon.pawnMx = mx;
		_pawnCon.defaultMX = mx;
		_pawnCon.isSleep=true;

		_pawnCon.OnStart();
		// Runs after pawnMx and characterType are set, so the grid cell is recorded with the
		// piece's final type and position.
		_matrixTile.arrayContainSwitch(_pawnCon.characterType,mx);//Array Switch
		print("isMultiMode " + isMultiMode);
		print("_turnType " + _turnType);
		print("================");

		if(isMultiMode && _turnType == _ENEMY){
			flipPawnSelf(_pawn.transform);
		}
		print("================");

		// The piece grows from 0.6 to full size over 0.2 s, and the completion passes the
		// controller to activatePawn.
		_pawn.transform.localScale = new Vector3(0.6f,0.6f,1f);

		Vector3 _local = new Vector3(1f,1f,1f);
		
		HOTween.To(_pawn.transform, 0.2f,
			new TweenParms()
				.Prop("localScale",_local)
				.Delay(0f)
				.Ease( EaseType.EaseOutBack)
				.OnComplete(activatePawn,_pawnCon)
				);
	}



	/// <summary>
	/// Builds a pooled piece under _objectPoolContainer using the same mana-based height as above.
	/// It is kinematic and has no gravity, is named with its card number, is added to
	/// objectPoolPawnList and is left inactive.
	/// </summary>
	public void setPawnFromCard(int cardNum){
		Vector3 pos0 = new Vector3(0f,0f,0f);

		int _manaEuro = _cardData.GetMana(cardNum);
		pos0.z = -0.3f;
		if(_manaEuro >= 5){
			pos0.z = -0.8f;
		}else if( _manaEuro >= 2 ){
			pos0.z = -0.4f;
		}




		var _pawn = _common.InstantObject(_pawnPrefab,_objectPoolContainer,pos0);

		PawnController _pawnCon = _pawn.GetComponent<PawnController>();
		_pawnCon.InstantiatePawn(cardNum);
		_pawnCon.isCharacter = true;
		_pawnCon.isMove = false;
		_pawnCon.isStarting = true;
		_pawnCon._isShake = true;

		Rigidbody _physicObj = _pawn.GetComponent<Rigidbody>();
		_physicObj.useGravity = false;
		_physicObj.isKinematic = true;

		_pawnCon.defaultSetPosition = pos0;
		_pawnCon.setDefaultPosition();

		_pawnCon._cardNumber = cardNum;
		_pawn.name = cardNum.ToString();
		objectPoolPawnList.Add(_pawn);
		_pawn.SetActive(false);
	}

	public void setPawnFromCard2x(Card _card, Vector3 pos0){
		print("///// setPawnFromCard //////");
		// The card is removed from the current deck slot before the piece is spawned.
		_nowDeck.GetComponent<CardSlot>().cardDelete(_card);

		Vector3 subPos = pos0;
		subPos.z = -0.9f;
		var _pawn = _common.InstantObject(_pawn2xPrefab,_Stage.transform,subPos);
		PawnController _pawnCon = _pawn.GetComponent<PawnController>();

		_pawnCon.isCharacter = true;
		_pawnCon.isMove = false;

		Rigidbody _physicObj = _pawn.GetComponent<Rigidbody>();
		_physicObj.useGravity = true;
		_physicObj.isKinematic = false;

		// The grid cell comes from the spawn position at z -0.9, before z is changed to the
		// resting -0.195.
		Vector2 pawnPosition = _matrixTile.PositionToMatrix(subPos);
		subPos.z = -0.195f;
		_pawnCon.defaultSetPosition = subPos;
		_pawnCon.setDefaultPosition();

		_pawnCon.is2xPosition = _card.is2xPosition;
		_pawnCon.defaultMxList = _card.defaultMxList;

		//character type
		if(_turnStatus == "Ally"){
			_pawnCon.characterType = 2;
		}else{
			_pawnCon.characterType = 3;
			Transform subTransform = _pawn.transform.Find("pawn/base/base");
			// Enemy pieces get every child of pawn/base/base recoloured through setMaterialColor.
			for (var i=0; i<subTransform.childCount; i++) { 
				GameObject subGameObject = subTransform.GetChild(i).gameObject;
				setMaterialColor(subGameObject);
			}
		}

		int _random = Random.Range(0,characterRandomMaxNumber);
		_pawnCon._cardNumber = _card.cardNumber;

		// The integer overload gives CND a value from 20 to 99.
		int _CND = Random.Range(20,100);
		_pawnCon.CND = _CND;

		_pawnCon.Stamina = _cardData.GetHP(_pawnCon._cardNumber);

		_pawnCon.startFromMoveFalse = false;
		_pawnCon.pawnMx = pawnPosition;
		_pawnCon.defaultMX = pawnPosition;
		_pawnCon.mx2x = _card.mx2x;
		_pawnCon.defaultMx2x = _card.mx2x;
		_pawnCon.isSleep=true;



		_pawn.transform.localScale = new Vector3(0.6f,0.6f,1f);

		Vector3 _local = new Vector3(1f,1f,1f);
		
		HOTween.To(_pawn.transform, 0.2f,
			new TweenParms()
			.Prop("localScale",_local)
			.Delay(0f)
			.Ease( EaseType.EaseOutBack)
			.OnComplete(activatePawn,_pawnCon)
		);
	}



	/// <summary>
	/// The tweens on _UI are killed, not the camera's. Each entry's tween starts 0.08 s after the
	/// previous one and tweens the camera's scale to 1, so it only sets the timing; its completion
	/// moves _3DStage to that entry's position.
	/// </summary>
	public void cameraBreak(List<Vector2> cameraPositionList ){
		float _time = 0.08f;
		HOTween.Kill(_UI);
		for(int i = 0; i < cameraPositionList.Count; i++){
			Vector3 local = new Vector3(1f,1f,1f);
			
			HOTween.To(_camera.transform, _time,
				new TweenParms()
					.Prop("localScale",local)
					.Delay(_time * i)
					.Ease( EaseType.Linear)
					.OnComplete(cameraBroken,cameraPositionList[i])
			);
		}

	}
	private void cameraBroken(TweenEvent data){
		// parms[0] is the Vector2 passed to OnComplete in cameraBreak.
		Vector2 _position = (Vector2)data.parms[0];
		_3DStage.transform.localPosition = _position;
	}

	/// <summary>
	/// Seven random offsets alternate sign, and the final two zeros leave the stage back at the
	/// origin; the nine steps end about 0.72 s after the call.
	/// </summary>
	public void cameraShakeSmall (   ){
		List<Vector2> cameraPositionList = new List<Vector2>();
		cameraPositionList.Add(new Vector2(Random.Range(0.02f,0.05f),0));
		cameraPositionList.Add(new Vector2(Random.Range(-0.02f,-0.05f),Random.Range(0.04f,0.03f)));
		cameraPositionList.Add(new Vector2(Random.Range(0.01f,0.03f),Random.Range(-0.04f,-0.03f)));
		cameraPositionList.Add(new Vector2(Random.Range(-0.01f,-0.03f),Random.Range(0.0f,0.02f)));
		cameraPositionList.Add(new Vector2(Random.Range(0.04f,0.03f),Random.Range(0.0f,-0.02f)));
		cameraPositionList.Add(new Vector2(Random.Range(-0.04f,-0.03f),Random.Range(0.0f,0.01f)));
		cameraPositionList.Add(new Vector2(Random.Range(0.05f,0.04f),Random.Range(0.0f,-0.01f)));
		cameraPositionList.Add(new Vector2(0,0 ));
		cameraPositionList.Add(new Vector2(0,0 ));
		cameraBreak (cameraPositionList);
	}

	private IEnumerator waitAndActivateSkill(float time, PawnController _p){
		yield return new WaitForSeconds(time);

		// Only the second skill slot is used. Skill 7 skips range setup and activation, but
		// chainCheck still runs afterwards.
		int _skillNumber =  _p.skillList[1];
		string _attackRange =  _skillData.GetAttackRange(_skillNumber);
		if(_skillNumber == 7){
		}else{
		string _rangeAreaType = _skillData.GetRangeAreaType(_skillNumber);
		_p._damageType = _skillData.GetDamageType(_skillNumber);
		// Box skills mark every piece in the area around pawnMx; other skills use setAttackRange
		// with range 1.
		if(_rangeAreaType == "box"){
			List<PawnController> _pawnList = getPawnList();
			_p._areaRange = _skillData.GetAreaRange(_skillNumber);
			_p.attackMarkList = _p.setAttackAreaRangeBox(_p.pawnMx,_pawnList);
		}else{
				_p.setAttackRange(_p.pawnMx,1);
		}

		// added skill self range effect
		if(_attackRange == "self" && _p._damageType != "damage"){
			// Self-range skills that do not deal damage also mark the caster, so the skill affects
			// it too.
			_p.attackMarkList.Add(_p);		
		}

		_p.activateAwakeSkill(1,false);//index,is from active

		}
 
		chainCheck();
	}



	private void activatePawn(TweenEvent data){
		// The controller was attached as the OnComplete argument by the spawn tweens.
		PawnController _p = data.parms[0] as PawnController; 
		StartCoroutine(waitAndActivateSkill(0.6f,_p));
	}


	//debugMode
	private void loadDataInitialize(){
		debugMode = _saveData.loadDataBool("DebugMode");
		if(debugMode == true){
			_button.transform.Find("debug").GetComponent<Button>().colorRed();
		}

	}


	/// <summary>
	/// Applies the layer recursively to every descendant unless needSetChildrens is false; a null
	/// object is ignored.
	/// </summary>
	public void SetLayer(GameObject gameObject, int layerNo, bool needSetChildrens = true)
	{
		if( gameObject == null )
		{
			return;
		}
		
		gameObject.layer = layerNo;

		if( needSetChildrens == false )
		{
			return;
		}
		
		foreach( Transform transform in gameObject.transform )
		{
			SetLayer( transform.gameObject, layerNo, needSetChildrens );
		}
	}

	/// <summary>
	/// Spawns each master-group card in a row 0.2 apart at y -0.22. The 0.7 scale given at spawn is
	/// then replaced: the piece at x 0 becomes 1.5 and the rest 0.7.
	/// </summary>
	public void makeMasterList(){
		_masterDeck = new List<int>();
		int length = _cardData.GetCount();
		int countMasterListLength = 0;
		for(int i=0;i<length;i++){
			if(_cardData.GetGroupType(i) == "master"){
				_masterDeck.Add(i);
				Vector3 _local = new Vector3(0.7f,0.7f,0.7f);
				Vector3 pos = new Vector3(countMasterListLength * 0.2f,-0.22f,0f);
				PawnController _p = setPawnFromCardNumber(i,_masterDeckContainer,pos,false,false,false,_local,2,true,true);
				countMasterListLength ++;
				float masterScale = 1.5f;
				if(!(pos.x <= 0.1f && pos.x >= -0.1f)){
					masterScale = 0.7f;
				}
				_p.transform.localScale = new Vector3(masterScale,masterScale,masterScale);
			}
		}
		for(int i=0;i<_masterDeck.Count;i++){
			print("_masterDeck " + _cardData.GetName(_masterDeck[i]));
		}
		// The container and all its descendants are put on layer 25.
		_masterDeckContainer.gameObject.layer = 25;
		_menu.setIsMasterSelect();
		SetLayer(_masterDeckContainer.gameObject,25);
	}


	public void startBoxUIOff(){
		_startBoxUI.SetActive(false);
	}

	public void startBoxUIOn(){}

	public void closeBag(){
		_SE.playSE("click1");
	}

	/// <summary>
	/// Closes the start UI and switches _gameState to master selection, then moves and rotates the
	/// camera over 0.8 s. The 0.4 s scale tween calls setDioramaLightOn, and the back button slides
	/// in after 0.5 s.
	/// </summary>
	public void openBag(){
		_SE.playSE("openBag");
		GameObject.Find("Diorama").GetComponent<DioramaManager>().setDioramaPose();


		_quitButton.SetActive(false);
		vsButtonOff();
		_startBoxUI.SetActive(false);
		HOTween.Kill(_startBox.transform);
		_leaf3.Play();


		_menu.setIsMasterSelect();
		_gameState = "masterSelect";
		// Stopping a coroutine by string only affects one started by the same name string.
		StopCoroutine("startTilePosition");
		setTilePositionContainerReset();
		_masterSelectView.gameObject.SetActive(true);
		_dioramaBackButon.gameObject.SetActive(false);
		Invoke("backButtonIn",0.5f);
		Invoke("masterSelectIn",0f);

		Vector3 position = new Vector3(0.98f,-5.48f,-1.3f);
		Vector3 cameraAngles = new Vector3(301f,56,299f);
		_camera.transform.DOMove(position, 0.8f).SetEase(Ease.InOutCubic).OnComplete(closeButtonAppear);
		_camera.transform.DORotate(cameraAngles, 0.8f).SetEase(Ease.InOutCubic);
		_camera.transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetEase(Ease.InOutCubic).OnComplete(setDioramaLightOn);
	}

	public void masterSelectIn(){
		_masterSelectView.FirstIn();
	}
	/// <summary>
	/// The button snaps to x 200 and then slides to x 250 over 0.2 s.
	/// </summary>
	private void backButtonIn(){
		_dioramaBackButon.gameObject.SetActive(true);
		_dioramaBackButon.anchoredPosition= new Vector2(200f,110);
		_dioramaBackButon.DOAnchorPosX(250f, 0.2f, false); 
	}
	/// <summary>
	/// Deactivates _mainLight; setDioramaLightOff reactivates it and plays a sound.
	/// </summary>
	private void setDioramaLightOn(){
		_mainLight.gameObject.SetActiveRecursively(false);
	}
	private void setDioramaLightOff(){
		_SE.playSE("openBag");
		_mainLight.gameObject.SetActiveRecursively(true);
	}

}
