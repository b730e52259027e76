using UnityEngine;

public class InstantQuerry : MonoBehaviour
{
    public int startRound;
    // Start is called before the first frame update
    void Start()
    {
        // Resets any Inspector value to zero on Start.
        startRound = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
