/*
 * A clickable lever. Hovering over it while it is usable shows a prompt. The first click while
 * canBeTriggered is true rotates it, turns off the five room lights and notifies the Round2
 * script.
 */
using UnityEngine;
using TMPro;
public class LeverController : MonoBehaviour
{

    public Light lightBedroom;
    public Light lightGarage;
    public Light lightKitchen;
    public Light lightBathroom;
    public Light lightLivingRoom;
    

    public bool canBeTriggered;
    public GameObject interactableUI_prompt;
    private bool leverActivated;

    //new for round 2
    public Round2 round2Script;

    /// <summary>
    /// Unity calls this on a click over this object's collider. leverActivated makes it act at most
    /// once, since nothing shown clears it.
    /// </summary>
    private void OnMouseDown()
    {
        if (canBeTriggered && !leverActivated)
        {
            transform.Rotate(Vector3.up, 90.0f);
            // The lights are turned off only when all five are assigned. If any one is missing,
            // none is touched.
            if (lightBedroom != null && lightGarage != null && lightBathroom != null && lightKitchen != null && lightLivingRoom != null)
            {
                lightBedroom.enabled = false;
                lightGarage.enabled = false;
                lightBathroom.enabled = false;
                lightKitchen.enabled = false;
                lightLivingRoom.enabled = false;
            }
            leverActivated = true;

            //new for round 2
            if (round2Script != null)
            {
                round2Script.SetRound2Time();
            }
        }
    }

    private void OnMouseEnter()
    {
        if(canBeTriggered && !leverActivated)
        {
            // UITooltip returns two strings, and only the second is shown. It holds the prompt
            // text only while the lever is usable.
            string[] tooltip = UITooltip();
            interactableUI_prompt.GetComponentInChildren<TextMeshProUGUI>(true).text = tooltip[1];
            interactableUI_prompt.SetActive(true);
        }
    }

    private void OnMouseExit()
    {
        interactableUI_prompt.SetActive(false);
    }

    public string[] UITooltip()
    {
        string[] UItext = { "", "" };
        if (canBeTriggered && !leverActivated)
        {
            UItext[1] = "<color=white>Click on lever to turn off electricity.</color>";
            return UItext;
        }

        return UItext;
    }
}
