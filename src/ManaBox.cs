/*
 * Animates one mana slot with HOTween. scaleOut and scaleIn shrink or restore the child "mana"
 * over 0.3 s with a back ease. shakeMana starts an endless jitter and rocking on the slot itself.
 * posScaReset kills those tweens and puts back the position captured in Start, with zero rotation,
 * so Start must run before posScaReset.
 */
using UnityEngine;
using UILabel = TMPro.TextMeshProUGUI;
using HTween = Holoville.HOTween.HOTween;
using HTweenParms = Holoville.HOTween.TweenParms;
using EaseType = Holoville.HOTween.EaseType;

public class ManaBox : MonoBehaviour
{
    public bool isOpen;
    Transform _manaObject;
    Vector3 defaultPosition;
    // Start is called before the first frame update
    void Start()
    {
        _manaObject = transform.Find("mana");
        defaultPosition = transform.localPosition;
    }

    public void scaleOut() {
        HTween.To(_manaObject, 0.3f, new HTweenParms().Prop("localScale", new Vector3(0f, 0f, 0f))
        .Ease(EaseType.EaseInBack));
    }

    public void posScaReset() {
        
        // Killing the tweens first stops the endless shake loops from overwriting the reset.
        HTween.Kill(transform);
        transform.localPosition = defaultPosition;
        transform.eulerAngles = new Vector3(0f, 0f, 0f);
    }

    public void shakeMana(){
        float _p = 2f;
        float _r = 25f;
        Vector3 _pos1 = new Vector3(_p, _p, 0f) + transform.localPosition;
        // The slot jumps 2 units down-left and then loops toward 2 units up-right of where it
        // started, giving a 4-unit jitter.
        transform.localPosition = new Vector3(-_p, -_p, 0f) + transform.localPosition;
        Vector3 _rotl = new Vector3(0f, 0f, _r);
        transform.eulerAngles = new Vector3(0f, 0f, -_r/2f);
        // Starts at -12.5 degrees and adds 25 relative to that, so the yoyo swings between -12.5
        // and +12.5. It sets eulerAngles, which is world rotation.
        HTween.To(transform, 0.1f, new HTweenParms().Prop("eulerAngles", _rotl, true).Loops(-1, Holoville.HOTween.LoopType.Yoyo)
        .Ease(EaseType.Linear));
        HTween.To(transform, 0.1f, new HTweenParms().Prop("localPosition", _pos1)
        .Loops(-1)
        .Ease(EaseType.Linear));
    }

    public void scaleIn() {
        HTween.To(_manaObject, 0.3f, new HTweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))
        .Ease(EaseType.EaseOutBack));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
