/*
 * Handles button presses and clicks by branching on the GameObject's name, calling RockManager,
 * MenuController or a scene load, and it plays a click sound on every press. Awake caches the
 * managers by object name, so every handler expects those named scene objects to exist. The
 * end-turn button works as a gesture over several steps. Press-down enlarges it. OnClick commits
 * the turn end and shrinks it. A release with no click restores it and cancels. The flags isPress,
 * isHover and isEnable are shared by OnPress, OnClick and the delayed buttonUp, and they decide
 * which of these outcomes happens.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class Button : MonoBehaviour
{
    private RockManager _gameManager;
    private MenuController _menu;
    private UISprite _sprite;
    private string hoverName;
    /// <summary>
    /// Set by click and cleared by endTurnButtonUp. While it is true, buttonUp skips the cancel
    /// path, so the release that follows a committed turn end does not undo it.
    /// </summary>
    private bool isHover = false;
    private UILabel _debugConsole;

    /// <summary>
    /// Cleared by click, so the end-turn button ignores further presses until endTurnButtonUp sets
    /// it back to true.
    /// </summary>
    public bool isEnable = true;
    public bool isAutoEnd = false;
    /// <summary>
    /// True only between an accepted end-turn press-down and the next buttonUp. OnClick and
    /// buttonUp both require it, so a click that did not begin with a valid press does nothing.
    /// </summary>
    private bool isPress = false;
    /// <summary>
    /// One-shot guard for masterSelect_unLock. The first press applies the unlock and clears this
    /// flag, and later presses only print until it is set back to true.
    /// </summary>
    public bool isTap = true;


    private SoundManager _SE;

    /// <summary>
    /// MenuController is expected on the same GameObject as RockManager. The "sprite" child is the
    /// only optional lookup, and _sprite stays null when that child is absent.
    /// </summary>
    private void Awake()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _menu = _gameManager.gameObject.GetComponent<MenuController>();

        Transform spriteObj = transform.Find("sprite");
        if (spriteObj != null) { _sprite = spriteObj.GetComponent<UISprite>(); }

        _SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        _debugConsole = GameObject.Find("debugConsole").GetComponent<UILabel>();

    }

    public void colorRed()
    {
        _sprite.color = new Color(1.0f,0.5f,0.5f,1);
    }
    public void colorDefault()
    {
        _sprite.color = new Color(1,1,1,1);
    }

    /// <summary>
    /// Commits the end turn. It disables the button and sets isHover so the pending buttonUp will
    /// not cancel, then tells RockManager to end the turn and shrinks the button to half size.
    /// </summary>
    private void click()
    {
        isEnable = false;

        print("OnClick turnEnd");

        isHover = true;

        _gameManager.endTurnButtonEnd();
        scaleMinimum();
    }

    /// <summary>
    /// Only the end-turn button reacts to clicks, and only in the ally's standby phase after an
    /// accepted press-down.
    /// </summary>
    private void OnClick()
    {
        if (name == "turnEnd")
        {
            if (_gameManager._gameState == "standby" && _gameManager._turnStatus == "Ally" && isEnable && isPress)
            {
                click();
            }
        }

    }

    private void buttonUpTurnEnd()
    {
        print("OnClick");

        UILabel _buttonLabel = transform.Find("text").GetComponent<UILabel>();

        _gameManager.endTurnButtonEnd();

        scaleMinimum();

    }

    /// <summary>
    /// The tiny wait pushes buttonUp to a later frame, so an OnClick for the same release runs
    /// first and can set isHover.
    /// </summary>
    private IEnumerator WaitButtonUp(float time)
    {
        yield return new WaitForSeconds(time);
        buttonUp();
    }

    /// <summary>
    /// Restores the idle look. Both child sprites go back to the dark tint, and the button tweens
    /// to scale 1 over 0.3 s with an overshooting ease.
    /// </summary>
    public void scaleDefault()
    {
        UISprite _buttonSprite = transform.Find("endButton/sprite1").GetComponent<UISprite>();
        UISprite _buttonSprite2 = transform.Find("endButton/sprite2").GetComponent<UISprite>();

        _buttonSprite.color = new Color(0.23529412f, 0.18431373f, 0.1764706f);
        _buttonSprite2.color = new Color(0.23529412f, 0.18431373f, 0.1764706f);
        var _Scale = new Vector3(1f, 1f, 1f);
        HOTween.To(transform, 0.3f,
            new TweenParms()
            .Prop("localScale", _Scale)
            .Ease(EaseType.EaseOutBack)
        );
    }
    /// <summary>
    /// Pressed look: the button tweens to scale 1.5 and both child sprites take the highlight
    /// colour that scaleMinimum also uses.
    /// </summary>
    private void scaleUp()
    {
        UISprite _buttonSprite = transform.Find("endButton/sprite1").GetComponent<UISprite>();
        UISprite _buttonSprite2 = transform.Find("endButton/sprite2").GetComponent<UISprite>();

        var _Scale = new Vector3(1.5f, 1.5f, 1.5f);
        HOTween.To(transform, 0.3f,
            new TweenParms()
            .Prop("localScale", _Scale)
            .Ease(EaseType.EaseOutBack)
        );

        Color _color = new Color(0.9647059f, 0.36862746f, 0.3764706f);
        _buttonSprite.color = _color;
        _buttonSprite2.color = _color;
    }

    private void scaleMinimum()
    {
        UISprite _buttonSprite = transform.Find("endButton/sprite1").GetComponent<UISprite>();
        UISprite _buttonSprite2 = transform.Find("endButton/sprite2").GetComponent<UISprite>();

        Color _color = new Color(0.9647059f, 0.36862746f, 0.3764706f);
        _buttonSprite.color = _color;
        _buttonSprite2.color = _color;

        var _Scale = new Vector3(0.5f, 0.5f, 0.5f);
        HOTween.To(transform, 0.3f,
            new TweenParms()
            .Prop("localScale", _Scale)
            .Ease(EaseType.EaseOutBack)
        );
    }

    private void scaleDefault2()
    {
        var _Scale = new Vector3(1f, 1f, 1f);
        HOTween.To(transform, 0.3f,
            new TweenParms()
            .Prop("localScale", _Scale)
            .Ease(EaseType.EaseInBack)
        );
    }

    /// <summary>
    /// Runs after the end-turn button is released. If a press was accepted and click did not fire,
    /// it restores the button and tells RockManager to cancel. isPress is cleared even when the
    /// state check fails, so the next gesture starts fresh.
    /// </summary>
    private void buttonUp()
    {
        print("buttonUp");

        if (name == "turnEnd")
        {
            if (_gameManager._gameState == "standby" && _gameManager._turnStatus == "Ally" && isPress && !isHover)
            {
                UILabel _buttonLabel = transform.Find("text").GetComponent<UILabel>();
                
                endTurnButtonUp();

                _gameManager.endTurnButtonCancel();
            }

            isPress = false;

        }

    }

    /// <summary>
    /// Resets the end-turn button: clears isHover, re-enables it and restores its default look. The
    /// button becomes usable again after click only through this method.
    /// </summary>
    public void endTurnButtonUp()
    {
        print("endTurnButtonUp");
        
        isHover = false;
        isEnable = true;

        scaleDefault();
    }

    /// <summary>
    /// isDown is true on press and false on release. Each branch tests the GameObject's name, so
    /// one script serves many buttons with different names.
    /// </summary>
    void OnPress(bool isDown)
    {

        print("isDown " + isDown);
        if (isDown)
        {
            hoverName = name;

            print("isdown " + name);

            print("_menu.enableTap " + _menu.enableTap);

            print("_gameManager._gameState + " + _gameManager._gameState+ "    _gameManager._turnStatus " + _gameManager._turnStatus);


            _SE.playSE("click1");

            if (name == "map")
            {
                _gameManager.setTileBlocks();
                print("_gameManager.setTileBlocks();");

            }
            if (name == "resetLanguage")
            {
                _gameManager.deleteLanguage();
            }
            if (name == "speed")
            {
                _gameManager.gameSpeedChange(false);
            }





            print("button name >>> " + name);
            // Master-select buttons respond only while the menu allows taps. Close and ok then
            // turn taps off, which blocks repeated presses.
            if (_menu.enableTap)
            {

                if (name == "masterSelect_close")
                {
                    _menu.masterSelectClose();
                    _menu.enabledTapFalse();
                }
                if (name == "masterSelect_ok")
                {
                    _menu.masterSelectApply(false, gameObject);
                    _menu.enabledTapFalse();
                }
                if (name == "masterSelect_unLock")
                {
                    print("isTap " + isTap);
                    if (isTap)
                    {
                        _menu.masterSelectApply(true, gameObject);
                    }
                    isTap = false;
                }
            }

            if (name == "resetCoins")
            {
                _menu.resetCoins();
            }

            // Saves the current scene name with RockManager and then loads the Organize scene.
            if (name == "organizeButton")
            {
                Destroy(GameObject.Find("GesturesRock"));
                print("current scene : " + Application.loadedLevelName);
                _gameManager.saveCurrentScene(Application.loadedLevelName);
                Application.LoadLevel("Organize");
            }

            if (name == "battle")
            {
                Destroy(GameObject.Find("GesturesMap"));
                Application.LoadLevel("Battle");
            }

            if (name == "draw")
            {
                _gameManager.drawCard();
            }

            // Starts the end-turn gesture, accepted only in the ally's standby phase while
            // enabled. It marks isPress, enlarges the button and shows the end banner.
            if (name == "turnEnd")
            {
                if (_gameManager._gameState == "standby" && _gameManager._turnStatus == "Ally" && isEnable == true)
                {

                    isPress = true;

                    scaleUp();
                    _gameManager.endBanner();
                }

            }
            // Toggles debug mode and tints this button red while the mode is on.
            if (name == "debug")
            {
                if (!_gameManager.debugMode)
                {
                    _gameManager.debugChange(true);
                    colorRed();
                }
                else
                {
                    _gameManager.debugChange(false);
                    colorDefault();

                }

            }
            if (name == "selectEndButton")
            {
                _gameManager.startbattle2();
                Destroy(gameObject);
            }
            if (name == "startBattle")
            {
                Destroy(gameObject);
            }
            if (name == "reset")
            {
                print("reset");
                _menu.pullExitMenu(0.7f);
            }
            else if (name == "pullArea")
            {
                print("reset");
                _menu.pullExitStick();
            }
            else if (name == "debugCoin")
            {
                _gameManager.debugCoinGain();
            }
            print("button tap");




        }
        else
        {

            hoverName = "";

            print("is up " + name);
            print("isHover " + isHover);

            // The release schedules buttonUp through WaitButtonUp instead of calling it directly,
            // so that an OnClick on the same release is handled first.
            if (name == "turnEnd" )
            {
                if (_gameManager._gameState == "standby" && _gameManager._turnStatus == "Ally" && isEnable == true)
                {
                    StartCoroutine("WaitButtonUp", 0.0001f);

                }

            }

        }


    }


    // Update is called once per frame
    void Update()
    {

    }

}
