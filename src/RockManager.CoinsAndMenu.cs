using System.Collections;
using UnityEngine;
using DG.Tweening;

public partial class RockManager : MonoBehaviour
{
	public void backToMenu(){
		GoMap();
	}

	public void backToMenu3(){
		backToMenu();
	}

	/// <summary>
	/// The won coins burst out where the opponent's master fell and are added to the count.
	/// </summary>
	public void coinGenerateSet(Vector3 pos){
		int burstCount = 5;
		if(isMasterEnemy){
			burstCount = 10;
		}
		coinPos = new Vector3(pos.x,pos.y,-2.0f);
		for(int i = 0;i < burstCount;i ++){
			StartCoroutine(coinGenerate2(i * 0.1f, coinPos));
		}
		// Each burst throws two coins worth 10 each.
		popCoinUI(burstCount * 2 * 10, true);
	}

	public void coinIn(){
		_coinTransform.DOAnchorPos(coinAnchorIn, 0.3f).SetEase(Ease.OutBack);
	}

	public void coinOut(){
		_coinTransform.DOAnchorPos(coinAnchorOut, 0.3f).SetEase(Ease.InBack);
	}

	// The speed button gives its place to the coin counter while the coins are shown.
	public void speedIn(){
		speedButton.DOLocalMoveY(speedButtonPos.y, 0.3f).SetEase(Ease.OutBack);
	}

	public void speedOut(){
		speedButtonPos = speedButton.localPosition;
		speedButton.DOLocalMoveY(speedButtonPos.y + coinAnchorOut.y - coinAnchorIn.y, 0.3f).SetEase(Ease.InBack);
	}

	public void popCoinUI(int _count, bool isShow){
		increaseCount = _count;
		coinCount += _count;
		_coinText.text = coinCount.ToString();
		_increaseText.text = "+" + increaseCount.ToString();
		coinSave();
		if(isShow){
			coinIn();
		}
	}

	public void useCoin(int _price){
		coinCount -= _price;
		_coinText.text = coinCount.ToString();
		_increaseText.text = "-" + _price.ToString();
		coinSave();
	}

	public void menuButtonOff(){
		_menuButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// The power switch: the title cover closes over the game, then the game quits.
	/// </summary>
	public void titleClose(){
		gotoState = "Quit";
		closeTitle();
	}

	public void closeTitle(){
		_titleCover.Close();
	}

	/// <summary>
	/// Called when the cover has opened again: on the title the menu takes input.
	/// </summary>
	public void setGameState(){
		if(GameScene == "Menu"){
			_gameState = "menu";
		}
	}

	/// <summary>
	/// Called while the cover hides the screen: the change gotoState asks for is made behind it.
	/// </summary>
	public void animationMiddle(){
		if(gotoState == "Battle"){
			startbattle0();
			openBattle();
		}else if(gotoState == "Menu"){
			backToMenu();
		}else if(gotoState == "Quit"){
			Application.Quit();
		}
	}

	public void debugCoinGain(){
		AddCoin();
	}

	// The saved run, so the next start is at the menu.
	public void deleteResumeBattlePrefs(){
		_saveData.deleteKeyName("gameBattleCount");
		_saveData.deleteKeyName("globalGameState");
		_saveData.deleteKeyName("enemyMasterList");
		_saveData.deleteKeyName("battleRewardList");
		_saveData.deleteKeyName("MasterHP");
	}

	/// <summary>
	/// Started at the end of Start: the title cover opens and the music, muted at start, comes up to
	/// the saved volume.
	/// </summary>
	IEnumerator openTitle0(float time){
		yield return new WaitForSeconds(time);
		_titleCover.Open();
		_BGM.changeMasterBGMvolume();
	}

	/// <summary>
	/// "0" means nothing was saved, so the system language is used.
	/// </summary>
	public void setLanguage(string _lan){
		if(_lan == "0"){
			_lan = defaultLanguage;
		}
		_language = _lan;
	}

	public void card3DClear(){
		foreach(Transform _card in _container3D){
			Destroy(_card.gameObject);
		}
	}

	// The name the explosion button looks for; a pawn its awake skill summons comes after it.
	public void enemyPawnGenerate(){
		int _index = _Stage.childCount;
		enemyInstantiate(1, randomUnitCard());
		_Stage.GetChild(_index).name = "enemyPawn";
	}

	/// <summary>
	/// A random unit on a free edge tile of the board.
	/// </summary>
	public void allyPawnGenerate(){
		Vector2 _mx = _matrixTile.makeSafeList3()[0];
		setPawnFromCardNumber(randomUnitCard(), _Stage, _matrixTile.MatrixToPosition(_mx), true, true, false, new Vector3(1f, 1f, 1f), _HERO, false, true);
	}

	int randomUnitCard(){
		int _num = Random.Range(0, characterRandomMaxNumber);
		while(_cardData.GetType(_num) == "spell"){
			_num = Random.Range(0, characterRandomMaxNumber);
		}
		return _num;
	}

	/// <summary>
	/// The first ally with an enemy in its range attacks it, as a tap on the ally and then on its marked target would.
	/// </summary>
	public void attackEnemy(){
		foreach(PawnController _p in getPawnListOpponent(_HERO)){
			_p.setAttackRange(_p.pawnMx, 0);
			if(_p.attackMarkList.Count > 0){
				SetAttackPawn(_p);
				_p.setAttackMark();
				PawnAttack(_p.attackMarkList[0]);
				return;
			}
		}
	}
}
