/*
 * Lets the player turn a dial to one of three resolution presets and saves the chosen width and
 * height: 1280x720 at 300°, 1600x900 at 65° and 1920x1080 at 0°. On first activation, Start turns
 * the dial to match the saved width and stores false for isFirstActivation. OnDrag rotates the
 * dial toward the cursor through GetAngle. TapOut snaps the release angle to a preset, saves it
 * and asks the manager to show the restart warning.
 */
using UnityEngine;
using DG.Tweening;

public class Dial : MonoBehaviour {
    float _ratio;

    public Transform _dummy1;
    public Transform _dummy2;

    private RockManager _gameManager;

    string _resolution;

    SaveData _saveData;

    SoundManager _SE;

    bool isFirstActivation;

    // Use this for initialization
    void Start () 
    {
        _ratio = this.transform.localScale.x;
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();

        _saveData = GameObject.Find("GameManager").GetComponent<SaveData>();

        _SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();


        //はじめての起動の場合
        isFirstActivation = _saveData.loadDataBool2("isFirstActivation", true);
        if (isFirstActivation)
        {
            //回転を合わせる
            StartSet();

            _saveData.saveData("isFirstActivation", false);
        }
    }


    void StartSet()
    {
        // With nothing saved, the defaults are 1280x720. A width other than the three presets
        // leaves the dial at 0°.
        int _wid = _saveData.loadDataInt("screenWidth", 1280);
        int _hei = _saveData.loadDataInt("screenHeight", 720);

        float _rotation = 0;

        if (_wid == 1280)
        {
            _rotation = 300;
        }
        else if (_wid == 1600)
        {
            _rotation = 65;
        }
        else if (_wid == 1920)
        {
            _rotation = 0;
        }

        Vector3 _vec = this.transform.localEulerAngles;
        _vec.y = _rotation;
        this.transform.localEulerAngles = _vec;
    }


    public void OnTap()
    {
        Vector3 _vec = new Vector3(1.1f * _ratio, 1.1f * _ratio, 1.1f * _ratio);
        this.transform.DOScale(_vec, 0.2f).SetEase(Ease.OutBack);

        _SE.playSE("click1");
    }

    public void TapOut()
    {
        _SE.playSE("click1");
        Vector3 _vec = new Vector3(1f * _ratio, 1f * _ratio, 1f * _ratio);
        this.transform.DOScale(_vec, 0.2f).SetEase(Ease.OutBack);

        //角度で分ける
        float _angle = GetAngle();

        print("_angle " + _angle);
        // These values are saved when none of the bands below matches.
        int _wid = 1920;
        int _height = 1080;
        // An angle above 30 up to 65 gives 1600x900, and one from -30 up to 30 gives 1920x1080. An
        // angle from -45 to -30, or from 300 to 315, gives 1280x720. Each band snaps _angle to its
        // preset.
        if (_angle > 30 && _angle <= 65 )
        {
            _resolution = "1600x900";
            _angle = 65;
            _wid = 1600;
            _height = 900;
        }
        else if (_angle >= -30 && _angle < 30)
        {
            _resolution = "1920x1080";
            _angle = 0;
            _wid = 1920;
            _height = 1080;
        }
        else if ((_angle < -30 && _angle >= -45) || (_angle <= 315 && _angle >= 300))
        {
            _resolution = "1280x720";
            _angle = 300;
            _wid = 1280;
            _height = 720;
        }

        ////セーブ//////
        _saveData.saveDataInt("screenWidth", _wid);
        _saveData.saveDataInt("screenHeight", _height);

        //再起動
        _gameManager.showRestartWarning();

        Vector3 _angles = this.transform.localEulerAngles;
        _angles.y = _angle;
        this.transform.localEulerAngles = _angles;

        print("_resolution == " + _resolution);
    }

    float GetAngle()
    {
        float z = Vector3.Distance( this.transform.position, Camera.main.transform.position );        
        Vector3 mousePos = new Vector3( Input.mousePosition.x, Input.mousePosition.y, 4.2f ); 
        Vector3 targetPos = Camera.main.ScreenToWorldPoint( mousePos );
        
        Vector3 _pos = this.transform.position;
        _pos.z = -0.4f;

        // This gives 135 minus the cursor's aim. Aim lies in (-180, 180], so _angle lies in [-45,
        // 315). A cursor straight above gives 45, and one to the left gives -45.
        float _angle = -(GetAim(_pos, targetPos) - 45 - 90);

        print("_angle " + _angle);

        //角度スナップさせる
        if (_angle >= 65 && _angle < 180)
        {
            _angle = 65;
        }

        if (_angle <= 300 && _angle >= 180)
        {
            _angle = 300;
        }

        return _angle;
    }



    /// <summary>
    /// ドラッグ操作中のイベント 
    /// </summary>
    public void OnDrag () 
    {            
        Vector3 _vec = this.transform.localEulerAngles;
        _vec.y = GetAngle();
        this.transform.localEulerAngles = _vec;
    }
    


    //カーソルの角度
    public float GetAim(Vector3 p1, Vector3 p2) 
    {
        float dx = p2.x - p1.x;
        float rad = Mathf.Atan2(p2.y - p1.y, dx);
        return rad * Mathf.Rad2Deg;
    }



    // Update is called once per frame
    void Update () {
    }
}
