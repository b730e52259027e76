/*
 * Data-only component whose public fields other scripts read and write.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Circle : MonoBehaviour
{
    [SerializeField] public int tapDistance;
    /// <summary>
    /// Stays null until another script assigns it.
    /// </summary>
    public PawnController circleOrganizedPawn;

    // Start is called before the first frame update

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
