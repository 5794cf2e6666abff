/*
 * Walks the player through a fixed list of prompts, one at a time. Each frame, Update checks input
 * and inventory and sets the completed flag for each step whose condition is met. When the current
 * index's flag is set, it clears the popup, advances the index and calls RunTutorial. RunTutorial
 * shows the next prompt or, past the last one, switches the game to Round1. A step can be flagged
 * early, for example by picking up the keys before moving, and is then passed on a later frame.
 */
using TMPro;
using UnityEngine;

public class GameTutorial: MonoBehaviour
{
    public PlayerControl playerControl;
    public HUDComponents hud;
    public GrabbableObject keys;
    public GameObject keyParticles;

    public GrabbableObject catCarrier;
    public GameObject catCarrierParticles;
    public GameObject carComponenets;
    public GameObject triggerPoint;
    private string[] prompts;
    /// <summary>
    /// One flag per prompt, indexed like prompts and reallocated in Start. It is public static, so
    /// other code can mark a step done.
    /// </summary>
    public static bool[] completed;
    private int index; // to switch the prompts
    
    private Popup popupComponent;

    void Start()
    {
        // The cat carrier prompt is built from IndexOf, which gives -1 if the carrier isn't held
        // yet, so it would read slot #0. Update rebuilds it with the real slot once the carrier is
        // picked up.
        prompts = new string[] {"Hi! Welcome to your house.\nUse WASD or the arrow keys to move around, and use the mouse to rotate.",
                                "In this game, you will pick up items and bring them to your car.\nClick on the car keys to pick them up.",
                                "Nice job! Below is your inventory bar. It shows what you are currently carrying. You can carry up to 4 items in your hands... (click to continue)",
                                "The weight of an object matters! You can carry up to " + InventorySystem.current.maxWeight.ToString() + " lbs. You will slow down if carrying more than " + InventorySystem.current.slowWeight.ToString() + " lbs... (click to continue)",
                                "Now, pick up the heavy cat carrier.",
                                "Notice you are walking slower! To drop the cat carrier, press the corresponding numbered inventory slot (#" + (InventorySystem.current.inventory.IndexOf(catCarrier)+1) + ").",
                                "Great! Now, go to the garage to put the keys into the car.",
                                "Congrats on completing the tutorial! Now, head back into the living room."};
        
        hud.Crosshair.SetActive(true);
        hud.Popup.SetActive(true);
        hud.ToolTipSystem.SetActive(true);
        if (PlayerPrefs.GetInt("minimapEnabled") == 1) {
            hud.Minimap.SetActive(true);
        }

        playerControl.pauseMovement = false;
        popupComponent = hud.Popup.GetComponent<Popup>();
        completed = new bool[prompts.Length];
        index = 0;

        RunTutorial();
    }

    private void Update()
    {
        // Only the current step's flag is checked, so at most one step is passed per frame.
        if (completed[index]) {
            popupComponent.RemoveMessage(false, "this parameter only matters if the first one is true");
            index++;
            RunTutorial();
        }

        // Movement prompt is done once the player moves
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D) || 
            Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.RightArrow)) {
            completed[0] = true;
            keyParticles.SetActive(true);
        }
        // if key is in inventory, show inventory bar and weight
        if (InventorySystem.current.inventory.Contains(keys)) {
            hud.InventoryBar.SetActive(true);
            hud.Weight.SetActive(true);
            // This runs after the movement check in the same frame, so the key particles stay off
            // while the keys are held, even when the player moves.
            keyParticles.SetActive(false);
            completed[1] = true;
        }
        
        // Wait for player to click before moving on
        if (popupComponent.tutorialComponent.text == prompts[2]) {
            if (Input.GetMouseButtonDown(0)) {
                completed[2] = true;
            }
        }
        
        if (popupComponent.tutorialComponent.text == prompts[3]) {
            if (Input.GetMouseButtonDown(0)) {
                catCarrierParticles.SetActive(true);
                completed[3] = true;
            }
        }

        // Wait for player to put cat carrier in inventory before moving on
        if (InventorySystem.current.inventory.Contains(catCarrier)) {
            catCarrierParticles.SetActive(false);
            completed[4] = true;

            int slot = InventorySystem.current.inventory.IndexOf(catCarrier);
            if (slot >= 0) {
                // Example: with the carrier in the third slot, IndexOf gives 2, so the prompt asks
                // for key #3.
                prompts[5] = "Notice you are walking slower! To drop the cat carrier, press the corresponding numbered inventory slot (#" + (slot + 1) + ").";
            } else {
                Debug.LogWarning("Cat carrier not found in inventory!");
            }

        }
        // Wait for player to drop cat carrier (press same slot as it was in before) before moving on
        if (!InventorySystem.current.inventory.Contains(catCarrier) && completed[4]) {
            completed[5] = true;
        }
        
        // Wait for keys to get into car
        if (InteractableCar.Instance.objects.Contains(keys) && completed[5]) {
            carComponenets.SetActive(true);
            triggerPoint.SetActive(true);
            completed[6] = true;
            // Once the keys leave the inventory, the movement check turns the key particles on
            // again; this later line turns them off in the same frame.
            keyParticles.SetActive(false);
        }

    }
    
    // Shows the current prompt, or moves on to round 1 once all prompts are done
    private void RunTutorial() {
        if (index < prompts.Length) {
            popupComponent.AddTutorialMessage(prompts[index], -1);
        } else {
            GameManager.Instance.UpdateGameState(GameManager.GameState.Round1);
        }
    }
}
