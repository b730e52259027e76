/*
 * Plays the "click1" sound through the SoundManager found in Start each time OnTap is called.
 */
using DG.Tweening;
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.SceneManagement;

public class Button2 : MonoBehaviour
{

    private SoundManager _SE;

    void Start()
    {
        _SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    }

    public void OnTap()
    {
        _SE.playSE("click1");
    }

    void Update()
    {
    }



}
