/*
 * Keeps the minimap's room squares and room-name label in step with the room that the object
 * carrying this script enters. Start marks the living room as the starting room. OnTriggerEnter
 * matches the entered collider's tag against five room names, lights that room's square, blanks
 * the other four and sets the label. Each match also calls clearOutline, which turns off the
 * Outline on children of objects tagged Selectable. A collider with any other tag changes nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script will be used to key track of the player's current location in the home and keep minimap updated with this informaiton.
/// </summary>
public class MinimapCollision : MonoBehaviour
{
    //cache all room UI Squares
    public GameObject livingRoomUI;
    public GameObject bedroomUI;
    public GameObject kitchenUI;
    public GameObject garageUI;
    public GameObject bathroomUI;

    // cache text component of the room indicator for room name
    public TextMeshProUGUI roomName;

    void Start()
    {
        // set the player starting location color
        livingRoomUI.GetComponent<Image>().color = new Color32(123, 255, 123, 100);
        // Only the living room square is painted here; the other squares keep their editor colors
        // until the first room trigger.
        roomName.text = "Living Room";
    }

    // Highlights the room the player has just entered
    private void OnTriggerEnter(Collider other)
    {
        // The tags are tested one after another rather than with else-if, but a collider has a
        // single tag, so at most one block runs.
        if (other.CompareTag("Living Room"))
        {
            roomName.text = "Living Room";
            // The current room gets RGB 123,255,123 with alpha 100 of 255, a partly see-through
            // green.
            livingRoomUI.GetComponent<Image>().color = new Color32(123, 255, 123, 100); ;
            // The other rooms get alpha 0, so their squares are fully transparent whatever the RGB
            // values are.
            bedroomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            kitchenUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            garageUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            bathroomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            // Entering any room clears all object outlines, including those that
            // GrabbableObject.UITooltip turns on for hover highlighting.
            clearOutline();
        }

        if (other.CompareTag("Bedroom"))
        {
            roomName.text = "Bedroom";
            livingRoomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            bedroomUI.GetComponent<Image>().color = new Color32(123, 255, 123, 100);
            kitchenUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            garageUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            bathroomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            clearOutline();
        }

        if (other.CompareTag("Kitchen"))
        {
            roomName.text = "Kitchen";
            livingRoomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            bedroomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            kitchenUI.GetComponent<Image>().color = new Color32(123, 255, 123, 100);
            garageUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            bathroomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            clearOutline();
        }

        if (other.CompareTag("Garage"))
        {
            roomName.text = "Garage";
            livingRoomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            bedroomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            kitchenUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            garageUI.GetComponent<Image>().color = new Color32(123, 255, 123, 100);
            bathroomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            clearOutline();
        }

        if (other.CompareTag("Bathroom"))
        {
            roomName.text = "Bathroom";
            livingRoomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            bedroomUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            kitchenUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            garageUI.GetComponent<Image>().color = new Color32(123, 123, 123, 0);
            bathroomUI.GetComponent<Image>().color = new Color32(123, 255, 123, 100);
            clearOutline();
        }
    }

    private void clearOutline()
    {
        // The search runs anew on each call, so objects tagged Selectable later are included;
        // FindGameObjectsWithTag does not return inactive objects.
        outLineObjects = GameObject.FindGameObjectsWithTag("Selectable");
        foreach (GameObject go in outLineObjects)
        {
            foreach (Transform child in go.transform)
            {
                // Only direct children are checked, which matches where GrabbableObject adds
                // Outline; the Selectable object itself and deeper descendants are not touched.
                if (child.gameObject.GetComponent<Outline>() != null)
                {
                    child.gameObject.GetComponent<Outline>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// This array is public, so it shows in the inspector, but clearOutline overwrites it on every
    /// room entry, replacing any value assigned there.
    /// </summary>
    public GameObject[] outLineObjects;
}
