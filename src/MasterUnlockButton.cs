/*
 * Drives the lock button on the centre master card: hover, press and leave scale animations, and a
 * purchase on tap. The price is read back from the button's own "price" label, which
 * MasterSelectView.SetMasterCard writes. An affordable tap spends coins, tells MasterSelectView to
 * record the unlock, and plays a lock-break effect. A tap without enough coins plays a sound and
 * shakes the button instead.
 */
using UnityEngine;
using DG.Tweening;

public class MasterUnlockButton : MonoBehaviour
{
    private GameObject _highLight;
    RockManager _gameManager;
    RectTransform _rect;
    MasterSelectView _masterSelectView;
    private Transform _diorama;

    int _price;

    public LockBreak _lockBreak;

    SoundManager _SE;

    // Start is called before the first frame update
    void Start()
    {
        _highLight = transform.Find("highLight").gameObject;
        _highLight.SetActive(false);
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _masterSelectView = transform.parent.GetComponent<MasterSelectView>();
        _diorama = GameObject.Find("Diorama").transform;
        _SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        _rect = gameObject.GetComponent<RectTransform>();
        _lockBreak.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slides in from x = 300 to the current anchored position over 0.3 seconds and leaves the
    /// scale at 0.9.
    /// </summary>
    public void StartIn(){
        Vector2 _nowPos = _rect.anchoredPosition;
        Vector2 _endPos = _rect.anchoredPosition;
        _nowPos.x = 300;
        _rect.anchoredPosition = _nowPos;
        _rect.DOAnchorPos(_endPos,0.3f).SetEase(Ease.OutSine);

        Vector3 _smallScale = new Vector3(0.9f,0.9f,0.9f);
        transform.localScale = _smallScale;
    }

    //アクティブ時
    public void OnActive()
    {
        gameObject.SetActive(true);
        _highLight.SetActive(false);

        Vector3 _returnScale = new Vector3(1,1,1);
        transform.DOScale(_returnScale,0.1f).SetEase(Ease.OutBack); 
    }

    //ロールオーバー時
    public void OnOver()
    {
        // int.Parse throws if the label is not a plain integer.
        _price = int.Parse(transform.Find("price").GetComponent<TMPro.TextMeshProUGUI>().text);
        if(_gameManager.GetCoin() >= _price){
            MonoBehaviour.print("high");
            _highLight.SetActive(true);
            Vector3 _zoomScale = new Vector3(1.05f,1.05f,1.05f);
            transform.DOScale(_zoomScale,0.1f).SetEase(Ease.OutBack); 
            
        }else{
            MonoBehaviour.print("LOW");
            // Shakes around the z axis only, and resumeRotation zeroes the angles at the end so
            // that no tilt is left behind.
            transform.DOShakeRotation(0.2f, new Vector3(0, 0, 10),30,90,false).OnComplete(resumeRotation);
        }
    }

    public void resumeRotation(){
        transform.localEulerAngles = new Vector3(0,0,0);
    }

    /// <summary>
    /// Works out the same ID that cardChange passed to SetMasterCard, by mapping the current index
    /// to a Diorama child name and then through GetMasterID.
    /// </summary>
    public void OnTap()
    {
        //操作下キャラを解放処理
        int _selectID = _masterSelectView.GetSelectMasterID();
        Transform _target = _diorama.GetChild(_selectID);
        int _ID = _masterSelectView.GetMasterID(_target.name);
        MonoBehaviour.print("_target "+_target.name);
        MonoBehaviour.print("_ID "+_ID);

        _price = int.Parse(transform.Find("price").GetComponent<TMPro.TextMeshProUGUI>().text);

        int _coin = _gameManager.GetCoin();

        MonoBehaviour.print("_coin "+_coin);
        MonoBehaviour.print("_price "+_price);

        if(_coin >= _price){
            _masterSelectView.ActiveConfirmButton();
            gameObject.SetActive(false);
            _gameManager.useCoin(_price);
            _masterSelectView.UnlockNewMaster(_ID);

            // The break effect is moved under the same parent and local position as this button,
            // so it appears where the hidden button was.
            _lockBreak.gameObject.SetActive(true);
            _lockBreak.transform.parent = transform.parent;
            _lockBreak.transform.localPosition = transform.localPosition;
            _lockBreak.transform.localScale = new Vector3(1,1,1);
            _lockBreak.gameObject.GetComponent<Animation>().Play("lovk_break_animation");
            _SE.playSE("unLock");
        }else{
            _SE.playSE("tileground");
            MonoBehaviour.print("LOW");
            transform.DOShakeRotation(0.2f, new Vector3(0, 0, 10),30,90,false).OnComplete(resumeRotation);
        }
    }

    //カーソル押された時
    public void TapOut()
    {
        Vector3 _zoomScale = new Vector3(0.8f, 0.8f, 0.8f);
        transform.DOScale(_zoomScale, 0.05f).SetEase(Ease.Linear);
        Vector3 _zoomScale2 = new Vector3(0.9f, 0.9f, 0.9f);
        // The second tween waits 0.05 seconds, so the button dips to 0.8 and then settles at 0.9.
        transform.DOScale(_zoomScale2, 0.05f).SetEase(Ease.Linear).SetDelay(.05f);
    }

    public void Hidden()
    {
        gameObject.SetActive(false);
    }

    //カーソルが離れた時
    public void OnOut()
    {
        Vector3 _returnScale = new Vector3(1,1,1);
        transform.DOScale(_returnScale,0.2f).SetEase(Ease.OutBack);
        _highLight.SetActive(false);
    }

    void Update()
    {
        
    }
}
