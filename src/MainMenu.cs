using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
