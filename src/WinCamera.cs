/*
 * Each LateUpdate, copies the position and rotation of the Camera3D object found in Awake, if it
 * exists.
 */
using UnityEngine;

public class WinCamera : MonoBehaviour
{
    Transform _mainCamera;

    void Awake()
    {
        _mainCamera = GameObject.Find("Camera3D").transform;
    }


    void LateUpdate()
    {
        if (_mainCamera != null)
        {
            this.transform.position = _mainCamera.position;
            this.transform.eulerAngles = _mainCamera.eulerAngles;
        }
    }

}
