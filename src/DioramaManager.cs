using UnityEngine;

public class DioramaManager : MonoBehaviour
{
    public void setDioramaPose()
    {
    }

    public void deleteDiorama()
    {
        Destroy(gameObject);
    }
}
