using UnityEngine;

/// <summary>
/// On "Diorama", whose children are the master dioramas shown in the bag.
/// </summary>
public class DioramaManager : MonoBehaviour
{
    // Each master takes its diorama pose, as PawnController.playDiorama does for a pawn.
    public void setDioramaPose()
    {
        foreach (Transform _master in transform)
        {
            _master.GetComponentInChildren<Animation>().Play("Diorama");
        }
    }

    // The dioramas are not needed again once a battle starts.
    public void deleteDiorama()
    {
        Destroy(gameObject);
    }
}
