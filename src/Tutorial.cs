/*
 * Shows a tutorial tip picked by a key, slides it in, types out its text and hides it on a timer.
 * Start schedules breakCoroutine with no delay, so the panel is hidden at once. Show stops any
 * pending hide or delayed show, slides the panel in from 100 units to the left, and types
 * localized entry 16 plus the key's index over 0.6 s. Most keys hide again after 6 s. Two keys
 * instead chain to a follow-up tip 4 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
    bool isTutorialFinish;

    [SerializeField]
    int tutorial_clear_count;

    RectTransform _rect;
    public List<string> textList;
    TextMeshProUGUI _text;

    Coroutine _Coroutine;

    LocalizeManager _localize;

    void Start()
    {
        _rect = this.gameObject.GetComponent<RectTransform>();
        _text = this.transform.Find("text").GetComponent<TextMeshProUGUI>();

        _localize = GameObject.Find("LocalizeManager").GetComponent<LocalizeManager>();
        // Show stops this coroutine through this field. The field later holds any pending
        // ShowDelay.
        _Coroutine = this.StartCoroutine(breakCoroutine(0));
    }


    IEnumerator breakCoroutine(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        this.Hidden();
    }

    public void Hidden()
    {
        this.gameObject.SetActive(false);
    }

    IEnumerator ShowDelay(float _delay, string _key)
    {
        yield return new WaitForSeconds(_delay);
        this.Show(_key);
    }

    public void Show(string _key)
    {
        _text.font = _localize.GetFont("body");

        // Japanese text gets a smaller size and tighter line spacing. Other languages keep the
        // component's current values.
        if(_localize.GetLanguage() == "Ja")
        {
            _text.fontSize = 30;
            _text.lineSpacing = -60;
        }

        print("Show Tutorial == >> " + _key);

        // breakCoroutine is started by name and stopped by name; a pending ShowDelay, started by
        // reference, is stopped through the reference it was kept in.
        this.StopCoroutine("breakCoroutine");

        this.StopCoroutine(_Coroutine);

        this.gameObject.SetActive(true);


        int _index = 0;

        Vector3 _vecVis = new Vector3(0.7f, 0.7f, 0.7f);
        Vector3 _vecEnd = new Vector3(1f, 1f, 1f);

        Vector3 _vec = _rect.anchoredPosition;
        Vector3 _oldPos = _vec;
        _vec.x -= 100;

        _rect.anchoredPosition = _vec;

        _rect.DOAnchorPos(_oldPos, 0.3f).SetEase(Ease.OutBack);


        bool _bre = true;

        // A key that matches none of these keeps index 0, the first tip. isFirstCardPlace and
        // isFirstPawnGrab skip the timed hide and queue isFirstTurnEnd and isFirstAttackReady.
        if (_key == "isFirstBattle")
        {
            _index = 0;
        }
        else if(_key == "isFirstCardTake")
        {
            _index = 1;
        }
        else if(_key == "isFirstCardPlace")
        {
            _bre = false;
            _index = 2;
            _Coroutine = StartCoroutine(ShowDelay(4f, "isFirstTurnEnd"));
        }
        else if(_key == "isFirstTurnEnd")
        {
            _index = 3;
        }
        else if(_key == "isFirstPawnGrab")
        {
            _index = 4;
            _bre = false;
            _Coroutine = StartCoroutine(ShowDelay(4f, "isFirstAttackReady"));
        }
        else if(_key == "isFirstAttackReady")
        {
            _index = 5;
        }
        else if(_key == "isFirstClearTutorial")
        {
            _index = 6;
        }

        _text.text = "";
        // For example, isFirstTurnEnd has index 3 and reads localized entry 19.
        string _str = _localize.GetText(16 + _index);
        _text.DOText(_str, 0.6f).SetEase(Ease.Linear);

        if(_bre)
        {
            StartCoroutine("breakCoroutine", 6f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
