/*
 * Draggable scroll handle that moves a content transform. Init sets the handle's travel from the
 * height of a sibling named "background", parks the handle at the top and returns the content to
 * its origin. OnDrag places the handle at the pointer's canvas-local height within those limits
 * and maps that height to a content y offset. The hover and tap methods only scale the handle.
 */
using UnityEngine;
using DG.Tweening;

public class ScrollBar : MonoBehaviour
{
    public Transform targetContent;
    public float contentTop;
    public float contentBottom;
    public float contentHeight;

    public float limitTop;
    public float limitBottom;

    public Canvas _canvas;
    public RectTransform _canvasRect;

    RectTransform _rect;



    float nowHeight;

    Vector2 screenSize;
    Transform _parent;

    // Start is called before the first frame update
    void Start()
    {
        _rect = GetComponent<RectTransform>();
        Init();
    }


    public void Init()
    {

        // Half the background height, so the handle travels from +h/2 to -h/2; a 400-high
        // background gives limits of ±200.
        limitTop = transform.parent.Find("background").GetComponent<RectTransform>().sizeDelta.y / 2;
        limitBottom = -limitTop;

        // Screen size is cached here for the screen-centred mouse position that OnDrag prints.
        screenSize.x = Screen.width;
        screenSize.y = Screen.height;

        _rect.anchoredPosition = new Vector2(0, limitTop);

        Vector3 _pos = new Vector3(0, 0, 0);
        targetContent.localPosition = _pos;
    }


    public void CloseAnimation()
    {
        Vector3 _pos = Vector3.zero;
        targetContent.DOLocalMove(_pos, 0.3f);
    }
    public void OnOver()
    {
        Vector3 _scale = new Vector3(1.4f, 1.4f,1.4f);
        _rect.DOScale(_scale, 0.3f).SetEase(Ease.OutBack);
    }

    public void OnOut()
    {
        Vector3 _scale = new Vector3(1f, 1f, 1f);
        _rect.DOScale(_scale, 0.3f).SetEase(Ease.OutBack);
    }

    public void OnTap()
    {
        Vector3 _scale = new Vector3(1.2f, 1.2f,1.2f);
        _rect.DOScale(_scale, 0.3f).SetEase(Ease.OutBack);
    }

    public void TapOut()
    {
        Vector3 _scale = new Vector3(1f, 1f, 1f);
        _rect.DOScale(_scale, 0.3f).SetEase(Ease.OutBack);
    }

    public void OnDrag()
    {

        Vector2 localpos = new Vector2(0, 0);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvasRect, Input.mousePosition, _canvas.worldCamera, out localpos);

        Vector2 mousePos = new Vector2(Input.mousePosition.x - screenSize.x / 2, Input.mousePosition.y - screenSize.y / 2);


        print("mousePos " + mousePos.ToString());

        // The handle stays on the vertical axis; only the pointer's height is used.
        localpos.x = 0;
        

        // Clamping keeps nowHeight within 0 to 1, so the content never goes past contentTop or
        // contentTop + contentHeight.
        if (localpos.y > limitTop)
        {
            localpos.y = limitTop;
        }
        if (localpos.y < limitBottom)
        {
            localpos.y = limitBottom;
        }

        _rect.anchoredPosition = localpos;

        float _range = limitTop - limitBottom;
        float _fromBottom = localpos.y - limitBottom;

        // For example, with limits of ±200 and y = 100, _fromBottom is 300 and nowHeight is
        // 1 - 300/400 = 0.25.
        nowHeight = 1-(_fromBottom / _range);

        Vector3 _pos = new Vector3(0, 0, 0);
        // At the top nowHeight is 0 and the content sits at contentTop; at the bottom it is 1 and
        // the full contentHeight is added.
        _pos.y = contentTop + (contentHeight * nowHeight);

        print("pos " + _pos.ToString());

        targetContent.localPosition = _pos;
    }




    // Update is called once per frame
    void Update()
    {
        
    }
}
