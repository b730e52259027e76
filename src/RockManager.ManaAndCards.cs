using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public partial class RockManager : MonoBehaviour
{
	/// <summary>
	/// Odd session turns, before the draw: in "Increase" mode both sides get the supply level as
	/// mana, otherwise mana is refilled every supplyTurnCount rounds. Then the turn goes on to the
	/// opponent through endMaterialScroll.
	/// </summary>
	void changeTime(int _manaTurnCount){
		CardSlot _ally = _cardContainer.GetComponent<CardSlot>();
		CardSlot _enemy = _cardContainer2.GetComponent<CardSlot>();
		if(manaMode == "Increase"){
			int _level = supplyLevel < limitMana ? supplyLevel : limitMana;
			_ally._mana = _level;
			_enemy._mana = _level;
		}else if(_manaTurnCount == supplyTurnCount){
			_ally._mana = startMana;
			_enemy._mana = startOpponentMana;
		}
		endMaterialScroll();
	}

	//デッキを見るボタンを押せなくする（報酬カードはまだここへ飛んでくる）
	public void DeleteDeckViewButton(){
		Destroy(_deckViewButton.GetComponent<EventTrigger>());
	}

	//メニューに戻る前にバトルを止める
	public void playEndTurn(){
		battleEnd = true;
		_gameState = "busy";
	}

	//報酬カードをストックに加えて保存し、マップへ戻る
	public void selectedReward(Card _card){
		battleRewardStock.Add(_card.cardNumber);
		_saveData.saveData("battleRewardStock", _saveData.makeSaveDataOnlyByInt(battleRewardStock));
		_saveData.OnSave();
		Invoke("GoMap", 2f);
	}

	//カードを持ち上げて置けるマスを光らせる（呪文は相手のピースのマス）
	public void pickCard(Card _card){
		_cardObj = _card;
		isHideCard = false;
		isCardToggle = true;
		toggleCount = 0;
		defaultCardPosition = _card.transform.localPosition;
		_card.transform.localScale = _card.defaultScale * 1.2f;
		_matrixTile.removeHighLight();
		if(_card.cardType == "spell"){
			List<PawnController> _pList = getPawnListOpponent(_opponentTurnType);
			for(int i = 0; i < _pList.Count; i++){
				_matrixTile.setHighlight(_pList[i].pawnMx, i);
			}
		}else{
			getMXList(_turnType);
		}
	}
}
