/*
 * A board piece in a Unity scene, holding its card stats, its model and its floating status panel.
 * Awake caches scene objects found by name. InstantiatePawn then loads the character model as a
 * child named "pawn". OnStart, which is called from outside, finds the body, base and mesh under
 * that child, builds the status UI and loads stats through setParameter. After setup, moveTrue and
 * moveFalse switch the piece between acting and idle by changing isMove, the material and the
 * animation. The targeting methods add and remove mark objects on the status panel, and
 * OnCollisionEnter plays the landing effects once when the piece drops onto layer 19.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
public partial class PawnController : MonoBehaviour {


	public GameObject hitPrefab;
	RockManager _gameManager;
	public int tapRange;
	public int tapDistance;
	/// <summary>
	/// OnCollisionEnter reacts only while this is zero, and the layer 19 branch raises it, so the
	/// landing effects play once per piece.
	/// </summary>
	public int smokeCount;



	public GameObject _UIprefab;

	Common _common;

	Transform _StatusStage;

	
	public Vector3 defaultSetPosition;
	public Vector3 defaultPosition;
	public Vector3 previousPosition;
	public Vector3 defaultLocalPosition;
	public bool isCharacter;



	public RoomUIcontroller isRoom;


	CardData _cardData;
	ResourceContainer _resource;
	Transform _InstantStage;
	GameObject _cannonBall;
	GameObject _UI;

	int pawnDistance;
	GameObject _debug;
	public UILabel _devText1;
	public UILabel _devText2;

	Transform _mainBody;
	/// <summary>
	/// _falseMaterial is put into the first material slot by moveFalse, and _originalMaterial is
	/// captured in OnStart and restored by activeColor.
	/// </summary>
	public Material _falseMaterial;
	public Material _allyMaterial;
	public Material _enemyMaterial;
	Material _originalMaterial;



	GameObject _statusUI;
	public UILabel _statusText1;
	public UILabel _statusText2;
	public UILabel _statusText3;
	public UILabel _statusText4;
	UISprite _conditionSprite;
	Transform _infoWindow;
	Transform _cardContainer;

	public bool isSelected;
	public bool isCopied;
	public int _cardNumber;

	GameObject _bones;

	/// <summary>
	/// Set only by Targeting, and only when the target's characterType differs from this pawn's.
	/// </summary>
	public PawnController _targetPawn;



	Transform _buffContainer;
	public int stanCount;
	SkillData _skillData;

	public bool isPower2;
	public int _shieldPower;
	public int _weaponATK;
	public int _armorHP;
	public int _helmHP;
	public int selectSkillID;
	public int maxHP;
	public int Stamina;
	public int StaminaMax;
	public int HP;
	public int ATK;
	public int DEF;
	public int HIT;
	public int DEX;
	public int Mana;
	public int COST;
	public Vector2 pawnMx;
	public string _type;
	public int power;
	public int CND;
	public int ID;
	public int WT;
	public int WTmax;
	public int _range;
	public int _areaRange;
	public string _rangeType;
	public string _rangeAreaType;
	public int visionHP;
	public int visionATK;
	public int visionHIT;
	public int debugATK;
	public int debugHIT;
	public int baseATK;
	public int baseDEF;
	public int baseMagicDEF;
	public int baseDEX;
	public int buffATK;
	public int dontMoveBuff;
	public int actionCountMax;
	public int actionCount;
	public string _damageType;
	public int moveRangeMax;
	public int flagPowerEffective;
	public int flagPower;
	public string _pawnType;
	public string _groupType;
	public bool isLeader;
	public int deathAbility;
	public int physicalShield;
	public int attackBuff;
	public int attackDownDebuff;
	bool isBlow;
	public List<int> HPlist;
	public bool isMoved;
	public bool isMove;
	public bool startFromMoveFalse;
	public string _defaultWeapon;
	public List<int> skillList;
	public List<int> deckList;
	public int actionTurn;
	public int[] skillSlot;
	public int nowSkillCount;
	public int _tileCounter;

	public GameObject dummyPawn;
	Transform _pawn;

	public int characterType;
	Vector3 bodyDefault;
	public int nowTileNumber;
	int stopTileNumber;
	int jumpCounter;
	int nowTileNumberBackup;
	public int playerDistance;
	Transform _body;

	public bool isAlive;

	private int attackReadyListCountMax;
	private int attackCount;
	List<int> attackReadyList;
	List<int> weaponCardList;

	public bool isTargetMarked;

	public Vector2 distanceVector;
	public string damageType;
	public bool isSleep;
	public int isChained;
	public int chainedNumber;
	public int _myNumber;

	public bool isCharme;
	public bool isRevive;
	public bool isRevive2;
	public bool isRevive3;
	public int chainedBuff;

	public int attackDebuff;

	public bool haveChainPower;
	public bool haveLinkField;
	public int fieldAttackPower;
	public int fieldShieldPower;
	public int beforeFieldAttackPower;
	public int beforeFieldShieldPower;
	public string fieldLinkType;


	string _linkTypeName;
	int masterShieldPower;
	bool isReflectDamage;
	public bool isReflectable;
	public bool isReflectPoison;
	bool isKillAttack;
	bool isDamagedAttack;

	public int extraAttackPower;
	public int reflectAttackPower;
	public int reflectDamage;

	RockTileMatrix _MatrixTile;
	ParticleSystem _aura;
	public GameObject footAuraPrefab;

	public bool isStan;
	int rageDamage;
	bool isLifeSteal;
	int forLifeSteal;
	public GameObject targetMarkPrefab;

	public int moveRange;
	public int attackRange;
	public List<Vector2> moveRangeList;
	public List<Vector2> lastPositionList;

	public int killCount;

	public bool isMaster;
	public int _deployTime;
	public bool isWakeUp;

	public int enemyCharacterType;
	public FeedbackUIcontroller _feedbackUI;
	[SerializeField]
	Transform _piece;
	public List<PawnController> attackMarkList;

	Animation anim;
	string idleAnim;

	UISprite poseSprite;
	StatusUI _statusUIScript;
	int _stackCount;
	bool isStack;
	int stackPower;

	public bool is2x;
	public Vector3 is2xPosition;
	public Vector2 defaultMX;
	public List<Vector2> defaultMxList;
	public List<Vector2> mxList;
	public Vector2 mx2x;
	public Vector2 defaultMx2x;

	[SerializeField]
	int targetCharacterType;
	[SerializeField]
	List<int> riskMapDamageList;
	[SerializeField]
	List<int> attackableMapList;
	[SerializeField]
	List<int> distanceMapList;
	[SerializeField]
	List<int> masterDefenseMapList;

	int MaxHorizontal;
	int MaxVertical;

	EvaluationMap _evaluationMap;
	public int idealAttackPower;

	Vector3 pieceDefaultPosition;
	/// <summary>
	/// While true, the first layer 19 landing runs the full shake, pressure and rock effects, then
	/// clears it so later landings only play a sound.
	/// </summary>
	public bool isStarting;
	int rageAttackPower;
	public bool isSoulAbsorb;
	public bool isExplosion;
	public bool isSummonSkeleton;
	int soulPower;
	bool isGain;
	bool isReActive;

	Transform _hitBalloonStock;

	public int attackDiffPoint;
	public int masterDefensePoint;
	public int classDistanceBonus;
	public int classAttackableBonus;
	public int classRiskBonus;

	AIManager _AIM;
	AIController _AI;
	public bool isAI;

	[SerializeField]
	string _rollType;
	float _actionDelay;
	public int attackPower;
	public int totalPower;
	int masterPoint;
	public int shieldPower;

	bool isisAI;
	public bool isStatic;
	bool isHPAttack;
	public bool _isShake;

	public GameObject base4Prefab;
	Rigidbody _rig;
	Vector2 screenVector;
	float screenRatio;
	int attackBuffPower;
	string passiveSkillType;

	Animation _attackBuffAnim;
	SoundManager _sound;
	SoundManager _sound2;
	string _attackSE;

	AudioSource _audio;


	public GameObject freezeboltContainer;

	int attackerDamage;
	Vector3 attack_knockBackPos;
	string attackerDamageType;
	GameObject attackerObject;
	bool isAttackDamage;
	public bool isPreDamage;

	public string _buffType;

	ParticleSystem _weaponEffect;

	[SerializeField]
	EffectLocater _effectLocater;
	public bool isFreeze;

	Transform _attackBuff;
	string _shootType;

	float _shootHeight;
	float _shootSpeed;

	public ParticleSystem _fireballHit;
	float _attackMoveRange;

	public SkinnedMeshRenderer normalColorMesh;
	public SkinnedMeshRenderer anotherColorMesh;
	[SerializeField]
	Mesh normalMesh;
	[SerializeField]
	Mesh anotherMesh;
	/// <summary>
	/// Set true in Awake, so only the first getAnotherColorMesh call loads the alternate model and
	/// records both meshes.
	/// </summary>
	bool isFirstInstantiate;

	CardManager _cardManager;
	CardGuide _cardGuide;
	bool isHover;
	public LayerMask IgnoreLayerMask;

	Vector2 prevMx;

	bool isEachBuff;
	int eachBuffRange;
	int eachBuffPower;

	public bool isOverEnable;
	/// <summary>
	/// Common, StatusStage and hitBalloonStock are optional and null-checked. DataObject and
	/// GameManager are not, so a scene without them throws here.
	/// </summary>
	void Awake(){

		_cardData = GameObject.Find("DataObject").GetComponent<CardData>();
		GameObject common = GameObject.Find("Common");
		GameObject statusStage=GameObject.Find("StatusStage");
		GameObject hitBalloonStock=GameObject.Find("hitBalloonStock");
		isOverEnable=true;
		isFirstInstantiate=true;
		if (common != null) {
			_common = common.GetComponent<Common>();
		}
		if (statusStage != null) {
			_StatusStage = statusStage.transform;
		}
		if (hitBalloonStock != null) {
			_hitBalloonStock = hitBalloonStock.transform;
		}
		_rig = this.gameObject.GetComponent<Rigidbody>();
		_gameManager=GameObject.Find("GameManager").GetComponent<RockManager>();
		_cardGuide=_gameManager._cardGuide.GetComponent<CardGuide>();

	}
	/// <summary>
	/// Has an effect only in multi mode: characterType 2 gets normalMesh and every other type gets
	/// anotherMesh. Both meshes must already be recorded by getAnotherColorMesh.
	/// </summary>
	void changeMesh(){
		if(_gameManager.isMultiMode){
			if(characterType==2){
				transform.Find("pawn/pawn/pawn").GetComponent<SkinnedMeshRenderer>().sharedMesh=normalMesh;
			}else{
				transform.Find("pawn/pawn/pawn").GetComponent<SkinnedMeshRenderer>().sharedMesh=anotherMesh;
			}
		}
	}
	/// <summary>
	/// On the first call, loads "anotherCharacter/" plus the card's asset name, keeps only its
	/// SkinnedMeshRenderer, records the current and alternate meshes, and then applies changeMesh.
	/// Later calls only reapply changeMesh.
	/// </summary>
	void getAnotherColorMesh(int _num){

		if(isFirstInstantiate){
			string _assetName=_cardData.GetAssetName(_num);

			string _charaPath="anotherCharacter/"+_assetName;

			GameObject _cPawn=_common.InstantLoadObject(_charaPath,this.transform,new Vector3(0f,0f,0f));
			_cPawn.name="pawn";	
			anotherColorMesh=_cPawn.transform.Find("pawn/pawn").GetComponent<SkinnedMeshRenderer>();
			// The renderer is moved under this pawn before Destroy, because destroying the loaded
			// object also destroys its children.
			anotherColorMesh.transform.parent=this.transform;
			anotherColorMesh.name="anotherMesh";
			Destroy(_cPawn);
			// Reads the mesh of the model already under "pawn/pawn/pawn", so InstantiatePawn must
			// have run before this.
			normalMesh=this.transform.Find("pawn/pawn/pawn").GetComponent<SkinnedMeshRenderer>().sharedMesh;
			anotherMesh=anotherColorMesh.sharedMesh;		
			changeMesh();	

		}else{
			changeMesh();
		}
		isFirstInstantiate=false;

	}
	void setAnotherColorMesh(){

		SkinnedMeshRenderer _anotherColorMesh=transform.Find("pawn/pawn/pawn").GetComponent<SkinnedMeshRenderer>();
		

	}
	public void SetAnotherMaterial(Material _mat){
		transform.Find("pawn/pawn/pawn").GetComponent<SkinnedMeshRenderer>().material=_mat;
	}
	/// <summary>
	/// Not a Unity message, so it must be called explicitly after InstantiatePawn. The character
	/// branch looks up "pawn", "pawn/pawn", "pawn/base", "fireballHit2", "feedbackUI" and
	/// "debugText" as children.
	/// </summary>
	public void OnStart () {
		
		_audio=this.gameObject.GetComponent<AudioSource>();
		_sound=GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_sound2=GameObject.Find("SoundManager2").GetComponent<SoundManager>();
		string _scene=Application.loadedLevelName;
		// For characters, the local position is converted to screen and then to UI coordinates and
		// offset by (-65, +100). The Map and Organize scenes use the raw local position.
		Vector3 _panelPos=transform.localPosition;
		_AI=this.gameObject.GetComponent<AIController>();
		if (isCharacter) {
			_gameManager=GameObject.Find("GameManager").GetComponent<RockManager>();
			_MatrixTile=GameObject.Find("TileManager").GetComponent<RockTileMatrix>();
			MaxVertical=_MatrixTile.MaxVertical;
			MaxHorizontal=_MatrixTile.MaxHorizontal;
			_evaluationMap=GameObject.Find("evaluationMap").GetComponent<EvaluationMap>();
			// Static pawns skip map setup. Their status panel gets no parent link and is parked at
			// x = 2000.
			if(!isStatic){
				mapInitialize();
			}

			_fireballHit=transform.Find("fireballHit2").gameObject.GetComponent<ParticleSystem>();
			_fireballHit.Stop();
			_panelPos=_gameManager.PositionToWorldToScreen(_panelPos);
			_panelPos=_gameManager.getPosition(_panelPos);
			_panelPos.x-=65;
			_panelPos.y+=100;
			_statusUI=_common.InstantObject(_UIprefab,_StatusStage,_panelPos);

			// In multi mode, the panel of a non-leader piece with characterType 3 is flipped.
			if(_gameManager.isMultiMode&&characterType==3&&isLeader==false){
				_gameManager.transformflipSelf(_statusUI.transform);
			}
			if(isStatic){
				StatusUI _su=_statusUI.GetComponent<StatusUI>();
				_su._parent=null;
				_su.transform.localPosition=new Vector3(2000,0,0);
			}
			
			_debug=transform.Find("debugText").gameObject;
			_devText1=_debug.transform.Find("text1").GetComponent<UILabel>();
			_devText2=_debug.transform.Find("text2").GetComponent<UILabel>();
		}else if(_scene=="Map"){
				MapViewManager _mapViewManager=GameObject.Find("UI").GetComponent<MapViewManager>();
				_statusUI=_common.InstantObject(_UIprefab,_StatusStage,_panelPos);

				}else if(_scene=="Organize"){
					_statusUI=_common.InstantObject(_UIprefab,_StatusStage,_panelPos);

				}else{
					Rigidbody rig=this.gameObject.GetComponent<Rigidbody>();
				}

		_skillData=GameObject.Find("DataObject").GetComponent<SkillData>();

		// Later code compares this name with "kunoichi", "Hanzo", "HANZO" and "Miyamoto" to choose
		// animations and effects.
		this.name=_cardData.GetName(_cardNumber);

		// Only the character, Map and Organize branches create _statusUI, and the lines below
		// dereference it.
		_statusUIScript = _statusUI.GetComponent<StatusUI>();
		if(this.name=="kunoichi"){
			anim.Play("Fall");
		}
		if(!isStatic){
			_statusUIScript.SetParent(this.transform,characterType);	
		}

		_statusText1=_statusUI.transform.Find("text1").GetComponent<UILabel>();
		_statusText2=_statusUI.transform.Find("text2").GetComponent<UILabel>();
		_statusText3=_statusUI.transform.Find("text3").GetComponent<UILabel>();
		_statusText4=_statusUI.transform.Find("attack/text4").GetComponent<UILabel>();
		_conditionSprite=_statusUI.transform.Find("condition").GetComponentInChildren<UISprite>();
		_buffContainer=_statusUI.transform.Find("buff");
		_attackBuff=_statusUI.transform.Find("attack").GetComponent<Transform>();

		// HP-attack pieces hide the attack label and balloon, and scale the HP text to 40 and the
		// HP balloon to 50.
		if(isHPAttack){
			_statusText4.gameObject.SetActiveRecursively(false);
			GameObject _attackBalloon=_statusUI.transform.Find("attack/attackUI").gameObject;
			GameObject _hpBalloon=_statusUI.transform.Find("hpUI").gameObject;
			_attackBalloon.SetActiveRecursively(false);
			_statusText1.transform.localScale=new Vector3(40f,40f,1);
			_hpBalloon.transform.localScale=new Vector3(50,50,1);
		}
		if (isCharacter) {
			
			nowSkillCount=0;
			_stackCount=_cardData.GetStack(_cardNumber);
			_pawn=this.transform.Find("pawn");
			
			_body=this.transform.Find("pawn/pawn");
			_piece=this.transform.Find("pawn/base");
			// These rest positions of the base and the body are recorded before any tween moves
			// them.
			pieceDefaultPosition=_piece.localPosition;
			bodyDefault=_body.localPosition;
			print ("_pawn ~~ "+_pawn);

			if (GameObject.Find("InstantStage")!=null) {
				_InstantStage=GameObject.Find("InstantStage").transform;
			}
			_resource=_gameManager.gameObject.GetComponent<ResourceContainer>();

			isAlive=true;
			_UI = GameObject.Find("UI");
			_feedbackUI=transform.Find("feedbackUI").GetComponent<FeedbackUIcontroller>();
			_feedbackUI.disableFeedbackUI();
			_feedbackUI.basePositionSet();

			_debug.SetActiveRecursively(false);

			_mainBody=this.transform.Find("pawn/pawn/pawn");
			// Captured before moveFalse swaps in _falseMaterial, so that activeColor can restore
			// it.
			_originalMaterial=_mainBody.GetComponent<Renderer>().material;

			// Types 2 and 3 face each other, and any value other than 2 maps to enemy type 2. For
			// example, characterType 3 gives enemyCharacterType 2.
			if(!isCopied){
				if(characterType==2){
					enemyCharacterType=3;
				}else{
					enemyCharacterType=2;
				}
				string _name=_cardData.GetName(_cardNumber);
				this.name=_name;
				
				string _posePath="pawn/"+_name+"/pose";
				Vector3 _p=new Vector3(0,0,0);
				
			}
			print ("setParameter "+this.name);
			print ("startFromMoveFalse "+startFromMoveFalse);
			// A piece flagged to start idle is greyed out now, unless it is static.
			if(startFromMoveFalse&&!isStatic){
				moveFalse();
			}

		}
		print ("_cardNumber "+_cardNumber);
		setParameter(_cardNumber);
		// In the Game scene checkFlagPower runs. Other scenes only refresh the status labels.
		if(_scene=="Game"){
			checkFlagPower();
		}else{
			reloadStatusUI(false);	
		}
		screenVector= new Vector2(Screen.width,Screen.height);
		// For example, a 1920×1080 screen gives a ratio of 1920/1080 ≈ 1.78.
		screenRatio=screenVector.x/screenVector.y;
		// Only characterType 2 gets a reference to the ally card container.
		if(characterType==2){
			_cardManager=GameObject.Find("cardContainerAlly").GetComponent<CardManager>();
		}

	}
	public void showUpIcon(string _buffType){
		print("showUpIcon---- name "+this.name);
		_statusUIScript.showUpIcon(_buffType);
	}
	public void hideUpIcon(){
		print("hideUpIcon---- name "+this.name);
		_statusUIScript.hideUpIcon();
	}
	/// <summary>
	/// Replaces the base found in OnStart and renames it "base", so later "pawn/base" lookups can
	/// still find it if it sits there.
	/// </summary>
	public void setPiece(GameObject _g){
		_piece=_g.transform;
		pieceDefaultPosition=_piece.localPosition;
		_g.name="base";
	}

	public void animationStop(){
		print ("+++++ animationStop ++++++");
		anim.Stop();
	}
	public void setCommon(Common _c){
		_common=_c;
	}
	/// <summary>
	/// Loads "character/" plus the card's asset name at the local origin and names it "pawn", which
	/// the OnStart lookups depend on. anim and idleAnim are set here, so any animation call before
	/// this fails.
	/// </summary>
	public void InstantiatePawn (int _number) {
		
		string _assetName=_cardData.GetAssetName(_number);

		int _random=UnityEngine.Random.Range(0,5);

		string _charaPath="character/"+_assetName;

		GameObject _cPawn=_common.InstantLoadObject(_charaPath,this.transform,new Vector3(0f,0f,0f));
		_cPawn.name="pawn";	
		anim=this.transform.Find("pawn/pawn").GetComponent<Animation>();
		idleAnim="apose";
		
	}

	/// <summary>
	/// Sets the forward velocity to _speed, then shootDropStart resets it to 4 after _time seconds.
	/// A piece named "27" also plays "fall".
	/// </summary>
	public void shootDrop (Rigidbody _rig,float _speed,float _time) {
		if(this.name=="27"){
			anim.Play("fall");
		}

		_rig.velocity=new Vector3(0,0,_speed);
		StartCoroutine(shootDropStart(_time,_rig));
	}
	IEnumerator shootDropStart(float time,Rigidbody _rig){
		yield return new WaitForSeconds (time);
		_rig.velocity=new Vector3(0,0,4);

	}

	/// <summary>
	/// Only the first contact with layer 19 does anything, and only in the Game scene. Layer 12
	/// contacts play "ground3" once while isStarting, without touching smokeCount.
	/// </summary>
	void OnCollisionEnter(Collision other) {

		if (other.gameObject.layer == 19&&smokeCount==0) {
			smokeCount++;

			if(Application.loadedLevelName=="Game"){
				if(isStarting){
					if(this.name!="kunoichi"){
						if(_cardData.GetMove(_myNumber)>=1){
							
							anim.Play("OnGround");

						}
					}
					
					_sound.playSE("ground1");

					_gameManager.generateSkillEffect("smoke",this.transform.localPosition);
					// Velocity is zeroed so that the piece stops where it landed.
					_rig.velocity=new Vector3(0,0,0);

					_gameManager.soundPlay();
					
					// Branches are tested in order. If _isShake is false, no shake is done. A
					// static piece gets shake -1 and pressure (0, -1000). Mana 0 or 1 gives shake
					// 0, pressure (0, -3000) and rock 1. Mana 2 adds rockExplosion. Mana 3 gives
					// shake 1, rock 2 and (-1000, -4000). Mana 4 gives shake 1, rock 3 and (-2000,
					// -4000). Mana 5 or more gives shake 2, rock 3 and (-3000, -5000). A negative
					// Mana matches no branch.
					if(!_isShake){
						Vector3 p=this.transform.localPosition;
						p.z=1.4f;
					}else if(isStatic){
						Vector3 p=this.transform.localPosition;
						p.z=1.4f;
						_gameManager.ShakePosition(-1);
						_gameManager.AddPressureOther(this.gameObject,0,-1000);
					}else if(Mana==1||Mana==0){
						Vector3 p=this.transform.localPosition;
						p.z=1.4f;
						_gameManager.ShakePosition(0);
						_gameManager.AddPressureOther(this.gameObject,0,-3000);
						_gameManager.groundRock(this.transform.position,1);
						
					}else if(Mana==2){
						// p is a copy of the local position with z set to 1.4. Changing it does
						// not move the pawn, and only rockExplosion receives it.
						Vector3 p=this.transform.localPosition;
						p.z=1.4f;
						_gameManager.ShakePosition(0);
							_gameManager.rockExplosion(p,2,5,1);
							_gameManager.AddPressureOther(this.gameObject,0,-3000);
							_gameManager.groundRock(this.transform.position,1);
						

						
					}else if(Mana==3){
						Vector3 p=this.transform.localPosition;
						p.z=1.4f;
						_gameManager.ShakePosition(1);
						_gameManager.groundRock(this.transform.position,2);
						_gameManager.AddPressureOther(this.gameObject,-1000,-4000);
					}else if(Mana==4){

							Vector3 p=this.transform.localPosition;
							p.z=1.4f;
							_gameManager.ShakePosition(1);
							_gameManager.groundRock(this.transform.position,3);
							_gameManager.AddPressureOther(this.gameObject,-2000,-4000);
						
						
					}else if(Mana>=5){
						Vector3 p=this.transform.localPosition;
						p.z=1.4f;
						_gameManager.ShakePosition(2);
						_gameManager.AddPressureOther(this.gameObject,-3000,-5000);
						_gameManager.groundRock(this.transform.position,3);
						
					}
					
					isStarting=false;
				}else{
					_sound.playSE("ground1");
				}

			}
			
				
		}else if(other.gameObject.layer==12&&smokeCount==0){
			if(isStarting){
				isStarting=false;
				_sound.playSE("ground3");
			}

		}
		
	}

	/// <summary>
	/// Time.timeScale is global and WaitForSeconds counts scaled time. At scale 0.5, the 0.1 s wait
	/// takes 0.2 real seconds before the scale returns to 1, and at scale 0 it never returns.
	/// </summary>
	void setTimeScaleOnce(float _scale){
		Time.timeScale=_scale;
		StartCoroutine(resumeTimeScale(0.1f));
	}
	IEnumerator resumeTimeScale(float time){
		yield return new WaitForSeconds(time);
		Time.timeScale=1;
		_gameManager.ShakePosition(2);
	}
	
	public void Hit (Vector3 pos) {

	}
	/// <summary>
	/// Shakes the local position with HOTween for 0.5 s and calls adjustTransform when the tween
	/// ends.
	/// </summary>
	public void Damaged(){
		Vector3 _p=this.transform.localPosition;
		Vector3 _rotate=new Vector3(_p.x+0.1f,_p.y+0.1f,_p.z+0.1f);
		_rotate=_p;
		HOTween.Shake(this.transform, 0.5f, new TweenParms()
		     .Prop("localPosition", _rotate)
		     .Delay(0).Ease(EaseType.Linear)
		     .OnComplete(adjustTransform),
		0.1f,0.12f);
	}
	/// <summary>
	/// Targets on the same side are ignored. An accepted target gets a mark through setTarget.
	/// </summary>
	public void Targeting(PawnController _target){
		if(_target.characterType!=this.characterType){
			_targetPawn=_target;
			_target.setTarget();
		}
	}
	/// <summary>
	/// Any string other than "right" gives a positive x scale. For example, x = -2 with "left"
	/// becomes 2, and with "right" stays -2.
	/// </summary>
	public void turnDirection(string _direction){
		float _scaleX=Mathf.Abs(_pawn.localScale.x);
		Vector3 _scale=_pawn.localScale;
		if(_direction=="right"){
			_scaleX=-_scaleX;
		}
		_scale.x=_scaleX;
		_pawn.localScale=_scale;

	}

	/// <summary>
	/// Renderer.materials returns a copy of the array, so the edited array must be assigned back
	/// for the grey material to show. The animation stops 0.2 s later.
	/// </summary>
	public void moveFalse(){
		print ("+++++ moveFalse +++++");
		isMove=false;

		Renderer _pawnRender=this.transform.Find("pawn/pawn/pawn").GetComponent<Renderer>();
		Material[] _mates=_pawnRender.materials;
		_mates[0]=_falseMaterial;
		StartCoroutine(animStop(0.2f));
		_pawnRender.materials=_mates;
	}
	public void playIdle(){
		anim.Play(idleAnim);
		print ("playIdle name "+this.name);
		if(this.name=="Hanzo"||this.name=="HANZO"){
			_weaponEffect.Stop();
		}
	}

	/// <summary>
	/// moveRange is reloaded from the card on each call. The revive flags are read in order.
	/// isRevive2 only moves the piece to isRevive3, so on the following call the piece plays
	/// "revive", gets Stamina 1 and shows the wake-up effect. isRevive alone plays "revive" unless
	/// the piece is stunned (isStan).
	/// </summary>
	public void moveTrue(){
		print ("======= moveTrue ======= "+this.name);
		isMove=true;

		moveRange=_cardData.GetMove(_myNumber);



		activeColor();
		
		auraActive();
		if(isRevive2){
			isRevive2=false;
			isRevive=false;
			isRevive3=true;
		}else if(isRevive){
			print ("isRevive");
			if(!isStan){
				anim.Play("revive");
			}
		}else if(isRevive3){
			print ("isRevive3");
			isRevive3=false;
			anim.Play("revive");
			Stamina=1;
			reloadStatusUI(false);
			generateSkillEffect("wakeUp");
		}else{
			anim.Play(idleAnim);
		}

		// Any freeze effect is removed every time the piece becomes active.
		destroyFreeze();
	}

	/// <summary>
	/// Finds Common if it was never set. The material is restored only when OnStart has captured
	/// one.
	/// </summary>
	public void activeColor(){
		if(_common==null){
			_common=GameObject.Find("Common").GetComponent<Common>();
		}
		Renderer _pawnRender=this.transform.Find("pawn/pawn/pawn").GetComponent<Renderer>();
		



		if(_originalMaterial!=null){

			if(characterType==enemyCharacterType){
				_pawnRender.material=_originalMaterial;
			}else{
				_pawnRender.material=_originalMaterial;
			}
		}

	}

	/// <summary>
	/// Spins the model 720° (relative) over 0.2 s. The body dips to z = -0.2 over 0.1 s, and a
	/// second tween delayed by 0.1 s returns it to zero, so the two run one after the other.
	/// </summary>
	void rollingPawn(){
		print ("rollingPawn ");
		Vector3 _rollRotation=new Vector3(0,0,720);
		HOTween.To(this._pawn, 0.2f, new TweenParms()
		     .Prop("rotation", _rollRotation, true)
		     .Delay(0)
		     .Ease(EaseType.Linear)
		     );

		Vector3 _p=new Vector3(0,0,-0.2f);
		Vector3 _i=new Vector3(0,0,0);

		HOTween.To(this._body,0.1f, new TweenParms()
		     .Prop("localPosition",_p)
		     .Delay(0)

		     .Ease(EaseType.EaseOutSine)
		     );

		HOTween.To(this._body,0.1f, new TweenParms()
		           .Prop("localPosition",_i)
		           .Delay(0.1f)
		           
		           .Ease(EaseType.EaseInSine)
		           );
		
	}

	/// <summary>
	/// The "ready" animation plays only for pieces that can move one tile or more.
	/// </summary>
	public void readyPose(){
		if(moveRange>=1){
			anim.Play("ready");
		}
		if(this.name=="Miyamoto"){
			StartCoroutine(playSEdelay(0.1f,"katanaNuku"));
		}
		if(this.name=="Hanzo"||this.name=="HANZO"){
			StartCoroutine(playFireEffect(0.3f));
		}
		
	}
	public void setAttackMark(){

		// Each listed pawn gets a mark, and its list index i is passed to the tile highlight.
		for(int i=0;i<attackMarkList.Count;i++){
			PawnController _target=attackMarkList[i];
			_target.setTarget();
			_MatrixTile.setHighlightWithPawn(_target,_target.pawnMx,i);
		}


	}
	/// <summary>
	/// The mark is placed at (3, -16, -180) under the status panel with its rotation reset. The
	/// name "targetMark" is what deleteTargetMark looks for.
	/// </summary>
	public void setTarget(){
		Vector3 _p=new Vector3(3,-16,-180);
		GameObject _targetMark=_common.InstantObject(targetMarkPrefab,this._statusUI.transform,_p);
		_targetMark.name="targetMark";
		_targetMark.transform.rotation=Quaternion.identity;
		isTargetMarked=true;

	}




	public void deleteTargetMark(){

		// Every child named targetMark is removed, as a pawn targeted twice carries two marks.
		if(_statusUI!=null){
			for(int i=0;i<this._statusUI.transform.childCount;i++){
				Transform _target=this._statusUI.transform.GetChild(i);
				if(_target.name=="targetMark"){
					isTargetMarked=false;
					Destroy(_target.gameObject);
				}
			}
		}

	}





	
}
