using System.Collections.Generic;
using UnityEngine;

public class InteractableCar : MonoBehaviour, IInteractable
{
    public static InteractableCar Instance;
    public List<GrabbableObject> objects = new List<GrabbableObject>();

    public GameObject Lever;

    public HUDComponents hud;
    private Popup popupComponent;

    public Actions actionsRecorder;

    private void Start()
    {
        Instance = this;
    }

    public void Interact(Transform interactor)
    {
        // building kit round: the player can put stuff in kit here
        if (GameManager.Instance.State == GameManager.GameState.BuildKit)
        {
            if (Input.GetMouseButtonDown(0))
            {
                popupComponent = hud.Popup.GetComponent<Popup>();
                hud.Popup.SetActive(true);
                popupComponent.AddDialogue("Oops... I should place these essentials in the " +
                    "emergency supplies kit instead of the car...", 5);
            }
        }

        // active the car for normal game rounds
        if (GameManager.Instance.State != GameManager.GameState.BuildKit)
        {
            if (interactor.tag != "Player")
            {
                return;
            }

            int count = InventorySystem.current.inventory.Count;

            // moves items from inventory into car list
            for (int i = 0; i < count; i++)
            {
                // checks to see if player has completed building their kit
                if (InventorySystem.current.inventory[0].objectName == "Emergency Supplies Kit")
                {
                    // adds in lever to ui now that user has kit filled
                    Lever.GetComponent<LeverController>().canBeTriggered = true;

                    // adds items from round 2 kit into list
                    for (int j = 0; j < Round2.Instance.kitObjects.Count; j++)
                    {
                        objects.Add(Round2.Instance.kitObjects[j]);
                    }

                    // adds in plastic container for large items
                    GrabbableObject plasticContainer = new GrabbableObject();
                    plasticContainer.objectName = "Plastic Container";
                    plasticContainer.weight = 2;
                    plasticContainer.importance = GrabbableObject.GrabbableObjectPriority.Optional;
                    objects.Add(plasticContainer);

                    // displays messages to guide user to close the door and power off
                    hud.Popup.SetActive(true);
                    popupComponent = hud.Popup.GetComponent<Popup>();
                    popupComponent.dialogueComponent.text = string.Empty;
                    popupComponent.thoughtBubble.SetActive(false);
                    List<string> lines = new List<string>();
                    lines.Add("Great, You have loaded the kit into the car!");
                    lines.Add("Gather anything else you need. " +
                        "Remember to turn off the power switch before you go.");
                    popupComponent.DisplayTutorialMessagesList(lines, 5);
                }
                else
                {
                    // any other item goes straight into the car
                    objects.Add(InventorySystem.current.inventory[0]);
                } 

                InventorySystem.current.Remove(InventorySystem.current.inventory[0]);
            }

            // saying you put away an item, and where it is. log action
            if (count > 0)
            {
                TooltipSystem.ShowToolTip("You put " + count.ToString() + " items into the car!", "");
            }
            actionsRecorder.OnActionTrigger($"Put {count} items in car");
        }
    }

    public string[] UITooltip()
    {
        // show no text during build kit round
        if (GameManager.Instance.State == GameManager.GameState.BuildKit)
        {
            return new string[] { "", "" };
        }

        string objectTooltip = "<color=white> Click to put items in car. </color>";
        string secondLine = "<i><color=white> There are currently " + objects.Count.ToString() + " items inside. </color></i>";
        return new string[] { secondLine, objectTooltip };
    }
}
