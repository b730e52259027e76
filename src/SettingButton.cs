/*
 * One language choice in a row of press buttons. Start finds the game, sound and localisation
 * managers, the group on the parent and the child lights, records the rest z, shows red and
 * presses itself if the current language equals _name. A tap resets the group, presses this
 * button, switches the language and asks the game manager to show the restart warning.
 */
using UnityEngine;
using DG.Tweening;

public class SettingButton : MonoBehaviour
{

    bool isOver;

    public float downPos1;
    public float downPos2;

    float defaultPos;

    SettingButtonGroup _group;

    GameObject _greenLight;
    GameObject _redLight;
    RockManager _gameManager;

    SoundManager _SE;

    public string _name;

    LocalizeManager _localize;

    // Start is called before the first frame update
    void Start()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();


        // Buttons move along local z; ResumeUp returns them to this value.
        defaultPos = transform.localPosition.z;
        _group = transform.parent.GetComponent<SettingButtonGroup>();

        _SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        _greenLight = transform.Find("greenLight").gameObject;
        _redLight = transform.Find("redLight").gameObject;
        RedLightOn();

        _SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        _localize = GameObject.Find("LocalizeManager").GetComponent<LocalizeManager>();
        StartSet();
    }

    public void StartSet()
    {

        // An exact string match between the stored language and this button's _name decides which
        // button starts pressed.
        if (_localize.GetLanguage() == _name) {
            GreenLightOn();
            transform.DOLocalMoveZ(downPos2, 0.2f).SetEase(Ease.OutBack);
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
        print("OnTap");

        _SE.playSE("click1");

        // All siblings are raised first, including this one, and then this button's raise is killed
        // and it is pressed again, so that exactly one stays down.
        _group.Resume();
        transform.DOKill();

        isOver = true;
        GreenLightOn();
        transform.DOLocalMoveZ(downPos2, 0.2f).SetEase(Ease.OutBack);

        _localize.SetLanguage(_name);
        _gameManager.showRestartWarning();

    }


    /// <summary>
    /// Called for every child by SettingButtonGroup.Resume, including the button that was just
    /// tapped.
    /// </summary>
    public void ResumeUp()
    {
        isOver = false;
        RedLightOn();
        transform.DOLocalMoveZ(defaultPos, 0.3f).SetEase(Ease.OutBack);
    }


    public void TapOut()
    {
        if (isOver)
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
