using UnityEngine;

/// <summary>
/// Data holder for one board cell, filled by the tile matrix that creates it.
/// </summary>
public class Tile : MonoBehaviour
{
    public Vector2 _mx;
    public string movableStatus;
    public Vector3 defaultPosition;
    public string horizontalID;
    public string tileType;
}
