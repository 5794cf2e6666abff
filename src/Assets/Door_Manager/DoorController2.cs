/*
 * Shows an interaction prompt while the main camera is within 4 units of this object, and plays
 * open or close clips on the parent door when E is pressed. Start caches the parent's Animation
 * and BoxCollider. Each frame, Update first recomputes proximity and sets the prompt text and
 * collider from the current DoorState, then handles the key press, which may change that state for
 * the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorController2 : MonoBehaviour
{
    public GameObject txtToDisplay;

    private bool playerInZone;
    private bool doorOpened;

    private Animation doorAnim;

    private BoxCollider doorCollider;

    private DoorState doorState = DoorState.Closed;

    // Start is called before the first frame update
    void Start()
    {
        doorOpened = false;
        playerInZone = false; 

        doorState = DoorState.Closed;

        txtToDisplay.SetActive(false);

        // The Animation and BoxCollider are read from the parent object, so this component has to
        // sit on a child of the door.
        doorAnim = transform.parent.gameObject.GetComponent<Animation>();
        doorCollider = transform.parent.gameObject.GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {

        // At 3.9 units from the camera the prompt shows, and at 4.1 it hides.
        playerInZone = Vector3.Distance(transform.position, Camera.main.transform.position) <= 4;

        txtToDisplay.SetActive(playerInZone);

        Debug.Log(playerInZone);
        if (playerInZone)
        {
            if(doorState == DoorState.Opened)
            {
                txtToDisplay.GetComponent<Text>().text = "Press 'E' to Close";
                // The collider is off while the state is Opened and on for Closed or Jammed, but
                // it is only refreshed while the player is in range.
                doorCollider.enabled = false;
            }
            else if(doorState == DoorState.Closed)
            {
                txtToDisplay.GetComponent<Text>().text = "Press 'E' to Open";
                doorCollider.enabled = true;
            }
            else if(doorState == DoorState.Jammed)
            {
                txtToDisplay.GetComponent<Text>().text = "Needs Key";
                doorCollider.enabled = true;
            }

        }

        if(Input.GetKeyDown(KeyCode.E) && playerInZone)
        {
            doorOpened = !doorOpened;

            // The !isPlaying checks ignore a press made while a clip is still running, so the
            // state cannot run ahead of the animation.
            if(doorState == DoorState.Closed && !doorAnim.isPlaying)
            {
                doorAnim.Play("Door_Open");
                doorState = DoorState.Opened;
            }
            else if(doorState == DoorState.Opened && !doorAnim.isPlaying)
            {
                doorAnim.Play("Door_Close");
                doorState = DoorState.Closed;
            }
            else if(doorState == DoorState.Jammed)
            {
                doorAnim.Play("Door_Jam");
                doorState = DoorState.Jammed;
            }
        }
    }

    enum DoorState
    {
        Closed = 0,

        Opened = 1,

        Jammed = 2
    }
}
