/*
 * Animates the win panel with HOTween. winPanelIn shows the title and bounces the two red backs to
 * the centre in 0.4 s; when the right one lands, it calls the manager's animationMiddle. In
 * winPanelIn, a 1 s tween on the left back's scale is the timer for backToMenu3. winPanelOut sets
 * the backs just off centre and, after 0.2 s, slides each out by half the screen width. A separate
 * scale tween ends at 0.3 s, then hides the title and calls setGameState.
 */
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

public class WinPanelAnimation : MonoBehaviour
{
    private RockManager _gameManager;

    Transform _left;
    Transform _right;

    float _speed = 0.4f;
    float _speed2 = 0.3f;

    Vector2 screenVector;
    Transform _title;

    // Use this for initialization
    void Start()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();

        // The screen size is captured once, so later resolution changes don't alter the slide
        // distance.
        screenVector = new Vector2(Screen.width, Screen.height);

        _left = this.transform.Find("redBack1");
        _right = this.transform.Find("redBack2");

        _title = this.transform.Find("title");
    }


    public void titleIn()
    {
        _title.gameObject.SetActiveRecursively(true);
    }


    public void titleOut()
    {
        _title.gameObject.SetActiveRecursively(false);
        _gameManager.setGameState();
    }


    public void winPanelOut()
    {
        print("---------winPanelOut-----------");

        print("_winPanelAnimation.winPanelOut();");

        _left.transform.localPosition = new Vector3(1, 0, 0);
        _right.transform.localPosition = new Vector3(-1, 0, 0);

        // On a 1920-wide screen the backs travel to x -960 and x 960.
        float _x = screenVector.x / 2;
        Vector3 _vec = new Vector3(-_x, 0, 0);
        print("_vec ++++++++ " + _vec);

        HOTween.To(_left, _speed2, new TweenParms()
            .Prop("localPosition", _vec)
            .Delay(0.2f)
            .Ease(EaseType.EaseOutSine));

        _vec = new Vector3(_x, 0, 0);

        HOTween.To(_right, _speed2, new TweenParms()
            .Prop("localPosition", _vec)
            .Delay(0.2f)
            .Ease(EaseType.EaseOutSine));

        // Scaling to 1 changes nothing visible when the scale is already 1. It mainly times
        // delayTitle at 0.2 + 0.1 = 0.3 s, before the 0.5 s slides finish.
        HOTween.To(this.transform, 0.1f, new TweenParms()
                                        .Prop("localScale", new Vector3(1, 1, 1))
                                        .Delay(0.2f)
                                        .OnComplete(delayTitle));
    }


    void delayTitle()
    {
        titleOut();
    }


    public void winPanelIn()
    {
        print("---------winPanelIn-----------");

        float _x = screenVector.x / 2;
        Vector3 _vec = new Vector3(0, 0, 0);

        titleIn();

        HOTween.To(_left, _speed, new TweenParms()
            .Prop("localPosition", _vec)
            .Ease(EaseType.EaseOutBounce));

        HOTween.To(_right, _speed, new TweenParms()
            .Prop("localPosition", _vec)
            .Ease(EaseType.EaseOutBounce)
            .OnComplete(animationMiddle));

        HOTween.To(_left, 1f, new TweenParms()
                                        .Prop("localScale", new Vector3(1, 1, 1))
                                        .OnComplete(animationEnd));
    }

    public void animationEnd()
    {
        _gameManager.backToMenu3();
    }

    public void animationMiddle()
    {
        print("animationMiddle");
        _gameManager.animationMiddle();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
