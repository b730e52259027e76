/*
 * Builds a random enemy card deck for a map room and shows its score. Start caches the map, save,
 * card and skill data components. A coroutine then waits 0.05 s before calling setDeck. setDeck
 * draws the deck, writes the score total to the child label named score and keeps the deck as a
 * save string. It then asks MapViewManager to place a pawn for the first card at mx. Presses act
 * only while the map state is standby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RoomUIcontroller : MonoBehaviour
{
    MapViewManager _mapViewManager;
    SaveData _saveData;
    CardData _cardData;
    SkillData _skillData;
    Common _common;

    int characterRandomMaxNumber = 0;

    GameObject _UI;

    public List<int> _cardDeck;
    public int _score = 0;
    public int roomNumber;
    public string roomDeckString;
    public Vector2 mx;//縦と横
    void Start()
    {
        _UI = GameObject.Find("UI");
        _mapViewManager = GameObject.Find("3D").GetComponent<MapViewManager>();
        _common = _mapViewManager.gameObject.GetComponent<Common>();
        _saveData = _mapViewManager.gameObject.GetComponent<SaveData>();
        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();
        _skillData = GameObject.Find("DataObject").GetComponent<SkillData>();
        StartCoroutine("waitAndSetStart", 0.05f);
    }
    IEnumerator waitAndSetStart(float time)
    {
        yield return new WaitForSeconds(time);
        setDeck();
    }
    void setDeck()
    {
        _cardDeck = setCardDeck(false, 4, "Enemy");
        //まずこの部屋が持つスコアを計算
        for (int i = 0; i < _cardDeck.Count; i++)
        {
            // Sums over the weighted deck, so a card with weight 3 adds its score three times.
            _score += _cardData.GetScore(_cardDeck[i]);
        }
        //カードのデータをセーブ用データに変換して、ルームコントローラーに保存。
        roomDeckString = _saveData.makeSaveDataOnlyByInt(_cardDeck);
        this.transform.Find("score").GetComponent<UILabel>().text = _score.ToString();
        setPawnFromCardDeck();
    }

    public void setPawnFromCardDeck()
    {
        // Uses the first entry of the shuffled weighted deck, so the deck must not be empty. Cards
        // with higher weights are more likely to land first.
        _mapViewManager.setPawnFromRoom(_cardDeck[0],this.gameObject,mx);
    }

        private List<int> setCardDeck(bool isSelected, int classLimit, string _groupType)
    {
        characterRandomMaxNumber = _cardData.GetCount();

        
        List<int> eligibleCards = new List<int>();
        List<int> weightedDeck = new List<int>();
      
        for (int i = 0; i < characterRandomMaxNumber; i++)
        {
            int _cost = _cardData.GetMana(i);
            string _groupTypeList = _cardData.GetGroupType(i);
            //グループに一致しているもの、フリーだったら
            if (_groupTypeList == _groupType || _groupTypeList == "common")
            {
                // The comparison is strict: with classLimit 4, only mana 0 to 3 qualifies.
                if (_cost < classLimit)
                {
                    eligibleCards.Add(i);
                }
            }
        }
        _common.reshuffleList(eligibleCards);
        //7円分選抜する
        int pickCount = 7;
        // Needs at least 7 eligible cards, or eligibleCards[i] goes out of range. Each picked card
        // is added as many times as its weight, so weights 2 and 3 give five entries and weight 0
        // drops the card.
        for (int i = 0; i < pickCount; i++)
        {
            int _weight = _cardData.GetWeight(eligibleCards[i]);
            for (int j = 0; j < _weight; j++)
            {
                weightedDeck.Add(eligibleCards[i]);
            }
        }
        
            _common.reshuffleList(weightedDeck);
        return weightedDeck;
    }

    public void pressButton()
    {
    }
    void OnPress(bool isDown)
    {
        if (isDown == true && _mapViewManager._gameState == "standby")
        {
            print("button-name-- " + this.name);

            if (this.name == "roomButton")
            {
                pressButton();
            }
        }
    }


    void Update()
    {

    }

}
