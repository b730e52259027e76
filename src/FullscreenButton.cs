/*
 * Toggle button for full-screen mode that keeps its state in the saved "fullscreen" flag. Start
 * caches the button's rest height and the saved flag, then Init shows the matching light, applies
 * the mode and lowers the button when the flag is set. OnTap flips isDown, saves the new flag,
 * applies it and slides the button down or back up, while ResumeUp forces the windowed, raised
 * state.
 */
using UnityEngine;
using DG.Tweening;


public class FullscreenButton : MonoBehaviour
{

    bool isOver;

    public float downPos;
    public float upPos;

    /// <summary>
    /// Rest y captured in Start; every raising tween returns here.
    /// </summary>
    float defaultPos;

    SettingButtonGroup _group;

    public GameObject _greenLight;
    public GameObject _redLight;

    bool isDown;
    SaveData _saveData;

    bool isFullScreen;

    int _screenWidth;
    int _screenHeight;

    SoundManager _SE;

    // Start is called before the first frame update
    void Start()
    {

        defaultPos = transform.localPosition.y;

        _saveData = GameObject.Find("GameManager").GetComponent<SaveData>();

        // Read once here; after that, taps track the state through isDown.
        isFullScreen = _saveData.loadDataBool("fullscreen");

        _SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        Init();

    }

    void StartSet()
    {
        if (_saveData.loadDataBool("fullscreen"))
        {
            GreenLightOn();
            transform.DOLocalMoveY(downPos, 0.2f).SetEase(Ease.OutBack);
        }
    }

    public void Init()
    {

        if (isFullScreen)
        {
            // isDown must match the lowered button so that the first tap takes the raise branch.
            isDown = true;
            GreenLightOn();
            SetFullScreen();
            transform.DOLocalMoveY(downPos, 0.2f).SetEase(Ease.OutBack);
        }
        else {
            RedLightOn();
        }
    }

    public void GreenLightOn()
    {
        _greenLight.SetActive(true);
        _redLight.SetActive(false);
    }

    public void RedLightOn()
    {
        _greenLight.SetActive(false);
        _redLight.SetActive(true);
    }


    public void OnTap()
    {
        _SE.playSE("click1");
        if(isDown)
        {
            isDown = false;
            RedLightOn();
            // The flag is saved before SetFullScreenResume because that method reads the saved
            // value back rather than isDown.
            _saveData.saveData("fullscreen",false);
            SetFullScreenResume();
            transform.DOLocalMoveY(defaultPos, 0.2f).SetEase(Ease.InBack);
        }
        else {
            isDown = true;
            GreenLightOn();
            _saveData.saveData("fullscreen", true);
            SetFullScreen();
            transform.DOLocalMoveY(downPos, 0.2f).SetEase(Ease.OutBack);
        }
    }



    public void SetFullScreen()
    {
        print("SetFullScreen ");
        // Width and height stay at the current screen size, so only the full-screen mode follows
        // the saved flag.
        Screen.SetResolution(Screen.width, Screen.height, _saveData.loadDataBool("fullscreen"));
    }

    public void SetFullScreenResume()
    {
        Screen.SetResolution(Screen.width, Screen.height, _saveData.loadDataBool("fullscreen"));
    }


    public void ResumeUp()
    {
        isOver = false;
        isDown = false;
        RedLightOn();
        _saveData.saveData("fullscreen",false);
        SetFullScreenResume();
        transform.DOLocalMoveY(defaultPos, 0.1f).SetEase(Ease.OutBack);
    }

    public void TapOut()
    {
        if(isOver)
        {
        
        }
    }

    public void OutOver()
    {
        isOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
