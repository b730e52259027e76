/*
 * Holds one card's settings in public fields that other objects set and read. About 0.05 seconds
 * after Start, it computes _range once from its own x-scale and its sprite child's x-scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Card : MonoBehaviour
{
    public int cardNumber;
    public int requireMana;
    public float _range;
    public int tapDistance;
    public string cardType;
    public bool isBlank;
    public int _attackRange;
    public int setCardNumberForBlank;
    public int lineNumber;
    public bool isSteal;
    public bool isMaster;
    public bool is2x;
    public Vector3 is2xPosition;
    public List<Vector2> defaultMxList;
    public Vector2 mx2x;
    public bool startCardSelected = false;
    public GameObject stockCard;
    public Vector3 defaultScale;
    public bool isFirstTouch = true;
    public GameObject _cardDetail;
    public string _buffType;
    public bool isSecondMaster;
    public string cardName;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(setDefaultScale(0.05f));
    }

    /// <summary>
    /// Waits the given seconds before measuring, so any scale set after Start within that delay is
    /// included.
    /// </summary>
    IEnumerator setDefaultScale(float time)
    {
        yield return new WaitForSeconds(time);
        // Needs a direct child named "sprite", or Find returns null and this throws. Abs keeps
        // mirrored scales positive: a sprite x-scale of -0.5 on a card of x-scale 2 gives 1.
        _range = Mathf.Abs(transform.Find("sprite").localScale.x) * Mathf.Abs(transform.localScale.x);
    }
    public void unSelectedCard()
    {
    }

    public void selectedCard()
    {
    }

    // Update is called once per frame
    void Update()
    {
	}
}
