/*
 * Card gallery panel. Start finds its data sources and hides the panel. Show reopens it and, only
 * when deckList is empty, lists each card index whose group type is neither "none" nor "ready",
 * then builds one UI card per entry in an 11-column grid. Each card gets its illustration, the
 * frame for its buff type, a name in the current language, and HP and AP.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class AllCardVieew : MonoBehaviour {


	CardData _cardData;

	/// <summary>
	/// Also serves as the built flag: if it already holds entries, including any set in the
	/// inspector, Show builds nothing.
	/// </summary>
	[SerializeField]
	List<int> deckList;
    public GameObject _card;

	Transform _deck;

	public GameObject _cardGuide;
    RockManager _gameManager;

    Transform _container;
    LocalizeManager _localize;

    void Start () {
        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();

		_gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();

        this.gameObject.SetActive(false);

        _localize = GameObject.Find("LocalizeManager").GetComponent<LocalizeManager>();

        _container = this.transform.Find("contents");
    }

    /// <summary>
    /// The cards are built on the first call only; a reopened gallery shows them as they are.
    /// </summary>
    public void Show() {
        this.gameObject.SetActive(true);
        if (deckList.Count > 0) {
            return;
        }

        //デッキカードの生成
        int _count = _cardData.GetCount();
        for (int i = 0; i < _count; i++) {
            string _type = _cardData.GetGroupType(i);
            if (_type != "none" && _type != "ready") {
                deckList.Add(i);
            }
        }

        _cardGuide = _gameManager._cardGuide;

        DrawCard(deckList.Count);

    }

	/// <summary>
	/// _count must not exceed deckList.Count, since entries are read by position.
	/// </summary>
	public void DrawCard(int _count){

		for (int i = 0; i < _count; i++) {
			int _cardNumber = deckList [i];
			string cardName = _cardData.GetName(_cardNumber);
			GameObject _cardObject = Instantiate (_card);
			_cardObject.transform.parent = this.transform;
			_cardObject.transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);

			RectTransform _cardRect = _cardObject.GetComponent<RectTransform> ();

			// Final parent is the contents container, which is where the grid positions apply.
			_cardObject.transform.parent = _container;
			// Eleven cards per row: i = 13 gives column 2, row 1, so x = -850 + 320 = -530 and y =
			// 200 - 250 = -50.
			int _column = i % 11;
			int _row = i / 11;
			float _x = -850 + 160 * _column;
			float _y = 200 - 250 * _row;
			_cardRect.anchoredPosition = new Vector2 (_x, _y);
			CardUI _cardUI = _cardObject.GetComponent<CardUI> ();

			_cardUI.cardNumber = _cardNumber;




			//イラスト画像
			string _illustName = _cardData.GetIllustName (_cardNumber);
			Sprite _illust = (Sprite)Resources.Load ("illust/" + _illustName, typeof(Sprite));

			string _buffType = _cardData.GetBuffType (_cardNumber);
			_cardUI.deckType = "deck";
			_cardUI.SetTypeDeck ();

			// Keeps one of three frames visible: baseSpell for debuff, baseBuff for buff, and
			// baseCard for attacker, defender and any other type.
			if (_buffType == "attacker" || _buffType == "defender") {
				_cardObject.transform.Find ("baseSpell").gameObject.SetActive (false);
				_cardObject.transform.Find ("baseBuff").gameObject.SetActive (false);
			} else if(_buffType == "debuff"){
				_cardObject.transform.Find ("baseCard").gameObject.SetActive (false);
				_cardObject.transform.Find ("baseBuff").gameObject.SetActive (false);
			} else if(_buffType == "buff"){
				_cardObject.transform.Find ("baseCard").gameObject.SetActive (false);
				_cardObject.transform.Find ("baseSpell").gameObject.SetActive (false);
			}else{
				_cardObject.transform.Find ("baseSpell").gameObject.SetActive (false);
				_cardObject.transform.Find ("baseBuff").gameObject.SetActive (false);

			}

			_cardObject.transform.Find("illust").GetComponent<UnityEngine.UI.Image>().sprite = _illust;
			TextMeshProUGUI _hpText = _cardObject.transform.Find ("HP").GetComponent<TextMeshProUGUI> ();
			TextMeshProUGUI _apText = _cardObject.transform.Find ("AP").GetComponent<TextMeshProUGUI> ();
			TextMeshProUGUI _nameText = _cardObject.transform.Find ("name").GetComponent<TextMeshProUGUI> ();
            string _lang = _localize.GetLanguage();
            // Language codes other than the six listed leave the prefab's name text unchanged.
            if (_lang == "En") {
                _nameText.text = _cardData.GetName (_cardNumber);
            } else if (_lang == "Ja") {
                _nameText.text = _cardData.GetNameJP (_cardNumber);
            } else if (_lang == "Ch1") {
				_nameText.text = _cardData.GetNameCH1 (_cardNumber);
            } else if (_lang == "Ch2") {
                _nameText.text = _cardData.GetNameCH2(_cardNumber);
			}else if(_lang == "De"){
				_nameText.text = _cardData.GetNameDE(_cardNumber);
			}else if(_lang == "Fr"){
				_nameText.text = _cardData.GetNameFR(_cardNumber);
			}
			_hpText.text = _cardData.GetHP (_cardNumber).ToString();
			_apText.text = _cardData.GetPower (_cardNumber).ToString();
			// Buff and debuff cards show no HP or AP.
			if (_buffType == "debuff" || _buffType == "buff") {
				_hpText.text = "";
				_apText.text = "";
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}
}
