using UnityEngine;

/// <summary>
/// Holds the landing sound effect for other components to read.
/// </summary>
public class SEmanager : MonoBehaviour
{   
    /// <summary>
    /// Assigned in the Inspector; stays null until a clip is set there.
    /// </summary>
    public AudioClip _grounded;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
