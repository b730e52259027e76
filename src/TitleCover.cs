using UnityEngine;

public class TitleCover : MonoBehaviour
{
    RockManager _gameManager;

    void Start()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if (_gameManager.gotoState == "Battle")
        {
            _gameManager.startbattle0();
        }
    }
}
