/*
 * Lets the player empty their whole inventory into this kit's list, with a message and a logged
 * action. The tooltip reports how many items the kit holds, and Start publishes the instance
 * through a static field.
 */
using System.Collections.Generic;
using UnityEngine;

public class KitContainer : MonoBehaviour, IInteractable
{
    public static KitContainer Instance;
    public List<GrabbableObject> objects = new List<GrabbableObject>();
    public Actions actionsRecorder;


    void Start() {
        Instance = this;
    }

    public void Interact(Transform interactor)
    {
        if (interactor.tag != "Player") return;

        // The count is fixed before the loop so the number of passes does not depend on how Remove
        // changes the list. Each pass reads index 0, so the loop relies on Remove taking that
        // front item out.
        int numObjects = InventorySystem.current.inventory.Count;
        for (int i = 0; i < numObjects; i++) {
            objects.Add(InventorySystem.current.inventory[0]);
            InventorySystem.current.Remove(InventorySystem.current.inventory[0]);
        }
        if (numObjects > 0)
            TooltipSystem.ShowToolTip("You put " + numObjects + " items into the emergency kit!", "");

        actionsRecorder.OnActionTrigger($"Put {numObjects} items in kit container.");
    }

    public string[] UITooltip() {
        string objectTooltip = "<color=white> Click to put items in emergency kit. </color>";
        string secondLine = "<i><color=white> There are currently " + objects.Count + " items inside. </color></i>";
        return new string[2] { secondLine, objectTooltip };
    }
}
