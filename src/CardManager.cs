/*
 * Manages a fanned hand of card UI objects kept as children of this object, plus a separate row of
 * reward cards. DrawCard takes ids from the front of _stockDeck, builds one prefab per id from
 * CardData and the current language, and cardArrange then tweens every child into a slot from
 * fixed tables for one to ten cards. cardDelete puts played ids in usedArray, and
 * usedDeckToCardDeck moves them back to the end of the stock. In the reward flow, RewardDrawCard
 * shows cards from _lootDeck, which PickStockDeckByGrade fills. selectedReward spins the picked
 * card into the game manager's deck view button, and EndMoveToDeckViewButton destroys the whole
 * row. Start or Init must run before any draw, since they resolve the shared scene references by
 * object name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;


public class CardManager : MonoBehaviour
{
    /// <summary>
    /// Prefab created once for every drawn or reward card; it needs a CardUI and child objects
    /// named baseSpell, baseBuff, baseCard, illust, HP, AP and name, which are looked up by those
    /// names.
    /// </summary>
    public GameObject _card;
    /// <summary>
    /// The container's own RectTransform, moved by the slide methods; several methods declare a
    /// local of the same name for a card's transform.
    /// </summary>
    RectTransform _rect;
    
    private CardData _cardData;
    /// <summary>
    /// Re-read from childCount at the start of each draw, so it is not a running total.
    /// </summary>
    private int cardCount = 0;
    /// <summary>
    /// Base Y of the fan: drawn cards start at this height and cardPositionY adds its arc offset to
    /// it.
    /// </summary>
    private int defaultY = 150;
    public int characterType;

    //現在引く予定になっているカードのリスト
    [SerializeField]
    public List<int> _stockDeck;

    //初期に作成した山札のリスト
    [SerializeField]
    public  List<int> _deckList;

    [SerializeField]
    List<GameObject> cardArray;

    /// <summary>
    /// Ids of played cards waiting to be put back into _stockDeck by usedDeckToCardDeck.
    /// </summary>
    [SerializeField]
    List<int> usedArray;

    /// <summary>
    /// Supplies isPause for resumeContainer and _deckViewButton for the reward fly-in.
    /// </summary>
    RockManager _gameManager;

    //報酬で出てくるカードのデッキ
    [SerializeField]
    public List<int> _lootDeck;

    //debugで利用するデッキ
    public List<int> _debugDeck;

    Common _common;

    /// <summary>
    /// Set when the hand is lowered and cleared when it is restored.
    /// </summary>
    bool isDown = false;

    LocalizeManager _localize;


    /// <summary>
    /// Finds the shared objects by scene name; if an object is missing, Find returns null and the
    /// GetComponent call throws.
    /// </summary>
    void Start () {
        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();
        _rect = this.transform.GetComponent<RectTransform>();  
        usedArray = new List<int>();
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _localize = GameObject.Find("LocalizeManager").GetComponent<LocalizeManager>();
        _common = GameObject.Find("Common").GetComponent<Common>();
    }

    /// <summary>
    /// Refreshes the same references as Start except the localize and Common lookups, and empties
    /// usedArray, so any pending played ids are dropped.
    /// </summary>
    public void Init(){
        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();
        _rect = this.transform.GetComponent<RectTransform>();  
        usedArray = new List<int>();
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
    }

    /// <summary>
    /// Lowers the hand to y -164 over 0.1s, which is less far down than HideContainer.
    /// </summary>
    public void downContainer(){
        isDown = true;
        _rect.DOAnchorPosY(-164, 0.1f);   
    }

    public void HideContainer(){
        _rect.DOAnchorPosY(-500, 0.2f);   
    }

    /// <summary>
    /// Does nothing while the game manager is paused, so the hand stays where it is until a later
    /// call made while not paused.
    /// </summary>
    public void resumeContainer(){

        if(!_gameManager.isPause){
            isDown = false;
            _rect.DOAnchorPosY(0, 0.2f);   
        }


    }

    /// <summary>
    /// Draws one card from the front of the stock with no forced id and not marked as stolen.
    /// </summary>
    public void pushDrawCard(){
        DrawCard(1,0,false);
    }

    /// <summary>
    /// Counts the cards now in hand (the children), not the cards left in the stock.
    /// </summary>
    public int GetDeckCount(){
        return this.transform.childCount;
    }
    public void DrawCard(int _num,int _ID,bool isSteal){

    	// Caps the hand at ten, the largest count the layout tables cover: with 8 in hand and _num
    	// 3, 8+3 >= 10 so _num becomes 2.
    	int maxCount = 10;
        cardCount = this.transform.childCount;
        if(cardCount + _num >= maxCount){
            _num = maxCount - cardCount;
        }
        print("cardCount " + cardCount);
        int menuSortOrder = cardCount;
        cardCount = cardCount + _num;
        print("cardCount2 " + cardCount);

        print("--------------");
        print("_stockDeck.Count " + _stockDeck.Count);
        print("_num " + _num);
        print("_cardData " + _cardData);
        print("_debugDeck.Count " + _debugDeck.Count);

        // A non-empty debug list takes the place of the stock on every draw, and since this
        // assigns the same list, drawing removes ids from _debugDeck itself.
        if(_debugDeck.Count > 0){
            _stockDeck = _debugDeck;

        }

        // All or nothing: if the stock holds fewer ids than requested, no card is made, but the
        // hand is still re-arranged below.
        if(_stockDeck.Count>=_num){

            for(int i =0;i < _num;i++){
                
                
                int drawID = _stockDeck[0];
                // A non-zero _ID forces every card in this draw to that id, yet the front stock id
                // is still removed below, so each forced card also uses up one stock entry.
                if(_ID != 0){
                    drawID = _ID;
                }
                
                string _name = _cardData.GetName(drawID);
                string assetName = _cardData.GetAssetName(drawID);
                _stockDeck.RemoveAt(0);

                
                // The new card is added as the last child, so cardArrange puts it at the right end
                // of the fan.
                GameObject _obj = Instantiate(_card) as GameObject;
                _obj.transform.parent = this.transform;
                _obj.transform.localScale = new Vector3(1,1,1);

                RectTransform _rect = _obj.GetComponent<RectTransform>();

                // Starts the card off to the right (integer half the screen width plus 200) so
                // that cardArrange's tween slides it into the hand.
                float endX = Screen.width / 2 + 200;
                _rect.anchoredPosition = new Vector2(endX,defaultY);

                CardUI _cardUI = _obj.GetComponent<CardUI>();
                // Sort order continues from the number of cards already held, so cards drawn later
                // get higher orders.
                _cardUI._sortOrder = menuSortOrder + i;
                _cardUI.deckType = "battle";
                _cardUI.isSteal = isSteal;
                _cardUI.SetTypeDeck();

                string _illustName = _cardData.GetIllustName(drawID);
                Sprite image = Resources.Load<Sprite>("illust/" +_illustName);



                string _buffType = _cardData.GetBuffType(drawID);

                _cardUI.cardType = _cardData.GetType(drawID);
                _cardUI.cardName = _cardData.GetName(drawID);
                _cardUI.buffType = _buffType;
                _cardUI.cardNumber = drawID;

                // Leaves exactly one frame visible: baseCard for attacker, defender or any
                // unlisted type, baseSpell for debuff and baseBuff for buff.
                if(_buffType=="attacker" || _buffType=="defender"){
                    _obj.transform.Find("baseSpell").gameObject.SetActive(false);
                    _obj.transform.Find("baseBuff").gameObject.SetActive(false);
                }
                else if(_buffType=="debuff"){
                    _obj.transform.Find("baseCard").gameObject.SetActive(false);
                    _obj.transform.Find("baseBuff").gameObject.SetActive(false);
                }
                else if(_buffType=="buff"){
                    _obj.transform.Find("baseSpell").gameObject.SetActive(false);
                    _obj.transform.Find("baseCard").gameObject.SetActive(false);
                }else{
                    _obj.transform.Find("baseSpell").gameObject.SetActive(false);
                    _obj.transform.Find("baseBuff").gameObject.SetActive(false);
                }

                _obj.transform.Find("illust").GetComponent<Image>().sprite = image;
                TextMeshProUGUI HP = _obj.transform.Find("HP").GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI AP = _obj.transform.Find("AP").GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI name = _obj.transform.Find("name").GetComponent<TextMeshProUGUI>();
                name.font = _localize.GetFont("body");
                string lang = _localize.GetLanguage();

                // For a language code not listed here, the name text keeps whatever the prefab
                // had.
                if(lang=="En"){
                    name.text = _cardData.GetName(drawID);
                }else if(lang=="Ja"){
                    name.text = _cardData.GetNameJP(drawID);
                }else if(lang=="Ch1"){
                    name.text = _cardData.GetNameCH1(drawID);
                }else if(lang=="Ch2"){
                    name.text = _cardData.GetNameCH2(drawID);
                }else if(lang=="De"){
                    name.text = _cardData.GetNameDE(drawID);
                }else if(lang=="Fr"){
                    name.text = _cardData.GetNameFR(drawID);
                }

                HP.text = _cardData.GetHP(drawID).ToString();
                AP.text = _cardData.GetPower(drawID).ToString();


                // Buff and debuff cards show no stats, so the HP and AP values set just above are
                // cleared.
                if(_buffType == "debuff" || _buffType =="buff"){
                    HP.text = "";
                    AP.text = "";
                }


            }
        }
        cardArrange();
    }
    /// <summary>
    /// For child i of n, it reads the X, Y and rotation from the tables for n, tweens there over
    /// 0.2s and stores the spot as the card's default position. With 3 cards, the second goes to
    /// (0, 170) with no tilt. The child count must be 1 to 10, or the table lookup fails.
    /// </summary>
    public void cardArrange(){
        
        int cardCount = this.transform.childCount;
        print("cardArrange ------- " + cardCount);
        for(int i = 0;i<this.transform.childCount;i++){

            Component childComp = this.transform.GetChild(i);
            RectTransform _rect = childComp.GetComponent<RectTransform>();

            Vector2 _pos = new Vector2(cardPositionX(cardCount,i+1),cardPositionY(cardCount,i+1));
            Vector3 _rot = new Vector3(0 , 0 , cardRotation(cardCount,i+1) );
            _rect.DOAnchorPos(_pos,0.2f);
            _rect.DOLocalRotate(_rot,0.2f);

            childComp.GetComponent<CardUI>().SetDefaultPosition(_pos);

        }
    }


    /// <summary>
    /// Stolen and second-master cards are not put back into the deck.
    /// </summary>
    public void cardDelete(CardUI _c){
        GameObject _card = _c.gameObject;
        

        if (_c.isSteal==false && _c.isSecondMaster==false){
            usedArray.Add(_c.cardNumber);
        }
        Destroy(_card);
        // Destroy takes effect only at the end of the frame, so the deleted card would still count
        // as a child. Re-arranging after 0.05s lets the fan close the gap.
        StartCoroutine("WaitArrange" , 0.05f);
        
    }

    public void usedDeckToCardDeck(){
        print("usedDeckToCardDeck " + usedArray.Count);
        
        // The count is taken first because the list shrinks inside the loop; ids go back to the
        // end of the stock in the order they were played.
        int usedCount = usedArray.Count;
        for(int i = 0; i < usedCount; i++){
            print("usedArray[0] " + usedArray[0]);
            _stockDeck.Add(usedArray[0]);
            usedArray.RemoveAt(0);

        }
    }

    IEnumerator WaitArrange(float time){
        yield return new WaitForSeconds(time);
        cardArrange();
    }
   

    /// <summary>
    /// Z tilt in degrees for slot _num (1-based) of _count cards: left cards get positive angles
    /// and right cards mirrored negative ones, and the middle card is 0 when the count is odd.
    /// </summary>
    int cardRotation(int _count,int _num){

        List<int> _pos = new List<int>();

        if(_count == 1){
            _pos = new List<int>(){0};

        }else if(_count == 2){
            _pos = new List<int>(){5,-5};

        }else if(_count == 3){
            _pos = new List<int>(){5,0,-5};

        }else if(_count == 4){
            _pos = new List<int>(){15,5,-5,-15};

        }else if(_count == 5){
            _pos = new List<int>(){15,5,0,-5,-15};

        }else if(_count == 6){
            _pos = new List<int>(){20,15,5,-5,-15,-20};

        }else if(_count == 7){
            _pos = new List<int>(){20,15,5,0,-5,-15,-20};

        }else if(_count == 8){
            _pos = new List<int>(){25,20,15,5,-5,-15,-20,-25};

        }else if(_count == 9){
            _pos = new List<int>(){25,20,15,5,0,-5,-15,-20,-25};

        }else if(_count == 10){
            _pos = new List<int>(){30,25,20,15,5,-5,-15,-20,-25,-30};

        }

        return _pos[_num-1];

    }
     /// <summary>
     /// Slots are 140 units apart and centred on 0, so an even count has no middle card: 4 cards
     /// sit at -210, -70, 70, 210.
     /// </summary>
     int cardPositionX(int _count,int _num){

        List<int> _pos = new List<int>();

        if(_count == 1){
            _pos = new List<int>(){0};

        }else if(_count == 2){
            _pos = new List<int>(){-70,70};

        }else if(_count == 3){
            _pos = new List<int>(){-140,0,140};

        }else if(_count == 4){
            _pos = new List<int>(){-210,-70,70,210};

        }else if(_count == 5){
            _pos = new List<int>(){-280,-140,0,140,280};

        }else if(_count == 6){
            _pos = new List<int>(){-350,-210,-70,70,210,350};

        }else if(_count == 7){
            _pos = new List<int>(){-420,-280,-140,0,140,280,420};

        }else if(_count == 8){
            _pos = new List<int>(){-490,-350,-210,-70,70,210,350,490};

        }else if(_count == 9){
            _pos = new List<int>(){-560,-420,-280,-140,0,140,280,420,560};

        }else if(_count == 10){
            _pos = new List<int>(){-630,-490,-350,-210,-70,70,210,350,490,630};

        }

        return _pos[_num-1];

    }
    /// <summary>
    /// An arc offset added to defaultY, highest near the middle: with 5 cards the slots sit at 140,
    /// 170, 190, 170, 140.
    /// </summary>
    int cardPositionY(int _count,int _num){
        print("cardPositionY " + _count);

        List<int> _pos = new List<int>();

        if(_count == 1){
            _pos = new List<int>(){0};

        }else if(_count == 2){
            _pos = new List<int>(){0,0};

        }else if(_count == 3){
            _pos = new List<int>(){0,20,0};

        }else if(_count == 4){
            _pos = new List<int>(){0,30,30,0};

        }else if(_count == 5){
            _pos = new List<int>(){-10,20,40,20,-10};

        }else if(_count == 6){
            _pos = new List<int>(){0,30,50,50,30,0};

        }else if(_count == 7){
            _pos = new List<int>(){-15,25,35,50,35,25,-15};

        }else if(_count == 8){
            _pos = new List<int>(){-15,25,35,50,50,35,25,-15};

        }else if(_count == 9){
            _pos = new List<int>(){-40,-15,25,35,50,35,25,-15,-40};

        }else if(_count == 10){
            _pos = new List<int>(){-40,-15,25,35,50,50,35,25,-15,-40};

        }

        return defaultY + _pos[_num-1];

    }
    public void RewardCardPush(){

        // Replaces the whole stock with six copies of id 9 before showing three reward cards,
        // which RewardDrawCard takes from _lootDeck.
        _stockDeck = new List<int>(){9,9,9,9,9,9};

        RewardDrawCard(3,0,false,"reward");
    }

    /// <summary>
    /// Builds the loot list from the stock ids whose score is at most _limitGrade, keeping stock
    /// order and duplicates; the stock itself is left as it is.
    /// </summary>
    public void PickStockDeckByGrade(int _limitGrade){
        _lootDeck = new List<int>();
        for (int i = 0; i < _stockDeck.Count; i++)
        {
            int _id = _stockDeck[i];
            int _grade = _cardData.GetScore(_id);
            if(_grade <= _limitGrade ){
                _lootDeck.Add(_id);
            }


        }

    }
    /// <summary>
    /// Shows up to _num reward cards taken from _lootDeck by position without removing them, so the
    /// loot list needs at least that many entries.
    /// </summary>
    public void RewardDrawCard(int _num,int _ID,bool isSteal,string deckType){

        int menuSortOrder;

    	// The reward row holds at most five: with 0 children and _num 3, 3 >= 5 is false, so all
    	// three are shown.
    	int maxCount = 5;
        cardCount = this.transform.childCount;
        if(cardCount + _num >= maxCount){
            _num = maxCount - cardCount;
        }

        menuSortOrder = cardCount;
        cardCount = cardCount + _num;

        for(int i =0;i < _num;i++){
            int drawID = _lootDeck[i];
            string _name = _cardData.GetName(drawID);
            string assetName = _cardData.GetAssetName(drawID);

            
            GameObject _obj = Instantiate(_card) as GameObject;
            _obj.transform.parent = this.transform;
            _obj.transform.localScale = new Vector3(1,1,1);

            RectTransform _rect = _obj.GetComponent<RectTransform>();

            float endX = Screen.width / 2 + 200;
            _rect.anchoredPosition = new Vector2(endX,0);

            CardUI _cardUI = _obj.GetComponent<CardUI>();
            _cardUI._sortOrder = menuSortOrder + i;
            _cardUI.deckType = deckType;
            _cardUI.isSteal = isSteal;
            _cardUI.SetTypeDeck();
            


            // Places cards by loop index, 300 units apart: three cards land at x -300, 0 and 300.
            Vector2 targetPos = new Vector2(-300 + i * 300 , 0);
            _rect.DOAnchorPos(targetPos,0.3f);

            string _illustName = _cardData.GetIllustName(drawID);
            Sprite image = Resources.Load<Sprite>("illust/" +_illustName);



            string _buffType = _cardData.GetBuffType(drawID);

            _cardUI.cardType = _cardData.GetType(drawID);
            _cardUI.cardName = _cardData.GetName(drawID);
            _cardUI.buffType = _buffType;
            _cardUI.cardNumber = drawID;

            if(_buffType=="attacker" || _buffType=="defender"){
                _obj.transform.Find("baseSpell").gameObject.SetActive(false);
                _obj.transform.Find("baseBuff").gameObject.SetActive(false);
            }
            else if(_buffType=="debuff"){
                _obj.transform.Find("baseCard").gameObject.SetActive(false);
                _obj.transform.Find("baseBuff").gameObject.SetActive(false);
            }
            else if(_buffType=="buff"){
                _obj.transform.Find("baseSpell").gameObject.SetActive(false);
                _obj.transform.Find("baseCard").gameObject.SetActive(false);
            }else{
                _obj.transform.Find("baseSpell").gameObject.SetActive(false);
                _obj.transform.Find("baseBuff").gameObject.SetActive(false);
            }

            _obj.transform.Find("illust").GetComponent<Image>().sprite = image;
            TextMeshProUGUI HP = _obj.transform.Find("HP").GetComponent<TextMeshProUGUI>();
            TextMeshProUGUI AP = _obj.transform.Find("AP").GetComponent<TextMeshProUGUI>();
            TextMeshProUGUI name = _obj.transform.Find("name").GetComponent<TextMeshProUGUI>();

            
            HP.text = _cardData.GetHP(drawID).ToString();
            AP.text = _cardData.GetPower(drawID).ToString();

            string lang = _localize.GetLanguage();
            name.font = _localize.GetFont("body");

            if(lang=="En"){
                name.text = _cardData.GetName(drawID);
            }else if(lang=="Ja"){
                name.text = _cardData.GetNameJP(drawID);
            }else if(lang=="Ch1"){
                name.text = _cardData.GetNameCH1(drawID);
            }else if(lang=="Ch2"){
                name.text = _cardData.GetNameCH2(drawID);
            }else if(lang=="De"){
                name.text = _cardData.GetNameDE(drawID);
            }else if(lang=="Fr"){
                name.text = _cardData.GetNameFR(drawID);
            }

            if(_buffType == "debuff" || _buffType =="buff"){
                HP.text = "";
                AP.text = "";
            }

        }


    }
    
    public void DownToOut(){
        _rect.DOAnchorPosY(-300, 0.2f);   
        
    }

    /// <summary>
    /// Moves the card under the deck view button, then after 0.3s shrinks it to half size and pulls
    /// it to the button's anchor over 0.5s. The end of the scale tween starts the clean-up.
    /// </summary>
    void MoveToDeckViewButton(RectTransform _rect){
        print("MoveToDeckViewButton");
        RectTransform _deckView = _gameManager._deckViewButton.GetComponent<RectTransform>();
        Vector2 finalPos = new Vector2(0,0);
        _rect.transform.parent = _deckView.transform;
        Vector3 smallSize = new Vector3(0.5f,0.5f,0.5f);
        
        _rect.DOAnchorPos(finalPos,0.5f).SetEase(Ease.InBack).SetDelay(0.3f);

        _rect.DOScale(smallSize,0.5f).SetEase(Ease.InBack).SetDelay(0.3f).OnComplete(() => 

                EndMoveToDeckViewButton(_rect)
        );
        print("_rect " + _rect);
    }

    /// <summary>
    /// Destroy is deferred, so the children stay in place while this loop walks them. The picked
    /// card was already moved under the deck view button and is not among them.
    /// </summary>
    void RewardCardRemove(){


        for(int i = 0; i < this.transform.childCount;i++){

            Destroy(this.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Removes the flown card and the rest of the row, then pulses the button to 1.4 times its
    /// size. The second tween waits 0.2s, so it returns the button to 1 just as the first tween
    /// ends.
    /// </summary>
    void EndMoveToDeckViewButton(RectTransform _rect){

        RectTransform _deckView = _gameManager._deckViewButton.GetComponent<RectTransform>();

        Destroy(_rect.gameObject);
        RewardCardRemove();

        Vector3 bigSize = new Vector3(1.4f,1.4f,1.4f);
        _deckView.DOScale(bigSize,0.2f).SetEase(Ease.OutSine).SetDelay(0.0f);

        Vector3 mediumSize = new Vector3(1f,1f,1f);
        _deckView.DOScale(mediumSize,0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);

    }

    /// <summary>
    /// Removes the first matching id from the stock, or nothing if the id is absent. Every card's
    /// EventTrigger is destroyed, so no second pick can be made.
    /// </summary>
    public void selectedReward(CardUI _card){
        
        print("rewardCardContainer.transform.childCount " + this.transform.childCount);

        _stockDeck.Remove(_card.cardID);

        for(int i = 0; i<this.transform.childCount;i++){
            
            Transform _child = this.transform.GetChild(i);
            // Declared inside the loop, so every unpicked card starts with a 0.25s delay.
            float delay = 0.25f;

            Destroy(_child.GetComponent<EventTrigger>());
            RectTransform _rect = _child.GetComponent<RectTransform>();

            if(_child == _card.transform){
                Vector2 finalPos = new Vector3(0,300);
                _rect.DOAnchorPos(finalPos,0.5f).SetEase(Ease.InOutSine);

                // Three full turns around Y in 0.5s; FastBeyond360 keeps the rotation from being
                // shortened to zero.
                Vector3 rotAngle = new Vector3(0,360*3,0);
                _rect.DORotate(rotAngle,0.5f,RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() => 
                        MoveToDeckViewButton(_rect)
                );
                
            }else{
                // Each unpicked card slides 2500 units right, off the row.
                _rect.DOAnchorPosX(_rect.anchoredPosition.x + 2500,0.5f).SetDelay(delay).SetEase(Ease.Linear);
                delay = delay - 0.25f;
            }
            
            
        }

    }
    void Update () {
    }
}
