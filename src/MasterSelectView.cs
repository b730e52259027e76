/*
 * Drives a carousel of three cards for choosing a master character, with the arrow keys stepping
 * the selection forward or back. Each step moves, scales, renames and fades the cards with
 * DOTween, using the card names to track which card holds which role. It then shows the matching
 * model under _diorama2 and fills the centre card with the localized name, skill text and either
 * the confirm or the lock button. Unlocked IDs are kept in masterUnlockList, which SetMasterCard
 * reloads from SaveData and UnlockNewMaster appends to and saves. The index used throughout,
 * nowSelectIndex, counts children of the Diorama object, not card IDs.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// マスター選択を管理
/// </summary>
public class MasterSelectView : MonoBehaviour
{
    RockManager _gameManager;
    private TextMeshProUGUI _nameText;

    private CardData _cardData;

    RectTransform _selectCard;
    RectTransform _prevCard;
    RectTransform _nextCard;

    /// <summary>
    /// Position among the Diorama children, from 0 to masterCount-1; GetMasterID turns the child's
    /// name into the card ID.
    /// </summary>
    int nowSelectIndex;
    int masterCount;

    private Transform _diorama;

    public RectTransform _confirmButton;
    public RectTransform _masterImage;
    public RectTransform _lockButton;

    public Transform _diorama2;
    /// <summary>
    /// Filled only by SetMasterCard, so UnlockNewMaster relies on a SetMasterCard call having run
    /// before it.
    /// </summary>
    private List<int> masterUnlockList;

    SaveData _saveData;

    Achievement _achieve;

    LocalizeManager _localize;

    void Start()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();

        _nameText = transform.Find("selectCard/name").GetComponent<TextMeshProUGUI>();
        _saveData = _gameManager.gameObject.GetComponent<SaveData>();

        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();

        _selectCard = transform.Find("selectCard").GetComponent<RectTransform>();
        _prevCard = transform.Find("prevCard").GetComponent<RectTransform>();
        _nextCard = transform.Find("nextCard").GetComponent<RectTransform>();

        _achieve = GameObject.Find("Achievement").GetComponent<Achievement>();

        _diorama = GameObject.Find("Diorama").transform;
        // The number of selectable masters is the Diorama child count, which cardChange uses as
        // its wrap-around bound.
        masterCount = _diorama.childCount;
        
        // Hides the left card at once, with a duration of zero, so only the centre and right cards
        // show at first.
        ColorFade(_prevCard,0,0);
        _localize = GameObject.Find("LocalizeManager").GetComponent<LocalizeManager>();
        dioramaAllOff();
    }

    /// <summary>
    /// Deactivates every child of _diorama2, so that cardChange can then switch on just the
    /// selected one.
    /// </summary>
    public void dioramaAllOff(){
        MonoBehaviour.print("dioramaAllOff ");
        for(int i=0; i < _diorama2.childCount; i++){
            _diorama2.GetChild(i).gameObject.SetActive(false);
        }
    }

    public int GetSelectMasterID()
    {
        return nowSelectIndex;
    }

    public void UnlockMasterPawn()
    {

    }

    /// <summary>
    /// Appends the ID, writes the whole list back under the "masterUnlockList" key, and reports an
    /// achievement once the list holds eight or more entries. Each later unlock above that count
    /// reports it again.
    /// </summary>
    public void UnlockNewMaster(int _ID)
    {
        masterUnlockList.Add(_ID);
        string _save = _saveData.makeSaveDataOnlyByInt(masterUnlockList);
        MonoBehaviour.print("_save " + _save );
        _saveData.saveData("masterUnlockList",_save);

        //解放が8キャラ目以降なら実績解放
        if(masterUnlockList.Count >= 8){
            MonoBehaviour.print("--- CollectMasterCount ---");
            _achieve.CollectMasterCount(1);
        }
    }

    void SetFont(){
        TextMeshProUGUI _nameText = transform.Find("selectCard/name").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI _discriptText = transform.Find("selectCard/discription").GetComponent<TextMeshProUGUI>();
        _nameText.font = _localize.GetFont("body");
        _discriptText.font = _localize.GetFont("body");
    }

    /// <summary>
    /// Reloads the unlocked list from save data on every call, then shows the confirm button for
    /// unlocked IDs or the lock button with the card's price for locked ones. MasterUnlockButton
    /// later parses that price text back into an int.
    /// </summary>
    public void SetMasterCard(int _ID)
    {
        SetFont();

        bool _unlockFlag = false;
        string _unlockData = _saveData.loadDataByString("masterUnlockList","0");
        masterUnlockList = _gameManager.decomposeStringToList(_unlockData);

        if(masterUnlockList.Contains(_ID)){
            MonoBehaviour.print("master is contain");
            _unlockFlag = true;
            _lockButton.gameObject.SetActive(false);
            _confirmButton.gameObject.SetActive(true);
        }else{
            _lockButton.gameObject.SetActive(true);
            _confirmButton.gameObject.SetActive(false);
            _lockButton.transform.Find("price").GetComponent<TextMeshProUGUI>().text = _cardData.GetPrice(_ID).ToString();
        }

        MonoBehaviour.print("SetMasterCard ==== isUnlock "+_unlockFlag);

        TextMeshProUGUI _nameText = transform.Find("selectCard/name").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI _discriptText = transform.Find("selectCard/discription").GetComponent<TextMeshProUGUI>();

        // Only these six language codes are handled; any other code leaves the name and
        // description text unchanged.
        string _language = _localize.GetLanguage();
        if(_language == "En"){
            _nameText.text = _cardData.GetName(_ID).ToUpper();
            _discriptText.text = _cardData.GetSkillText(_ID);
        }else if(_language == "Ja"){
            _nameText.text = _cardData.GetNameJP(_ID).ToUpper();
            _discriptText.text = _cardData.GetSkillTextJP(_ID);
        }else if(_language == "Ch1"){
            _nameText.text = _cardData.GetNameCH1(_ID).ToUpper();
            _discriptText.text = _cardData.GetSkillTextCH1(_ID);
        }else if(_language == "Ch2"){
            _nameText.text = _cardData.GetNameCH2(_ID).ToUpper();
            _discriptText.text = _cardData.GetSkillTextCH2(_ID);
        }else if(_language == "De"){
            _nameText.text = _cardData.GetNameDE(_ID).ToUpper();
            _discriptText.text = _cardData.GetSkillTextDE(_ID);
        }else if(_language == "Fr"){
            _nameText.text = _cardData.GetNameFR(_ID).ToUpper();
            _discriptText.text = _cardData.GetSkillTextFR(_ID);
        }
    }
  
    public void ActiveConfirmButton()
    {
        _confirmButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears any running fades on the centre and left cards, then makes a "Left" step with isFirst
    /// set, which forces the index to 0 whatever it was before.
    /// </summary>
    public void FirstIn()
    {
        _selectCard = transform.Find("selectCard").GetComponent<RectTransform>();
        _prevCard = transform.Find("prevCard").GetComponent<RectTransform>();
        MonoBehaviour.print("nowSelectIndex "+nowSelectIndex);
        ColorOff(_selectCard);
        ColorOff(_prevCard);

        cardChange("Left",true);
    }

    /// <summary>
    /// 選択カードが変わったらそのカードの情報でテキストと画像を切り替える
    /// </summary>
    public void cardChange(string _direction, bool isFirst)
    {
        float _delay = 0.2f;

        _selectCard = transform.Find("selectCard").GetComponent<RectTransform>();
        _prevCard = transform.Find("prevCard").GetComponent<RectTransform>();
        _nextCard = transform.Find("nextCard").GetComponent<RectTransform>();

        Vector2 s_Left = new Vector2(-1176, 60);
        Vector2 s_Center = new Vector2(-538, 60);
        Vector2 s_Right = new Vector2(134, 60);
        Vector2 s_Hidden = new Vector2(634, 0);

        Vector3 scaleSide = new Vector3(0.8f, 0.8f, 0.8f);
        Vector3 scaleCentre = new Vector3(1.0f, 1.0f, 1.0f);

        var _selectBasePosition = _selectCard.gameObject.GetComponent<MasterSelectCard>();
        var _nextBasePosition = _nextCard.gameObject.GetComponent<MasterSelectCard>();
        var _prevBasePosition = _prevCard.gameObject.GetComponent<MasterSelectCard>();

        _selectCard.anchoredPosition = _selectBasePosition.basePosition;
        _nextCard.anchoredPosition = _nextBasePosition.basePosition;
        _prevCard.anchoredPosition = _prevBasePosition.basePosition;

        // Steps the index forward with wrap-around. For example, with masterCount 9, index 8
        // becomes 0. The left card jumps to the hidden slot and slides to the right, the centre
        // card moves left, and the right card becomes the centre.
        if(_direction == "Left"){
            nowSelectIndex++;
            if(nowSelectIndex >= masterCount){
                nowSelectIndex = 0;
            }
            if(isFirst){
                nowSelectIndex = 0;
            }

            _prevCard.anchoredPosition = s_Hidden;

            _prevCard.gameObject.name = "nextCard";
            _selectCard.gameObject.name = "prevCard";
            _nextCard.gameObject.name = "selectCard";

            _selectCard.DOAnchorPos(s_Left,_delay);
            _nextCard.DOAnchorPos(s_Center,_delay);
            _prevCard.DOAnchorPos(s_Right,_delay);

            _selectBasePosition.basePosition = s_Left;
            _nextBasePosition.basePosition = s_Center;
            _prevBasePosition.basePosition = s_Right;

            _selectCard.DOScale(scaleSide,_delay);
            _nextCard.DOScale(scaleCentre,_delay);
            _prevCard.DOScale(scaleSide,_delay);

            ColorFade(_selectCard,0,0.15f);
            ColorFade(_prevCard,1,0.1f);

            // Assigning transform.parent keeps world position, so these children are moved under
            // the new centre card here and placed locally below.
            _confirmButton.transform.parent = _nextCard.transform;
            _masterImage.transform.parent = _nextCard.transform;
            _lockButton.transform.parent = _nextCard.transform;
        }else if(_direction == "Right"){
            nowSelectIndex--;
            // Wraps backwards, e.g. index 0 becomes masterCount-1.
            if(nowSelectIndex < 0){
                nowSelectIndex = masterCount-1;
            }

            _prevCard.anchoredPosition = s_Left;
            _prevCard.gameObject.name = "selectCard";
            _selectCard.gameObject.name = "nextCard";
            _nextCard.gameObject.name = "prevCard";

            _selectBasePosition.basePosition = s_Right;
            _nextBasePosition.basePosition = s_Hidden;
            _prevBasePosition.basePosition = s_Center;

            _selectCard.DOAnchorPos(s_Right,_delay);
            _nextCard.DOAnchorPos(s_Hidden,_delay);
            _prevCard.DOAnchorPos(s_Center,_delay);

            _selectCard.DOScale(scaleSide,_delay);
            _nextCard.DOScale(scaleSide,_delay);
            _prevCard.DOScale(scaleCentre,_delay);

            ColorFade(_prevCard,1,0.1f);
            ColorFade(_nextCard,1,0.1f);

            _confirmButton.transform.parent = _prevCard.transform;
            _masterImage.transform.parent = _prevCard.transform;
            _lockButton.transform.parent = _prevCard.transform;
        }

        // Resets the reparented button and image to fixed local spots and unit scale on whichever
        // card is now the centre.
        _confirmButton.anchoredPosition = new Vector2(0,-315);
        _confirmButton.transform.localScale = new Vector3(1,1,1);
        _lockButton.anchoredPosition = new Vector2(0,-315);
        _lockButton.transform.localScale = new Vector3(1,1,1);
        _masterImage.anchoredPosition = new Vector2(2.66f,160.8f);
        _masterImage.transform.localScale = new Vector3(1,1,1);

        //立ち絵表示
        Transform _targetModel = _diorama.GetChild(nowSelectIndex);

        _selectCard = transform.Find("selectCard").GetComponent<RectTransform>();
        // Names of Diorama children and _diorama2 children must match, because the same name both
        // picks the card ID and finds the model to show.
        int _ID = GetMasterID(_targetModel.name);


        dioramaAllOff();
        GameObject _dioramaG = _diorama2.Find(_targetModel.name).gameObject;
        _dioramaG.SetActive(true);
        _dioramaG.transform.Find("pawn").GetComponent<Animation>().Play("ready");
        MonoBehaviour.print("_dioramaG "+_dioramaG);
        SetMasterCard(_ID);
    }

    /// <summary>
    /// Maps a model name to a zero-based card index by subtracting one. For example, "princess"
    /// gives 29, then 28, and "fighter2" gives 0. Any unlisted name stays 0 and returns -1.
    /// </summary>
    public int GetMasterID(string _name){
        int _ID = 0;
        if(_name == "princess")   _ID = 29;
        if(_name == "benkei")     _ID = 61;
        if(_name == "yoichi")     _ID = 56;
        if(_name == "yakuza")     _ID = 50;
        if(_name == "kuma")       _ID = 57;
        if(_name == "miyamoto")   _ID = 51;
        if(_name == "fighter2")   _ID = 1;
        if(_name == "yasha")      _ID = 49;
        if(_name == "hanzo")      _ID = 66;
        _ID--;
        return _ID;
    }

    //カード遷移フェードイン
    private void ColorFade(RectTransform _rect, float _value, float _speed)
    {
        // Each card must have children named "BG", "name" and "discription", or Find returns null
        // here.
        _rect.transform.Find("BG").GetComponent<Image>().DOFade(_value, _speed);
        _rect.transform.Find("name").GetComponent<TextMeshProUGUI>().DOFade(_value, _speed);
        _rect.transform.Find("discription").GetComponent<TextMeshProUGUI>().DOFade(_value, _speed);
    }

    //フェードインの色を消す
    private void ColorOff(RectTransform _rect)
    {
        var image = _rect.transform.Find("BG").GetComponent<Image>();
        var name = _rect.transform.Find("name").GetComponent<TextMeshProUGUI>();
        var discript = _rect.transform.Find("discription").GetComponent<TextMeshProUGUI>();
        // Kills running fades first; otherwise a tween in progress would overwrite the alpha set
        // below.
        image.DOKill();
        name.DOKill();
        discript.DOKill();
        Color imageColor = image.color;       // カラーを取得
        imageColor.a = 0;
        Color nameColor = name.color;       // カラーを取得
        nameColor.a = 0;
        image.color = imageColor;
        name.color = nameColor;
       // The description takes the name's colour with alpha zero, not its own colour.
       discript.color = nameColor;
    }

    void Update()
    {
        // The right arrow makes a "Left" step, which advances the index, and the left arrow makes
        // a "Right" step, which moves it back.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            MonoBehaviour.print("Right Arrow");
            cardChange("Left",false);
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MonoBehaviour.print("Left Arrow");
            cardChange("Right",false);
        }
    }
}
