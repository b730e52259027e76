using UnityEngine;

public class LockBreak : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SelfDiabled()
    {
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
