using UnityEngine;

public class HighLightAnimation : MonoBehaviour
{
    /// <summary>
    /// Looked up in Start; stays null if the object has no Animation component.
    /// </summary>
    Animation _anim;
    public PawnController targetPawn;

    // Start is called before the first frame update
    void Start()
    {
        _anim = gameObject.GetComponent<Animation>();
    }



    /// <summary>
    /// Empty body; nothing calls it.
    /// </summary>
    void playRolling() {
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
