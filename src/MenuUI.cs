using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuUI : MonoBehaviour
{
    public float _range;
    public int tapDistance;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(setDefaultScale(0.05f));
    }

    /// <summary>
    /// Waits the given seconds and then ends, so starting it from Start has no effect beyond the
    /// delay.
    /// </summary>
    IEnumerator setDefaultScale(float time)
    {
        yield return new WaitForSeconds(time);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
