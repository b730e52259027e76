/*
 * Turns a knob's local x position, dragged between two limits, into a 0–1 volume for the object
 * named BGM or SE. Init runs 0.1 s after Start through Invoke and places the knob from the
 * manager's stored volume. OnTap records the position and enlarges the knob. OnDrag moves and
 * tilts the knob and recomputes the volume. TapOut restores scale and rotation and commits the
 * volume. BGM volume is also sent on every drag step, but SE volume only on release.
 */
using UnityEngine;
using DG.Tweening; 

public class AudioSlider : MonoBehaviour {
    /// <summary>
    /// The clamp in OnDrag keeps x between rightLimit and leftLimit. A knob at leftLimit gives
    /// volume 0, and one at rightLimit gives volume 1.
    /// </summary>
    public float leftLimit; 
    public float rightLimit; 

    private RockManager _gameManager;

    Vector3 beforePos;

    float _ratio;

    float _volume;

    SoundManager _SE;


	// Use this for initialization
	void Start () {
        // This is the starting x scale, used as the base for the 1.2 tap scale and the 1.0 release
        // scale.
        _ratio = this.transform.localScale.x;

        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();



        _SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        Invoke("Init", 0.1f);
	}

    void Init()
    {
        float _rangeX = leftLimit - rightLimit;

        float _savedVolume = _gameManager.MasterBGMvolume;

        if (this.name == "BGM")
        {
            _gameManager.changeMasterBGMvolume(_savedVolume);
        }
        else if (this.name == "SE")
        {
            _savedVolume = _gameManager.MasterSEvolume;
        }

        // This inverts the drag formula: with leftLimit 1 and rightLimit -1, a volume of 0.25
        // gives x = -2 × 0.25 + 1 = 0.5.
        float _x = -_rangeX * _savedVolume + leftLimit;

        Vector3 _vec = this.transform.localPosition;
        _vec.x = _x;
        this.transform.localPosition = _vec;
        _volume = _savedVolume;
    }

    public void OnTap()
    {
        print("tap audio slider");
        beforePos = this.transform.localPosition;

        Vector3 _vec = new Vector3(1.2f * _ratio, 1.2f * _ratio, 1.2f * _ratio);
        this.transform.DOScale(_vec, 0.3f).SetEase(Ease.OutBack);
    }

    public void TapOut()
    {
        //回転
        Vector3 _rotation = new Vector3(270, 90, 270);
        this.transform.DOLocalRotate(_rotation, 0.3f);

        Vector3 _vec = new Vector3(1f * _ratio, 1f * _ratio, 1f * _ratio);
        this.transform.DOScale(_vec, 0.3f).SetEase(Ease.OutBack);

        print("_volume " + _volume);

        if (this.name == "BGM")
        {
            _gameManager.changeMasterBGMvolume(_volume);
        }
        else if (this.name == "SE")
        {
            _gameManager.changeMasterSEvolume(_volume);
        }



    }



    /// <summary>
    /// ドラッグ操作中のイベント 
    /// </summary>
    public void OnDrag () 
    {        
        // ターゲットになるスクリーン座標を取得 
        float z = Vector3.Distance( this.transform.position, Camera.main.transform.position );        
        // The cursor is projected 4.7 units in front of the camera. Local y and z are put back
        // afterwards, so only x follows the cursor.
        Vector3 mousePos = new Vector3( Input.mousePosition.x, Input.mousePosition.y, 4.7f ); 
        Vector3 targetPos = Camera.main.ScreenToWorldPoint( mousePos );
        float fixY = this.transform.localPosition.y;
        float fixZ = this.transform.localPosition.z;

        // 移動 
        this.transform.position = targetPos;

        //固定
        Vector3 _vec = this.transform.localPosition;
        _vec.y = fixY;
        _vec.z = fixZ;

        if (_vec.x > leftLimit)
        {
            
            _vec.x = leftLimit;  
        }
        if (_vec.x < rightLimit)
        {
            
            _vec.x = rightLimit;  
        }

        this.transform.localPosition = _vec;

        var _pos = this.transform.localPosition;

        // The tilt follows the direction of motion since the previous drag step or the tap.
        if (_pos.x > beforePos.x)
        {
            print("left");
            this.transform.localEulerAngles = new Vector3(278, 90, 270);
        }
        else if (_pos.x < beforePos.x)
        {
            print("right");
            this.transform.localEulerAngles = new Vector3(278, 270, 90);
        }

        beforePos = this.transform.localPosition;

        //音量を送るようの処理

        //(左の固定位置) - (右の固定位置)
        float _maxX = leftLimit - rightLimit;

        // _vec.x + (({今の正規化位置} - {右の固定位置})
        float _x = _vec.x + (-rightLimit);


        //xと_maxXを割り戻して 1.0 に

        float _nowX = 1 - ( _x / _maxX );

        print("--------");
        print("_maxY " + _maxX);
        print("_y " + _x);
        print("nowX " + _nowX);

        // With leftLimit 1 and rightLimit -1, x 0.5 gives _x 1.5 and a volume of 1 − 1.5 / 2 =
        // 0.25.
        this._volume = _nowX;

        if (this.name == "BGM")
        {
            _gameManager.changeMasterBGMvolume(_volume);
        }
    }
}
