/*
 * Deals reward cards into this container and animates the player's pick. Start fills a stock list
 * with card IDs and caches the CardData and LocalizeManager lookups. DrawCard pops IDs from the
 * front of that stock, builds a CardUI clone for each, fills it from CardData and the current
 * language, and slides it into a slot. selectedReward then lifts and spins the chosen card and
 * sweeps the other children off to the right.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;


public class RewardCardManager : MonoBehaviour {
	public GameObject _card;
	CardData _cardData;
	int cardCount;
	[SerializeField]
	public List<int> _stockDeck;
	[SerializeField]
	public List<int> _deckList;
	LocalizeManager _localize;
	// Use this for initialization
	void Start () {
		_cardData = GameObject.Find("DataObject").GetComponent<CardData>();
		
		// The stock holds six copies of ID 9, so each drawn reward is card 9 until the list is
		// refilled. DrawCard removes from the front, so the list must hold at least as many
		// entries as are drawn.
		_stockDeck = new List<int>{9,9,9,9,9,9};
		_localize = GameObject.Find("LocalizeManager").GetComponent<LocalizeManager>();
	}
	
	public void RewardCardPush(){
		DrawCard(3,0,false);
	}

	public void DrawCard(int _num, int _ID, bool isSteal){
		cardCount = transform.childCount;
		// This caps the container at five cards. For example, with 2 children and 3 requested, 5
		// >= 5 leaves _num at 3. With 4 children, _num drops to 1. With 5 or more, _num is zero or
		// below and the loop does not run.
		if(cardCount + _num >= 5){
			_num = 5 - cardCount;
		}
		int _childCount = cardCount;
		cardCount += _num;
		for(var i = 0; i < _num; i++){
			int _attachCard = _stockDeck[0];
			string _cardName = _cardData.GetName(_attachCard);
			string _assetName = _cardData.GetAssetName(_attachCard);
			
			_stockDeck.RemoveAt(0);
			
			GameObject cardClone = Instantiate(_card) as GameObject;
			// Setting parent keeps the clone's world transform, so the scale is reset to 1 and the
			// position is set explicitly afterwards.
			cardClone.transform.parent = transform;
			cardClone.transform.localScale = new Vector3(1f,1f,1f);
			RectTransform clonePosition = cardClone.GetComponent<RectTransform>();
			
			// Screen.width / 2 is integer division, so a 1080-wide screen gives 540 + 200 = 740.
			// This starts the card off to the right before it tweens into its slot.
			float toPosition = Screen.width/2+200;
			clonePosition.anchoredPosition = new Vector2(toPosition,0f);
			CardUI _cardUI = cardClone.GetComponent<CardUI>();
			_cardUI._sortOrder = _childCount + i;
			_cardUI.deckType = "reward";
			_cardUI.isSteal = isSteal;
			_cardUI.SetTypeDeck();
			// Slots are 300 apart from -300 and follow the cards already in the container.
			Vector2 goTo = new Vector2(-300 + (_childCount + i) * 300, 0f);
			clonePosition.DOAnchorPos(goTo,0.3f);
			
			string illustName = _cardData.GetIllustName(_attachCard);
			Sprite illustSprite = Resources.Load<Sprite>("illust/" + illustName);
			
			string _cardBuffType = _cardData.GetBuffType(_attachCard);
			_cardUI.cardType = _cardData.GetType(_attachCard);
			_cardUI.cardName = _cardData.GetName(_attachCard);
			_cardUI.buffType = _cardBuffType;
			_cardUI.cardNumber = _attachCard;
			// Each card keeps one base frame. attacker, defender and any unrecognised type keep
			// baseCard, debuff keeps baseSpell, and buff keeps baseBuff.
			if(_cardBuffType == "attacker" || _cardBuffType == "defender"){
				cardClone.transform.Find("baseSpell").gameObject.SetActive(false);
				cardClone.transform.Find("baseBuff").gameObject.SetActive(false);
			}else if(_cardBuffType == "debuff"){
				cardClone.transform.Find("baseCard").gameObject.SetActive(false);
				cardClone.transform.Find("baseBuff").gameObject.SetActive(false);
			}else if(_cardBuffType == "buff"){
				cardClone.transform.Find("baseSpell").gameObject.SetActive(false);
				cardClone.transform.Find("baseCard").gameObject.SetActive(false);
			}else{
				cardClone.transform.Find("baseSpell").gameObject.SetActive(false);
				cardClone.transform.Find("baseBuff").gameObject.SetActive(false);
			}
			cardClone.transform.Find("illust").GetComponent<Image>().sprite = illustSprite;
			TextMeshProUGUI HP_text = cardClone.transform.Find("HP").GetComponent<TextMeshProUGUI>();
			TextMeshProUGUI AP_text = cardClone.transform.Find("AP").GetComponent<TextMeshProUGUI>();
			TextMeshProUGUI name_text = cardClone.transform.Find("name").GetComponent<TextMeshProUGUI>();
			HP_text.text = _cardData.GetHP(_attachCard).ToString();
			AP_text.text = _cardData.GetPower(_attachCard).ToString();
			
			var _language = _localize.GetLanguage();
			// An unrecognised language code leaves the name text as it was in the prefab.
			if(_language == "En"){
				name_text.text = _cardData.GetName(_attachCard);
			}else if(_language == "Ja"){
				name_text.text = _cardData.GetNameJP(_attachCard);
			}else if(_language == "Ch1"){
				name_text.text = _cardData.GetNameCH1(_attachCard);
			}else if(_language == "Ch2"){
				name_text.text = _cardData.GetNameCH2(_attachCard);
			}else if(_language == "De"){
				name_text.text = _cardData.GetNameDE(_attachCard);
			}else if(_language == "Fr"){
				name_text.text = _cardData.GetNameFR(_attachCard);
			}
			// Buff and debuff cards show no HP or AP, so the numbers written above are blanked
			// here.
			if(_cardBuffType == "debuff" || _cardBuffType == "buff"){
				HP_text.text = "";
				AP_text.text = "";
			}
		}
	}

	public void selectedReward(CardUI _card){
		print("rewardCardContainer.transform.childCount " + transform.childCount);
		for(var i = 0; i < transform.childCount; i++){
			Transform selectCard = transform.GetChild(i);
			float toDelay = 0.25f;
			RectTransform toCardPos = selectCard.GetComponent<RectTransform>();
			if(selectCard == _card.transform){
				Vector2 goCardPos = new Vector2(0,300);
				toCardPos.DOAnchorPos(goCardPos,0.5f).SetEase(Ease.InOutSine);
				// FastBeyond360 is needed so that 1080 degrees on Y plays as three full turns
				// instead of being reduced to no rotation.
				Vector3 rotvec = new Vector3(0,360*3,0.0f);
				toCardPos.DORotate(rotvec,0.5f,RotateMode.FastBeyond360).SetEase(Ease.Linear);
			}else{
				// toDelay is declared inside the loop, so every unchosen card slides 2500 to the
				// right after the same 0.25 s delay.
				toCardPos.DOAnchorPosX(toCardPos.anchoredPosition.x + 2500,0.5f).SetDelay(toDelay).SetEase(Ease.Linear);
				toDelay -= 0.25f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
