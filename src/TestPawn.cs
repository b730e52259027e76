/*
 * Gives a unit its ground-contact and damage reactions. Damaged pushes the Rigidbody and shakes
 * the unit with HOTween. When the shake completes, adjustTransform stops all motion and sets the
 * rotation upright.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class TestPawn : MonoBehaviour
{

    public GameObject hitPrefab;
    private RockManager _rockManager;

    public int tapRange;

    public int tapDistance;

    public int smokeCount;
    public Vector3 defaultPosition;

    private Common _common;

    public GameObject smokePrefab;
    private PawnController _pawn;

    // Start is called before the first frame update
    void Start()
    {
        _pawn = gameObject.GetComponent<PawnController>();
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.layer == 12) {
            //Particle
            if (smokeCount == 0) {
                // smokeCount acts as a once-only flag, so only the first contact with layer 12
                // reacts. Resetting it to zero lets the next contact react again.
                smokeCount++;
                if (Application.loadedLevelName == "Map" && this._pawn.characterType == 3) {
                    
                } else {
                    generateSmoke();
                }
            }
        }
    }
    public void generateSmoke()
    {
        Vector3 _pos = transform.localPosition;
        _pos.z = -0.19f;
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void Hit(Vector3 pos)
    {
    }

    public void Damaged()
    {
        gameObject.GetComponent<Rigidbody> ().AddForce(new Vector3(50f, 50f, 50f));
        Vector3 _default = transform.localPosition;
        Vector3 _hit = new Vector3(_default.x + 0.1f, _default.y + 0.1f, _default.z + 0.1f);
        // Shakes for 0.5 seconds toward a point 0.1 units off on every axis. For example, (1,2,3)
        // gives a target of (1.1,2.1,3.1).
        HOTween.Shake(transform,0.5f,new TweenParms().Prop("localPosition",_hit).Delay(0).Ease(EaseType.Linear).OnComplete(adjustTransform),0.1f,0.12f);
    }

    private void adjustTransform()
    {
        // Clearing both velocities leaves the unit still. Position stays where the shake left it.
        GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        transform.eulerAngles = new Vector3(0, 0, 0);
    }
}
