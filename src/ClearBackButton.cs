using UnityEngine;

public class ClearBackButton : MonoBehaviour
{
    public void StartIn()
    {
    }
}
