/*
 * Places a UI element once at Start. On screens narrower than half their height it first scales x
 * and y by _scale. autoResize then moves it to the screen edge or corner chosen by pivotType,
 * offset by vectorMargin. With an empty Update, later screen-size changes have no effect.
 */
using UnityEngine;

public class AutoResizer : MonoBehaviour {

    public float _scale = 1.5f;
    Vector2 screenVector;
    public float screenRatio;

    public bool isEregulariPhone; //iphoneX以外の型番が異なるiphone
    public int _margin;

    [SerializeField]
    PivotType pivotType = PivotType.center;

    public Vector3 vectorMargin;
    public Vector3 iphoneXextraMargin;
    public bool isResize;

    public enum PivotType {
        top = 0,
        topLeft = 1,
        topRight = 2,
        left = 3,
        center = 4,
        right = 5,
        bottomLeft = 6,
        bottom = 7,
        bottomRight = 8
    }

	// Use this for initialization
	void Start () {
        screenVector = new Vector2(Screen.width, Screen.height);


        screenRatio = screenVector.x / screenVector.y;

        // 1125x2436 gives about 0.46, so the element grows by 1.5 in x and y.
        if (screenRatio < 0.5f) {
            this.transform.localScale = new Vector3(_scale * this.transform.localScale.x,
                                                    _scale * this.transform.localScale.y,
                                                                this.transform.localScale.z);
        }

        autoResize();


    }


    /*iphoneXで崩れたのでベタでつけました*/
    Vector3 adjustByRatio(Vector3 pos) {

        float ratioX = (562.5f + vectorMargin.x) / 562.5f;

        Debug.Log("pos.x " + pos.x);
        Debug.Log("ratioX " +  ratioX);

        pos.x = (screenVector.x / 2) * ratioX;
        return pos;
    }

	void autoResize() {

		// center, bottomLeft and bottomRight have no branch and leave the position unchanged.
		if (pivotType == PivotType.bottom) {
                
            // y = -height/2 + margin.y: height 1920 with margin 100 gives -860.
            Vector3 _bottom = new Vector3(transform.localPosition.x, -(screenVector.y / 2) + vectorMargin.y, transform.localPosition.z);

            // vectorMargin.y is replaced by a fixed 100, plus 200 more on screens narrower than
            // half their height.
            if (isEregulariPhone){
                float _extraMargin = 0;
                if (screenRatio < 0.5f) {
                    _extraMargin = 200;
                }

                _bottom = new Vector3(transform.localPosition.x, -(screenVector.y / 2) + 100 
                                                                               + _extraMargin, transform.localPosition.z);
            }
            transform.localPosition = _bottom;


            
        } else if (pivotType == PivotType.top) {
             
            Vector3 _top = new Vector3(transform.localPosition.x, (screenVector.y / 2) - vectorMargin.y, transform.localPosition.z );

            // Added to all three coordinates after the margin.
            _top += iphoneXextraMargin;
            transform.localPosition = _top;
		
		} else if (pivotType == PivotType.right) {

            Vector3 _right = new Vector3((screenVector.x / 2) - vectorMargin.x, transform.localPosition.y, transform.localPosition.z);

			transform.localPosition = _right;
			
		} else if (pivotType == PivotType.left) {

            Vector3 _left = new Vector3(-(screenVector.x / 2) + vectorMargin.x, transform.localPosition.y, transform.localPosition.z);

			transform.localPosition = _left;
			
		}else if (pivotType == PivotType.topRight) {
           
            // Corners scale the half-screen size instead of offsetting it: margin.x = -62.5 gives
            // ratio 500/562.5, so width 1125 puts x at 500. z is reset to 0.
            float ratioX = (562.5f + vectorMargin.x) / 562.5f;
            float ratioY = (1218 + vectorMargin.y) / 1218.0f;

            transform.localPosition = new Vector3((screenVector.x / 2) * ratioX,
                                        (screenVector.y / 2) * ratioY  , 0);

		}else if (pivotType == PivotType.topLeft) {
            
            // The negated ratio mirrors the same distance to the left edge.
            float ratioX = -((562.5f + vectorMargin.x) / 562.5f) ;
            float ratioY = (1218 + vectorMargin.y) / 1218.0f;
            transform.localPosition = new Vector3((screenVector.x / 2) * ratioX,
                                        (screenVector.y / 2)  * ratioY, 0);

		}

	}



    // Update is called once per frame
    void Update () {
		
	}
}
