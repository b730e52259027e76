/*
 * Moves the camera to follow either a Transform or a fixed point, placing it at a quarter of that
 * point's local position plus positionDifference. At start it also picks a field of view from the
 * screen size.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private bool isCameraLock = false;
    public Vector3 positionDifference;
    private Transform cameraLockTarget;

    private bool isCameraLockPos = false;
    private Vector3 cameraLockPosition;

    private Camera _camera;

    // Start is called before the first frame update
    void Start()
    {
        _camera = gameObject.GetComponent<Camera>();
        // Offset added after the quarter scaling. It is public, so it can be changed later.
        positionDifference = new Vector3(-0.1f, -0.675f, -0.775f);

        //解像度の取得
        Vector2 resolution = new Vector2(Screen.width, Screen.height);

        //アスペクト比を求める
        float _aspect = resolution.x / resolution.y;//4:3=1.333…、16:9=1.777…


        // The aspect test runs after this one and overrides it. For example, 1125x2436 (aspect
        // about 0.46) gets 28, and 1536x2048 (aspect 0.75) gets 23.
        if (resolution.y >= 2436)
        {
            _camera.fieldOfView = 28f;
        }

        if (_aspect >= 0.74f)
        {
            _camera.fieldOfView = 23;
        }


    }


    public void cameraUnLock()
    {
        isCameraLock = false;
        cameraLockTarget = null;

        isCameraLockPos = false;
    }

    public void cameraSet(Vector3 pos)
    {
    }

    public void cameraLock(Transform _t)
    {
        isCameraLock = true;
        cameraLockTarget = _t;
    }

    public void cameraLockPos(Vector3 _pos)
    {
        isCameraLockPos = true;
        cameraLockPosition = _pos;
    }

    /// <summary>
    /// Returns the position Update would use for _t, and also stores _t as the lock target.
    /// </summary>
    public Vector3 getLockTargetPosition(Transform _t)
    {
        cameraLockTarget = _t;
        return new Vector3(cameraLockTarget.localPosition.x * 0.25f + positionDifference.x, cameraLockTarget.localPosition.y * 0.25f + positionDifference.y, cameraLockTarget.localPosition.z * 0.25f + positionDifference.z);

    }
    // Update is called once per frame
    void Update()
    {
        // When both locks are on, the position lock is applied last and wins. Example: a target at
        // local (4, 0, 8) with the default offset gives (0.9, -0.675, 1.225).
        if (isCameraLock)
        {
            transform.localPosition = new Vector3(cameraLockTarget.localPosition.x * 0.25f + positionDifference.x, cameraLockTarget.localPosition.y * 0.25f + positionDifference.y, cameraLockTarget.localPosition.z * 0.25f + positionDifference.z);

        }
        if (isCameraLockPos)
        {
            transform.localPosition = new Vector3(cameraLockPosition.x * 0.25f + positionDifference.x, cameraLockPosition.y * 0.25f + positionDifference.y, cameraLockPosition.z * 0.25f + positionDifference.z);
        }
    }

}
