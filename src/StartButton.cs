using UnityEngine;

public class StartButton : MonoBehaviour
{
}
