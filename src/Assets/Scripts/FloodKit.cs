/*
 * Runs the flood-kit building stage. An intro coroutine shows a dream camera shot and then a
 * newscast video, turns on the checklist HUD, and sets buildingKit so that Update starts tracking
 * the kit. Each frame, Update ticks the checklist entry for every kit object held in the inventory
 * or placed in the kit container. It also highlights, and marks with particles, the next missing
 * item for the room the player is in, which OnTriggerEnter records from room trigger tags. When
 * the container holds as many objects as the kit list, Update starts the transition coroutine once
 * and stops tracking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using TMPro;

public class FloodKit : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach this component through the static field.
    /// </summary>
    public static FloodKit Instance;
    public GameObject dreamCam;
    public GameObject checklist;
    public HUDComponents hud;
    /// <summary>
    /// Index i here matches checks[i] and checklistHighlight[i]. Update groups items 0-2 as living
    /// room, 3-5 kitchen, 6-10 bedroom, 11-13 bathroom and 14 garage.
    /// </summary>
    public List<GrabbableObject> kitObjects;
    public List<GameObject> checks;
    /// <summary>
    /// particles[0] is the general marker shown while building, and particles[i+1] belongs to
    /// checklist item i, so this list needs at least 16 entries.
    /// </summary>
    public List<GameObject> particles;
    public GameObject plasticContainer;
    public GameObject video;
    public PlayerControl playerControl;
    public GameObject triggerPoint;
    public GameObject FloodKitSign;
    public GameObject[] checklistHighlight;

    private int lengthOfNewscast;
    private bool buildingKit = false;
    private Popup popup;
    /// <summary>
    /// Room index set by OnTriggerEnter. It starts at 0, the living room, and keeps its last value
    /// when a trigger has none of the room tags.
    /// </summary>
    private int location;

    void Awake() {
        Instance = this;
    }
    
    void Start() {
        popup = hud.Popup.GetComponent<Popup>();
        // The container starts as a drop target rather than an item to pick up; Round2 later adds
        // a GrabbableObject back.
        Destroy(plasticContainer.GetComponent<GrabbableObject>());
        plasticContainer.GetComponent<KitContainer>().enabled = true;
        // The coroutine runs here only up to its 13-second wait, so lengthOfNewscast, set on the
        // next line, is ready before the video loop reads it.
        StartCoroutine(HandleBuildKitIntro());
        // The int cast drops the fraction, so a 42.7-second clip counts as 42 seconds.
        lengthOfNewscast = (int)video.GetComponent<VideoPlayer>().length;
        FloodKitSign.SetActive(true);
    }
    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Living Room"))
            location = 0;
        else if (other.CompareTag("Kitchen"))
            location = 1;
        else if (other.CompareTag("Bedroom"))
            location = 2;
        else if (other.CompareTag("Bathroom"))
            location = 3;
        else if (other.CompareTag("Garage")) 
            location = 4;
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing below runs until the intro coroutine sets buildingKit, and it stops once the kit
        // is complete.
        if (buildingKit) {
            // For animation to deactivate floodkit sign when kit container has items
            if (plasticContainer.GetComponent<KitContainer>().objects.Count > 0) {
                FloodKitSign.SetActive(false);
            }
            // Update items checklist as player picks up items
            for (int i = 0; i < kitObjects.Count; i++) {
                // An item counts as collected while it is in the player's hands or in the
                // container, so dropping it anywhere else clears its tick again.
                if (InventorySystem.current.inventory.Contains(kitObjects[i]) || KitContainer.Instance.objects.Contains(kitObjects[i])) {
                    checks[i].SetActive(true);
                }
                else {
                    checks[i].SetActive(false);
                }
            }

            // for particles and highlights on checklist to show progess
            if (location == 0) {
                // Living room: clear every other room's highlights, then highlight only the first
                // unticked item among 0-2. The loop stops there, so later items in the range are
                // left as they were.
                for (int i = 3; i < 15; i++) {
                    checklistHighlight[i].SetActive(false);
                    particles[i+1].SetActive(false);
                }
                for (int i = 0; i < 3; i++) {
                    if (!checks[i].activeSelf) {
                        checklistHighlight[i].SetActive(true);
                        particles[i+1].SetActive(true);
                        break;
                    } else {
                        checklistHighlight[i].SetActive(false);
                        particles[i+1].SetActive(false);
                    }
                }
            } else if (location == 1) {
                for (int i = 0; i < 3; i++) {
                    checklistHighlight[i].SetActive(false);
                    particles[i+1].SetActive(false);
                }
                for (int i = 6; i < 15; i++) {
                    checklistHighlight[i].SetActive(false);
                    particles[i+1].SetActive(false);
                }
                // Example: in the kitchen with item 3 ticked and item 4 not, item 3's highlight is
                // cleared, then checklistHighlight[4] and particles[5] are turned on and the loop
                // ends.
                for (int i = 3; i < 6; i++) {
                    if (!checks[i].activeSelf) {
                        checklistHighlight[i].SetActive(true);
                        particles[i+1].SetActive(true);
                        break;
                    } else {
                        checklistHighlight[i].SetActive(false);
                        particles[i+1].SetActive(false);
                    }
                }
            } else if (location == 2) {
                for (int i = 0; i < 6; i++) {
                    checklistHighlight[i].SetActive(false);
                    particles[i+1].SetActive(false);
                }
                for (int i = 11; i < 15; i++) {
                    checklistHighlight[i].SetActive(false);
                    particles[i+1].SetActive(false);
                }
                for (int i = 6; i < 11; i++) {
                    if (!checks[i].activeSelf) {
                        checklistHighlight[i].SetActive(true);
                        particles[i+1].SetActive(true);
                        break;
                    } else {
                        checklistHighlight[i].SetActive(false);
                        particles[i+1].SetActive(false);
                    }
                }
            } else if (location == 3) {
                for (int i = 0; i < 11; i++) {
                    checklistHighlight[i].SetActive(false);
                    particles[i+1].SetActive(false);
                }
                checklistHighlight[14].SetActive(false);
                particles[15].SetActive(false);
                for (int i = 11; i < 14; i++) {
                    if (!checks[i].activeSelf) {
                        checklistHighlight[i].SetActive(true);
                        particles[i+1].SetActive(true);
                        break;
                    } else {
                        checklistHighlight[i].SetActive(false);
                        particles[i+1].SetActive(false);
                    }
                }
                
            } else {
                // Garage, or any other location value: only item 14 is tracked, shown through
                // particles[15].
                for (int i = 0; i < 14; i++) {
                    checklistHighlight[i].SetActive(false);
                    particles[i+1].SetActive(false);
                }
                if (!checks[14].activeSelf) {
                    checklistHighlight[14].SetActive(true);
                    particles[15].SetActive(true);
                } else {
                    checklistHighlight[14].SetActive(false);
                    particles[15].SetActive(false);
                }
            }
            

            // Compares counts only, not which objects are in the container. buildingKit is cleared
            // in the same frame so the coroutine starts just once.
            if (KitContainer.Instance.objects.Count == kitObjects.Count) {
                StartCoroutine(HandleRound2Transition());
                buildingKit = false;
            }
        }
    }

    IEnumerator HandleBuildKitIntro() {
        hud.Popup.SetActive(true);
        popup.RemoveMessage(false, "");
        popup.AddDialogue("That was a crazy dream! Maybe I should prepare for a flood...", 10);
        dreamCam.SetActive(true);
        PlayerInteract.inVideo = true;
        playerControl.pauseMovement = true;
        yield return new WaitForSeconds(13f);
        dreamCam.SetActive(false);
        video.SetActive(true);
        float videoTimer = 0;
        // Ends after the clip length in whole seconds or when K is pressed, checked once per
        // frame.
        while (videoTimer < lengthOfNewscast) {
            videoTimer += Time.deltaTime;
            if (Input.GetKeyDown(KeyCode.K))
                break;
            yield return null;
        }
        video.SetActive(false);
        playerControl.pauseMovement = false;

        checklist.SetActive(true);
        hud.Crosshair.SetActive(true);
        hud.ToolTipSystem.SetActive(true);
        hud.InventoryBar.SetActive(true);
        hud.Weight.SetActive(true);
        // Storing 1 also makes the minimap show in later stages that read this preference, such as
        // Round2.
        PlayerPrefs.SetInt("minimapEnabled", 1);
        if (PlayerPrefs.GetInt("minimapEnabled") == 1) {
            hud.Minimap.SetActive(true);
        }
        popup.AddTutorialMessage("Time to prepare an emergency supplies kit.\nThere is a container in the garage to put the supplies in.", 10);
        
        buildingKit = true;
        particles[0].SetActive(true);
        PlayerInteract.inVideo = false;
        
    }

    IEnumerator HandleRound2Transition() {
        checklist.SetActive(false);
        triggerPoint.SetActive(true);
        particles[0].SetActive(false);
        // Movement stays frozen for the 15 seconds covered by the two messages below.
        playerControl.pauseMovement = true;
        popup.dialogueComponent.text = string.Empty;
        popup.thoughtBubble.SetActive(false);
        popup.AddTutorialMessage("Nice job! Your emergency supplies kit is complete.\n If you need to evacuate, you can quickly put the kit in your car and then have time to grab other things.", 10);
        yield return new WaitForSeconds(10f);
        popup.AddTutorialMessage("Now go back into the living room.", 0);
        yield return new WaitForSeconds(5f);
        playerControl.pauseMovement = false;
    }
}
