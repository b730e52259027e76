using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// OnTap and OnConfirm do nothing; only the manager lookup runs.
/// </summary>
public class AbandonRun : MonoBehaviour
{

    private RockManager _gameManager;

    // Use this for initialization
    void Start()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
    }

    public void OnTap()
    {

    }
    public void OnConfirm()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
