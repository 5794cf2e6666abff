/*
 * Every frame, hides the assigned object while the game is in the Feedback state and shows it
 * otherwise.
 */
using UnityEngine;

public class HideInFeedbackState : MonoBehaviour
{
    public GameObject objectToHide;

    void Update()
    {
        if (GameManager.Instance.State == GameManager.GameState.Feedback)
        {
            objectToHide.SetActive(false);
        }
        else
        {
            objectToHide.SetActive(true);
        }
    }
}
