using UnityEngine;
using DG.Tweening;


/// <summary>
/// Parent of the language buttons; every child must have a SettingButton, otherwise Resume fails on
/// that child.
/// </summary>
public class SettingButtonGroup : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {


    }

    /// <summary>
    /// Raises every child button and turns its red light on.
    /// </summary>
    public void Resume()
    {
        int _count = transform.childCount;
        for (int i = 0; i < _count; i++)
        {
            transform.GetChild(i).GetComponent<SettingButton>().ResumeUp();
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
}
