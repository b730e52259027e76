/*
 * Quit switch: a tap plays the click sound, calls titleClose on the RockManager found on
 * GameManager, and then shows the OFF switch in place of the ON one.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{

    RockManager _gameManager;
    SoundManager _SE;

    public GameObject _switchON;
    public GameObject _switchOFF;


    void Start()
    {
        _SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        _gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
    }

    public void OnTap()
    {
        _SE.playSE("click1");
        OnQuit();

        _switchOFF.SetActive(true);
        _switchON.SetActive(false);
    }

    void OnQuit()
    {
        _gameManager.titleClose();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
