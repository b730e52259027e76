using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A number that pops up in the UI stage over a pawn, rises and removes itself.
/// </summary>
public class DamageCounter : MonoBehaviour
{
    public void Damage(int _damage)
    {
        show(_damage.ToString());
    }

    public void Miss()
    {
        show("MISS");
    }

    /// <summary>
    /// Shows the running attack total, not the increment.
    /// </summary>
    public void Buff(int _total)
    {
        show("+" + _total);
    }

    void show(string _text)
    {
        GetComponentInChildren<UILabel>().text = _text;
        HOTween.To(transform, 0.8f, new TweenParms().Prop("localPosition", transform.localPosition + new Vector3(0f, 40f, 0f)).Ease(EaseType.EaseOutCubic));
        Destroy(gameObject, 1f);
    }
}
