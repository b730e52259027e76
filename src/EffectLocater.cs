using UnityEngine;

/// <summary>
/// Marker on the child of a character model where its weapon effect or projectile sits; pawns
/// find it with GetComponentInChildren.
/// </summary>
public class EffectLocater : MonoBehaviour
{
}
