/*
 * Destroys its own object once a frame counter passes a lifetime chosen at random from 200 to 499
 * frames when the object wakes.
 */
using UnityEngine;

public class RockController : MonoBehaviour
{

    private int _lifeTime;
    private int _count;

    private void Awake()
    {
        _lifeTime = Random.Range(200, 500);
    }

    private void OnCollisionEnter(Collision other)
    {
    }

    private void colorTween()
    {

    }

    // Update is called once per frame
    void Update()
    {
        _count++;

        if (_count > _lifeTime)
        {
            colorTween();
            Destroy(this.gameObject);
        }
    }
}
