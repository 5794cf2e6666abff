/*
 * Outlines the selectable object under the mouse cursor. Each frame Update first switches off the
 * outline set in the previous frame. Then, unless the pointer is over a UI element, it raycasts
 * from the main camera and enables an Outline on a hit object tagged Selectable, adding and
 * styling one on first hover.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OutlineSelection : MonoBehaviour
{
    Transform highlight;
    Transform selection;
    RaycastHit raycastHit;

    // Update is called once per frame
    void Update()
    {
        // Clearing the old outline first means an object stays outlined only while the raycast
        // keeps hitting it.
        if (highlight != null)
        {
            highlight.gameObject.GetComponent<Outline>().enabled = false;
            highlight = null;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // While the cursor is over UI, no new highlight is set, so the outline cleared above stays
        // off.
        if(!EventSystem.current.IsPointerOverGameObject())
        {
        if (Physics.Raycast(ray, out raycastHit))
        {
            highlight = raycastHit.transform;
            if(highlight.CompareTag("Selectable") && highlight != selection)
            {
                if (highlight.gameObject.GetComponent<Outline>() != null)
                {
                     highlight.gameObject.GetComponent<Outline>().enabled = true;
                }
                else
                {
                    // A first hover adds the component with a white colour and width 7; later
                    // hovers only re-enable it.
                    Outline outline = highlight.gameObject.AddComponent<Outline>();
                    outline.enabled = true;
                    highlight.gameObject.GetComponent<Outline>().OutlineColor = Color.white;
                    highlight.gameObject.GetComponent<Outline>().OutlineWidth = 7f;
                }
                Debug.Log("INSIDE");

                if(highlight.CompareTag("Selectable"))
                {
                    // Children tagged Particles have their outline switched off, which needs each
                    // such child to carry an Outline component.
                    foreach (Transform child in highlight) {
                        Debug.Log(child);
                        if (child.CompareTag("Particles")) {
                            Debug.Log("Turned OFF");
                            child.gameObject.GetComponent<Outline>().enabled = false;
                        }
                    }
                }

            }   
            else
            {
                // Non-selectable hits are dropped so the next frame does not try to disable an
                // outline they may not have.
                highlight = null;
            }
        }
        }
    }
}
