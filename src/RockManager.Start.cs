/*
 * Sets up the game scene when it starts, then provides run-control, audio, naming and language
 * helpers. Start looks up scene objects by name, hides most panels, restores saved settings and
 * run progress from SaveData, builds the card containers and a coin pool, and fills the reward
 * decks. It then either jumps straight back into the map for a run in progress or shows the start
 * button and update banner. The remaining methods show the pawn count, abandon a run, read the
 * stored reward stock, play the katana animation when a battle starts, save volume changes, and
 * pick localized card names.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class RockManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		_saveData = gameObject.GetComponent<SaveData>();
		_BGM = GameObject.Find ("BGMmanager").GetComponent<SoundManager>();
		_SE = GameObject.Find ("SoundManager").GetComponent<SoundManager>();
		_SE2 = GameObject.Find ("SoundManager2").GetComponent<SoundManager>();
		_Jingle = GameObject.Find ("JingleManager").GetComponent<SoundManager>();
		_achieve = GameObject.Find("Achievement").GetComponent<Achievement> ();

		// GameObject.Find only returns active objects, so each panel is looked up first and hidden
		// afterwards. Hiding it first would leave the reference null.
		_cardGuide = GameObject.Find ("cardGuide").gameObject;
		_cardGuideScript = _cardGuide.GetComponent<CardGuide> ();
		_cardGuide.SetActive (false);

		_abandon_cover.SetActive (false);

		_statusContainer= GameObject.Find ("StatusStage");

		pawnCountText.transform.parent.gameObject.SetActive (false);

		//カードストックコンテナ
		_stockCardsContainer = GameObject.Find ("stock_background").GetComponent<RectTransform> ();
		_stockCardsContainer.gameObject.SetActive (false);

		//チュートリアル
		_tutorial = GameObject.Find ("Tutorial").GetComponent<Tutorial> ();
		_tutorial.gameObject.SetActive (false);
		//クリアバックボタン
		_clear_back_button = GameObject.Find ("clear_backButton");
		_clear_back_button.SetActive (false);

		_game_clear_text = GameObject.Find ("game_clear_text").GetComponent<TextMeshProUGUI>();
		_game_clear_text.gameObject.SetActive (false);

		MasterBGMvolume =1.0f;
		MasterSEvolume =1.0f;
		_Jingle.setVolume (1.0f);
		_restartWarning = GameObject.Find ("restartWarning").GetComponent<RectTransform> ();
		_restartWarning.gameObject.SetActive (false);
		_game_startButton = GameObject.Find ("game_startButton");
		_abandonRunButton = GameObject.Find ("abandon_button");
		// Called only after both the start and abandon buttons have been found.
		game_startButtonOff ();
		_localize = GameObject.Find ("LocalizeManager").GetComponent<LocalizeManager>();

		speedButton= GameObject.Find ("speed").transform;
		masterCameraOnOFF (false);
		defaultSetLanguage ();

		_savedLanguage= _saveData.loadDataByString ("language", "0");

		totalWinCount = _saveData.loadDataInt ("totalWinCount", 0);
		// A stored speed of 0 is treated as unset and becomes 1. gameSpeedChange(true) then
		// applies whichever speed was chosen.
		gameSpeed= _saveData.loadDataInt ("gameSpeed", 1);
		if(gameSpeed==0){
			gameSpeed=1;
		}
		gameSpeedChange (true);
		_winCanvas = GameObject.Find ("winCanvas").GetComponent<Canvas> ();
		_winUpperCanvas = GameObject.Find ("winUpper");
		_winLowerCanvas = GameObject.Find ("winLower");
		_winCanvas.gameObject.SetActive (false);

		_vsButton= GameObject.Find ("vsButton");
		vsMasterList = new List<int> () { 0, 28, 48, 49, 55, 56, 65 };
		_winCamera= GameObject.Find ("WinCamera");
		_winCamera.SetActive (false);

		_blueTurnButton= GameObject.Find ("blueTurn").transform;
		_redTurnButton= GameObject.Find ("redTurn").transform;

		_blueTurnButton.gameObject.SetActiveRecursively (false);
		_redTurnButton.gameObject.SetActiveRecursively (false);


		isBeginnerMode=true;
		print ("_saveData=="+ _saveData);



		_rockContainer = GameObject.Find ("RockContainer");
		_SEmanager  = gameObject.GetComponent<SEmanager> ();
		_matrixTile= GameObject.Find ("TileManager").GetComponent<RockTileMatrix> ();
		_Stage = GameObject.Find ("Stage").transform ;
		// The screen size is captured once here, so later resolution changes are not reflected in
		// screenVector.
		screenVector =new Vector2 (Screen.width,Screen.height);
		Application.targetFrameRate = 60;
		_camera = GameObject.Find ("Camera3D").GetComponent<Camera> ();
		_cameraController = _camera.gameObject.GetComponent<CameraController> ();
		_cameraUI =GameObject.Find ("UI").transform.Find ("Camera").GetComponent<Camera> ();
		_tapController = GameObject.Find ("GesturesRock").GetComponent<RockTapController> ();
		_InstantStage = GameObject.Find ("InstantStage").transform;
		_UIPanel = GameObject.Find ("UI/Camera/Anchor/Panel").transform;
		_3DStage = GameObject.Find ("3D").transform;
		_rewardBackground = GameObject.Find ("rewardBackground").GetComponent<Image> ();
		_rewardBackground.gameObject.SetActive (false);
		_rewardText = GameObject.Find ("rewardText").GetComponent<TextMeshProUGUI> ();

		_winSakura  = GameObject.Find ("winSakura1").GetComponent<ParticleSystem> ();
		_winSakura.Stop ();

		_BGM.setLoop (true);
		_BGM.setVolume (1.0f);
		_BGM.playBGM ("menu");
		_cardDetail = GameObject.Find ("cardDetail").transform;
		_cardDetail.localPosition = new Vector2 (3000, 0);
		_cardDetailText  =_cardDetail.Find ("text").GetComponent<UILabel> ();
		_cardDetailName = _cardDetail.Find ("name").GetComponent<UILabel> ();
		_startButton.gameObject.SetActive (false);
		_deckViewButton.SetActive (false);

		_cardDetail.gameObject.SetActiveRecursively  (false);


		_leafEnd= GameObject.Find ("leaf_end").GetComponent<ParticleSystem> ();
		_leafEnd.Stop ();
		_leafEnd.gameObject.SetActiveRecursively (false);
		//coin//
		_coinContainer = GameObject.Find ("coinContainer").transform;
		_coinStock = GameObject.Find ("coinStock").transform;
		_coinTr=GameObject.Find ("coinUI").transform;
		_coinTransform=GameObject.Find ("coinUI").GetComponent<RectTransform> ();
		_coinText=_coinTransform.transform.Find ("text").GetComponent<TextMeshProUGUI> ();
		_increaseText=_coinTransform.transform.Find ("increaseText").GetComponent<TextMeshProUGUI> ();


		// The saved coin total is shown straight away, while the coin UI starts at the
		// coinAnchorOut position.
		coinCount = _saveData.loadDataInt ("coinCount",0);
		_coinText.text =coinCount.ToString ();
		_coinTransform.anchoredPosition = coinAnchorOut;
		_dioramaLight.gameObject.SetActiveRecursively(false);
		_mainLight.gameObject.SetActiveRecursively(true);
		_mapLight.gameObject.SetActiveRecursively (false);
		_objectPoolContainer = GameObject.Find ("objectPoolContainer").transform;

		_box2=GameObject.Find ("box2");
		_box2plane=GameObject.Find ("box2/Plane_001");
		_box2plane.SetActiveRecursively (false);

		_cameraMasterSelect= GameObject.Find ("CameraMasterSelect");
		_cameraMasterSelect.SetActiveRecursively (false);

		_startBox = GameObject.Find ("startBox");

		_startBox0 = GameObject.Find ("startBox0");
		_startBoxUI = GameObject.Find ("startSlide");
		_startBoxUI.SetActive (false);


		_pawnCountWarning.gameObject.SetActive (false);



		_pauseButton = GameObject.Find ("pause");

		_stoneManager=GameObject.Find ("Stone").GetComponent <StoneManager> ();

		_leaf1 = GameObject.Find ("leaf").GetComponent<ParticleSystem> ();
		 _leaf2 = GameObject.Find ("leaf2").GetComponent<ParticleSystem> ();

		_progressContainer=GameObject.Find ("progressContainer").transform;
		_turnCover = GameObject.Find ("turnCover").GetComponent<TurnCover> ();
		_leaf2.Stop ();


		_background0 = GameObject.Find ("background0");
		_background1 = GameObject.Find ("stoneContainer");
		_background1.SetActiveRecursively (false);


		_updateBanner = GameObject.Find ("update_banner");
		_updateBannerButton = GameObject.Find ("update_banner_button");
		_updateBanner.transform.localScale = Vector3.zero;

		_updateBanner.SetActive (false);
		_updateBannerButton.SetActive (false);


		_quitButton= GameObject.Find ("quitButton");
		_bag= GameObject.Find ("bag").transform;
		_katana = GameObject.Find ("katanaContainer").transform;
		_katanaAnim= GameObject.Find ("katana1").GetComponent<Animation> ();
		_katanaRot1= GameObject.Find ("katanaRot1").transform;
		_katanaRot= GameObject.Find ("katanaRot").transform;

		_katanaContainer_spot = GameObject.Find ("katanaContainer_spot").transform;
		_katanaWin= GameObject.Find ("katanaWin").transform;
		_katanaAnimation = _katanaContainer_spot.GetComponent<Animation> ();
		_katanaContainer_spot.gameObject.SetActiveRecursively (false);
		_menu=gameObject.GetComponent<MenuController> ();
		_menu.setKatana ();
		_katana.gameObject.SetActiveRecursively (false);

		GameScene = "Menu";
		_selectMasterButton= GameObject.Find ("selectMasterButton");
		_selectMasterButton.SetActiveRecursively (false);


		_mapRockContainer = GameObject.Find ("mapRockContainer").transform;
		_startBattleBelt=GameObject.Find ("startBattleBelt").GetComponent<Animation>();
		_startBattleBelt.gameObject.SetActiveRecursively (false);
		isDrag = false;

		_closeLanguageButton=GameObject.Find ("closeLanguage").transform;


		// The camera's default rotation and position are recorded here, before any code in Start
		// moves the camera.
		defaultCameraEulerAngles = _camera.transform.eulerAngles;
		defaultCameraPosition = _camera.transform.localPosition;

		_turnStatus="Ally";
		_turnType = _HERO;
		_opponentTurnType = _ENEMY;
		_turnStatus="Enemy";
		isTapOK = true;
		_selectedMaster= GameObject.Find ("selectedMaster").GetComponent<SelectedMaster>();
		_masterSelectView.gameObject.SetActive (false);
		screenOffset.x = -370.0f;
		screenOffset.y = 530.0f;
		pawnCounter = 0;
//		initialize data//
		turnCount=0;
		selectSkillID = 0;


		_UI = gameObject;
		_common = GameObject.Find ("Common").GetComponent<Common> ();
		_resource = gameObject.GetComponent<ResourceContainer> ();
		_evaluationMap=GameObject.Find ("evaluationMap").GetComponent <EvaluationMap> ();
 
		_InfowWindow = GameObject.Find ("InfoWindow");
		_EnemyStage = GameObject.Find ("EnemyStage").transform;


		_gameState = "busy";
		_cardData= GameObject.Find ("DataObject").GetComponent<CardData>();
		_skillData= GameObject.Find ("DataObject").GetComponent<SkillData>();
		_localizeData = GameObject.Find ("DataObject").GetComponent<LocalizeData> ();


		_PartyStage= GameObject.Find ("PartyStage").transform;

		_button=GameObject.Find ("button").transform;
		_turnEndButton.gameObject.SetActive (false);
		_masterContainer = GameObject.Find ("masterContainer").transform;

		_saveDataList= new List<string> ();
		_weightDeck = new List<int> ();
	    characterRandomMaxNumber = _cardData.GetCount();


		_masterDeckContainer = GameObject.Find ("masterDeck").transform;


		_offset.x=120;
		_offset.y=-360;
		pawnOffsetY = 40;

		// The base position is the tile matrix's local position shifted by _offset.y, with z then
		// forced to -200. For example, a matrix at (0, 100, 5) gives (0, -260, -200).
		basePosition = new Vector3 (_matrixTile.transform.localPosition.x,_matrixTile.transform.localPosition.y + _offset.y,_matrixTile.transform.localPosition.z);
		basePosition.z = -200.0f; 


		infoWindowDefault= _InfowWindow.transform.localPosition;

		// The PartyStock key is deleted on every launch, before loadDataInitialize runs.
		_saveData.deleteKeyName("PartyStock");
		loadDataInitialize ();

		_endBanner= GameObject.Find ("endBanner").transform;
		_endBannerAnimation = GameObject.Find ("endBanner").GetComponent<Animation> ();
		_endTurnBanner = _endBannerAnimation.gameObject.GetComponent<EndTurnBanner> ();
		_endBannerText = _endBanner.GetComponentInChildren<UILabel> ();
		// Keeps the banner label's text as it stands before setLanguage runs below.
		opponentsTurnText = _endBannerText.text;

		// Uses the stored language if there is one, otherwise the code that defaultSetLanguage
		// derived from the system language.
		if(_savedLanguage!=null){
			setLanguage (_savedLanguage);
		}else{
			setLanguage (defaultLanguage);
		}

		_rewardText.gameObject.SetActive (false);
		//turnEnd Button//

		GameObject.Find ("turnEnd").transform.Find ("sprite").GetComponent<UISprite> ().color =new Color(1.0f,0.2f,0.2f,1);
		// All four containers are separate instances of the same prefab, placed under the info
		// window.
		_cardContainer= _common.InstantObject (_resource.cardContainerPrefab, _InfowWindow.transform, new Vector3 (0, 0, 0));
		_cardContainer2= _common.InstantObject (_resource.cardContainerPrefab, _InfowWindow.transform, new Vector3 (0, 0, 0));
		selectCardContainer= _common.InstantObject (_resource.cardContainerPrefab, _InfowWindow.transform, new Vector3 (0, 0, 0));
		rewardCardContainer= _common.InstantObject (_resource.cardContainerPrefab, _InfowWindow.transform, new Vector3 (0, 0, 0));
		rewardCardContainer.name = "rewardCardContainer";
		_rewardCardManager = GameObject.Find ("rewardCardContainer").GetComponent<CardManager>();

		_container3D= GameObject.Find ("container3D").transform;

		stockCardContainer = _common.InstantObject (_resource.cardContainerPrefab, _InfowWindow.transform, new Vector3 (0, 0, 0));
		stockCardContainer.name = "stockCardContainer";
		CardSlot rewardCardContainerScript = rewardCardContainer.GetComponent <CardSlot>();
		rewardCardContainerScript._stockDeck = new List<int> ();
		rewardCardContainerScript.isRewardMode= true;
		_scrollBar=GameObject.Find("scrollBar/bar").GetComponent<ScrollBar> ();
		_scrollBar.transform.parent.gameObject.SetActive (false);

		_resolutionRate =_saveData.loadDataByString ("resolutionRate", "0");

		print ("gameBattleCount >>>>> ++++++ " + gameBattleCount.ToString ());

		// Creates a pool of 400 coins up front, all inactive under _coinStock and kept in
		// coinList.
		for (int i = 0; i < 400; i++) {
			GameObject coin = _common.InstantObject (_resource.coinPrefab, _coinStock, new Vector3 (0, 0, 0));
			coinList.Add (coin);
			coin.SetActiveRecursively (false);
		}

		// The first container's AIManager drives the player's side. The second is flagged as AI
		// below and drives the opponent.
		_AIM1 = _cardContainer.GetComponent<AIManager> ();	// aiManager
		_AIM2 = _cardContainer2.GetComponent<AIManager> ();	// opponent aiManager
 
		_AIM2.isAI = true;

		_AIM1.characterType = 2;
		_AIM2.characterType = 3;
		partySelection ();

		presetSkillEffect ();


		// Every card index whose group type is "common" or "Hero" is added once to both reward
		// decks. The inner loop runs a single time.
		for (int i = 0; i < characterRandomMaxNumber ; i++) {
			string _groupType = _cardData.GetGroupType (i);
			for (int j = 0; j < 1; j++) {

				if (_groupType == "common" || _groupType == "Hero") {

					rewardCardContainerScript._stockDeck.Add (i);
					_rewardCardManager._stockDeck.Add (i);
				}
			}
		
		}


		string battleRewardStockData = _saveData.loadDataByString("battleRewardStock",null);


		print ("battleRewardStock ========= >>>>>>>>>>" + battleRewardStockData);
		globalGameState = _saveData.loadDataByString ("globalGameState", "0");
		gameBattleCount = _saveData.loadDataInt("gameBattleCount",0);
		print ("globalGameState " + globalGameState);
		print ("gameBattleCount " + gameBattleCount.ToString ());
		instantBattleRound = 0;
		// Each deck is shuffled on its own, so the two decks end up in different orders.
		_common.reshuffleList (rewardCardContainerScript._stockDeck);
		_common.reshuffleList (_rewardCardManager._stockDeck);
		if (gameBattleCount >= 8) {
			gameBattleCount = 0;
		}
		if (gameBattleCount == 0) {
			globalGameState = null;
		}
		// Cards already handed out are removed from both decks. List.Remove drops only the first
		// match, but each id was added only once, so the card is excluded completely.
		if (battleRewardStockData != null) {
			battleRewardStock = decomposeStringToList (battleRewardStockData); 
		

			for (int i=0; i < battleRewardStock.Count; i++) {
				print ("battleRewardStock ------- " + battleRewardStock [i].ToString ()); 
			
			}
			for (int i = 0; i < battleRewardStock.Count; i++) {
				rewardCardContainerScript._stockDeck.Remove (battleRewardStock [i]);
				_rewardCardManager._stockDeck.Remove (battleRewardStock [i]);

			}
		}

		string _enemyMasterListData = _saveData.loadDataByString ("enemyMasterList", "0");

		if (_enemyMasterListData != null) {
			_enemyMasterList = decomposeStringToList (_enemyMasterListData); 

		}
		MasterHP =_saveData.loadDataInt ("MasterHP",0);
		// At the start of a run (count 0), the saved HP is replaced by the maximum.
		if (gameBattleCount == 0) {
			MasterHP = MasterHPMax;
		}

		print ("------------ gameBattleCount -------------- " + gameBattleCount.ToString());

		savedMasterPawn =_saveData.loadDataInt ("savedMasterPawn",0);

		string _battleRewardListData = _saveData.loadDataByString ("battleRewardList",null);

		if (_battleRewardListData != null) {
			_battleRewardList = decomposeStringToList (_battleRewardListData); 

		}



		_draftManager= GameObject.Find ("DraftCardContainer").GetComponent<DraftManager> ();



		// BGM starts muted. Only the master volume values are restored from save after this.
		_BGM.changeVolume (0.0f);//mute bgm in the beginning

		 MasterBGMvolume =_saveData.loadDataFloat ("MasterBGMvolume", 1.0f);
		 MasterSEvolume =_saveData.loadDataFloat ("MasterSEvolume", 1.0f);

		// A run counts as in progress when an enemy master list exists and at least one battle has
		// been played. A saved SceneName of "mainMenu" then forces the menu, "Map" forces the
		// shortcut, and any other value keeps the computed result.
		bool isShortCut = false;
		if ((_enemyMasterList != null) && gameBattleCount>0) {
			isShortCut = true;
		}

		print ("############## globalGameState " + globalGameState);
		print ("isShortCut " + isShortCut.ToString ());
			
		SceneName =_saveData.loadDataByString ("SceneName",null);
		if(SceneName =="mainMenu"){
			isShortCut = false;
		} else if (SceneName == "Map") {
			
			isShortCut = true;
		}

		// On the shortcut path the menu button is hidden. Both "battleToMenu" and "resumeToMenu"
		// open the map right away and store "resumeToMenu". Any other state only shows the start
		// button after 0.5 s.
		if (isShortCut) {
			_menuButton.gameObject.SetActive (false);
			if (globalGameState == "battleToMenu") {
				_saveData.saveData ("globalGameState", "resumeToMenu");
				print ("gameBattleCount ======= <>>>>>> " + gameBattleCount.ToString ());
				GameScene = "Map";

				openBoxImmediately ();
			} else if (globalGameState == "resumeToMenu") {

				GameScene = "Map";
				_saveData.saveData ("globalGameState", "resumeToMenu");
				print ("gameBattleCount ======= <>>>>>> " + gameBattleCount.ToString ());
				openBoxImmediately ();

			} else {

				Invoke ("game_startButtonOn", 0.5f);
			}
	
		} else {
				
			// Without a run in progress, the update banner opens after 1 s until the saved
			// didVsBannerTap flag is true. Once it is true, the banner is closed instead.
			_startBoxUI.SetActive (false);
			didVsBannerTap = _saveData.loadDataBool("didVsBannerTap");
			Invoke ("game_startButtonOn", 0.5f);
			if (didVsBannerTap == false) {
				
				Invoke ("updateBannerOpen", 1f);
			} else {

				Invoke ("updateBannerClose", 0.5f);
			}
		}
	
		GameObject vsMaster = GameObject.Find ("vsPawnButton");
		RectTransform vsButtonTransform= GameObject.Find ("vsButton").GetComponent<RectTransform> ();
		Vector3 offset = new Vector3 (0, 0.05f, 0);
		// The vs button is placed at the screen projection of the vsPawnButton object, raised 0.05
		// world units, as seen through Camera.main.
		vsPos = RectTransformUtility.WorldToScreenPoint (Camera.main, vsMaster.transform.position + offset);

		vsButtonTransform.transform.position = vsPos;

		Vector3 offset2 = new Vector3 (-0.15f, 0, 0);
		Vector2 _pawnPos = RectTransformUtility.WorldToScreenPoint (Camera.main, vsMaster.transform.position + offset2);



		setAllPawn ();

		// Switches from the main light to the map light after the pawns are set up.
		_mainLight.gameObject.SetActiveRecursively(false);
		_mapLight.gameObject.SetActiveRecursively (true);

		// The handle from this named coroutine, started with an argument of 2.0, is kept in
		// _activateCoroutine.
		_activateCoroutine = StartCoroutine ("ActivateAttackSelect", 2.0f);
		GameObject.Find ("fullScreenButton").GetComponent<FullscreenButton> ().Init ();
		StartCoroutine ("openTitle0", 0.1f);
	}


	/// <summary>
	/// Counts the pawns that getPawnListOpponent(2) returns and shows them out of six. For example,
	/// four pawns display "4/6".
	/// </summary>
	public  void CheckPawnCount(){
		
		int count = getPawnListOpponent (2).Count;
		print ("CheckPawnCount "+count.ToString());
		pawnCountText.text = count.ToString()+"/6";
	}
	public  void ContinueMap(){
		
	}

	/// <summary>
	/// Resets the stock cards, then saves a battle count of 0 and the state "menu". On the next
	/// Start, the count of 0 clears globalGameState and restores MasterHP to its maximum.
	/// </summary>
	public void AbandonRun(){
	
			resetStockCard();
			gameBattleCount =0;
			globalGameState ="menu";
			_saveData.saveDataInt("gameBattleCount",gameBattleCount);

			_saveData.saveData("globalGameState",globalGameState);

	}
	public void ConfirmAbandonRun(){

	}

	/// <summary>
	/// Reads the stored string on every call rather than the battleRewardStock field. It returns a
	/// new list each time, which is empty when the key is missing.
	/// </summary>
	public List<int> GetRewardStockDeck(){
		string battleRewardStockData = _saveData.loadDataByString("battleRewardStock",null);
		List<int> _rewardDeckStock = new List<int> ();
		if (battleRewardStockData != null) {
			_rewardDeckStock = decomposeStringToList (battleRewardStockData); 
			print ("GetRewardStockDeck ========");
			for (int i=0; i < _rewardDeckStock.Count; i++) {
				print ("_rewardDeckStock == >>>> "+ _rewardDeckStock[i].ToString()); 
			} 
		}
		print ("            ");
		print ("===============");
		return _rewardDeckStock;
	}
	public Camera GetCamera(){
		return _camera;
	}
	/// <summary>
	/// Stops the katana, readies the attack, closes the map and plays the draw sound. The blade's
	/// Animation component is then destroyed before the blade and its folder tween over 0.2 s. Only
	/// the blade's tween finishing calls katanaDisappear, which hides the whole katana container.
	/// </summary>
	public void BattleStart ()
	{
		
		katanaStop ();
		readyToAttack ();
		closeMapView ();
		_SE2.playSE ("katanaNuku");
		Component disappearTarget = GameObject.Find ("katanaContainer/katana1/katana").transform;
		Transform katanaDisappearFolder = GameObject.Find ("katanaContainer/katana1/folder").transform;
		Destroy (disappearTarget.GetComponent <Animation>());
			Vector3 target = new Vector3 (0.0f,2.5f,0.37f);
		Vector3 targetB = new Vector3 (0.05f, -0.82f, -0.0313f);

		disappearTarget.transform.DOLocalMove (target, 0.2f).SetEase (Ease.InOutSine).OnComplete (katanaDisappear);
		katanaDisappearFolder.transform.DOLocalMove (targetB, 0.2f).SetEase (Ease.InOutSine);

	}
	/// <summary>
	/// The field is set before the BGM manager is notified, and only then is the new value saved.
	/// </summary>
	public void changeMasterBGMvolume(float _vol){
		MasterBGMvolume = _vol;
		_BGM.changeMasterBGMvolume ();
		_saveData.saveDataFloat ("MasterBGMvolume", MasterBGMvolume);
	}

	/// <summary>
	/// Plays a click at the new setting as feedback, then saves the value.
	/// </summary>
	public void changeMasterSEvolume(float _vol){
		MasterSEvolume = _vol;
		print ("MasterSEvolume");
		_SE.playSE ("click1");
		_saveData.saveDataFloat ("MasterSEvolume", MasterSEvolume);
	}


	void katanaDisappear(){
		_katana.gameObject.SetActive (false);
	}


	/// <summary>
	/// This method can only switch beginner mode off: after three total wins or once at least one
	/// master is unlocked. Start is the only place shown that sets it back on.
	/// </summary>
	public void checkBeginnerMode(){
		
		if (totalWinCount >= 3) {
			isBeginnerMode = false;
		}
		if (_menu.masterUnlockCount >= 1) {
			isBeginnerMode = false;
		}
	}

	public void masterCameraOnOFF(bool _bool){

	}

	/// <summary>
	/// Picks the card name for the current language code and uppercases it. "EN" and any
	/// unrecognised code fall back to the base name.
	/// </summary>
	public string setName(int cardNum){
		string _name = "";
		if (_language == "JP") {
			_name = _cardData.GetNameJP (cardNum).ToUpper ();
		} else if (_language == "DE") {
			_name = _cardData.GetNameDE (cardNum).ToUpper ();
		} else if (_language == "FR") {
			_name = _cardData.GetNameFR (cardNum).ToUpper ();
		} else if (_language == "CH1") {
			_name = _cardData.GetNameCH1 (cardNum).ToUpper ();
		} else if (_language == "CH2") {
			_name = _cardData.GetNameCH2 (cardNum).ToUpper ();
		} else { 
			_name = _cardData.GetName (cardNum).ToUpper ();
		}
		return _name;
	}

	/// <summary>
	/// Maps the system language to a language code, with any other language giving "EN". Start uses
	/// the result only when no language has been saved.
	/// </summary>
	void defaultSetLanguage(){
		print ("Application.systemLanguage "+Application.systemLanguage);
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			defaultLanguage = "JP";
		} else if (Application.systemLanguage == SystemLanguage.German) {
			defaultLanguage = "DE";
		} else if (Application.systemLanguage == SystemLanguage.French) {
			defaultLanguage = "FR";
		}
		else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			defaultLanguage = "CH1";
		}else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
			defaultLanguage = "CH2";
		} else {
			defaultLanguage = "EN";
		}

	}
	public void savedLanguage(string _lan){
		string _defaultLanguage = "EN";
		_savedLanguage = _defaultLanguage;
		_saveData.saveData ("language",_defaultLanguage);
		setLanguage (_defaultLanguage);
		_saveData.OnSave ();
	}
	/// <summary>
	/// Clears the field, empties and deletes the stored key, and then calls OnSave so the removal
	/// is written.
	/// </summary>
	public void deleteLanguage(){
		
		_savedLanguage=null;
		_saveData.saveData ("language", null);
		_saveData.deleteKeyName("language");

		_saveData.OnSave ();
	}

}
