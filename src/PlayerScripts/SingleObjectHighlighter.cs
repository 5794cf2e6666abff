using UnityEngine;

public class SingleObjectHighlighter : MonoBehaviour
{
    public GameObject objectToHighlight;
    private Outline outline;

    private void Start()
    {
        outline = objectToHighlight.GetComponent<Outline>();
        // An existing Outline keeps its own color and width; the magenta width-7 defaults apply
        // only to one added here.
        if (outline == null)
        {
            outline = objectToHighlight.AddComponent<Outline>();
            outline.OutlineColor = Color.magenta;
            outline.OutlineWidth = 7f;
        }

         // Disable the Outline component by default
        outline.enabled = false;
    }

    private void Update()
    {
        // Perform raycast to check if the object is being pointed at
        HandleRaycast();
    }

    private void HandleRaycast()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        float maxRaycastDistance = 100f; // Set the maximum raycast distance here

        // It counts only when the hit collider sits on objectToHighlight itself, not on a child.
        if (Physics.Raycast(ray, out hit, maxRaycastDistance) && hit.collider.gameObject == objectToHighlight)
        {
            // Check if the highlight is already enabled, if not enable it
            if (!outline.enabled)
            {
                outline.enabled = true;
            }
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Living Room")) {
            outline.enabled = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Living Room")) {
            outline.enabled = false;
        }

        // Logged on every trigger exit, whatever the tag.
        Debug.Log("Leaving room");
    }
}
