/*
 * When the player enters this trigger volume, it reveals the flash flood warning. Then, depending
 * on the game state, it either marks a tutorial step done or moves the build-kit round on to round
 * two.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivingRoomTrigger : MonoBehaviour
{
    public GameObject flashFloodWarning;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.CompareTag("Player"))
        {
            flashFloodWarning.SetActive(true);

            // tutorial step 8 completed --> player is in living room
            if(GameManager.Instance.State == GameManager.GameState.Tutorial)
            {
                GameTutorial.completed[7] = true;
            }
            else if(GameManager.Instance.State == GameManager.GameState.BuildKit)
            {
                // After this change the BuildKit branch no longer matches, so later entries only
                // show the warning.
                GameManager.Instance.UpdateGameState(GameManager.GameState.Round2);
            }
        }
    }
}
