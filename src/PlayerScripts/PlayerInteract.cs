using UnityEngine;

public class PlayerInteract : MonoBehaviour
{
    private int clickCount = 0; // stores the number of consecutive clicks that hit nothing
    private IInteractable obj;

    private float timeSinceLastInput = 0f; // Time since the player last interacted with the game
    private const float maxIdleTime = 30f; // Maximum idle time in seconds before showing the panel
    public static bool inVideo = false;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
        {
            ResetIdleTimer(); // Reset idle timer on mouse input
            obj = getInteractable();
            // A successful interaction clears the miss streak.
            if (obj != null)
            {
                obj.Interact(transform);
                clickCount = 0;
            }
            else
            {
                // Misses during a video are not counted.
                if(!inVideo){
                    // this is for the tutorial panel
                    clickCount++;
                    if (clickCount >= 5) // display the message after 5 consecutive clicks
                    {
                        // Only show message when no popup or feedback screen is shown
                        if(GameManager.Instance.State != GameManager.GameState.POPUP && GameManager.Instance.State != GameManager.GameState.Feedback){
                            InventorySystem.current.popup.AddDialogue("Use 'WASD' or arrow keys to Move. Move closer to the object to grab it.", 3);
                        }
                        // The count resets even if the hint was suppressed by a popup or feedback
                        // screen.
                        clickCount = 0; // reset the click count after displaying the message
                    }
                }     
            }

        }
        // The timer keeps running during a video. If it passed 30 seconds meanwhile, the hint
        // shows on the first frame after inVideo clears.
        timeSinceLastInput += Time.deltaTime; // Increment idle timer

        if (timeSinceLastInput >= maxIdleTime && !inVideo)
        {
            // Only show message when no popup or feedback screen is shown
            if(GameManager.Instance.State != GameManager.GameState.POPUP && GameManager.Instance.State != GameManager.GameState.Feedback){
                InventorySystem.current.popup.AddDialogue("Use 'WASD' or arrow keys to Move. Move closer to the object to grab it.", 3);
            }
            ResetIdleTimer(); // Reset idle timer after showing the panel
        }

        // Check for movement input and reset the idle timer
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D) ||
            Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            ResetIdleTimer();
        }
    }   

    private void ResetIdleTimer() {
        timeSinceLastInput = 0f;
    }

    //Searches through the object that the raycast hit and tries to find the IInteractable
    //component among it's components
    public IInteractable getInteractable()
    {
        // The ray starts at screen center and reaches 2 units, ignoring the player's own layers.
        ray = PlayerComponents.playerCamera.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        if (Physics.Raycast(ray, out hit, 2, PlayerComponents.maskIgnorePlayer))
        {
            // GetComponent looks only on the hit transform, not its parents or children.
            return hit.transform.GetComponent<IInteractable>();
        }
        return null;
    }

    private Ray ray;
    private RaycastHit hit;
}
