using UnityEngine;

public class HitBalloon : MonoBehaviour
{
    /// <summary>
    /// Transform that balloonEnd re-attaches this object's parent under; stays null until SetParent
    /// is called.
    /// </summary>
    Transform _parent;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetParent(Transform _p) {
        _parent = _p;
    }

    /// <summary>
    /// Named like an animation event callback; moves the grandparent link so the balloon's parent
    /// follows the stored transform, then centres it there.
    /// </summary>
    void balloonEnd() {
        this.transform.parent.parent = _parent;
        this.transform.parent.localPosition = new Vector3(0f, 0f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
