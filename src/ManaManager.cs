/*
 * Shows the player's mana as a number in "largeBox" and as ten ManaBox slots. setManaBox creates
 * the slots, and setManaSlotPosition then slides the large box in and reveals the slots one by
 * one. setMana must run before useMana, because it caches the text and label that useMana
 * animates. useMana deducts from RockManager._manaStone when there is enough mana, flashes the
 * number and hides the slots that were spent. shakeMana stores its range in _leftMana and __mana,
 * and posScaReset reuses those values to stop the same slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Holoville.HOTween;
using TMPro;
using HTween = Holoville.HOTween.HOTween;
using HTweenParms = Holoville.HOTween.TweenParms;
using UnityEngine.UI;

public class ManaManager : MonoBehaviour
{
    RockManager _gameManager;
    TextMeshProUGUI _text;
    Transform _label;
    public GameObject manaBoxPrefab;
    Common _common;
    Transform _manaBoxContainer;
    public List<ManaBox> manaBoxList;
    public int _mana;
    int _consumeMana;
    int _nowMana;
    int _leftMana;
    int __mana;
    // Start is called before the first frame update
    void Start()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _common = GameObject.Find("Common").GetComponent<Common>();

        _manaBoxContainer = transform.Find("manaBoxContainer");
        
    }

    public void setManaBox() {
        manaBoxList =  new List<ManaBox>();
        for (int i = 0; i < 10; i++) {
            // Slots sit 32 units apart and alternate rows: i = 0 at (80, 30), i = 1 at (112, -2),
            // i = 2 at (144, 30).
            int x = 80 + 32 * i;
            int y = 30;
            if (i%2 == 0) {
                y = 30;
            } else {
                y = -2;
            }
            GameObject _manaBox = _common.InstantObject(manaBoxPrefab, _manaBoxContainer, new Vector3(x, y, 0f));
            _manaBox.name = "manaBox" + i;
            ManaBox _mb = _manaBox.GetComponent<ManaBox>();
            manaBoxList.Add(_mb);
        }

    }

    public void setManaSlotPosition() {
        
        for (int i = 0; i < manaBoxList.Count; i++) {
            Vector3 _p = manaBoxList[i].transform.localPosition;
            // Moves each slot 1000 units left, out of view; manaBoxAppear adds the 1000 back.
            manaBoxList[i].transform.localPosition = new Vector3(_p.x - 1000f, _p.y, _p.z);
        }
        
        Transform _largeBox = transform.Find("largeBox");
        Vector3 _lp = _largeBox.localPosition;
        // The large box starts 300 units left of its place and tweens back to _lp; the slots
        // appear only when that tween completes.
        _largeBox.localPosition = new Vector3(_lp.x - 300f, _lp.y, _lp.z);
        HTween.To(_largeBox, 0.4f, new HTweenParms().Prop("localPosition", _lp)
        .Ease(EaseType.EaseOutSine)
        .OnComplete(manaBoxAppear));
    }

    void manaBoxAppear() {
        Transform _largeBox = transform.Find("largeBox");
        for (int i = 0; i < manaBoxList.Count; i++) {
            Vector3 _p = manaBoxList[i].transform.localPosition;
            Vector3 _p2 = new Vector3(_p.x + 1000f, _p.y, _p.z);
            Vector3 _s = manaBoxList[i].transform.localScale;
            manaBoxList[i].transform.localScale = new Vector3(0f, 0f, 0f);
            
            // A zero-length tween delayed by 0.05·i snaps each slot home, and a 0.15 s scale from
            // zero delayed by 0.07·i grows it. For slot 9 these delays are 0.45 s and 0.63 s.
            HTween.To(manaBoxList[i].transform, 0f, new HTweenParms().Prop("localPosition", _p2).Delay(0.05f * i)
            .Ease(EaseType.EaseOutSine));
            HTween.To(manaBoxList[i].transform, 0.15f, new HTweenParms().Prop("localScale", _s).Delay(0.07f * i)
            .Ease(EaseType.EaseOutSine));
        }
    }

    public void setMana(int _n) {
        _text = transform.Find("largeBox/text").GetComponent<TextMeshProUGUI>();
        _label = _text.transform;
        _text.text = _n.ToString();
        _mana = _n;
    }

    public bool checkMana(int _mana) {
        bool _hasEnoughMana = true;
        return _hasEnoughMana;
    }


    /// <summary>
    /// Hides the slots with indices from leftMana to leftMana + _consumeMana - 1. For example, 5
    /// mana minus 2 gives (3, 2), so slots 3 and 4 shrink. An index past the last slot throws.
    /// </summary>
    public void consumeMana(int leftMana, int _consumeMana){
        int _max = leftMana + _consumeMana;
        if (_max >= 0) {
            for (int i = leftMana; i < _max; i++) {
                manaBoxList[i].scaleOut();
            }
        }
    }

    public void gainMana(int _m){
        for (int i = 0; i < manaBoxList.Count; i++) {
            manaBoxList[i].scaleIn();
        }
    }    
    //1つ増えたリソースの表示位置をリセットする
    public void posScaReset() {
        // Uses the range stored by the last shakeMana call, from _leftMana - __mana up to
        // _leftMana - 1.
        int _max = _leftMana - __mana;
        if (_max > 0) {
            for (int i = _leftMana - __mana; i < _max + __mana; i++) {
                manaBoxList[i].posScaReset();
            }
        }
    }

    /// <summary>
    /// Shakes slots leftMana - _m through leftMana - 1, but only when leftMana is greater than _m.
    /// For example, (5, 2) shakes slots 3 and 4.
    /// </summary>
    public void shakeMana(int leftMana, int _m){
        int _max = leftMana - _m;
        _leftMana = leftMana;
        __mana = _m;
        if (_max > 0) {
            for (int i = leftMana - _m; i < _max + _m; i++) {
                manaBoxList[i].shakeMana();
            }
        }
    }


    public void useMana(int _mana){
        _nowMana = _gameManager._manaStone;
        _consumeMana = _mana;
        // When the cost is more than _manaStone, nothing happens.
        if (_nowMana - _consumeMana >= 0) {
            _gameManager._manaStone -= _mana;
            _text.text = _gameManager. _manaStone.ToString();
            // The number stays blue until endMana resets it to white after the second scale tween,
            // which starts at 0.2 s.
            _text.color = Color.blue;
            Vector3 _vec = new Vector3(0.4f, 0.4f, 1f);
            // _label is the count's text (set by setMana): it shrinks and springs back.
            HTween.To(_label, 0.15f, new HTweenParms().Prop("localScale", _vec).Delay(0f)
            .Ease(EaseType.Linear));
            Vector3 _vec2 = new Vector3(1f, 1f, 1f);

            HTween.To(_label, 0.15f, new HTweenParms().Prop("localScale", _vec2).Delay(0.2f)
            .Ease(EaseType.Linear)
            .OnComplete(endMana));
            // The remaining mana is the index of the first slot to hide, because slots 0 to
            // remaining - 1 stay shown.
            consumeMana(_nowMana - _consumeMana, _consumeMana);
        }

    }

    void endMana() {
        _text.color = Color.white;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
