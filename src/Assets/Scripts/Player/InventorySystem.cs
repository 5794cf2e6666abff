/*
 * Keeps the player's carried items in a list, tracks their total weight, and draws them into slot
 * images. Add checks capacity, shows a pickup line that depends on the game state, then stores the
 * item and redraws. Remove subtracts the weight and the list entry. Other scripts reach it through
 * the static current field set in Awake, and pickupBackpack raises the capacity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventorySystem : MonoBehaviour
{
    public static InventorySystem current;
    public int numSlots = 4;
    public int numSlotsWithBackpack = 6;

    public List<GrabbableObject> inventory;

    public Image[] images;

    public bool hasBackpack;

    public Popup popup;

    // Weight to begin slowing player down
    public float slowWeight = 15f;

    // Weight when player can no longer carry the item
    public float maxWeight = 30f;

    // Player's current inventory weight
    public float currentWeight;

    // dialogue for kit object picked up
    public List<string> buildKitDialogue;

    private void Awake()
    {
        current = this;
        inventory = new List<GrabbableObject>();
        hasBackpack = false;
        currentWeight = 0f;
    }

    // Adds the objec to inventory when the player interacts with an object
    public void Add(GrabbableObject referenceData)
    {
        // With the defaults, 4 items fit, or 6 once hasBackpack is set.
        if (inventory.Count < numSlots || (hasBackpack && inventory.Count < numSlotsWithBackpack))
        {
            if (GameManager.Instance.State == GameManager.GameState.Round1 || GameManager.Instance.State == GameManager.GameState.Round2)
            {
                popup.AddDialogue(getDialogue(referenceData), 5);
            } else if (GameManager.Instance.State == GameManager.GameState.BuildKit)
            {
                // The kit line is chosen by the object's position in FloodKit's kitObjects, so
                // buildKitDialogue must follow the same order. An object missing from that list
                // gives index -1, and the indexer throws.
                popup.AddDialogue("I can use this " +
                buildKitDialogue[FloodKit.Instance.kitObjects.IndexOf(referenceData)] + "...", 5);
            }

            // Item is added if there is space in the inventory
            currentWeight += referenceData.weight;

            // Weight does not block adding: the item is still stored and only the warning appears.
            if (currentWeight >= maxWeight)
            {
                popup.AddDialogue("<color=red>It's too heavy to carry all of this! " +
                "I should drop something...</color>", 0);
            }

            inventory.Add(referenceData);
            DrawInventory();
        }
        else
        {
            // Player is full
            // alternative message if it's in the build kit round
            if (GameManager.Instance.State == GameManager.GameState.BuildKit)
            {
                // The early return keeps the car message below from also showing in this round.
                popup.AddDialogue("<color=red>My hands are full! I should go to the garage " +
                "and place the items in the kit...</color>", 5);
                return;
            }

            popup.AddDialogue("<color=red>My hands are full! I should go to the garage and place the items in the car...</color>", 5);
        }
    }

    public void Remove(GrabbableObject referenceData)
    {
        currentWeight -= referenceData.weight;

        // removes overweight message when enough items are dropped
        if (currentWeight <= maxWeight)
        {
            // The warning clears once weight is at or under maxWeight. For example, carrying 32
            // with a maximum of 30 and dropping a 2-weight item leaves 30 and removes it.
            popup.RemoveMessage(true, "<color=red>It's too heavy to carry all of this! " +
                "I should drop something...</color>");
        }

        // Later items shift down one place, and the redraw moves their icons to match.
        inventory.Remove(referenceData);
        DrawInventory();
    }

    public void DrawInventory()
    {
        for (int i = 0; i < current.images.Length; i++)
        {
            if (i < current.inventory.Count)
            {
                current.images[i].color = Color.white;
                current.images[i].sprite = current.inventory[i].icon;
            }
            else
            {
                // Empty slots get an alpha of 0 and no sprite, so stale icons disappear.
                current.images[i].color = new Color(0.4156863f, 0.4039216f, 0.3921569f, 0f);
                current.images[i].sprite = null;
            }
        }
    }

    // displays dialogue (popup message) when player picks up the object
    private string getDialogue(GrabbableObject referenceData)
    {
        string result = referenceData.objectName + " picked up. ";

        switch (referenceData.importance)
        {
            case GrabbableObject.GrabbableObjectPriority.Important:
                return result + "I definitely need this...";
            case GrabbableObject.GrabbableObjectPriority.Useful:
                return result + "That could be useful...";
            case GrabbableObject.GrabbableObjectPriority.Optional:
                return result + "Not sure if that's useful...";
            // Priorities not listed above get only the pickup line.
            default:
                return result;
        }
    }

    public void pickupBackpack()
    {
        popup.AddDialogue("Nice! I can carry more things with this backpack", 5);

        hasBackpack = true;
        // Every slot image is activated so the extra backpack slots become visible.
        for (int i = 0; i < current.images.Length; i++)
        {
            current.images[i].gameObject.SetActive(true);
        }
    }
}
