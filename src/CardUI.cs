using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A uGUI card. Its EventTrigger calls OnDown, OnDrag and OnUp: a "battle" card is dragged on the
/// player's turn and played through RockManager.releasePosition with the Card beside it, a "reward"
/// or "draft" card is picked on release, and "deck" or "stock" cards only show.
/// </summary>
public class CardUI : MonoBehaviour
{
    public int _sortOrder;
    public string deckType;
    public bool isSteal;
    public bool isSecondMaster;
    public string cardType;
    public string cardName;
    public string buffType;
    public int cardNumber;
    public int cardID { get { return cardNumber; } }

    Vector2 defaultPosition;
    RectTransform _rect;
    RockManager _gameManager;
    CardData _cardData;
    Card _card;

    public void SetTypeDeck(){
        _rect = GetComponent<RectTransform>();
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();
        _card = GetComponent<Card>();
    }

    public void SetDefaultPosition(Vector2 _pos){
        defaultPosition = _pos;
    }

    //カード番号から表示を作る（フレームは種類ごとに一枚だけ残す）
    public void SetCard(int _number,string _deckType){
        deckType = _deckType;
        SetTypeDeck();
        LocalizeManager _localize = GameObject.Find("LocalizeManager").GetComponent<LocalizeManager>();
        cardNumber = _number;
        cardType = _cardData.GetType(_number);
        cardName = _cardData.GetName(_number);
        buffType = _cardData.GetBuffType(_number);
        bool isSpell = buffType == "debuff";
        bool isBuff = buffType == "buff";
        bool isStats = !isSpell && !isBuff;
        transform.Find("baseCard").gameObject.SetActive(isStats);
        transform.Find("baseSpell").gameObject.SetActive(isSpell);
        transform.Find("baseBuff").gameObject.SetActive(isBuff);
        transform.Find("illust").GetComponent<Image>().sprite = Resources.Load<Sprite>("illust/" + _cardData.GetIllustName(_number));

        TextMeshProUGUI _name = transform.Find("name").GetComponent<TextMeshProUGUI>();
        _name.font = _localize.GetFont("body");
        string lang = _localize.GetLanguage();
        if(lang=="En"){
            _name.text = cardName;
        }else if(lang=="Ja"){
            _name.text = _cardData.GetNameJP(_number);
        }else if(lang=="Ch1"){
            _name.text = _cardData.GetNameCH1(_number);
        }else if(lang=="Ch2"){
            _name.text = _cardData.GetNameCH2(_number);
        }else if(lang=="De"){
            _name.text = _cardData.GetNameDE(_number);
        }else if(lang=="Fr"){
            _name.text = _cardData.GetNameFR(_number);
        }
        transform.Find("HP").GetComponent<TextMeshProUGUI>().text = isStats ? _cardData.GetHP(_number).ToString() : "";
        transform.Find("AP").GetComponent<TextMeshProUGUI>().text = isStats ? _cardData.GetPower(_number).ToString() : "";
    }

    //RockManagerが読むCardにこのカードの値を写す
    Card GetCard(){
        _card.cardNumber = cardNumber;
        _card.cardType = cardType;
        _card.cardName = cardName;
        _card.requireMana = _cardData.GetMana(cardNumber);
        _card.defaultScale = transform.localScale;
        return _card;
    }

    public void OnDown(){
        if(deckType == "battle" && _gameManager._gameState == "standby" && _gameManager._turnStatus == "Ally"){
            _gameManager.pickCard(GetCard());
        }
    }

    public void OnDrag(){
        if(deckType == "battle" && _gameManager._cardObj == _card){
            Vector2 _pos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, Input.mousePosition, null, out _pos);
            _rect.anchoredPosition = _pos;
        }
    }

    public void OnUp(){
        if(deckType == "battle" && _gameManager._cardObj == _card){
            // 置けなかったカードは手札の位置へ戻る。置けたカードはCardManagerが捨てる
            _gameManager.releasePosition(Input.mousePosition);
            _rect.anchoredPosition = defaultPosition;
        }else if(deckType == "reward"){
            transform.parent.GetComponent<CardManager>().selectedReward(this);
            _gameManager.selectedReward(GetCard());
        }else if(deckType == "draft"){
            transform.parent.GetComponent<DraftManager>().selectedDraft(this);
        }
    }
}
