/*
 * Runs the timed evacuation round. Start turns the plastic container into a 29-pound grabbable kit
 * and enables the HUD, and Update counts elapsed seconds. Forty-five seconds before round2Time, it
 * shows a warning with the power switch sign and lever particle. At round2Time it moves everything
 * still held into the car's objects, switches to Feedback, hides the HUD and saves that the round
 * was completed.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;

public class Round2 : MonoBehaviour
{
    public static Round2 Instance;
    public List<GrabbableObject> kitObjects;
    public HUDComponents hud;
    private float timer = 0f;
    public GameObject plasticContainer;
    private Popup popupComponent;
    public Sprite plasticContainerIcon;
    public GameObject PowerSwitchSign;
    private GrabbableObject kit;
    public float round2Time;
    public GameObject LeverParticle;
    
    void Awake() {
        Instance = this;
    }

    void Start()
    {   
        // Read before the KitContainer component is destroyed below; this takes the container's
        // list itself, not a copy.
        kitObjects = KitContainer.Instance.objects;
        // Make the plastic container a grabbable emergency kit
        kit = plasticContainer.AddComponent<GrabbableObject>();
        kit.importance = GrabbableObject.GrabbableObjectPriority.Important;
        kit.objectName = "Emergency Supplies Kit";
        kit.weight = 29f;
        kit.icon = plasticContainerIcon;
        kit.actionsRecorder = Actions.Instance;
        Destroy(plasticContainer.GetComponent<KitContainer>());

        hud.Timer.SetActive(true);
        timer = 0f;
        hud.Weight.SetActive(true);
        hud.InventoryBar.SetActive(true);
        hud.Crosshair.SetActive(true);
        hud.Popup.SetActive(true);
        hud.ToolTipSystem.SetActive(true);
        popupComponent = hud.Popup.GetComponent<Popup>();
        if (PlayerPrefs.GetInt("minimapEnabled") == 1) {
            hud.Minimap.SetActive(true);
        }

        string gameInstructions = "You have 3 minutes to gather essential items, put them in the car, and then leave!";
        popupComponent.AddTutorialMessage(gameInstructions, 10);
        popupComponent.AddDialogue("Good thing I have my kit ready! I should go put it in the car...", 0);
    }

    void Update()
    {
        timer += Time.deltaTime;

        // This is used for testing: make time not real time, go faster (holding shift, hit h to go through next round)
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            if (Input.GetKeyDown(KeyCode.H))
            {
                timer += 180;
            }
        }

        // Fires on the frame whose time step crosses 45 seconds left. Example: with round2Time 180
        // and a 0.02-second frame, it fires only while timer is between 135 and 135.02. The
        // Shift+H jump of 180 seconds skips it.
        if (round2Time - timer <= 45 && round2Time - timer >= 45 - Time.deltaTime) {
            popupComponent.AddTutorialMessage("If you have your kit loaded in the car and are ready to go, just turn off the power switch and leave!", 0);
            LeverParticle.SetActive(true);
            PowerSwitchSign.SetActive(true);
        }

        if (timer >= round2Time)
        {
            // Items still held when time runs out count as loaded into the car.
            foreach (GrabbableObject grabbableObjectComponent in InventorySystem.current.inventory)
            {
                InteractableCar.Instance.objects.Add(grabbableObjectComponent);
            }
            Debug.Log("Switching to Feedback");
            GameManager.Instance.UpdateGameState(
                GameManager.GameState.Feedback
            );
            hud.Timer.SetActive(false);
            hud.Weight.SetActive(false);
            hud.InventoryBar.SetActive(false);
            hud.Crosshair.SetActive(false);
            hud.Popup.SetActive(false);
            hud.ToolTipSystem.SetActive(false);
            hud.Minimap.SetActive(false);

            PlayerPrefs.SetInt("Round2Completed", 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Sets rather than adds, so the round ends however much time is left.
    /// </summary>
    public void SetRound2Time()
    {
        timer = round2Time; // Ends round 2 on the next frame
    }

}
