/*
 * Toggles a linked scene object on and off with each interaction, records each change as a
 * light-switch action, and shows a fixed tooltip set in the inspector.
 */
using UnityEngine;

public class InteractableSwitch : MonoBehaviour, IInteractable
{
    public GameObject _object;
    public string tooltip;
    private bool toggled;
    public Actions actionsRecorder;

    private void Start()
    {
        // Starting from the object's real state makes the first click an actual flip rather than a
        // repeat of that state.
        toggled = _object.activeSelf;
    }

    public void Interact(Transform interactor)
    {
        toggled = !toggled;
        _object.SetActive(toggled);
        if (toggled)
        {
            actionsRecorder.OnActionTrigger("Light Switch Turned On");
        }
        else
        {
            actionsRecorder.OnActionTrigger("Light Switch Turned Off");
        }
    }

    public string[] UITooltip()
    {
        return new string[] { "", tooltip };
    }
}
