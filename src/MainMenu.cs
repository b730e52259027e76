using UnityEngine;

/// <summary>
/// The title menu panel holding the MainMenuUI items.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
