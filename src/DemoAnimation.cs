/*
 * Plays one named clip on demand, either on a single Animation or on every Animation in an array,
 * from public tap handlers; both handlers use the same _animationName.
 */
using UnityEngine;

public class DemoAnimation : MonoBehaviour
{
    public Animation _target;
    public Animation[] _targets;
    public string _animationName;

    void Start()
    {
    }

    public void TapAllPlay()
    {
        for (int i = 0; i < _targets.Length; i++)
        {
            _targets[i].Play(_animationName);
        }
    }

    public void OnTap()
    {
        print("OnTap");
        _target.Play(_animationName);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
