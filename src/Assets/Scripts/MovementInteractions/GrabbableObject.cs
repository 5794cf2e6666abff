using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Linq;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class GrabbableObject : MonoBehaviour, IInteractable
{

    public enum GrabbableObjectPriority { Optional, Useful, Important };

    public string objectName;

    // the item's weight in pounds. This will be converted from lbs to kgs for unity
    public float weight;

    // the item's icon to be displayed on the inventory UI
    public Sprite icon;

    private AudioSource dropAudio;
    public AudioClip dropSound;
    public Actions actionsRecorder;
    private Transform highlight;
    private Transform selection;
    private RaycastHit raycastHit;
    // the object's priority
    public GrabbableObjectPriority importance;
    private GrabbableObject[] arr;
    private int index;

    private void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("GrabbableObject");

        Rigidbody rigidbody = GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            // lbs to kgs conversion
            rigidbody.mass = weight / 2.205f;
        }
    }

    public void Interact(Transform interactor)
    {
        // CAT CARRIER ROUND: As soon as you enter the catcarrier round,you can interact with the individual items.
        // In this stage you can only pick up the catCarrier and keys
        if ((GameManager.Instance.State == GameManager.GameState.Tutorial) || (GameManager.Instance.State == default(GameManager.GameState)))
        {
            if (!(objectName == "Keys") || !GameTutorial.completed[0])
            {
                if (!(objectName == "Cat Carrier") || !GameTutorial.completed[3])
                    return;
            }
        }

        // building kit round: the player can only pick up the objects inside the kit
        if (GameManager.Instance.State == GameManager.GameState.BuildKit &&
            !(FloodKit.Instance.kitObjects.Contains(this)))
        {
            return;
        }

        // checks if there is still space in the inventory to hold the object
        if (InventorySystem.current.inventory.Count < InventorySystem.current.numSlots ||
            (InventorySystem.current.hasBackpack && InventorySystem.current.inventory.Count < InventorySystem.current.numSlotsWithBackpack))
        {
            actionsRecorder.OnActionTrigger("Pick " + objectName);
            // the object disappears from the scene
            gameObject.SetActive(false);
        }
        InventorySystem.current.Add(this);
    }

    // when the object is dropped in the inventory UI
    public void drop()
    {
        // removes the item from the object list
        InventorySystem.current.Remove(this);

        // activates the object and moves it back to the scene
        dropObject(transform);

        // play drop sound
        playDropSound();

        actionsRecorder.OnActionTrigger("Drop " + objectName);
    }

    public void playDropSound()
    {
        // The AudioSource is added on the first drop and reused after that.
        if (dropAudio == null)
            dropAudio = gameObject.AddComponent<AudioSource>();
        if (dropAudio != null)
        {
            dropAudio.clip = dropSound;
            dropAudio.Play();
        }
    }

    /// <summary>
    /// Static so CarryingMethod can place its backpack the same way.
    /// </summary>
    public static void dropObject(Transform obj)
    {
        obj.gameObject.SetActive(true);
        // The Player layer is left out so the ray cannot stop on the player's own collider.
        LayerMask mask = ~(1 << LayerMask.NameToLayer("Player"));
        if (Physics.Raycast(PlayerComponents.playerCamera.transform.position,
                                PlayerComponents.player.forward,
                                out RaycastHit raycastHit,
                                0.5f, mask))
        {
            // If a surface lies within 0.5 units ahead, the object is set 0.5 units back from the
            // hit so it does not end up inside that surface.
            obj.position = raycastHit.point - PlayerComponents.player.forward * 0.5f;
        }
        else
        {
            obj.position = PlayerComponents.playerCamera.transform.position + PlayerComponents.player.forward * 0.5f;
        }
        // Turns the object to face the player.
        obj.LookAt(PlayerComponents.player);
    }

    public void DisableHighlight()
    {
        if (highlight != null)
        {
            foreach (Transform child in highlight)
            {
                // Children tagged Particles never carry an outline, so they are skipped here and
                // when outlines are turned on.
                if (!(child.CompareTag("Particles")))
                {
                    Outline component = child.gameObject.GetComponent<Outline>();

                    if (component != null)
                    {
                        component.enabled = false;
                    }
                }
            }

            highlight = null;
        }
    }

    public string[] UITooltip()
    {
        // CAT CARRIER ROUND: As soon as you enter the catcarrier round,you can interact with the individual items.
        // In this stage you can only pick up the catCarrier and keys
        if (GameManager.Instance.State == GameManager.GameState.Tutorial && !(objectName == "Keys") && !(objectName == "Cat Carrier") ||
            (GameManager.Instance.State == GameManager.GameState.BuildKit && !(FloodKit.Instance.kitObjects.Contains(this))))
        {
            return new string[] { "", "" };
        }

        string displayObjectName;
        string displayObjectWeight;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // No highlight is made while the pointer is over UI.
        if (!EventSystem.current.IsPointerOverGameObject() && Physics.Raycast(ray, out raycastHit))
        {
            highlight = raycastHit.transform;

            if (highlight.CompareTag("Selectable") && highlight != selection)
            {
                foreach (Transform child in highlight)
                {

                    if (!child.CompareTag("Particles"))
                    {
                        if (child.gameObject.GetComponent<Outline>() != null)
                        {
                            child.gameObject.GetComponent<Outline>().enabled = true;
                        }
                        else
                        {
                            // The Outline is added on first hover and reused on later hovers, so
                            // the colour and width are set only once.
                            Outline outline = child.gameObject.AddComponent<Outline>();
                            outline.enabled = true;


                            child.gameObject.GetComponent<Outline>().OutlineColor = Color.magenta;
                            child.gameObject.GetComponent<Outline>().OutlineWidth = 7f;

                        }

                    }

                }
            }
            else
            {
                // A cleared highlight makes DisableHighlight do nothing.
                highlight = null;
            }
        }

        //show ui stuffs
        displayObjectName = objectName;
        // Weight is shown in pounds as stored, not in the kilograms given to the Rigidbody.
        displayObjectWeight = "<i><color=white> " + weight + " lb</color></i>";


        return new string[] { displayObjectWeight, displayObjectName };
    }
}
