using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared helpers on the "Common" object: instantiating under a parent, shuffling lists and
/// converting board positions to screen and UI coordinates.
/// </summary>
public class Common : MonoBehaviour
{
    /// <summary>
    /// Sets localPosition after parenting, so pos is read in the parent's space.
    /// </summary>
    public GameObject InstantObject(GameObject _prefab, Transform _parent, Vector3 pos)
    {
        var instance = Instantiate(_prefab);
        instance.transform.parent = _parent;
        instance.transform.localPosition = pos;
        return instance;
    }

    /// <summary>
    /// Loads a prefab from Resources by path (e.g. "character/footman") and instantiates it.
    /// </summary>
    public GameObject InstantLoadObject(string _path, Transform _parent, Vector3 pos)
    {
        return InstantObject(Resources.Load(_path) as GameObject, _parent, pos);
    }

    /// <summary>
    /// In-place Fisher–Yates shuffle.
    /// </summary>
    public void reshuffleList<T>(List<T> _list)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            T temp = _list[i];
            int index = Random.Range(i, _list.Count);
            _list[i] = _list[index];
            _list[index] = temp;
        }
    }

    public void reshuffleTransform(List<Transform> _list)
    {
        reshuffleList(_list);
    }

    public void reshuffleVector(List<Vector2> _list)
    {
        reshuffleList(_list);
    }

    /// <summary>
    /// Rolls 1 to 100 and succeeds when the roll is within _sum.
    /// </summary>
    public bool diceRoll(int _sum)
    {
        return Random.Range(1, 101) <= _sum;
    }

    Camera _camera;

    /// <summary>
    /// Board position to screen pixels through Camera3D; the board is taken in world space.
    /// </summary>
    public Vector3 PositionToWorldToScreen(Vector3 pos)
    {
        if (_camera == null)
        {
            _camera = GameObject.Find("Camera3D").GetComponent<Camera>();
        }
        return _camera.WorldToScreenPoint(pos);
    }

    /// <summary>
    /// Screen pixels to UI coordinates centred on the screen.
    /// </summary>
    public Vector3 getPosition(Vector3 pos)
    {
        return new Vector3(pos.x - Screen.width / 2f, pos.y - Screen.height / 2f, 0f);
    }
}
