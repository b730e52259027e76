using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;

/// <summary>
/// One side's hand of Card objects, laid out in a row in UI coordinates (type 3 along the top, the
/// others along the bottom), with its stock deck, used pile and mana.
/// </summary>
public class CardSlot : MonoBehaviour
{
    public GameObject _cardPrefab;
    public int characterType;
    public int slotID;
    public List<int> _stockDeck;
    public int _mana;
    public ManaManager _manaManager;
    public bool isSelectedMode;
    public bool isRewardMode;
    public Vector3 containerDefaultPosition;

    List<GameObject> cardArray = new List<GameObject>();
    List<int> usedArray = new List<int>();
    CardData _cardData;
    LocalizeManager _localize;

    void Start () {
        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();
        _localize = GameObject.Find("LocalizeManager").GetComponent<LocalizeManager>();
    }

    public void cardDraw(int _num,int _ID,bool isSteal){
        drawCards(_num, _ID, isSteal, new Vector3(Screen.width / 2 + 200, rowY(), 0));
    }

    //宝箱の位置から出てくる
    public void cardDrawChestOpen(int _num,int _ID,Vector3 _pos,GameObject _prevDeck){
        drawCards(_num, _ID, false, _pos);
    }

    /// <summary>
    /// As CardManager.DrawCard: nothing is drawn when the stock holds fewer than _num cards, and the
    /// top card is taken even when _ID names the card to give.
    /// </summary>
    void drawCards(int _num,int _ID,bool isSteal,Vector3 _from){
        if(_stockDeck.Count >= _num){
            for(int i = 0;i < _num;i++){
                int drawID = _stockDeck[0];
                if(_ID != 0){
                    drawID = _ID;
                }
                _stockDeck.RemoveAt(0);

                GameObject _obj = Instantiate(_cardPrefab) as GameObject;
                _obj.transform.parent = this.transform;
                _obj.transform.localPosition = _from;
                _obj.transform.localScale = _cardPrefab.transform.localScale;

                Card _card = _obj.GetComponent<Card>();
                _card.cardNumber = drawID;
                _card.requireMana = _cardData.GetMana(drawID);
                _card.cardType = _cardData.GetType(drawID);
                _card.cardName = _cardData.GetName(drawID);
                _card._buffType = _cardData.GetBuffType(drawID);
                _card.isSteal = isSteal;
                _card.defaultScale = _obj.transform.localScale;
                cardArray.Add(_obj);
            }
        }
        setCardFont();
        cardArrange();
    }

    float rowY(){
        return characterType == 3 ? Screen.height / 2 - 120 : 120 - Screen.height / 2;
    }

    //130ずつ中央揃えで並べる
    void cardArrange(){
        for(int i = 0;i < cardArray.Count;i++){
            Vector3 _pos = new Vector3((i - (cardArray.Count - 1) / 2f) * 130, rowY(), 0);
            cardArray[i].transform.DOLocalMove(_pos, 0.2f);
        }
    }

    public void setCardFont(){
        TMP_FontAsset _font = _localize.GetFont("body");
        foreach(TextMeshProUGUI _text in GetComponentsInChildren<TextMeshProUGUI>()){
            _text.font = _font;
        }
    }

    public int getDrawCount(){
        return _stockDeck.Count;
    }

    public void usedDeckToCardDeck(){
        _stockDeck.AddRange(usedArray);
        usedArray.Clear();
    }

    //負けた時にカードが下へ落ちる
    public void dropCards(){
        for(int i = 0;i < cardArray.Count;i++){
            Transform _t = cardArray[i].transform;
            _t.DOLocalMoveY(_t.localPosition.y - Screen.height, 0.6f).SetDelay(i * 0.05f).SetEase(Ease.InBack);
        }
    }

    //子のカードは呼び出し側で破棄済み
    public void cardArrayReset(){
        cardArray.Clear();
    }

    public void selectedCard(Card _card){
        _card.selectedCard();
    }

    public void unSelectedCard(Card _card){
        _card.unSelectedCard();
    }

    /// <summary>
    /// Pays the card's mana and discards it. A card of the uGUI hand (it carries a CardUI) is
    /// discarded by its CardManager; stolen and second-master cards do not go to the used pile.
    /// </summary>
    public void cardDelete(Card _card){
        _mana -= _card.requireMana;
        if(_mana < 0) _mana = 0;
        CardUI _cardUI = _card.GetComponent<CardUI>();
        if(_cardUI != null){
            _cardUI.transform.parent.GetComponent<CardManager>().cardDelete(_cardUI);
            return;
        }
        if(_card.isSteal == false && _card.isSecondMaster == false){
            usedArray.Add(_card.cardNumber);
        }
        cardArray.Remove(_card.gameObject);
        Destroy(_card.gameObject);
        cardArrange();
    }

    public int checkCardStock(){
        return cardArray.Count;
    }
}
