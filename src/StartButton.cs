using UnityEngine;

/// <summary>
/// The start button on the map view; its tap starts the battle as the katana does.
/// </summary>
public class StartButton : MonoBehaviour
{
    public void OnTap()
    {
        GameObject.Find("GameManager").GetComponent<MenuController>().battleStart();
    }
}
