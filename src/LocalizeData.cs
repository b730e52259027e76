/*
 * A component with no fields or methods beyond MonoBehaviour's.
 */
using UnityEngine;

public class LocalizeData : MonoBehaviour
{
}
