/*
 * Shows a card's localized name and skill text in a tooltip panel, slides it in and sizes its
 * background to the text. SetCardGuide fills and shows the panel and records basePosition.
 * SetGuidePosition then uses basePosition to drift the panel toward the cursor, while SetPosition
 * places the panel above a world point instead. The isShow flag decides whether SetCardGuide may
 * reactivate the panel, and LocalizeManager supplies both the language and the fonts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class CardGuide : MonoBehaviour
{
    private RectTransform _rect;
    private Vector2 distancePoint;

    private Canvas _canvas;
    private RectTransform _canvasRect;

    private Camera _mainCamera;

    private Vector2 basePosition;

    private CardData _cardData;

    /// <summary>
    /// When false, SetCardGuide still updates the text but leaves the panel inactive.
    /// </summary>
    [SerializeField] private bool isShow;
    /// <summary>
    /// Assigned from outside this class. Start calls SetFont right away, so it must be set by then.
    /// </summary>
    public LocalizeManager _localize;



    // Start is called before the first frame update
    void Start()
    {
        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();

        _rect = gameObject.GetComponent<RectTransform>();

        _canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        _canvasRect = _canvas.gameObject.GetComponent<RectTransform>();

        _mainCamera = GameObject.Find("Camera3D").GetComponent<Camera>();

        isShow = true;

        SetFont();
    }

    private void SetFont()
    {
        print("SetFont " + _localize.GetLanguage());
        TextMeshProUGUI _name = transform.Find("container/name").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI discription = transform.Find("container/discription").GetComponent<TextMeshProUGUI>();
        _name.font = _localize.GetFont("subTitle");
        discription.font = _localize.GetFont("body");
        discription.lineSpacing = _localize.GetLineSpacing();
    }

    public void cardGuideHidden()
    {
        //レイアウトを無効化
        isShow = false;
        gameObject.SetActive(false);

    }
    /// <summary>
    /// Only sets the flag; the panel becomes visible at the next SetCardGuide call.
    /// </summary>
    public void cardGuideVisible()
    {
        //レイアウトを有効化
        isShow = true;
    }
    /// <summary>
    /// Hides the panel without touching isShow, so the next SetCardGuide shows it again if isShow
    /// allows.
    /// </summary>
    public void cardGuideResume()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Converts the world point to screen pixels and places the panel 100 pixels above it.
    /// </summary>
    public void SetPosition(Vector3 pos)
    {
        Vector3 guide_pos = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);

        guide_pos.y += 100.0f;
        transform.position = guide_pos;
    }

    /// <summary>
    /// Moves the panel away from basePosition by a tenth of (cursor in canvas space + distancePoint
    /// - basePosition). For example, base (0, 0) and cursor at (200, -100) give (20, -10). The null
    /// camera argument suits a screen-space overlay canvas.
    /// </summary>
    public void SetGuidePosition()
    {
        Vector2 headPos = basePosition;

        //カーソルのスクリーン座標をRectの座標に変換
        Vector2 mousePos = Input.mousePosition;
        Vector2 dragPos = Vector2.zero;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvasRect, mousePos, null, out dragPos);

        Vector2 moveVec = (dragPos + distancePoint - basePosition)*0.1f;

        _rect.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        _rect.anchoredPosition = headPos+ moveVec;

    }

    public void SetCardGuide(int _cardNumber)
    {
        if(isShow)
        gameObject.SetActive(true);
        string _language = _localize.GetLanguage();
        print("_language => " +_language);
        TextMeshProUGUI _name = transform.Find("container/name").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI _discription = transform.Find("container/discription").GetComponent<TextMeshProUGUI>();

        // The language code picks the matching CardData getters. Any other code leaves the
        // previous text in place.
        if (_language == "En")
        {
            _name.text = _cardData.GetName(_cardNumber);
            _discription.text = _cardData.GetSkillText(_cardNumber);
        }
        else if (_language == "Ja")
        {
            _name.text = _cardData.GetNameJP(_cardNumber);
            _discription.text = _cardData.GetSkillTextJP(_cardNumber);
        }
        else if (_language == "Ch1")
        {
            _name.text = _cardData.GetNameCH1(_cardNumber);
            _discription.text = _cardData.GetSkillTextCH1(_cardNumber);
        }
        else if (_language == "Ch2")
        {
            _name.text = _cardData.GetNameCH2(_cardNumber);
            _discription.text = _cardData.GetSkillTextCH2(_cardNumber);
        }
        else if (_language == "De")
        {
            _name.text = _cardData.GetNameDE(_cardNumber);
            _discription.text = _cardData.GetSkillTextDE(_cardNumber);
        }
        else if (_language == "Fr")
        {
            _name.text = _cardData.GetNameFR(_cardNumber);
            _discription.text = _cardData.GetSkillTextFR(_cardNumber);
        }


        // Slides the container up from 50 units below its rest spot over 0.2 s.
        RectTransform _container = transform.Find("container").GetComponent<RectTransform>();
        _container.anchoredPosition = new Vector2(0.0f, -50.0f);
        _container.DOAnchorPosY(0.0f, 0.2f).SetEase(Ease.OutSine);

        basePosition = _rect.anchoredPosition;

        // Only the width follows the text: background width is the preferred text width plus 200,
        // so text 400 wide gives a background 600 wide. The height is left unchanged.
        Vector2 _descSize = new Vector2(_discription.preferredWidth,_discription.preferredHeight);

        RectTransform _back = transform.Find("container/background").GetComponent<RectTransform>();
        Vector2 _backSize = _back.sizeDelta;
        _backSize.x = _descSize.x + 200;
        _back.sizeDelta = _backSize;


        print("_name.text " + _name.text);

    }

    // Update is called once per frame
    void Update()
    {

    }

}
