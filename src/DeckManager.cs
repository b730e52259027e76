/*
 * Builds and holds a random card deck for a room object on the map, and passes presses on that
 * room to the map view. setDeck must run before the other public methods, because it finds the
 * scene components by object name and fills _cardDeck. Unless an existing deck is kept, it draws a
 * new 20-card deck from cards whose group is "Enemy" or "common". It then adds each card's score
 * to _score, stores the deck in saved-string form and, after a short delay, starts a pawn of
 * characterType 3 on the first card. setPawnFromCardDeck and pressButton also use the first card
 * together with mx.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UILabel = TMPro.TextMeshProUGUI;
using HTween = Holoville.HOTween.HOTween;
using HTweenParms = Holoville.HOTween.TweenParms;

public class DeckManager : MonoBehaviour
{
    MapViewManager _mapViewManager;
    SaveData _saveData;
    CardData _cardData;
    SkillData _skillData;
    Common _common;
    int characterRandomMaxNumber;
    GameObject _UI;


    public List<int> _cardDeck;
    public int _score;
    public int roomNumber;
    public string roomDeckString;
    public Vector2 mx;
    PawnController _pawn;
    public bool isUse;
    // Start is called before the first frame update
    void Start()
    {
    }

    IEnumerator waitAndSetStart(float time) {
        yield return new WaitForSeconds(time);
        if (_pawn.characterType == 3) {
            _pawn.startSet(_cardDeck[0]);
        }
    }
    //trueのときはカードの出現を引き継ぎ、falseの際は新しく作る
    public void setDeck(bool _hasDeck) {
        
        _UI = GameObject.Find("UI");
        _mapViewManager = GameObject.Find("3D").GetComponent<MapViewManager>();
        _common = _mapViewManager.gameObject.GetComponent<Common>();
        _saveData = _mapViewManager.gameObject.GetComponent<SaveData>();
        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();
        _skillData = GameObject.Find("DataObject").GetComponent<SkillData>();

        _pawn = gameObject.GetComponent<PawnController>();

        if (_hasDeck == false) {
            _cardDeck = setCardDeck(false, 4, "Enemy");
        }
        for (int i = 0; i < _cardDeck.Count; i++) {
            _score += _cardData.GetScore(_cardDeck[i]);
        }
        roomDeckString = _saveData.makeSaveDataOnlyByInt(_cardDeck);
        // The coroutine is started by name, so renaming waitAndSetStart breaks it silently; it
        // reads _pawn only after the 0.05 s wait.
        StartCoroutine("waitAndSetStart", 0.05f);
        
    }

    void setMaster() {
        
    }


    public void setPawnFromCardDeck() {
        _mapViewManager.setPawnFromRoom(_cardDeck[0], this.gameObject, mx);
    }
    
    /// <summary>
    /// Weighted draw with replacement, so the same card can appear several times. If no card
    /// matches the group, noSelected stays empty, Random.Range(0, 0) gives 0 and noSelected[0]
    /// throws.
    /// </summary>
    List<int> setCardDeck(bool isSelected, int classLimit, string _groupType) {
        characterRandomMaxNumber = _cardData.GetCount();
        //使うものが確定していないときの処理
        List<int> noSelected = new List<int>();
        // This local list shadows the _cardDeck field; the caller assigns the returned list to the
        // field.
        List<int> _cardDeck = new List<int>();
        //重み付けのしかた GetMana() - 消費魔力で判断する(1, 2, 3, 4, 5)
        //重み付き抽選の流れは、
        //1.　各配列番号の出現頻度分の配列番号をAddする
        for (int i = 0; i < characterRandomMaxNumber; i++) {
            //カードのスコアを取得する
            int score = _cardData.GetMana(i);
            string _cardGroupType = _cardData.GetGroupType(i);

            int weight = GetWeight(score);
            //その配列のスコアの重みづけの数を決める
            for (int k = 0; k < weight; k++) {
                // A card with weight 1 and mana 5 adds one entry, and a mana 1 card adds three, so
                // the mana 1 card is three times as likely on each draw.
                if (_cardGroupType == _groupType || _cardGroupType == "common") {
                    noSelected.Add(i);
                }
            }
            
        }
        //2.　取得したカードIDを20枚分Addする
        
        {
        
            int _cardNum = 20;
        
            for(int i = 0; i < _cardNum; i++) {
                int ran = Random.Range(0, noSelected.Count);
                _cardDeck.Add(noSelected[ran]);
            }
        }
        // Shuffles the drawn deck in place, so _cardDeck[0] is a random draw.
        _common.reshuffleList(_cardDeck);
        return _cardDeck;

    }

    /// <summary>
    /// Maps mana 1 and 2 to 3, mana 3 and 4 to 2, and mana 5 to 1; any other value gives 0, so that
    /// card is never drawn.
    /// </summary>
    int GetWeight(int _num) {
        int _weight = 0;
        //重みづけの割合を決める
        if(_num == 1) {
            _weight = 3;
        }
        if(_num == 2) {
            _weight = 3;
        }
        if(_num == 3) {
            _weight = 2;
        }
        if(_num == 4) {
            _weight = 2;
        }
        if(_num == 5) {
            _weight = 1;
        }
        return _weight;
    }

    public void pressButton() {
        print("mx " + mx);
        _mapViewManager.buttonFalse();
        _mapViewManager.popupDetail(_cardDeck[0], roomNumber, mx, gameObject);
    }

    void OnPress(bool isDown)
    {
        
        // Presses act only while the map is in the "standby" state.
        if (isDown && _mapViewManager._gameState == "standby") {
            print("button-name-- " + this.name);
            pressButton();
        }
    }
}
