using UnityEngine;

public class ParticleDestroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        ParticleSystem particle = GetComponent<ParticleSystem>();

        // Removes the object once one particle cycle has run; particles still alive at that time
        // are cut off.
        Destroy(this.gameObject, particle.duration);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
