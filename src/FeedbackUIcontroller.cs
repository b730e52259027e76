using UnityEngine;

/// <summary>
/// The pawn's "feedbackUI" child: hidden until used, with its resting position recorded.
/// </summary>
public class FeedbackUIcontroller : MonoBehaviour
{
    public Vector3 basePosition;

    public void basePositionSet()
    {
        basePosition = transform.localPosition;
    }

    public void disableFeedbackUI()
    {
        gameObject.SetActive(false);
    }
}
