/*
 * A backpack the player picks up as a whole: Interact has InventorySystem take the backpack, hides
 * this object and logs the pickup, and drop places it back in front of the player through
 * GrabbableObject.dropObject. Its slot array, sized in Start, is read by the count and weight
 * methods, which skip empty slots.
 */
using UnityEngine;

public class CarryingMethod : MonoBehaviour, IInteractable
{
    public string objectName;
    public int slots = 5;
    [HideInInspector]
    public GrabbableObject[] objects;
    public Actions actionsRecorder;

    private void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("GrabbableObject");
        // The count and weight methods loop over this array, so they rely on Start having run
        // first.
        objects = new GrabbableObject[slots];
    }

    public void Interact(Transform interactor)
    {
        InventorySystem.current.pickupBackpack();

        gameObject.SetActive(false);
        actionsRecorder.OnActionTrigger("Grabbed the " + objectName);
    }

    public void drop()
    {
        GrabbableObject.dropObject(transform);
    }

    // number of objects contained in the backpack
    public int getContainedObjectCount()
    {
        int count = 0;
        for (int i = 0; i < objects.Length; ++i)
        {
            // Empty slots hold null, so the result is the number of filled slots, not the array
            // length.
            if (objects[i] != null)
            {
                count++;
            }
        }
        return count;
    }

    public float getContainedWeight()
    {
        float weight = 0;
        for (int i = 0; i < objects.Length; ++i)
        {
            if (objects[i] != null)
            {
                weight += objects[i].weight;
            }
        }
        return weight;
    }

    public string[] UITooltip()
    {
        string objectTooltip = "<color=white>Click to pick up " + objectName + "</color>";
        // The extra slots shown are the difference of the two slot counts; for example, 8 with the
        // backpack minus 5 without gives "+3".
        string secondLine = "<i>+" + (InventorySystem.current.numSlotsWithBackpack - InventorySystem.current.numSlots
            ).ToString() + " inventory slots</i>";
        return new string[] { secondLine, objectTooltip };
    }
}
