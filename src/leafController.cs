using UnityEngine;

public class leafController : MonoBehaviour
{

    private Rigidbody _rigid;

    // Start is called before the first frame update
    void Start()
    {
        // Cached only; nothing in this class reads it yet.
        _rigid = this.gameObject.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
