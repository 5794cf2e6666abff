/*
 * Runs the first timed round. Start shows the timer, other HUD parts and the instructions, and
 * Update counts elapsed seconds, with Shift+H adding 180. When the count reaches round1Time, every
 * held item is added to the car's objects, the game switches to Feedback, the HUD is hidden and
 * Round1Completed is saved.
 */
using TMPro;
using UnityEngine;
public class Round1 : MonoBehaviour
{
    public HUDComponents hud;
    private float timer = 0f;
    private Popup popupComponent;
    public float round1Time;

    void Start()
    {
        hud.Timer.SetActive(true);
        timer = 0f;
        hud.Weight.SetActive(true);
        hud.InventoryBar.SetActive(true);
        hud.Crosshair.SetActive(true);
        hud.Popup.SetActive(true);
        hud.ToolTipSystem.SetActive(true);

        popupComponent = hud.Popup.GetComponent<Popup>();
        string gameInstructions = "You have 3 minutes to gather essential items, put them in the car, and then leave!";
        popupComponent.AddTutorialMessage(gameInstructions, 10);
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

        if (timer >= round1Time)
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
            // Start never shows the minimap, but it is hidden here along with the rest of the HUD.
            hud.Minimap.SetActive(false);

            PlayerPrefs.SetInt("Round1Completed", 1);
            PlayerPrefs.Save();
        }
    }
}
