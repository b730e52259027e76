using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The draft before a battle: the dealt ally deck (without the reward cards, which StockDraftDeck
/// adds) is offered two cards at a time through the CardManager beside it; the picked card goes to
/// the ally deck and the other to the enemy deck. When the deck runs out, RockManager.StockDraftDeck
/// takes both decks and the battle starts.
/// </summary>
public class DraftManager : MonoBehaviour
{
    CardManager _cardManager;
    RockManager _gameManager;
    List<int> draftDeck;
    List<int> allyDeck = new List<int>();
    List<int> enemyDeck = new List<int>();

    void Start () {
        _cardManager = GetComponent<CardManager>();
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
    }

    public void DraftDrawCard(){
        draftDeck = new List<int>(GameObject.Find("cardContainerAlly").GetComponent<CardManager>()._deckList);
        foreach(int _id in _gameManager.getBattleRewardStock()){
            draftDeck.Remove(_id);
        }
        allyDeck = new List<int>();
        enemyDeck = new List<int>();
        nextDraft();
    }

    void nextDraft(){
        if(draftDeck.Count < 2){
            _gameManager.StockDraftDeck();
            return;
        }
        _cardManager._lootDeck = draftDeck.GetRange(0, 2);
        draftDeck.RemoveRange(0, 2);
        _cardManager.RewardDrawCard(2, 0, false, "draft");
    }

    public void selectedDraft(CardUI _card){
        for(int i = 0; i < transform.childCount; i++){
            CardUI _c = transform.GetChild(i).GetComponent<CardUI>();
            if(_c == _card){
                allyDeck.Add(_c.cardNumber);
            }else{
                enemyDeck.Add(_c.cardNumber);
            }
            Destroy(_c.gameObject);
        }
        // 破棄がフレームの終わりなので、少し待って次の2枚を出す
        Invoke("nextDraft", 0.3f);
    }

    public List<int> GetAllyDeck(){
        return new List<int>(allyDeck);
    }

    public List<int> GetEnemyDeck(){
        return new List<int>(enemyDeck);
    }
}
